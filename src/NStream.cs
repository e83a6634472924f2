/*
 * Writes and parses packet bodies in a byte array through a single cursor, position, which every
 * Write and Read call moves forward by the bytes it touched. A writer appends fields and then
 * sends Packets with PacketSize, which is simply the cursor; Reset rewinds for reuse. A reader
 * assigns Packets, which rewinds the cursor, and must read fields in the same order and widths
 * they were written. Numbers go through BitConverter, so they use the machine's byte order, and
 * strings are UTF-8.
 */
using System;
using System.Text;

public class NStream
{
    /// <summary>
    /// No method checks this bound, so a write or read past the end of the current array throws
    /// from the array access or from Array.Copy.
    /// </summary>
    private static int MAX_BUFFER_LENGTH = 8082;

    public byte[] Packets
    {
        get { return Packet; }
        set
        {
            // Rewinding here lets a received buffer be read from its first byte; the new array may
            // have any length.
            Packet = value;
            position = 0;
        }
    }
    public UInt32 Protocols
    {
        get { return protocol; }
        set { protocol = value; }
    }
    public int Position
    {
        get { return position; }
    }

    /// <summary>
    /// Counts bytes written only while writing, since after reads the cursor counts bytes consumed.
    /// </summary>
    public UInt32 PacketSize
    {
        get { return ((UInt32)position); }
    }

    private int position;
    private Encoding encoding;
    private UInt32 protocol;
    private Byte[] Packet = new Byte[MAX_BUFFER_LENGTH];
    /// <summary>
    /// Scratch area shared by every ReadString call and cleared before each use.
    /// </summary>
    public Byte[] tBuff = new Byte[MAX_BUFFER_LENGTH];
    public NStream()
    {
        encoding = System.Text.Encoding.UTF8;
    }
    public void Reset()
    {
        position = 0;
    }
    public void WriteByte(Byte c)
    {
        Packet[position++] = c;
    }


    public Byte ReadByte()
    {		
        return Packet[position++];
    }
    public void WriteBytes(byte[] c, int size)
    {
        for (int n = 0; n < size; n++)
        {
            Packet[position++] = c[n];
        }
    }
    public void ReadBytes(out Byte[] c, int size)
    {
        Byte[] arr = new Byte[size];
        for (int n = 0; n < size; n++)
        {
            arr[n] = Packet[position++];
        }
        c = arr;
    }
    /// <summary>
    /// Writes a fixed-width field: size bytes are zeroed, the UTF-8 bytes are copied to their
    /// start, and the cursor moves by size whatever the string's length. For example, "AB" with
    /// size 8 leaves two text bytes and then six zeros.
    /// </summary>
    public void WriteString(string str, int size)
    {
		
        Byte[] buffer = encoding.GetBytes(str);
        Array.Clear(Packet, position, size);
        Array.Copy(buffer, 0, Packet, position,buffer.Length);
        position += size;
		
    }
    /// <summary>
    /// Variable-width form with no padding and no length prefix, so the reader must learn the byte
    /// count some other way.
    /// </summary>
    public void WriteString(string str)
    {
        Byte[] buffer = encoding.GetBytes(str);
        for (int n = 0; n < buffer.Length; n++)
        {
            Packet[position++] = buffer[n];
        }
    }
    /// <summary>
    /// Keeps the prefix before the first character below 32, which covers every control character
    /// including NUL. When there is none, the whole string comes back.
    /// </summary>
    string FixString(string str)
    {
        int nZero = 0;
        int cnt = str.Length;
        for (int i = 0; i < cnt; i++, nZero++)
        {
            if (str[i] < 32)
            {
                nZero = i;
                break;
            }
        }
        string fix = str.Substring(0, nZero);
        return fix;
    }
    /// <summary>
    /// Reads a field written by WriteString(str, size). The bytes up to the first zero are copied
    /// into a cleared tBuff, and the cursor still advances by the full size. FixString then trims
    /// the zero padding left after decoding all size bytes. Example: size 8 holding "AB" and six
    /// zeros gives tLen 2 and the string "AB".
    /// </summary>
    public void ReadString(out string str, int size)
    {
        int tLen = 0;
        for (int i = 0; i < size; i++)
        {
            if (Packet[position + i] == 0)
                break;
            tLen++;
        }
        Array.Clear(tBuff, 0, size);
        Array.Copy(Packet, position, tBuff, 0, tLen);

        position += size;

        string temp = System.Text.Encoding.UTF8.GetString(tBuff, 0, size);
        str = FixString(temp);
	
    }

	
	
