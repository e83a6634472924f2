/*
 * Frames messages over a NetworkStream with a 12-byte header holding total length, packet number
 * and protocol, each a 4-byte BitConverter value. WritePacket builds a frame and sends it with
 * BeginWrite or with a blocking Write, depending on useAsync. Received bytes collect in
 * mPacketBuffer, with mRemainLength counting how many are held. After each read, GetPacket takes
 * complete frames into mReadPacket and the caller pushes them to readQue. In async mode,
 * StartAsync begins a chain of read callbacks; otherwise OnRead is polled.
 */
using System;
using System.Text;
using System.Net.Sockets;

public class PacketSession
{
    /// <summary>
    /// Limits both an outgoing frame and the bytes buffered while receiving.
    /// </summary>
    private static int MAX_BUFFER_LENGTH = 8192;

    public bool useAsync = true;
	
    CQue readQue = new CQue();
    /// <summary>
    /// Incremented before each send, so the first frame carries number 1.
    /// </summary>
    UInt32 mCurrentPacketNumber;

    /// <summary>
    /// Count of received bytes held at the start of mPacketBuffer; new reads append after them.
    /// </summary>
    int mRemainLength;

    Byte[] mPacketBuffer = new Byte[MAX_BUFFER_LENGTH];
    Byte[] mReadPacket = new Byte[MAX_BUFFER_LENGTH];
    Byte[] mReadBuffer = new Byte[MAX_BUFFER_LENGTH];
    Byte[] TempBuffer = new Byte[MAX_BUFFER_LENGTH];

    CCrypt rcrypt = new CCrypt();
    CCrypt wcrypt = new CCrypt();

    /// <summary>
    /// Highest packet number accepted so far; GetPacket reports false for any frame numbered at or
    /// below it.
    /// </summary>
    int mLastReadPacketNumber;
    bool writeError;

    public NetworkStream NStream { get; set; }

    public PacketSession()
    {
        readQue.Start();
    }


    /// <summary>
    /// Returns the field GetPacket overwrites for every frame, not a copy.
    /// </summary>
    public Byte[] GetReadPacket()
    {
        return mReadPacket;
    }
    public CQue GetReadQue()
    {
        return readQue;
    }


    public bool WritePacket(UInt32 protocol, Byte[] packet,UInt32 packetLength)
    {
        if (packet == null) 
		{
            return false;
        }
        // Example: a 100-byte body gives wTotalSize 112, which the header carries so the receiver
        // knows where the frame ends. A total of 8192 or more is refused with false.
        UInt32 wTotalSize = (UInt32)(12 + packetLength);
        if (wTotalSize >= MAX_BUFFER_LENGTH) 
		{
            return false;
        }
        mCurrentPacketNumber++;
        Array.Copy(BitConverter.GetBytes(wTotalSize), 0, TempBuffer, 0, 4);
        Array.Copy(BitConverter.GetBytes(mCurrentPacketNumber), 0, TempBuffer, 4, 4);
        Array.Copy(BitConverter.GetBytes(protocol), 0, TempBuffer, 8, 4);

        Array.Copy(packet, 0, TempBuffer, 12, packetLength);
		
        // BeginWrite may still be sending when the next call reuses TempBuffer, so the write is
        // given its own copy.
        byte[] bArray = (byte[])TempBuffer.Clone();

        try
        {                
            if (useAsync)
            {
                if (this.NStream.CanWrite)
                {
                    this.NStream.BeginWrite(bArray, 0, (int)wTotalSize, new AsyncCallback(OnAsyncWrite), null);
                }
                else
                {
                    writeError = true;
                }
            }
            else
            {
                if (this.NStream.CanWrite)
                {
                    this.NStream.Write(bArray, 0, (int)wTotalSize);
                }
                else
                {
                    writeError = true;
                }
            }
        }
        catch
        {
            writeError = true;
            UnityEngine.Debug.Log( "[" + DateTime.Now + "] WritePacket Error" );
        }

        // True only means the frame was built; a failed or impossible write shows up through
        // GetError.
        return true;
    }
	
    public void WriteQue(UInt32 protocol, byte[] packet, UInt32 length)
    {
        readQue.Push(protocol, packet, length);
    }
	
