/*
 * Tests the client's network layer directly: PacketSession framing and reading, CQue order and
 * capacity, NStream fixed-width fields, double-up codes and the CCrypt round trip. Link pairs a
 * loopback TcpClient with its accepted peer and gives the client end to a synchronous session.
 * Feed writes from the peer, then runs one OnRead. Frame builds the 12-byte header the session
 * parses (int total length, packet number, protocol), followed by body bytes 1 to n.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

// The rules the connection rests on: PacketSession framing, CQue, NStream fields, CCrypt.
public class NetworkRulesTests
{
	sealed class Link : IDisposable
	{
		public readonly PacketSession Session = new PacketSession { useAsync = false };
		readonly TcpClient client = new TcpClient();
		readonly TcpClient peer;

		public Link()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			client.Connect((IPEndPoint)l.LocalEndpoint);
			// The listener is stopped once the peer is accepted; both ends stay open until
			// Dispose.
			peer = l.AcceptTcpClient();
			l.Stop();
			Session.NStream = client.GetStream();
		}

		// Sends the bytes from the peer and lets the session read them.
		public void Feed(byte[] bytes)
		{
			peer.GetStream().Write(bytes, 0, bytes.Length);
			// Polls up to about one second for the bytes to arrive. OnRead runs anyway, so a
			// missing write shows up as an empty queue.
			for (int i = 0; i < 100 && !Session.NStream.DataAvailable; i++) Thread.Sleep(10);
			Session.OnRead();
		}

		public uint[] Protocols()
		{
			CQue q = Session.GetReadQue();
			var list = new System.Collections.Generic.List<uint>();
			while (q.PopProtocol(out uint p, out uint len)) list.Add(p);
			return list.ToArray();
		}

		public void Dispose()
		{
			client.Close();
			peer.Close();
		}
	}

	/// <summary>
	/// For example, Frame(1, 98, 20) gives 32 bytes: a header of 32, 1 and 98, then bytes 1 to 20.
	/// </summary>
	static byte[] Frame(uint number, uint protocol, int bodyLength)
	{
		byte[] f = new byte[12 + bodyLength];
		BitConverter.GetBytes(12 + bodyLength).CopyTo(f, 0);
		BitConverter.GetBytes(number).CopyTo(f, 4);
		BitConverter.GetBytes(protocol).CopyTo(f, 8);
		for (int i = 0; i < bodyLength; i++) f[12 + i] = (byte)(i + 1);
		return f;
	}

	[Fact]
	public void FramingJoinsSplitFramesAndSeparatesJoinedOnes()
	{
		using (Link link = new Link())
		{
			byte[] f = Frame(1, 98, 20);
			// Ten bytes do not even hold the 12-byte header, so nothing may be queued yet.
			link.Feed(f.Take(10).ToArray());
			Assert.Empty(link.Protocols());
			link.Feed(f.Skip(10).ToArray());
			CQue q = link.Session.GetReadQue();
			Assert.True(q.PopProtocol());
			Assert.Equal(98u, q.GetProtocol());
			// The size is the body alone, 20, without the header.
			Assert.Equal(20u, q.GetDataSize());
			Assert.Equal(20, q.GetPacket()[19]);

			link.Feed(Frame(2, 6, 4).Concat(Frame(3, 300, 11)).ToArray());
			Assert.Equal(new uint[] { 6, 300 }, link.Protocols());
		}
	}

	[Fact]
	public void FramingDropsBadLengthsAndOldPacketNumbers()
	{
		using (Link link = new Link())
		{
			// A total below 12 discards everything buffered, the good frame behind it too.
			byte[] bad = Frame(1, 6, 0);
			BitConverter.GetBytes(5).CopyTo(bad, 0);
			link.Feed(bad.Concat(Frame(2, 98, 1)).ToArray());
			Assert.Empty(link.Protocols());

			// Number 5 is taken; 4 and a repeated 5 are dropped as not above the last number; 6 is
			// taken.
			link.Feed(Frame(5, 98, 1));
			link.Feed(Frame(4, 6, 1));
			link.Feed(Frame(5, 6, 1));
			link.Feed(Frame(6, 300, 1));
			Assert.Equal(new uint[] { 98, 300 }, link.Protocols());
		}
	}

	sealed class CountingStream : NetworkStream
	{
		public int Reads;

		public CountingStream(Socket socket) : base(socket) { }

		public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
		{
			Interlocked.Increment(ref Reads);
			return base.BeginRead(buffer, offset, count, callback, state);
		}
	}

	// The peer closing ends the async reading: the read that gets no bytes is the last one.
	[Fact]
	public void AsyncReadingStopsWhenThePeerCloses()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		using (TcpClient client = new TcpClient())
		{
			client.Connect((IPEndPoint)l.LocalEndpoint);
			// The accepted side is closed at once, so the first read gets zero bytes.
			l.AcceptTcpClient().Close();
			l.Stop();
			CountingStream s = new CountingStream(client.Client);
			PacketSession session = new PacketSession { NStream = s };
			session.StartAsync();
			for (int i = 0; i < 200 && !session.GetError(); i++) Thread.Sleep(10);
			// The extra 200 ms lets a further read start if one was going to, so the count of 1
			// proves none did.
			Thread.Sleep(200);
			Assert.True(session.GetError());
			Assert.Equal(1, s.Reads);
		}
	}

	[Fact]
	public void QueueKeepsOrderAndDropsWhatComesWhenFull()
	{
		CQue q = new CQue();
		q.Start();
		for (uint i = 1; i <= 120; i++) q.Push(i, BitConverter.GetBytes(i), 4);
		uint count = 0;
		while (q.Pop(out uint protocol, out byte[] data, out uint length))
		{
			count++;
			Assert.Equal(count, protocol);
			Assert.Equal(count, BitConverter.ToUInt32(data, 0));
		}
		// A queue of 100 slots holds 99; later pushes are dropped.
		Assert.Equal(99u, count);
		Assert.True(q.IsEmpty());
	}

	[Fact]
	public void FixedWidthStringsArePaddedCutAndCountedInUtf8Bytes()
	{
		NStream w = new NStream();
		// "ab" is padded with zeros to 5 bytes. "가나" is 6 UTF-8 bytes, three each, and fills its
		// width exactly, so the total is 5 + 6 + 2 = 13.
		w.WriteString("ab", 5);
		w.WriteString("가나", 6);
		w.WriteInt16(7);
		Assert.Equal(13u, w.PacketSize);
		Assert.Equal(new byte[] { (byte)'a', (byte)'b', 0, 0, 0 }, w.Packets.Take(5).ToArray());
		Assert.Equal(Encoding.UTF8.GetBytes("가나"), w.Packets.Skip(5).Take(6).ToArray());

		NStream r = new NStream();
		// The reader takes the writer's buffer, so the fields are read back in the order they were
		// written.
		r.Packets = w.Packets;
		r.ReadString(out string a, 5);
		r.ReadString(out string b, 6);
		Assert.Equal("ab", a);
		Assert.Equal("가나", b);
		Assert.Equal(7, r.ReadInt16());
	}

	// The double-up request, answer and result each carry their own code (66, 67, 68).
	[Fact]
	public void DoubleUpMessagesCarryTheirOwnCodes()
	{
		uint[] codes = { WritePackets.WRITE_MSG_DOUBLEUP_REQ(0).Protocols, WritePackets.WRITE_MSG_DOUBLEUP_ANS(2).Protocols, WritePackets.WRITE_MSG_DOUBLEUP_RESULT(2, 1).Protocols };
		Assert.Equal(new uint[] { 66, 67, 68 }, codes);
	}

	[Fact]
	public void CryptDecryptGivesTheSourceBack()
	{
		byte[] source = Encoding.UTF8.GetBytes("MSG_USERLOGIN_REQ user01 pass");
		CCrypt c = new CCrypt { Source = source, Dest = new byte[source.Length] };
		// Only the length of the source, from offset 0, is sealed into Dest.
		c.Encrypt(0, (uint)source.Length);
		byte[] sealedBytes = c.Dest;
		Assert.NotEqual(source, sealedBytes);
		CCrypt d = new CCrypt { Source = sealedBytes, Dest = new byte[source.Length] };
		d.Decrypt(0, (uint)source.Length);
		Assert.Equal(source, d.Dest);
	}
}
