/*
 * Buffers protocol-tagged byte messages in a ring of 100 preallocated slots. Push copies a message
 * into the slot after queueTail. The Pop variants read the slot after queueHead and advance it,
 * either cloning the slot array, discarding it, or copying it into the shared outData that
 * GetPacket, GetProtocol and GetDataSize expose. Start must run before the first Push, because it
 * allocates the slot arrays.
 */
using System;

public class CQue
{
	private static UInt16 MAX_QUE_DATA_LENGTH = 8191;
	private struct	QUEUE_DATA{
		public Byte[]	data;
		public uint		length;
		public uint		protocol;
	};
	
	private static UInt16 MAX_QUE = 100;
	QUEUE_DATA[]	queue = new QUEUE_DATA[MAX_QUE];
	
	/// <summary>
	/// queueHead is the slot last popped and queueTail the slot last pushed; both start at 0, so
	/// the first message lands in slot 1.
	/// </summary>
	uint	queueHead;
	uint	queueTail;
	uint    outProtocol;
	uint    outDataLength;
	
	private Byte[] outData = new Byte[MAX_QUE_DATA_LENGTH];

	private readonly object thisLock = new object();
	
	public void Start()
	{
		queueHead = 0;
		queueTail = 0;
		
		for (int i=0; i<queue.Length; i++)
		{
			queue[i].data = new Byte[MAX_QUE_DATA_LENGTH];
		}
	}
	
	public void Push(UInt32 protocol, Byte[] data, UInt32 dataLength)
	{
        {
            // One slot always stays empty so that head == tail can mean empty. With 100 slots at
            // most 99 messages fit, and a Push into a full ring is dropped without notice.
            UInt32 writeTail = (queueTail + 1) % CQue.MAX_QUE;

            if (writeTail == queueHead)
            {
                return;
            }

            queue[writeTail].protocol = protocol;
            queue[writeTail].length = dataLength;
            // dataLength must fit both the source array and the 8191-byte slot, or Array.Copy
            // throws before queueTail moves.
            Array.Copy(data, 0, queue[writeTail].data, 0, dataLength);

            queueTail = writeTail;
        }
	}
	
	public Boolean Pop(out UInt32 protocol, out Byte[] data, out UInt32 dataLength)
	{
		if (queueHead == queueTail)
		{
			protocol = 0;
			data = new byte[1];
			dataLength = 0;

			return false;
		}
		
		UInt32 popHead = (queueHead+1) % CQue.MAX_QUE;
        {
            dataLength = queue[popHead].length;
            protocol = queue[popHead].protocol;
            // The clone is the whole 8191-byte slot, so only dataLength tells the caller where the
            // message ends.
            data = (Byte[])queue[popHead].data.Clone();

            queueHead = popHead;
        }
		
		return true;
	}
	
	/// <summary>
	/// Discards the next message without reading it.
	/// </summary>
	public Boolean Pop()
	{
		if (queueHead == queueTail)
		{		
			return false;
		}
		
		UInt32 popHead = (queueHead+1) % CQue.MAX_QUE;

        {
            queueHead = popHead;
        }
		
		return true;
	}
	
	public Boolean PopProtocol(out UInt32 protocol, out UInt32 dataLength)
	{
		if (queueHead == queueTail)
		{
			protocol = 0;
			dataLength = 0;

			return false;
		}
		
		UInt32 popHead = (queueHead+1) % CQue.MAX_QUE;
        {
            dataLength = queue[popHead].length;
            protocol = queue[popHead].protocol;
            // outData is overwritten by the next PopProtocol, so its content must be read first.
            Array.Copy(queue[popHead].data, 0, outData, 0, dataLength);

            queueHead = popHead;
        }
		
		return true;
	}
	
	public Boolean PopProtocol()
	{
		if (queueHead == queueTail)
		{
			return false;
		}
		
		UInt32 popHead = (queueHead+1) % CQue.MAX_QUE;
        {
            outDataLength = queue[popHead].length;
            outProtocol = queue[popHead].protocol;
            Array.Copy(queue[popHead].data, 0, outData, 0, outDataLength);

            queueHead = popHead;
        }
		
		return true;
	}
	
	public Boolean IsEmpty()
	{
        if (queueHead == queueTail)
        {
            return true;
        }

		return false;
	}
	
	public Byte[] GetPacket()
	{
		return outData;
	}
	
	public UInt32 GetProtocol()
	{
		return outProtocol;
	}
	
	public  UInt32 GetDataSize()
	{
		return outDataLength;
	}
}
