using UnityEngine;

public class LobbyMyPage : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// The panel is the first child; showing or hiding it leaves this component itself active.
	/// </summary>
	public void WindowOpen()
	{
		transform.GetChild(0).gameObject.SetActive(true);
	}

	public void PressClose()
	{
		transform.GetChild(0).gameObject.SetActive(false);
	}
}
