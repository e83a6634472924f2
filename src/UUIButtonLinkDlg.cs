/*
 * Dialogs open and close through BaseWinDialog, which toggles the GameObject and reports its
 * UUIWindowDepth id and depth to the UUIRootWindow singleton; UUIButtonLinkDlg wires a Button to
 * close one dialog and open another.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BaseWinDialog : MonoBehaviour {


	public virtual void WindowOpen()
	{
		gameObject.SetActive(true);
		UUIWindowDepth wdp = GetComponent<UUIWindowDepth>();
		UUIRootWindow.Instance.WindowOpen(wdp.windowID,wdp.depth);
		WindowOpened();
	}

	public virtual void WindowClose()
	{
		gameObject.SetActive(false);
		UUIWindowDepth wdp = GetComponent<UUIWindowDepth>();
		UUIRootWindow.Instance.WindowClose(wdp.windowID);
	}

	public virtual void PressClose()
	{
		WindowClose();
	}
	public virtual void WindowOpened()
	{
	}


}

public class UUIButtonLinkDlg : MonoBehaviour {


	public BaseWinDialog openDialog;
	public BaseWinDialog closeDialog;

	public bool			closeButton = false;

	void Start () {
		// Chosen once in Start, so changing closeButton later does not rewire the listener.
		if (closeButton)
			GetComponent<Button>().onClick.AddListener(CloseButton);
		else
			GetComponent<Button>().onClick.AddListener(OpenWindow);
	}

	private void CloseButton()
	{
		if (closeDialog == null)
		{
			// With no target set, the button's direct parent is closed if it is a dialog.
			BaseWinDialog bw = transform.parent.GetComponent<BaseWinDialog>();
			if (bw != null) bw.WindowClose();
		}
		else closeDialog.WindowClose();
	}

	void OpenWindow()
	{
		// Closing first pops the root stack before the new window is pushed.
		if (closeDialog != null) closeDialog.WindowClose();
		if (openDialog != null) openDialog.WindowOpen();
	}
}
