/*
 * Per-window id and depth read by UUIRootWindow; buttonActive starts true.
 */
using UnityEngine;

public class UUIWindowDepth : MonoBehaviour {

	public int windowID;
	public int depth;
	[System.NonSerialized]
	public bool	buttonActive;

	void Start () {
		buttonActive = true;
	}
	
	void Update () {
	}
}
