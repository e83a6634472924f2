/*
 * Shows the push panel while SpinCodePack reports running, and on request joins its three running
 * strings into a message window. Static helpers gzip a string into Base64, prefixed by the
 * uncompressed byte length, and reverse that.
 */
using UnityEngine;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine.UI;

public class UIRunMsg : MonoBehaviour {

  public Text runText;
  public GameObject pushPanel;
  public GameObject msgPanel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
    if (SpinCodePack.Instance.running)
    {
      pushPanel.gameObject.SetActive(true);
    }
    else
    {
      pushPanel.gameObject.SetActive(false);
    }
  }

  public void OpenWindow()
  {
    // runningStr must hold at least three entries.
    runText.text = SpinCodePack.Instance.runningStr[0];
    runText.text += "\n";
    runText.text += SpinCodePack.Instance.runningStr[1];
    runText.text += "\n";
    runText.text += SpinCodePack.Instance.runningStr[2];

    msgPanel.SetActive(true);
  }

  public void PressClose()
  {
    msgPanel.SetActive(false);
  }

  /// <summary>
  /// Reverses CompressString: the first four bytes, in BitConverter's order, give the output size.
  /// The read loop continues because Read may return fewer bytes than asked.
  /// </summary>
  public static string DecompressString(string compressedText)
  {
    byte[] gZipBuffer = System.Convert.FromBase64String(compressedText);
    using (MemoryStream memoryStream = new MemoryStream())
    {
      int dataLength = System.BitConverter.ToInt32(gZipBuffer, 0);
      memoryStream.Write(gZipBuffer, 4, gZipBuffer.Length - 4);

      byte[] buffer = new byte[dataLength];

      memoryStream.Position = 0;
      using (GZipStream gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
      {
        int offset = 0;
        int read;
        while (offset < buffer.Length && (read = gZipStream.Read(buffer, offset, buffer.Length - offset)) > 0)
        {
          offset += read;
        }
      }

      return Encoding.UTF8.GetString(buffer);
    }
  }

  /// <summary>
  /// The gzip stream leaves ms open, so the compressed bytes, finished when the stream is disposed,
  /// can be read back. The prefix counts UTF-8 bytes: "abc" gives 3.
  /// </summary>
  public static string CompressString(string text)
  {
    byte[] buffer = Encoding.UTF8.GetBytes(text);
    MemoryStream ms = new MemoryStream();
    using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress, true))
    {
      zip.Write(buffer, 0, buffer.Length);
    }

    ms.Position = 0;
    byte[] compressed = new byte[ms.Length];
    ms.Read(compressed, 0, compressed.Length);

    byte[] gZipBuffer = new byte[compressed.Length + 4];
    System.Buffer.BlockCopy(compressed, 0, gZipBuffer, 4, compressed.Length);
    System.Buffer.BlockCopy(System.BitConverter.GetBytes(buffer.Length), 0, gZipBuffer, 0, 4);
    return System.Convert.ToBase64String(gZipBuffer);
  }
}
