// Stand-in for the webcam stream server that src/StreamMain.cs connects to (127.0.0.1:3000). It
// takes the frames of src/StreamPacketSession.cs (protocol, the constant 0xA610, a 2-byte body);
// after protocol 12 it sends the H.263 stream of stream.263 (made by ffmpeg from a test pattern,
// see GameServer.csproj) in raw pieces, over and over, until the viewer leaves. Protocol 30, the
// heartbeat, is only recorded ("30 from stream" in Received).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

public partial class GameServer
{
	TcpListener streamListener;

	public int StreamPort { get; private set; }

	public void StartStream(int port)
	{
		streamListener = new TcpListener(IPAddress.Loopback, port);
		streamListener.Start();
		StreamPort = ((IPEndPoint)streamListener.LocalEndpoint).Port;
		Thread(() => Accept(streamListener, ServeStream));
	}

	public void StopStream() { streamListener?.Stop(); }

	void ServeStream(TcpClient tcp)
	{
		NetworkStream s = tcp.GetStream();
		byte[] frame = new byte[10];
		bool sending = false;
		while (true)
		{
			int got = 0, n = 1;
			while (got < frame.Length && n > 0)
			{
				try { n = s.Read(frame, got, frame.Length - got); }
				catch (Exception) { n = 0; }
				got += n;
			}
			if (n == 0) break;
			uint protocol = BitConverter.ToUInt32(frame, 0);
			lock (gate) Received.Add(protocol + " from stream");
			if (protocol == 12 && !sending)
			{
				sending = true;
				Thread(() => SendStream(s));
			}
		}
		tcp.Close();
	}

	// About the file's own pace (10 pictures a second): 500 bytes every 50 ms.
	static void SendStream(NetworkStream s)
	{
		byte[] data = System.IO.File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "stream.263"));
		while (true)
		{
			for (int i = 0; i < data.Length; i += 500)
			{
				try { s.Write(data, i, Math.Min(500, data.Length - i)); }
				catch (Exception) { return; }
				System.Threading.Thread.Sleep(50);
			}
		}
	}
}
