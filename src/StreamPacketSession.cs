/*
 * Frames messages with an 8-byte header, a 4-byte protocol followed by a 4-byte length word, over
 * a NetworkStream that the caller polls. WritePacket sends one frame with a blocking Write when
 * useAsync is false. Received bytes collect in mPacketBuffer, counted by mRemainLength, and OnRead
 * hands each complete frame's body to the fRead callback. OnReadSimple skips framing and passes
 * raw chunks instead.
 */
using System;
using System.Net.Sockets;
using System.Timers;

public class StreamPacketSession
{
    private static int MAX_BUFFER_LENGTH = 20000;

    int mRemainLength;

    Byte[] mPacketBuffer = new Byte[MAX_BUFFER_LENGTH];
    Byte[] mReadPacket = new Byte[MAX_BUFFER_LENGTH];
    Byte[] mReadBuffer = new Byte[MAX_BUFFER_LENGTH];
    /// <summary>
    /// Caps an outgoing frame at 1024 bytes, so packetLength may be at most 1016; a longer body
    /// makes Array.Copy throw before anything is written.
    /// </summary>
    Byte[] TempBuffer = new Byte[1024];


    CCrypt crypt = new CCrypt();
	
	
    bool writeError;
    public delegate void FRead(byte[] packet, int size);
    public FRead fRead = null;

    public bool useAsync = false;

    public NetworkStream NStream { get; set; }

    public StreamPacketSession()
    {
    }

    

    public bool WritePacket(UInt32 protocol, byte[] packet, UInt32 packetLength)
    {
        if (packet == null)
        {
            return false;
        }
        
        // The length word sent is this fixed constant, not packetLength.
        int pLength = 0x0000A610;//42512;

        Array.Copy(BitConverter.GetBytes(protocol), 0, TempBuffer, 0, 4);
        Array.Copy(BitConverter.GetBytes(pLength), 0, TempBuffer, 4, 4);

        Array.Copy(packet, 0, TempBuffer, 8, packetLength);

        try
        {                
            if (useAsync)
            {
            }
            else
            {
                if (this.NStream.CanWrite)
                {
                    // Sends header plus body, so a 40-byte body puts 48 bytes on the stream.
                    this.NStream.Write(TempBuffer, 0, (int)packetLength + 8);
                }
            }
        }
        catch
        {
            writeError = true;
        }

        return true;
    }

    /// <summary>
    /// Here the length word at offset 4 counts only the body, and there is no packet number. A
    /// length below 0 or above 19992 drops all buffered bytes. A 50-byte body needs 58 bytes held
    /// before it is taken.
    /// </summary>
    private bool GetPacket(out int protocol, out int packetLength)
    {
        protocol = 0;
        packetLength = 0;
        if (mRemainLength < 8)
        {
            return false;
        }
        int bodyLength = BitConverter.ToInt32(mPacketBuffer, 4);
        if (bodyLength < 0 || bodyLength > MAX_BUFFER_LENGTH - 8)
        {
            mRemainLength = 0;
            return false;
        }
        int totalLength = bodyLength + 8;

        if (totalLength <= mRemainLength)
        {
            protocol = BitConverter.ToInt32(mPacketBuffer, 0);
            packetLength = totalLength - 8;

            Array.Clear(mReadPacket, 0, mReadPacket.Length);
            Array.Copy(mPacketBuffer, 8, mReadPacket, 0, packetLength);

            if (mRemainLength - totalLength > 0)
            {
                Array.Copy(mPacketBuffer, totalLength, mPacketBuffer, 0, mRemainLength - totalLength);
            }
            mRemainLength -= totalLength;
            if (mRemainLength <= 0)
            {
                mRemainLength = 0;
                Array.Clear(mPacketBuffer, 0, mPacketBuffer.Length);
            }            

            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Blocking read limited to the free space after the held bytes; reading zero bytes sets the
    /// error flag.
    /// </summary>
    private void ReadForEventSelect(out int dataLength)
    {
        try
        {
            int n = this.NStream.Read(mReadBuffer, 0, MAX_BUFFER_LENGTH - mRemainLength);

            Array.Copy(mReadBuffer, 0, mPacketBuffer, mRemainLength, n);
            dataLength = n;

            if (n == 0)
            {
                writeError = true;
            }
        }
        catch
        {
            dataLength = 0;
            writeError = true;
        }
    }
    
    /// <summary>
    /// Without a callback, frames are still taken out and discarded. fRead receives the shared
    /// mReadPacket, which the next frame overwrites.
    /// </summary>
    public void OnRead()
    {
        while (this.NStream.DataAvailable)
        {
            int n = 0;
            ReadForEventSelect(out n);
            mRemainLength += n;

            int protocol = 0;
            int pLength = 0;
            while (GetPacket(out protocol, out pLength))
            {
                if (fRead != null)
                {
                    fRead(mReadPacket, pLength);
                }
            }
        }
    }
    /// <summary>
    /// Each chunk is whatever one Read returned, up to 20000 bytes, passed with its byte count.
    /// Message boundaries are not restored, and mPacketBuffer is not used.
    /// </summary>
    public void OnReadSimple()
    {
        while (this.NStream.DataAvailable)
        {
            try
            {
                int n = this.NStream.Read(mReadBuffer, 0, MAX_BUFFER_LENGTH);
                if (fRead != null)
                {
                    fRead(mReadBuffer, n);
                }
            }
            catch
            {
                writeError = true;
            }
        }
    }
    public void SetReadCallBack(StreamPacketSession.FRead call)
    {
        fRead = call;
	}
    public bool GetError()
    {
        return writeError;
    }
}
