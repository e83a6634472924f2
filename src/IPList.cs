/*
 * Endpoint entry; TCPMainSimple overwrites ip and port on entries marked use.
 */
using UnityEngine;


public class IPList : MonoBehaviour
{
	public string ip;

	public int port;

	public bool use;

	public string domain;

	public IPList()
	{
	}
}
