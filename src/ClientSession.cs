/*
 * Holds the single TCP connection of the app as a lazily created singleton. ConnectToServer or
 * ConnectWithTimeout opens a TcpClient and wraps its stream in a PacketSession, which reads on its
 * own when async is set. Otherwise the caller must pump OnRead. Outgoing packets go through
 * WritePacket, and received ones are taken from the PacketSession read queue by the ReadPacket
 * methods. ReadDNS can store a resolved address that ConnectToPolicy and ConnectToServer use in
 * place of their ip argument. SimpleCreate sets up a session without a socket.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class ClientSession
{
	private const int MAX_BUFFER_SIZE = 8192;

	public UInt32	outProtocol;
	public UInt32	outPacketLength;
	public Byte[]	outData;

	private static ClientSession _instance = null;

	private PacketSession 	packetSession;
	
	private PacketSession	writeSession;
	
	private TcpClient 		client;
	private TcpClient 		clientPolicy;

	private bool			useAsync;
    private bool            connected;
	
	private IPAddress		DnsToIp = null;

	private bool			error = false;
	private int				errorCode = 0;
    
    public bool             Pause { get; set; }

	private bool			simul = false;

	private ClientSession()
	{
    }
	
    /// <summary>
    /// Created on first access, without locking.
    /// </summary>
    public static ClientSession Instance
    {
        get 
		{
			if (_instance == null)
			{
				_instance = new ClientSession();
			}

			return _instance;
		}
    }
	
    /// <summary>
    /// Only probes whether a TCP connection to port 843 can be opened, then closes it at once. It
    /// returns false on a SocketException.
    /// </summary>
    public bool ConnectToPolicy( string ip)
    {
		connected = false;

        try
        {
			IPEndPoint ep;

			// An address stored by ReadDNS takes precedence over the ip argument.
			if(DnsToIp != null)
			{
				ep = new IPEndPoint(DnsToIp, 843);
			}
			else
			{
				ep = new IPEndPoint(IPAddress.Parse(ip), 843);
			}

			clientPolicy = new TcpClient ();
			
			clientPolicy.Connect(ep);
			clientPolicy.Close();
        }
        catch (SocketException err)
        {
			Debug.Log( err.Message );
			clientPolicy.Close();
            return false;
        }
		
		return true;
	}
	
    public bool ConnectToServer( string ip, int port, bool async)
    {
        Pause = false;

		// Closes any previous connection first; DisConnect acts only while connected is true.
		DisConnect();

		connected = false;

        try
        {
			IPEndPoint ep;

			if(DnsToIp != null)
			{
				ep = new IPEndPoint(DnsToIp, port);
			}
			else
			{
				ep = new IPEndPoint(IPAddress.Parse(ip), port);
			}

			client = new TcpClient ();
			
			client.Connect(ep);
			
			NetworkStream nStream = client.GetStream();
			client.ReceiveBufferSize = ClientSession.MAX_BUFFER_SIZE;
			client.SendBufferSize = ClientSession.MAX_BUFFER_SIZE;

			packetSession = new PacketSession(); 
			
			packetSession.NStream = nStream;

			packetSession.useAsync = async;

			// With async the PacketSession reads by itself; otherwise OnRead must be called
			// regularly to receive data.
			if (packetSession.useAsync)
			{
				packetSession.StartAsync();
			}

			useAsync = async;
			connected = true;

        }
        catch (SocketException err)
        {
			Debug.Log( err.Message );
			client.Close();
            return false;
        }
		
		return true;
	}
	
	/// <summary>
	/// Both are static and carry the connect result from CallBackMethod back to the waiting
	/// ConnectWithTimeout.
	/// </summary>
	private static ManualResetEvent TimeoutObject = new ManualResetEvent(false);
	private static Exception socketexception;

	public bool ConnectWithTimeout(string serverip, int serverport, int timeoutMSec, bool async)
	{
		DisConnect();
		TimeoutObject.Reset();
		socketexception = null;
		
		client = new TcpClient ();
		// The host string goes straight to BeginConnect, so an address stored by ReadDNS is not
		// used on this path.
		client.BeginConnect(serverip, serverport, new AsyncCallback(CallBackMethod), client);
		
		// Blocks the caller for up to timeoutMSec. A true result only means the callback finished,
		// so connected decides success.
		if (TimeoutObject.WaitOne(timeoutMSec, false))
		{
			if (connected)
			{
				client.ReceiveBufferSize = ClientSession.MAX_BUFFER_SIZE;
				client.SendBufferSize = ClientSession.MAX_BUFFER_SIZE;
				
				NetworkStream networkStream = client.GetStream();
				
				packetSession = new PacketSession(); 
				
				packetSession.NStream = networkStream;
				
				packetSession.useAsync = async;
				
				if (packetSession.useAsync)
				{
					packetSession.StartAsync();
				}
				
				useAsync = async;
				connected = true;
				
				return true;
			}
			else
			{
				client.Close();
				// Rethrows the exception caught in the callback, or NotConnected if the callback
				// found no socket to finish.
				throw socketexception ?? new SocketException((int)SocketError.NotConnected);
			}
		}
		else
		{
			client.Close();
			// On timeout the method throws instead of returning false, after closing the pending
			// client.
			throw new TimeoutException("TimeOut Exception");
		}
	}
	
	/// <summary>
	/// Marks the session connected without a socket. With simul set, WritePacket sends nothing and
	/// routes packets to WriteQue.
	/// </summary>
	public void SimpleCreate()
	{
		connected 	= true;
		simul		= true;

		packetSession = new PacketSession(); 
	}
	
	/// <summary>
	/// Completion callback of BeginConnect. The finally always signals TimeoutObject, so a failed
	/// connect wakes the waiter at once instead of after the full timeout.
	/// </summary>
	private void CallBackMethod(IAsyncResult asyncresult)
	{
		try
		{
			connected = false;
			TcpClient client = asyncresult.AsyncState as TcpClient;
			// Skips EndConnect when the TcpClient no longer has a socket, which leaves connected
			// false.
			if (client.Client != null)
			{
				client.EndConnect(asyncresult);
				connected = true;
			}
		}
		catch (Exception ee)
		{
			connected = false;
			socketexception = ee;                
		}
		finally
		{
			TimeoutObject.Set();
		}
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
	/// Keeps only the first resolved address. If the list is empty, DnsToIp keeps its previous
	/// value.
	/// </summary>
	public void ReadDNS(string domainName)
	{
		IPHostEntry hostInfo = Dns.GetHostEntry(domainName);
		
		foreach (IPAddress address in hostInfo.AddressList)
		{
			DnsToIp = address;
			break;
		}
	}

	public string ReadDNSToString(string domainName)
	{
		IPHostEntry hostInfo = Dns.GetHostEntry(domainName);
		
		foreach (IPAddress address in hostInfo.AddressList)
		{
			return address.ToString();
		}

		return string.Empty;
	}
	
    /// <summary>
    /// Returns false in simulation mode even though the packet was queued. Otherwise the result
    /// comes from PacketSession.WritePacket.
    /// </summary>
    public Boolean WritePacket( UInt32 protocol, byte[] packet, UInt32 packetLength )
    {
		if (simul)
		{
			WriteQue(protocol, packet, packetLength);
			return false;
		}
		else
		{
			return packetSession.WritePacket(protocol, packet, packetLength);
		}
    }
	
	public void WriteQue( UInt32 protocol, byte[] packet, UInt32 packetLength )
	{
        if (!connected)
            return;

		packetSession.WriteQue(protocol, packet, packetLength);
	}

    /// <summary>
    /// Only does work for a synchronous session; in async mode the call does nothing.
    /// </summary>
    public void OnRead()
    {
        if (!connected)
            return;

        if (!packetSession.useAsync)
        {
            packetSession.OnRead();
        }
    }

    /// <summary>
    /// Requires a session from a connect call or SimpleCreate. The returned packet is the full
    /// queue slot, so packetLength marks its real size.
    /// </summary>
    public Boolean ReadPacket(out UInt32 protocol, out byte[] packet, out UInt32 packetLength)
    {
        if (!packetSession.GetReadQue().IsEmpty())
        {
            packetSession.GetReadQue().Pop(out protocol, out packet, out packetLength);
            return true;
        }
			
        protocol = 0; 
        packet = null;
        packetLength = 0;       
        return false;
    }
	
	public Boolean ReadPacketProtocol(out UInt32 protocol, out UInt32 packetLength)
	{
        if (!packetSession.GetReadQue().IsEmpty())
		{
			packetSession.GetReadQue().PopProtocol(out protocol, out packetLength);
			return true;
		}
		
		protocol = 0; 
		packetLength = 0;
		return false;
	}
	
	/// <summary>
	/// Fills outData, outProtocol and outPacketLength from the read queue. outData is the queue's
	/// shared buffer and changes on the next such call.
	/// </summary>
	public Boolean ReadPacketProtocol()
	{
        if (!packetSession.GetReadQue().IsEmpty())
		{
			packetSession.GetReadQue().PopProtocol();

			outData = packetSession.GetReadQue().GetPacket();
			outProtocol = packetSession.GetReadQue().GetProtocol();
			outPacketLength = packetSession.GetReadQue().GetDataSize();

			return true;
		}
		
		return false;
	}

	public Byte[] GetPacket()
	{
		return packetSession.GetReadQue().GetPacket();
	}

	/// <summary>
	/// True once SetError has been called, since nothing in this class clears the flag, or while
	/// the PacketSession reports an error.
	/// </summary>
	public Boolean GetError()
	{
		if (error)
		{
			return true;
		}
		else if (packetSession != null && packetSession.GetError())
		{
			return true;
		}

		return false;
	}
	
	public int GetErrorCode()
	{
		return errorCode;
	}

	public void SetError(int errorcode = 0)
	{
		error = true;
		errorCode = errorcode;
	}
}
