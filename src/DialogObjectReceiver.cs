/*
 * Receives Yes, No and Maybe dialog callbacks by method name and only logs each message.
 */
using UnityEngine;

public class DialogObjectReceiver : MonoBehaviour
{
 public void OnFunctionYes(string message)
 {
	 Debug.Log("OnFunctionYes: " + message);
 }
 
 public void OnFunctionNo(string message)
 {
	 Debug.Log("OnFunctionNo: " + message);
 }
 
 public void OnFunctionMaybe(string message)
 {
	 Debug.Log("OnFunctionMaybe: " + message);
 }
}
