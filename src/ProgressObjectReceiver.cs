/*
 * Receives a cancel-dialog callback and only logs its message.
 */
using UnityEngine;

public class ProgressObjectReceiver : MonoBehaviour
{
 public void OnCancelDialogFunction(string message)
 {
	 Debug.Log("OnCancelDialogFunction: " + message);
 }
}
