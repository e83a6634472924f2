// Stand-in for the Android device helper (a Java plug-in on the phone). It is compiled into Games.
// The phone number comes from the environment variable DEVICE_PHONE_NUMBER; setAlarm only logs.
using System;

public class DeviceHelper
{
	public DeviceHelper()
	{
	}

	public string GetDevicePhoneNumber(string callbackObject)
	{
		return Environment.GetEnvironmentVariable("DEVICE_PHONE_NUMBER") ?? string.Empty;
	}

	public void setAlarm(int type, string url, string userId)
	{
		UnityEngine.Debug.Log(string.Format("DeviceHelper.setAlarm({0}, {1}, {2})", type, url, userId));
	}
}
