/*
 * Keeps one client TCP connection, reached through Instance, and forwards calls to the
 * StreamPacketSession created when it connects. ConnectToServer must succeed before
 * SetReadCallBack is used, since packetSession is created there. WritePacket, OnRead and
 * OnReadSimple return early while not connected. GetError combines a flag set through SetError
 * with the packet session's own flag.
 */
using System;
using System.Net.Sockets;
using System.Net;

public class StreamClientSession
{
    private static StreamClientSession _instance = null;

    private StreamClientSession() { }
    public static StreamClientSession Instance
    {
        get { if (_instance == null) { _instance = new StreamClientSession(); } return _instance; }
    }
    public bool Pause { get; set; }

    public UInt32 outProtocol;
    public UInt32 outPacketLength;
    public byte[] outData;

    private StreamPacketSession packetSession;
    private StreamPacketSession writeSession;
    private TcpClient client;
    private bool useAsync = false;

    private bool connected = false;

    private IPAddress DnsToIp;

    /// <summary>
    /// An address stored by an earlier ReadDNS takes precedence, so ip is parsed only when no
    /// lookup was done.
    /// </summary>
    public bool ConnectToServer(string ip, int port, bool async)
    {
        Pause = false;
        connected = false;
        try
        {
            IPEndPoint serverEP;
            if (DnsToIp != null)
                serverEP = new IPEndPoint(DnsToIp, port);
            else
                serverEP = new IPEndPoint(IPAddress.Parse(ip), port);

            client = new TcpClient();
            client.Connect(serverEP);

            NetworkStream netStream = client.GetStream();
            // NoDelay turns off Nagle's algorithm, so small frames are sent at once.
            client.NoDelay = true;
            packetSession = new StreamPacketSession();

            packetSession.NStream = netStream;
            packetSession.useAsync = async;

            useAsync = async;
            connected = true;
        }
        catch (System.Net.Sockets.SocketException e)
        {
            // Only socket errors land here: the client is closed and false is returned.
            UnityEngine.Debug.Log(e.Message);
            client.Close();
            return false;
        }
        return true;
    }
    public void DisConnect()
    {
        if (connected) 
        { 
            connected = false; 
            client.Close(); 
        }
    }

    /// <summary>
    /// Keeps only the first address returned; with an empty list, DnsToIp stays as it was.
    /// </summary>
    public void ReadDNS(string domainName)
    {
        IPHostEntry myEntry = Dns.GetHostEntry(domainName);
        foreach (IPAddress address in myEntry.AddressList)
        {
            DnsToIp = address;
            break;
        }
    }
    public void SetReadCallBack(StreamPacketSession.FRead call)
    {
        packetSession.SetReadCallBack(call);
	}

    public bool WritePacket(UInt32 protocol, byte[] packet, UInt32 packetLength)
    {
        if (!connected) { return false; }
        return packetSession.WritePacket(protocol, packet, packetLength);
    }

    /// <summary>
    /// Does nothing when the session was connected with async set to true.
    /// </summary>
    public void OnRead()
    {
        if (!connected) { return; }

        if (!packetSession.useAsync)
        {
            packetSession.OnRead();
        }
    }
    public void OnReadSimple()
    {
        if (!connected) { return; }

        if (!packetSession.useAsync)
        {
            packetSession.OnReadSimple();
        }
    }


    bool error = false;
    public bool GetError()
    {
        if (error || packetSession.GetError()) return true;
        return false;
    }
    int errorCode = 0;
    public int GetErrorCode()
    {
        return errorCode;
    }
    /// <summary>
    /// Marks this object as failed; nothing here clears the flag, not even a new ConnectToServer.
    /// </summary>
    public void SetError(int errorcode = 0)
    {
        error = true;
        errorCode = errorcode;
    }
}
