/*
 * Start runs a single check; CheckDuplicateProcess logs, calls Process.GetProcesses, and returns
 * false whether that call succeeds or throws, logging any exception message.
 */
using System;
using System.Diagnostics;
using UnityEngine;


public class CheckProcess : MonoBehaviour
{
	public string productName;

	public CheckProcess()
	{
	}

	private void Start()
	{
		this.CheckDuplicateProcess();
	}

	public bool CheckDuplicateProcess()
	{
		bool flag;
		try
		{
			UnityEngine.Debug.Log("CheckProcess");
			Process[] processes = Process.GetProcesses();
			flag = false;
		}
		catch (Exception exception)
		{
			UnityEngine.Debug.Log(string.Concat("Process Expction", exception.Message));
			flag = false;
		}
		return flag;
	}
}
