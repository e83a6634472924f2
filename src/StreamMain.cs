/*
 * At startup, connects StreamClientSession and routes incoming data to webTex.OnRead. Every fixed
 * step, it polls the session and may send a heartbeat. A failed connect only sets connectError,
 * which OnGUI turns into a centred dialog whose OK button quits.
 */
using UnityEngine;


public class StreamMain : MonoBehaviour
{
	private bool connectError;

	private int connectedError;

	private byte[] buffer = new byte[10];

	public WebcamTex webTex;

	private float heartTimer;

	public StreamMain()
	{
	}

	private void FixedUpdate()
	{
		StreamClientSession.Instance.OnReadSimple();
		this.ToHeartBeat();
	}

	private void OnApplicationQuit()
	{
		StreamClientSession.Instance.DisConnect();
	}

	private void OnGUI()
	{
		if (this.connectError)
		{
			int x = Screen.width / 2 - 100;
			int y = Screen.height / 2 - 50;
			GUI.BeginGroup(new Rect((float)x, (float)y, 200f, 100f));
			GUI.Box(new Rect(0f, 0f, 200f, 100f), string.Empty);
			GUI.Label(new Rect(20f, 20f, 180f, 50f), "Not Connect To Server");
			if (GUI.Button(new Rect(60f, 60f, 80f, 25f), "OK"))
			{
				Application.Quit();
			}
			GUI.EndGroup();
		}
	}

	private void Start()
	{
		if (!StreamClientSession.Instance.ConnectToServer("127.0.0.1", 3000, false))
		{
			this.connectError = true;
			return;
		}
		StreamClientSession.Instance.SetReadCallBack(new StreamPacketSession.FRead(this.webTex.OnRead));
		// The 10-byte buffer receives an Int16 zero. Packet 12 is sent with the stream position as
		// its length, and every heartbeat resends the same leading 2 bytes.
		NStream nStream = new NStream()
		{
			Packets = this.buffer
		};
		nStream.WriteInt16(0);
		StreamClientSession.Instance.WritePacket(12, nStream.Packets, (uint)nStream.Position);
	}

	private void ToHeartBeat()
	{
		this.heartTimer += Time.deltaTime;
		// Inside FixedUpdate, Time.deltaTime is the fixed step, so at 0.02 s this sends packet 30
		// roughly every 150 steps.
		if (this.heartTimer > 3f)
		{
			StreamClientSession.Instance.WritePacket(30, this.buffer, 2);
			this.heartTimer = 0f;
		}
	}
}
