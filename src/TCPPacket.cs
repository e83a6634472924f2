/*
 * Base class for packet receivers: TCPMainSimple calls ReadPacket on every instance for each
 * packet. The virtual members default to doing nothing or returning false.
 */
using UnityEngine;


public class TCPPacket : MonoBehaviour
{
	protected ReadPackets rpacket = new ReadPackets();

	public TCPPacket()
	{
	}

	public virtual void CloseGame()
	{
	}

	public virtual void InitGame()
	{
	}

	public virtual bool IsPlayerFull()
	{
		return false;
	}

	public virtual void ReadPacket(uint protocol, byte[] packet, uint length)
	{
	}
}
