/*
 * Resolves the game server endpoint. Start chooses the web root from gameServerType, passes server
 * and game type to WWWLocated, and takes a decryption key from one line of a text resource.
 * IGetIPAndPort downloads an encrypted "host:port" string, decrypts it with DC, and stores the
 * parts in the static ajaxIP and ajaxPort that TCPMainSimple reads. It then loads nextLevel, or
 * NetError if the request fails.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;


public class TCPIpGet : MonoBehaviour
{
	public string nextLevel;

	public int gameType;

	public string fname;

	public int idx;

	/// <summary>
	/// Static so the endpoint outlives this scene; the static constructor makes it empty rather
	/// than null until a fetch completes.
	/// </summary>
	public static string ajaxIP;

	public static int ajaxPort;

	public TCPIpGet.GameServerType gameServerType;

	static TCPIpGet()
	{
		TCPIpGet.ajaxIP = string.Empty;
	}

	public TCPIpGet()
	{
	}

	private void Start()
	{
		Screen.SetResolution(1280, 768, false);
		if (this.gameServerType == TCPIpGet.GameServerType.Open)
		{
			WWWLocated.root = "http://game-open.example/ajax_jquery/";
		}
		if (this.gameServerType == TCPIpGet.GameServerType.Secret)
		{
			WWWLocated.root = "http://game-secret.example/ajax_jquery/";
		}
		WWWLocated.Instance.gameServerType = (int)this.gameServerType;
		WWWLocated.Instance.gameType = this.gameType;
		TextAsset textAsset = (TextAsset)Resources.Load(this.fname);
		// Lines are split on '\n' only, and the Trim below drops a trailing '\r' from CRLF files.
		// An idx past the last line throws before any request starts.
		string[] keyLines = textAsset.text.Split(new char[] { '\n' });
		base.StartCoroutine(this.IGetIPAndPort(keyLines[this.idx].Trim()));
	}

	private void Update()
	{
	}

	public string DC(string Input, string key)
	{
		byte[] bytes;
		// Rijndael with a 128-bit block is AES. The key string must encode to 16, 24 or 32 UTF-8
		// bytes, or assigning Key throws.
		RijndaelManaged rijndaelManaged = new RijndaelManaged()
		{
			KeySize = 256,
			BlockSize = 128,
			Mode = CipherMode.CBC,
			Padding = PaddingMode.PKCS7,
			Key = Encoding.UTF8.GetBytes(key),
			IV = new byte[16]
		};
		ICryptoTransform decryptor = rijndaelManaged.CreateDecryptor();
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Write))
			{
				byte[] input = Convert.FromBase64String(Input);
				cryptoStream.Write(input, 0, input.Length);
			}
			// Read only after the CryptoStream is disposed, because disposing flushes the final
			// block and strips the PKCS7 padding; reading earlier would lose the tail.
			bytes = memoryStream.ToArray();
		}
		return Encoding.UTF8.GetString(bytes);
	}

	public IEnumerator IGet(string key)
	{
		WWW www = new WWW("asfsdf");
		yield return www;
		UnityEngine.Debug.Log(string.Concat("T:", www.text));
		UnityEngine.Debug.Log(string.Concat("T:", this.DC(www.text, key)));
	}

	public IEnumerator IGetIP()
	{
		WWW www = new WWW(WWWLocated.Instance.IP);
		UnityEngine.Debug.Log(string.Concat("GetIPsxxxx:(", WWWLocated.Instance.IP, ")"));
		yield return www;
		UnityEngine.Debug.Log(",,,,,,,,,,,");
		if (www.error == null)
		{
			TCPIpGet.ajaxIP = www.text;
			UnityEngine.Debug.Log(string.Concat("GetIP:(", TCPIpGet.ajaxIP, ")"));
			Application.LoadLevelAsync(this.nextLevel);
		}
		else
		{
			Application.LoadLevelAsync("NetError");
		}
		UnityEngine.Debug.Log(string.Concat("error:?", www.error));
	}

	public IEnumerator IGetIPAndPort(string key)
	{
		WWW www = new WWW(WWWLocated.Instance.getPort);
		yield return www;
		if (www.error == null)
		{
			// Expects "host:port": for example, "host:7000" gives ajaxIP "host" and ajaxPort 7000.
			// Text without a colon throws on address[1].
			string[] address = this.DC(www.text, key).Split(new char[] { ':' });
			TCPIpGet.ajaxIP = address[0];
			TCPIpGet.ajaxPort = Convert.ToInt32(address[1]);
			UnityEngine.Debug.Log(string.Concat("GetIP:(", TCPIpGet.ajaxIP, ") , ", TCPIpGet.ajaxPort));
			Application.LoadLevelAsync(this.nextLevel);
		}
		else
		{
			Application.LoadLevelAsync("NetError");
		}
	}

	public enum GameServerType
	{
		Open,
		Secret
	}
}
