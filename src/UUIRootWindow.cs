/*
 * Tracks open windows as a stack kept in two parallel lists, depth and id at the same index, and
 * toggles Buttons under the root canvas's direct children so the top window's depth stays
 * clickable. InitRootUICanvas must run before WindowOpen or WindowClose, which walk rootUICanvas.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UUIRootWindow {

	List<int>	openDepth = new List<int>();
	List<int>	openID = new List<int>();
	private static UUIRootWindow _instance = null;
	
	public GameObject rootUICanvas = null;

	public bool	windowOpen;



	private UUIRootWindow()
	{
	}

	public static UUIRootWindow Instance
	{
		get {
			if (_instance == null) _instance = new UUIRootWindow();
			return _instance;
		}
	}

	bool FindOpen(int winID,int winDepth)
	{
		for (int i=0;i<openDepth.Count;i++)
		{
			if (winID == openID[i] && winDepth == openDepth[i]) return true;
		}
		return false;
	}

	public void InitRootUICanvas(string canvasname)
	{
		rootUICanvas = GameObject.Find(canvasname);
	}

	
	
	public void WindowOpen(int winID,int winDepth)
	{
		// The same id at the same depth is pushed once; the same id at another depth counts as
		// new.
		if (FindOpen(winID,winDepth)) return;
		
		windowOpen = true;
		
		openDepth.Add(winDepth);
		openID.Add(winID);
		Debug.Log("open count:" + winID + "," + winDepth +".."+ openID.Count);
		
		foreach(Transform tran in rootUICanvas.transform)
		{
			if (tran.GetComponent<UUIWindowDepth>() != null)
			{
				UUIWindowDepth wdp = tran.GetComponent<UUIWindowDepth>();

				// Children below the new window's depth lose their buttons; others at equal or
				// higher depth keep their state.
				if (winID != wdp.windowID && winDepth > wdp.depth)
				{
					wdp.buttonActive = false;
					SetButtonActive(tran,false);
				}
				
				if (winID == wdp.windowID )
				{
					wdp.buttonActive = true;
					SetButtonActive(tran,true);
				}
			}
		}
	}

	public void WindowClose(int winID)
	{
		// Pops the most recent entry whatever winID is, so closes must mirror opens in order.
		int i = openDepth.Count;
		if (i == 0) return;
		openDepth.RemoveAt(i-1);
		openID.RemoveAt(i-1);

		int top = 0;

		i = openDepth.Count;
		if (i > 0)
		{
			top = openDepth[i-1];
		}
		else windowOpen = false;
		
		foreach(Transform tran in rootUICanvas.transform)
		{
			if (tran.GetComponent<UUIWindowDepth>() != null)
			{
				UUIWindowDepth wdp = tran.GetComponent<UUIWindowDepth>();
				
				// Example: closing a depth 2 window over a depth 1 entry sets top to 1 and
				// re-enables depth 1 children; an empty stack gives top 0.
				if (winID != wdp.windowID && top == wdp.depth)
				{
					wdp.buttonActive = true;
					SetButtonActive(tran,true);
					Debug.Log("Close SetActive:" + tran.name + "," + wdp.depth);
				}
			}
		}
		Debug.Log("Close count:" +  openDepth.Count);
	}

	public void SetButtonActiveRoot(bool v)
	{
		SetButtonActive(rootUICanvas.transform,v);
	}

	/// <summary>
	/// Walks every descendant recursively, toggling only Button.enabled.
	/// </summary>
	static public void SetButtonActive(Transform parent,bool v)
	{
		foreach(Transform tran in parent)
		{
			if (tran.GetComponent<Button>() != null)
			{
				tran.GetComponent<Button>().enabled = v;
			}
			SetButtonActive(tran,v);
		}
	}

	public void ResetPanel()
	{
		openDepth.Clear();
		openID.Clear();
	}

	public bool IsWindowOpen(int winID)
	{
		for (int i=0;i < openID.Count;i++)
		{
			if (winID == openID[i]) return true;
		}
		return false;
	}
	
}
