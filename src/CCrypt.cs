/// <summary>
/// XORs each byte of a Source range into the same positions of Dest with bits 8–15 of a running
/// state seeded with KEY. Both directions advance that state from the encrypted byte, so Decrypt
/// undoes Encrypt.
/// </summary>
public class CCrypt
{
	private const int	C1	=	52845;
	private const int	C2	=	22719;
	private const int 	KEY =   72957;

	public byte[] Source {
		get;
		set;
	}
	
	public byte[] Dest {
		get;
		set;
	}

	public void Encrypt(uint startoffset, uint length)
	{
		int r = KEY;

		for (uint i=0; i<length; i++)
        {
            int p = (int)Source[i+startoffset];
			Dest[i+startoffset] = (byte)(p ^ (r >> 8));
			int c = (int)Dest[i+startoffset];
			r = (c  + r) * CCrypt.C1 + CCrypt.C2;
		}
	}

	public void Decrypt(uint startoffset, uint length)
	{
		int r = KEY;

		for (uint i=0; i<length; i++)
        {
            int c = (int)Source[i+startoffset];
			Dest[i+startoffset] = (byte)(c ^ (r >> 8));
			r = (c  + r) * CCrypt.C1 + CCrypt.C2;
		}

	}
}
