/*
 * Decodes compressed frames from the native H263Lib into the assigned texture: Start sizes the
 * decoder and its output buffer to the texture, then each OnRead that decodes successfully
 * repaints the texture.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class WebcamTex : MonoBehaviour {

	public Texture2D tex;

	int ocount;
	byte[] outdata;

	[DllImport ("H263Lib")]
	private static extern void H263Init(int width, int height);
	[DllImport ("H263Lib")]
	private static extern int H263Decompress(byte[] cdata, int count, byte[] outdata, int ocount);

	// Use this for initialization
	void Start () 
	{
		H263Init(tex.width, tex.height);

		ocount = tex.width * tex.height * 3;
		outdata = new byte[ocount];
		for(int i=0;i<outdata.Length;i++)
		{
			outdata[i] = 0;
		}
	}

	public void OnRead(byte[] buffer, int size)
	{
		if(1 == H263Decompress(buffer, size, outdata, ocount))
		{
			Color[] pix = new Color[tex.width * tex.height];

			int ix = 0;
			for(int i=0;i<tex.width*tex.height;i++)
			{
				// The buffer holds 3 bytes per pixel in blue, green, red order, so they are
				// swapped into Color32 with full alpha.
				pix[i] = new Color32(outdata[ix+2], outdata[ix+1], outdata[ix+0], 255);
				ix+=3;
			}
			tex.SetPixels(pix);
			tex.Apply(false);
		}
	}

}
