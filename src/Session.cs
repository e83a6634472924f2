/// <summary>
/// Lazily created single instance holding two Hashtables, the PacketSession used for writing, and a
/// pool that keeps at most 100 returned NStream objects.
/// </summary>
internal class Session
{
    public System.Collections.Hashtable members = new System.Collections.Hashtable();
    public System.Collections.Hashtable memUserid = new System.Collections.Hashtable();
	
    public PacketSession writePacketSession = new PacketSession();
    public NStreamPool<NStream> nPool = new NStreamPool<NStream>( 100 );

    private static Session _instance = null;
    private Session() {}
    public static Session Instance
    {
        get { if( _instance == null ){ _instance = new Session(); } return _instance; }
    }
}