    /// <summary>
    /// Takes at most one complete frame off the front of mPacketBuffer; callers loop until it
    /// returns false.
    /// </summary>
    public bool GetPacket(out UInt32 protocol, out UInt32 packetLength)
    {
        protocol = 0;
        packetLength = 0;
        if (mRemainLength < 4)
        {
            return false;
        }
        Int32 wTotalSize = BitConverter.ToInt32(mPacketBuffer, 0);
        // A size outside 12 to 8192 drops every buffered byte instead of searching for the next
        // header.
        if (wTotalSize > MAX_BUFFER_LENGTH || wTotalSize < 12)
        {
            mRemainLength = 0;
            return false;
        }

        // Example: with 30 bytes held and a first frame of 20, the body is 8 bytes, the last 10
        // bytes move to the front, and mRemainLength becomes 10.
        if (wTotalSize <= mRemainLength)
        {
            UInt32 wPacketNumber = 0;
            UInt32 wProtocol = 0;
            Int32 pos = 4;
            wPacketNumber = BitConverter.ToUInt32(mPacketBuffer, pos);
            pos += 4;
            wProtocol = BitConverter.ToUInt32(mPacketBuffer, pos);
            pos += 4;
            protocol = wProtocol;
            packetLength = (UInt32)(wTotalSize - 4 - 4 - 4);

            Array.Clear(mReadPacket, 0, mReadPacket.Length);
            Array.Copy(mPacketBuffer, pos, mReadPacket, 0, packetLength);

            if (mRemainLength - wTotalSize > 0)
            {
                Array.Copy(mPacketBuffer, wTotalSize, mPacketBuffer, 0, mRemainLength - wTotalSize);
            }
            mRemainLength -= wTotalSize;
            if (mRemainLength <= 0)
            {
                mRemainLength = 0;
                Array.Clear(mPacketBuffer, 0, mPacketBuffer.Length);
            }

            // A frame no newer than the last accepted one is already removed from the buffer but
            // returns false, which also ends the caller's extraction loop for this read.
            if (wPacketNumber <= mLastReadPacketNumber)
            {
                return false;
            }
			
            mLastReadPacketNumber = (int)wPacketNumber;

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Blocking read limited to the free space after the held bytes, appended to mPacketBuffer; the
    /// caller adds dataLength to mRemainLength. Reading zero bytes means the peer closed, and the
    /// error flag is set.
    /// </summary>
    private void ReadForEventSelect(out int dataLength)
    {
        try
        {
            dataLength = 0;
            int n = this.NStream.Read(mReadBuffer, 0, MAX_BUFFER_LENGTH - mRemainLength);

            Array.Copy(mReadBuffer, 0, mPacketBuffer, mRemainLength, n);
            dataLength = n;

            if (n == 0)
            {
                writeError = true;
                UnityEngine.Debug.Log( "[" + DateTime.Now + "] ReadPacket Error" );
            }
        }
        catch
        {
            dataLength = 0;
            writeError = true;
            UnityEngine.Debug.Log( "[" + DateTime.Now + "] ReadPacket Error" );
        }
    }
    /// <summary>
    /// Completes a BeginRead with the same append and error handling as the blocking version.
    /// </summary>
    private void ReadForEventSelect(IAsyncResult ar, out int dataLength)
    {
        try
        {
            int n = this.NStream.EndRead(ar);
            Array.Copy(mReadBuffer, 0, mPacketBuffer, mRemainLength, n);
            dataLength = n;
			
            if (n == 0)
            {
                writeError = true;
                UnityEngine.Debug.Log( "[" + DateTime.Now + "] ReadPacket Error" );
            }
        }
        catch
        {
            dataLength = 0;
            writeError = true;
            UnityEngine.Debug.Log( "[" + DateTime.Now + "] ReadPacket Error" );
        }
    }

    /// <summary>
    /// Call once. Each OnAsyncRead starts the next BeginRead itself, until the peer closes or a read
    /// fails.
    /// </summary>
    public void StartAsync()
    {
        if (useAsync)
        {
            this.NStream.BeginRead(mReadBuffer, 0, MAX_BUFFER_LENGTH - mRemainLength, new AsyncCallback(OnAsyncRead), null);
        }
    }
    /// <summary>
    /// Polling path for non-async use: it drains what the socket holds now and stops once
    /// DataAvailable turns false.
    /// </summary>
    public void OnRead()
    {
        while (this.NStream.DataAvailable)
        {
            int n = 0;
            ReadForEventSelect(out n);
            mRemainLength += n;

            UInt32 protocol = 0;
            UInt32 pLength = 0;

            while (GetPacket(out protocol, out pLength))
            {
                readQue.Push(protocol, mReadPacket, pLength);
            }
        }
    }
    /// <summary>
    /// Runs on whatever thread completes the read, so mPacketBuffer, mRemainLength and readQue are
    /// changed off the caller's thread.
    /// </summary>
    private void OnAsyncRead(IAsyncResult ar)
    {
        try
        {
            int n = 0;
            ReadForEventSelect(ar, out n);
            mRemainLength += n;

            UInt32 protocol = 0;
            UInt32 pLength = 0;

            while (GetPacket(out protocol, out pLength))
            {
                readQue.Push(protocol, mReadPacket, pLength);
            }

            // A zero-byte read (the peer closed) or a failed one ends the reading; the flag is set.
            if (n > 0 && this.NStream.CanRead)
            {
                this.NStream.BeginRead(mReadBuffer, 0, MAX_BUFFER_LENGTH - mRemainLength, new AsyncCallback(OnAsyncRead), null);
            }
            else
            {
                writeError = true;
            }
        }
        catch
        {
            writeError = true;
            UnityEngine.Debug.Log( "[" + DateTime.Now + "] ReadPacket Error" );
        }
    }
    private void OnAsyncWrite(IAsyncResult ar)
    {
        try
        {
            this.NStream.EndWrite(ar);
        }
        catch
        {
            writeError = true;
            UnityEngine.Debug.Log( "[" + DateTime.Now + "] WritePacket Error" );
        }
    }
    /// <summary>
    /// A single flag set by read and write failures alike and never cleared in this class.
    /// </summary>
    public bool GetError()
    {
        return writeError;
    }
}
