/*
 * Unity component that holds references to nine slot controllers, a debug text field and a
 * CodeData record; its Start method is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FSlotsRegisterCode : MonoBehaviour {

	public FSlotOneCtrl[] slotCtrl;
	public Text debugText;

	[NonSerialized]
	public CodeData currentCode;

	int state = 250;

	// Use this for initialization
	void Start () {
	
	}
	
}
