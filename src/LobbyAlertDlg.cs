/*
 * Modal alert whose buttons depend on buttonType at the moment it opens. OK runs the optional
 * callFunc and then closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyAlertDlg : BaseWinDialog 
{
    public delegate void OkFunc();
    public Text contText;
    public int buttonType = 0;

    /// <summary>
    /// This is not cleared after use, so callers set it, or set it to null, before each open.
    /// </summary>
    public OkFunc callFunc = null;

    /// <summary>
    /// Type 0 shows only ButtonOK1, and type 1 shows ButtonOK2 and ButtonOK3. Any other value
    /// leaves the buttons as they were. buttonType is then reset to 0, so a two-button alert needs
    /// it set again before every open.
    /// </summary>
    public override void WindowOpened()
    {
        if (buttonType == 0)
        {
            Transform o = transform.FindChild("ButtonOK1");
            o.gameObject.SetActive(true);

            o = transform.FindChild("ButtonOK2");
            o.gameObject.SetActive(false);

            o = transform.FindChild("ButtonOK3");
            o.gameObject.SetActive(false);
        }
        if (buttonType == 1)
        {
            Transform o = transform.FindChild("ButtonOK1");
            o.gameObject.SetActive(false);

            o = transform.FindChild("ButtonOK2");
            o.gameObject.SetActive(true);

            o = transform.FindChild("ButtonOK3");
            o.gameObject.SetActive(true);
        }
        buttonType = 0;
    }

    public void PressOk()
    {
        if (callFunc != null) callFunc();
        WindowClose();
    }

    public void PressClose()
    {
        WindowClose();
    }
}