    public void WriteInt16(Int16 v)
    {
        Array.Copy(BitConverter.GetBytes(v), 0, Packet, position, 2);
        position += 2;
    }

    public Int16 ReadInt16()
    {
        Int16 v = BitConverter.ToInt16(Packet, position);
        position += 2;
        return v;
    }
    /// <summary>
    /// The parameter is Int16, so the bytes match WriteInt16. ReadUInt16 reads them back as
    /// unsigned, so -1 comes back as 65535.
    /// </summary>
    public void WriteUInt16(Int16 v)
    {
        Array.Copy(BitConverter.GetBytes(v), 0, Packet, position, 2);
        position += 2;
    }

    public UInt16 ReadUInt16()
    {
        UInt16 v = BitConverter.ToUInt16(Packet, position);
        position += 2;
        return v;
    }

    public void WriteInt32(Int32 v)
    {
        Array.Copy(BitConverter.GetBytes(v), 0, Packet, position, 4);
        position += 4;
    }

    public Int32 ReadInt32()
    {
        Int32 v = BitConverter.ToInt32(Packet, position);
        position += 4;
        return v;
    }

    public void WriteUInt32(UInt32 v)
    {
        Array.Copy(BitConverter.GetBytes(v), 0, Packet, position, 4);
        position += 4;
    }
    public UInt32 ReadUInt32()
    {
        UInt32 v = BitConverter.ToUInt32(Packet, position);
        position += 4;
        return v;
    }
    public void WriteFloat(float v)
    {
        Array.Copy(BitConverter.GetBytes(v), 0, Packet, position, 4);
        position += 4;
    }

    public float ReadFloat()
    {
        float v = BitConverter.ToSingle(Packet, position);
        position += 4;
        return v;
    }

    public void WriteDouble(double v)
    {
        Array.Copy(BitConverter.GetBytes(v), 0, Packet, position, 8);
        position += 8;
    }

    public double ReadDouble()
    {
        double v = BitConverter.ToDouble(Packet, position);
        position += 8;
        return v;
    }

	
    /// <summary>
    /// Only the first size elements are written, with no count prefix, so the reader must pass the
    /// same size to ReadInt16Array.
    /// </summary>
    public void WriteInt16Array(Int16[] v, int size)
    {
        for (int n = 0; n < size; n++)
        {
            Array.Copy(BitConverter.GetBytes(v[n]), 0, Packet, position, 2);
            position += 2;
        }
    }
    public void ReadInt16Array(out Int16[] v, int size)
    {
        Int16[] arr = new Int16[size];
        for (int n = 0; n < size; n++)
        {
            arr[n] = BitConverter.ToInt16(Packet, position);
            position += 2;
        }
        v = (Int16[])arr.Clone();
    }
    public void WriteInt32Array(Int32[] v, int size)
    {
        for (int n = 0; n < size; n++)
        {
            Array.Copy(BitConverter.GetBytes(v[n]), 0, Packet, position, 4);
            position += 4;
        }
    }
    public void ReadInt32Array(out Int32[] v, int size)
    {
        Int32[] arr = new Int32[size];
        for (int n = 0; n < size; n++)
        {
            arr[n] = BitConverter.ToInt32(Packet, position);
            position += 4;
        }
        v = (Int32[])arr.Clone();
    }

    public void ReadFloats(out Single[] v, int size)
    {
        Single[] arr = new Single[size];
        for(int n=0; n<size; n++)
        {
            arr[ n ] = BitConverter.ToSingle(Packet, position);
            position  += 4;
        }
        v = (Single[])arr.Clone();
    }
    public void ReadDoubles(out Double[] v, int size)
    {
        Double[] arr = new Double[size];
        for (int n = 0; n < size; n++)
        {
            arr[n] = BitConverter.ToDouble(Packet, position);
            position += 8;
        }
        v = (Double[])arr.Clone();
    }
}
