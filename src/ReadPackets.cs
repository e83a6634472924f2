/// <summary>
/// Turns raw packet byte arrays into typed message objects, with one READ_ method per message and a
/// plain field-only class for each message below the reader class. Each reader follows the same
/// steps: borrow an NStream from Session.Instance.nPool, call Reset, attach the packet through
/// Packets, read the fields with ReadByte, ReadInt16, ReadInt32, ReadString or ReadBytes, return
/// the stream with Put, and return the filled object. The reads take no offsets, so where a field
/// sits in the packet depends on the reads before it. The read order inside a method is therefore
/// that message's wire layout, whatever order the class declares its fields in. The readers keep no
/// state of their own; the only shared state is the pool reached through the Session singleton.
/// </summary>
public class ReadPackets {
	public ReadPackets() {}
	#region READ_MSG_STATUS_NTF
	/// <summary>
	/// Layout: three 16-bit flags, then gongji_memo read with a length argument of 512, then status
	/// and is_outmoney. Moving the ReadString call would put status and is_outmoney on different
	/// bytes.
	/// </summary>
	public S_MSG_STATUS_NTF READ_MSG_STATUS_NTF (byte[] packet) {
		S_MSG_STATUS_NTF obj = new S_MSG_STATUS_NTF ();
		// The stream is borrowed from the shared pool, not created here, and must go back through
		// Put when reading ends so that later readers can use it again.
		NStream nStream = Session.Instance.nPool.Get ();
		// Reset comes before the packet is attached, so a pooled stream used for an earlier
		// message does not start from that message's state.
		nStream.Reset ();
		nStream.Packets = packet;

		obj.is_out = nStream.ReadInt16 ();
		obj.is_say = nStream.ReadInt16 ();
		obj.is_gift = nStream.ReadInt16 ();
		nStream.ReadString (out obj.gongji_memo, 512);
		obj.status = nStream.ReadInt16 ();
		obj.is_outmoney = nStream.ReadInt16 ();

		// Put runs only after the last read. Every value the caller needs is already in obj, as
		// shorts and a string, so the returned object holds no reference to the pooled stream.
		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_USERLOGIN_REQ
	/// <summary>
	/// Three strings, each read with a length argument of 20, in the order id, pw, ip. Their order
	/// in the packet is fixed by the order of these three calls.
	/// </summary>
	public S_MSG_USERLOGIN_REQ READ_MSG_USERLOGIN_REQ (byte[] packet) {
		S_MSG_USERLOGIN_REQ obj = new S_MSG_USERLOGIN_REQ ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		nStream.ReadString (out obj.id, 20);
		nStream.ReadString (out obj.pw, 20);
		nStream.ReadString (out obj.ip, 20);

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_USERLOGIN_ANS
	/// <summary>
	/// One result byte, then the answer string read with a length argument of 100.
	/// </summary>
	public S_MSG_USERLOGIN_ANS READ_MSG_USERLOGIN_ANS (byte[] packet) {
		S_MSG_USERLOGIN_ANS obj = new S_MSG_USERLOGIN_ANS ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.result = nStream.ReadByte ();
		nStream.ReadString (out obj.answer, 100);

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_EATPOOL_NTF
	/// <summary>
	/// Only the single result byte is read, and any later bytes in the packet are left unread.
	/// </summary>
	public S_MSG_EATPOOL_NTF READ_MSG_EATPOOL_NTF (byte[] packet) {
		S_MSG_EATPOOL_NTF obj = new S_MSG_EATPOOL_NTF ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.result = nStream.ReadByte ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_USERLOGOUT_REQ
	/// <summary>
	/// Reads only id, with the same length argument of 20 that the login request uses for its id.
	/// </summary>
	public S_MSG_USERLOGOUT_REQ READ_MSG_USERLOGOUT_REQ (byte[] packet) {
		S_MSG_USERLOGOUT_REQ obj = new S_MSG_USERLOGOUT_REQ ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		nStream.ReadString (out obj.id, 20);

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_USERLOGOUT_ANS
	public S_MSG_USERLOGOUT_ANS READ_MSG_USERLOGOUT_ANS (byte[] packet) {
		S_MSG_USERLOGOUT_ANS obj = new S_MSG_USERLOGOUT_ANS ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.result = nStream.ReadByte ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_POINT_CHAT_NTF
	/// <summary>
	/// Strings and 16-bit values alternate. roomNo (20) and pointInfo (50) come first, then isPopup
	/// and popupImageSeg, then nickName (20), so the two short reads sit between the string reads.
	/// </summary>
	public S_MSG_POINT_CHAT_NTF READ_MSG_POINT_CHAT_NTF (byte[] packet) {
		S_MSG_POINT_CHAT_NTF obj = new S_MSG_POINT_CHAT_NTF ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		nStream.ReadString (out obj.roomNo, 20);
		nStream.ReadString (out obj.pointInfo, 50);
		obj.isPopup = nStream.ReadInt16 ();
		obj.popupImageSeg = nStream.ReadInt16 ();
		nStream.ReadString (out obj.nickName, 20);

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_GIFT2COIN_REQ
	/// <summary>
	/// Four 32-bit values in the order startgift, startcoin, endgift, endcoin. The method only
	/// copies them and checks no relation between the start and end pairs.
	/// </summary>
	public S_MSG_GIFT2COIN_REQ READ_MSG_GIFT2COIN_REQ (byte[] packet) {
		S_MSG_GIFT2COIN_REQ obj = new S_MSG_GIFT2COIN_REQ ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.startgift = nStream.ReadInt32 ();
		obj.startcoin = nStream.ReadInt32 ();
		obj.endgift = nStream.ReadInt32 ();
		obj.endcoin = nStream.ReadInt32 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_GIFT2COIN_ANS
	/// <summary>
	/// Most result fields read in this file are single bytes, but this one is read with ReadInt16
	/// and stored as a short, so the packet must carry two bytes for it.
	/// </summary>
	public S_MSG_GIFT2COIN_ANS READ_MSG_GIFT2COIN_ANS (byte[] packet) {
		S_MSG_GIFT2COIN_ANS obj = new S_MSG_GIFT2COIN_ANS ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.result = nStream.ReadInt16 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_MONEY2COIN_REQ
	/// <summary>
	/// The whole message is a single 32-bit addmoney value.
	/// </summary>
	public S_MSG_MONEY2COIN_REQ READ_MSG_MONEY2COIN_REQ (byte[] packet) {
		S_MSG_MONEY2COIN_REQ obj = new S_MSG_MONEY2COIN_REQ ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.addmoney = nStream.ReadInt32 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_MONEY2COIN_ANS
	/// <summary>
	/// coin is read before money, so the packet carries coin first even though the class declares
	/// money first. Swapping these two lines would exchange the two values.
	/// </summary>
	public S_MSG_MONEY2COIN_ANS READ_MSG_MONEY2COIN_ANS (byte[] packet) {
		S_MSG_MONEY2COIN_ANS obj = new S_MSG_MONEY2COIN_ANS ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.coin = nStream.ReadInt32 ();
		obj.money = nStream.ReadInt32 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_ROOMIN_REQ
	/// <summary>
	/// A single 32-bit roomSeq, the same layout as READ_MSG_ROOMOUT_REQ.
	/// </summary>
	public S_MSG_ROOMIN_REQ READ_MSG_ROOMIN_REQ (byte[] packet) {
		S_MSG_ROOMIN_REQ obj = new S_MSG_ROOMIN_REQ ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.roomSeq = nStream.ReadInt32 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_ROOMIN_ANS
	/// <summary>
	/// Five reads: the result byte, roomSeq and pool as 32-bit values, then cherry2_ct and bell_ct
	/// as single bytes.
	/// </summary>
	public S_MSG_ROOMIN_ANS READ_MSG_ROOMIN_ANS (byte[] packet) {
		S_MSG_ROOMIN_ANS obj = new S_MSG_ROOMIN_ANS ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.result = nStream.ReadByte ();
		obj.roomSeq = nStream.ReadInt32 ();
		obj.pool = nStream.ReadInt32 ();
		obj.cherry2_ct = nStream.ReadByte ();
		obj.bell_ct = nStream.ReadByte ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_ROOMOUT_REQ
	public S_MSG_ROOMOUT_REQ READ_MSG_ROOMOUT_REQ (byte[] packet) {
		S_MSG_ROOMOUT_REQ obj = new S_MSG_ROOMOUT_REQ ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.roomSeq = nStream.ReadInt32 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_ROOMOUT_ANS
	/// <summary>
	/// Nothing is read. The stream is borrowed, reset and returned unused, so result in the
	/// returned object is always the byte default 0, whatever the packet holds.
	/// </summary>
	public S_MSG_ROOMOUT_ANS READ_MSG_ROOMOUT_ANS (byte[] packet) {
		S_MSG_ROOMOUT_ANS obj = new S_MSG_ROOMOUT_ANS ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_ROOMIN_37ST_REQ
	/// <summary>
	/// A single 32-bit roomSeq, read the same way as in READ_MSG_ROOMIN_REQ.
	/// </summary>
	public S_MSG_ROOMIN_37ST_REQ READ_MSG_ROOMIN_37ST_REQ (byte[] packet) {
		S_MSG_ROOMIN_37ST_REQ obj = new S_MSG_ROOMIN_37ST_REQ ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.roomSeq = nStream.ReadInt32 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_ROOMIN_37ST_ANS
	/// <summary>
	/// The result byte, a 32-bit roomSeq, then gameMode and fev as two 16-bit reads.
	/// </summary>
	public S_MSG_ROOMIN_37ST_ANS READ_MSG_ROOMIN_37ST_ANS (byte[] packet) {
		S_MSG_ROOMIN_37ST_ANS obj = new S_MSG_ROOMIN_37ST_ANS ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.result = nStream.ReadByte ();
		obj.roomSeq = nStream.ReadInt32 ();
		obj.gameMode = nStream.ReadInt16 ();
		obj.fev = nStream.ReadInt16 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_ROOMOUT_37ST_REQ
	/// <summary>
	/// A single 32-bit roomSeq.
	/// </summary>
	public S_MSG_ROOMOUT_37ST_REQ READ_MSG_ROOMOUT_37ST_REQ (byte[] packet) {
		S_MSG_ROOMOUT_37ST_REQ obj = new S_MSG_ROOMOUT_37ST_REQ ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.roomSeq = nStream.ReadInt32 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_ROOMOUT_37ST_ANS
	/// <summary>
	/// As in READ_MSG_ROOMOUT_ANS, no read is made, so result stays 0.
	/// </summary>
	public S_MSG_ROOMOUT_37ST_ANS READ_MSG_ROOMOUT_37ST_ANS (byte[] packet) {
		S_MSG_ROOMOUT_37ST_ANS obj = new S_MSG_ROOMOUT_37ST_ANS ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_TURNSTART_37ST_REQ
	/// <summary>
	/// Reads roomNo with a length argument of 5, the same value READ_MSG_TURNSTART_REQ uses for its
	/// roomNo.
	/// </summary>
	public S_MSG_TURNSTART_37ST_REQ READ_MSG_TURNSTART_37ST_REQ (byte[] packet) {
		S_MSG_TURNSTART_37ST_REQ obj = new S_MSG_TURNSTART_37ST_REQ ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		nStream.ReadString (out obj.roomNo, 5);

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_TURNSTART_37ST_ANS
	/// <summary>
	/// Nine reads in this order: the result byte, gift, coin and money as 32-bit values, item with
	/// a length argument of 10, gameMode as 16-bit, score as 32-bit, then baedang and fev as
	/// 16-bit. Because item sits in the middle, every field after it depends on how ReadString
	/// treats that length argument.
	/// </summary>
	public S_MSG_TURNSTART_37ST_ANS READ_MSG_TURNSTART_37ST_ANS (byte[] packet) {
		S_MSG_TURNSTART_37ST_ANS obj = new S_MSG_TURNSTART_37ST_ANS ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.result = nStream.ReadByte ();
		obj.gift = nStream.ReadInt32 ();
		obj.coin = nStream.ReadInt32 ();
		obj.money = nStream.ReadInt32 ();
		nStream.ReadString (out obj.item, 10);
		obj.gameMode = nStream.ReadInt16 ();
		obj.score = nStream.ReadInt32 ();
		obj.baedang = nStream.ReadInt16 ();
		obj.fev = nStream.ReadInt16 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_GAMECHAT_REQ
	/// <summary>
	/// The chat text is read with a length argument of 128. The request and the answer share this
	/// one-field layout.
	/// </summary>
	public S_MSG_GAMECHAT_REQ READ_MSG_GAMECHAT_REQ (byte[] packet) {
		S_MSG_GAMECHAT_REQ obj = new S_MSG_GAMECHAT_REQ ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		nStream.ReadString (out obj.str, 128);

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_GAMECHAT_ANS
	/// <summary>
	/// Same single 128-length string as READ_MSG_GAMECHAT_REQ.
	/// </summary>
	public S_MSG_GAMECHAT_ANS READ_MSG_GAMECHAT_ANS (byte[] packet) {
		S_MSG_GAMECHAT_ANS obj = new S_MSG_GAMECHAT_ANS ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		nStream.ReadString (out obj.str, 128);

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_TURNSTART_REQ
	/// <summary>
	/// A string, three 16-bit values, then two raw byte runs. ReadBytes gets a count of 3 for hold
	/// and 8 for linebet, the same sizes as the arrays the class creates in its initializers.
	/// </summary>
	public S_MSG_TURNSTART_REQ READ_MSG_TURNSTART_REQ (byte[] packet) {
		S_MSG_TURNSTART_REQ obj = new S_MSG_TURNSTART_REQ ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		nStream.ReadString (out obj.roomNo, 5);
		obj.bet = nStream.ReadInt16 ();
		obj.coin = nStream.ReadInt16 ();
		obj.step = nStream.ReadInt16 ();
		// hold is an out argument, so whatever array ReadBytes assigns replaces the three-element
		// array from the field initializer.
		nStream.ReadBytes (out obj.hold, 3);
		nStream.ReadBytes (out obj.linebet, 8);

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_TURNSTART_ANS
	/// <summary>
	/// The 9-byte rell block comes straight after result and before gift, although the class
	/// declares rell after all of its scalar fields.
	/// </summary>
	public S_MSG_TURNSTART_ANS READ_MSG_TURNSTART_ANS (byte[] packet) {
		S_MSG_TURNSTART_ANS obj = new S_MSG_TURNSTART_ANS ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.result = nStream.ReadByte ();
		nStream.ReadBytes (out obj.rell, 9);
		obj.gift = nStream.ReadInt32 ();
		obj.coin = nStream.ReadInt32 ();
		obj.money = nStream.ReadInt32 ();
		obj.pool = nStream.ReadInt32 ();
		obj.thisPool = nStream.ReadInt32 ();
		// eventmode, and later cherry2EventAbandon and bellEventAbandon, are 16-bit reads placed
		// between 32-bit ones. Changing any of them to ReadInt32 would move every field after it.
		obj.eventmode = nStream.ReadInt16 ();
		obj.score = nStream.ReadInt32 ();
		obj.cherry2EventAbandon = nStream.ReadInt16 ();
		obj.bellEventAbandon = nStream.ReadInt16 ();
		// The packet ends with two byte runs: 2 bytes for eventOn, then 4 for eventCount.
		nStream.ReadBytes (out obj.eventOn, 2);
		nStream.ReadBytes (out obj.eventCount, 4);

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_EATCOIN_NTF
	/// <summary>
	/// A single 16-bit multi value.
	/// </summary>
	public S_MSG_EATCOIN_NTF READ_MSG_EATCOIN_NTF (byte[] packet) {
		S_MSG_EATCOIN_NTF obj = new S_MSG_EATCOIN_NTF ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.multi = nStream.ReadInt16 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_DOUBLEUP_REQ
	/// <summary>
	/// A single 16-bit flag.
	/// </summary>
	public S_MSG_DOUBLEUP_REQ READ_MSG_DOUBLEUP_REQ (byte[] packet) {
		S_MSG_DOUBLEUP_REQ obj = new S_MSG_DOUBLEUP_REQ ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.flag = nStream.ReadInt16 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_DOUBLEUP_ANS
	/// <summary>
	/// A single 16-bit degree.
	/// </summary>
	public S_MSG_DOUBLEUP_ANS READ_MSG_DOUBLEUP_ANS (byte[] packet) {
		S_MSG_DOUBLEUP_ANS obj = new S_MSG_DOUBLEUP_ANS ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.degree = nStream.ReadInt16 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_DOUBLEUP_RESULT
	/// <summary>
	/// multi then result, both 16-bit, so this result is a short, not a byte.
	/// </summary>
	public S_MSG_DOUBLEUP_RESULT READ_MSG_DOUBLEUP_RESULT (byte[] packet) {
		S_MSG_DOUBLEUP_RESULT obj = new S_MSG_DOUBLEUP_RESULT ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.multi = nStream.ReadInt16 ();
		obj.result = nStream.ReadInt16 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_USERINFO_MONEY
	/// <summary>
	/// type is a 16-bit read ahead of gift, coin and money, which are 32-bit. Turn answers use the
	/// same gift, coin, money order, while READ_MSG_REQUESTCHARGE_ANS reads coin, gift, money.
	/// </summary>
	public S_MSG_USERINFO_MONEY READ_MSG_USERINFO_MONEY (byte[] packet) {
		S_MSG_USERINFO_MONEY obj = new S_MSG_USERINFO_MONEY ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.type = nStream.ReadInt16 ();
		obj.gift = nStream.ReadInt32 ();
		obj.coin = nStream.ReadInt32 ();
		obj.money = nStream.ReadInt32 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_CON_CHECK_REQ
	/// <summary>
	/// The returned type declares no fields, so no read is made and the packet content is never
	/// looked at.
	/// </summary>
	public S_MSG_CON_CHECK_REQ READ_MSG_CON_CHECK_REQ (byte[] packet) {
		S_MSG_CON_CHECK_REQ obj = new S_MSG_CON_CHECK_REQ ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;
		
		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_CON_CHECK_ANS
	/// <summary>
	/// Only the result byte is read.
	/// </summary>
	public S_MSG_CON_CHECK_ANS READ_MSG_CON_CHECK_ANS (byte[] packet) {
		S_MSG_CON_CHECK_ANS obj = new S_MSG_CON_CHECK_ANS ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.result = nStream.ReadByte ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_REQUESTCHARGE_NTF
	/// <summary>
	/// Only the result byte is read.
	/// </summary>
	public S_MSG_REQUESTCHARGE_NTF READ_MSG_REQUESTCHARGE_NTF (byte[] packet) {
		S_MSG_REQUESTCHARGE_NTF obj = new S_MSG_REQUESTCHARGE_NTF ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.result = nStream.ReadByte ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_REQUESTCHARGE_REQ
	/// <summary>
	/// Reads userid with a length argument of 20.
	/// </summary>
	public S_MSG_REQUESTCHARGE_REQ READ_MSG_REQUESTCHARGE_REQ (byte[] packet) {
		S_MSG_REQUESTCHARGE_REQ obj = new S_MSG_REQUESTCHARGE_REQ ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		nStream.ReadString (out obj.userid, 20);

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_REQUESTCHARGE_ANS
	/// <summary>
	/// After result and userid (20), the three 32-bit amounts come as coin, gift, money, which
	/// differs from READ_MSG_USERINFO_MONEY. The 16-bit is_gift is the last read.
	/// </summary>
	public S_MSG_REQUESTCHARGE_ANS READ_MSG_REQUESTCHARGE_ANS (byte[] packet) {
		S_MSG_REQUESTCHARGE_ANS obj = new S_MSG_REQUESTCHARGE_ANS ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.result = nStream.ReadByte ();
		nStream.ReadString (out obj.userid, 20);
		obj.coin = nStream.ReadInt32 ();
		obj.gift = nStream.ReadInt32 ();
		obj.money = nStream.ReadInt32 ();
		obj.is_gift = nStream.ReadInt16 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_PT_GAME_CHAT
	/// <summary>
	/// The text field here is STR in capitals, not the str of the other chat messages. It is read
	/// with a length argument of 128 and followed by a 16-bit flag.
	/// </summary>
	public S_MSG_PT_GAME_CHAT READ_MSG_PT_GAME_CHAT (byte[] packet) {
		S_MSG_PT_GAME_CHAT obj = new S_MSG_PT_GAME_CHAT ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		nStream.ReadString (out obj.STR, 128);
		obj.flag = nStream.ReadInt16 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_PT_GAME_CHAT2
	/// <summary>
	/// Seven reads: who (32), str (128), then flag, channel and room as 16-bit values, sendnick
	/// (32), and notice last.
	/// </summary>
	public S_MSG_PT_GAME_CHAT2 READ_MSG_PT_GAME_CHAT2 (byte[] packet) {
		S_MSG_PT_GAME_CHAT2 obj = new S_MSG_PT_GAME_CHAT2 ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		nStream.ReadString (out obj.who, 32);
		nStream.ReadString (out obj.str, 128);
		obj.flag = nStream.ReadInt16 ();
		obj.channel = nStream.ReadInt16 ();
		obj.room = nStream.ReadInt16 ();
		nStream.ReadString (out obj.sendnick, 32);
		obj.notice = nStream.ReadInt16 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_PT_GAME_CHATALL
	/// <summary>
	/// channel here is a 10-byte run read with ReadBytes, not the 16-bit channel of the other chat
	/// messages. It comes between str and notice, and notice is read before flag.
	/// </summary>
	public S_MSG_PT_GAME_CHATALL READ_MSG_PT_GAME_CHATALL (byte[] packet) {
		S_MSG_PT_GAME_CHATALL obj = new S_MSG_PT_GAME_CHATALL ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		nStream.ReadString (out obj.who, 32);
		nStream.ReadString (out obj.str, 128);
		nStream.ReadBytes (out obj.channel, 10);
		obj.notice = nStream.ReadInt16 ();
		obj.flag = nStream.ReadInt16 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_PT_GAME_CHAT_USER
	/// <summary>
	/// Starts the same way as READ_MSG_PT_GAME_CHAT_USER2 (who, str, flag, channel, room), then
	/// adds a 16-bit p2pid at the end.
	/// </summary>
	public S_MSG_PT_GAME_CHAT_USER READ_MSG_PT_GAME_CHAT_USER (byte[] packet) {
		S_MSG_PT_GAME_CHAT_USER obj = new S_MSG_PT_GAME_CHAT_USER ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		nStream.ReadString (out obj.who, 32);
		nStream.ReadString (out obj.str, 128);
		obj.flag = nStream.ReadInt16 ();
		obj.channel = nStream.ReadInt16 ();
		obj.room = nStream.ReadInt16 ();
		obj.p2pid = nStream.ReadInt16 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_PT_GAME_CHAT_P2PID
	/// <summary>
	/// sendnick with a length argument of 32, then a 16-bit p2pid.
	/// </summary>
	public S_MSG_PT_GAME_CHAT_P2PID READ_MSG_PT_GAME_CHAT_P2PID (byte[] packet) {
		S_MSG_PT_GAME_CHAT_P2PID obj = new S_MSG_PT_GAME_CHAT_P2PID ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		nStream.ReadString (out obj.sendnick, 32);
		obj.p2pid = nStream.ReadInt16 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_PT_GAME_CHAT_USER2
	/// <summary>
	/// who (32) and str (128), then three 16-bit values: flag, channel, room.
	/// </summary>
	public S_MSG_PT_GAME_CHAT_USER2 READ_MSG_PT_GAME_CHAT_USER2 (byte[] packet) {
		S_MSG_PT_GAME_CHAT_USER2 obj = new S_MSG_PT_GAME_CHAT_USER2 ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		nStream.ReadString (out obj.who, 32);
		nStream.ReadString (out obj.str, 128);
		obj.flag = nStream.ReadInt16 ();
		obj.channel = nStream.ReadInt16 ();
		obj.room = nStream.ReadInt16 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
	#region READ_MSG_PT_ROOM_IN_USER
	/// <summary>
	/// Starts with two 16-bit values, chan then roomnum, then the strings userid and usernick (32
	/// each), and ends with a 16-bit flag.
	/// </summary>
	public S_MSG_PT_ROOM_IN_USER READ_MSG_PT_ROOM_IN_USER (byte[] packet) {
		S_MSG_PT_ROOM_IN_USER obj = new S_MSG_PT_ROOM_IN_USER ();
		NStream nStream = Session.Instance.nPool.Get ();
		nStream.Reset ();
		nStream.Packets = packet;

		obj.chan = nStream.ReadInt16 ();
		obj.roomnum = nStream.ReadInt16 ();
		nStream.ReadString (out obj.userid, 32);
		nStream.ReadString (out obj.usernick, 32);
		obj.flag = nStream.ReadInt16 ();

		Session.Instance.nPool.Put (nStream);
		return obj;
	}
	#endregion
}
#region S_MSG_STATUS_NTF
/// <summary>
/// Filled only by READ_MSG_STATUS_NTF. The order of these declarations has no effect on the packet
/// layout.
/// </summary>
public class S_MSG_STATUS_NTF {
	public short is_out;
	public short is_say;
	public short is_gift;
	/// <summary>
	/// Assigned through ReadString's out parameter. A freshly constructed instance holds null here.
	/// </summary>
	public string gongji_memo;
	public short status;
	public short is_outmoney;
	public S_MSG_STATUS_NTF() {}
}
#endregion
#region S_MSG_USERLOGIN_REQ
public class S_MSG_USERLOGIN_REQ {
	public string id;
	public string pw;
	public string ip;
	public S_MSG_USERLOGIN_REQ() {}
}
#endregion
#region S_MSG_USERLOGIN_ANS
public class S_MSG_USERLOGIN_ANS {
	public byte result;
	public string answer;
	public S_MSG_USERLOGIN_ANS() {}
}
#endregion
#region S_MSG_EATPOOL_NTF
public class S_MSG_EATPOOL_NTF {
	public byte result;
	public S_MSG_EATPOOL_NTF() {}
}
#endregion
#region S_MSG_USERLOGOUT_REQ
public class S_MSG_USERLOGOUT_REQ {
	public string id;
	public S_MSG_USERLOGOUT_REQ() {}
}
#endregion
#region S_MSG_USERLOGOUT_ANS
public class S_MSG_USERLOGOUT_ANS {
	public byte result;
	public S_MSG_USERLOGOUT_ANS() {}
}
#endregion
#region S_MSG_POINT_CHAT_NTF
public class S_MSG_POINT_CHAT_NTF {
	public string roomNo;
	public string pointInfo;
	public short isPopup;
	public short popupImageSeg;
	public string nickName;
	public S_MSG_POINT_CHAT_NTF() {}
}
#endregion
#region S_MSG_GIFT2COIN_REQ
public class S_MSG_GIFT2COIN_REQ {
	public int startgift;
	public int startcoin;
	public int endgift;
	public int endcoin;
	public S_MSG_GIFT2COIN_REQ() {}
}
#endregion
#region S_MSG_GIFT2COIN_ANS
public class S_MSG_GIFT2COIN_ANS {
	public short result;
	public S_MSG_GIFT2COIN_ANS() {}
}
#endregion
#region S_MSG_MONEY2COIN_REQ
public class S_MSG_MONEY2COIN_REQ {
	public int addmoney;
	public S_MSG_MONEY2COIN_REQ() {}
}
#endregion
#region S_MSG_MONEY2COIN_ANS
/// <summary>
/// Declared money then coin, but READ_MSG_MONEY2COIN_ANS fills coin first.
/// </summary>
public class S_MSG_MONEY2COIN_ANS {
	public int money;
	public int coin;
	public S_MSG_MONEY2COIN_ANS() {}
}
#endregion
#region S_MSG_ROOMIN_REQ
public class S_MSG_ROOMIN_REQ {
	public int roomSeq;
	public S_MSG_ROOMIN_REQ() {}
}
#endregion
#region S_MSG_ROOMIN_ANS
/// <summary>
/// The two counters are bytes, so each holds 0 to 255 as filled by ReadByte.
/// </summary>
public class S_MSG_ROOMIN_ANS {
	public byte result;
	public int roomSeq;
	public int pool;
	public byte cherry2_ct;
	public byte bell_ct;
	public S_MSG_ROOMIN_ANS() {}
}
#endregion
#region S_MSG_ROOMOUT_REQ
public class S_MSG_ROOMOUT_REQ {
	public int roomSeq;
	public S_MSG_ROOMOUT_REQ() {}
}
#endregion
#region S_MSG_ROOMOUT_ANS
public class S_MSG_ROOMOUT_ANS {
	/// <summary>
	/// READ_MSG_ROOMOUT_ANS never assigns this, so it keeps the default 0.
	/// </summary>
	public byte result;
	public S_MSG_ROOMOUT_ANS() {}
}
#endregion
#region S_MSG_ROOMIN_37ST_REQ
public class S_MSG_ROOMIN_37ST_REQ {
	public int roomSeq;
	public S_MSG_ROOMIN_37ST_REQ() {}
}
#endregion
#region S_MSG_ROOMIN_37ST_ANS
public class S_MSG_ROOMIN_37ST_ANS {
	public byte result;
	public int roomSeq;
	public short gameMode;
	public short fev;
	public S_MSG_ROOMIN_37ST_ANS() {}
}
#endregion
#region S_MSG_ROOMOUT_37ST_REQ
public class S_MSG_ROOMOUT_37ST_REQ {
	public int roomSeq;
	public S_MSG_ROOMOUT_37ST_REQ() {}
}
#endregion
#region S_MSG_ROOMOUT_37ST_ANS
public class S_MSG_ROOMOUT_37ST_ANS {
	/// <summary>
	/// READ_MSG_ROOMOUT_37ST_ANS never assigns this, so it keeps the default 0.
	/// </summary>
	public byte result;
	public S_MSG_ROOMOUT_37ST_ANS() {}
}
#endregion
#region S_MSG_TURNSTART_37ST_REQ
public class S_MSG_TURNSTART_37ST_REQ {
	public string roomNo;
	public S_MSG_TURNSTART_37ST_REQ() {}
}
#endregion
#region S_MSG_TURNSTART_37ST_ANS
public class S_MSG_TURNSTART_37ST_ANS {
	public byte result;
	public int gift;
	public int coin;
	public int money;
	/// <summary>
	/// Read with a length argument of 10 between money and gameMode.
	/// </summary>
	public string item;
	public short gameMode;
	public int score;
	public short baedang;
	public short fev;
	public S_MSG_TURNSTART_37ST_ANS() {}
}
#endregion
#region S_MSG_GAMECHAT_REQ
public class S_MSG_GAMECHAT_REQ {
	public string str;
	public S_MSG_GAMECHAT_REQ() {}
}
#endregion
#region S_MSG_GAMECHAT_ANS
public class S_MSG_GAMECHAT_ANS {
	public string str;
	public S_MSG_GAMECHAT_ANS() {}
}
#endregion
#region S_MSG_TURNSTART_REQ
public class S_MSG_TURNSTART_REQ {
	public string roomNo;
	public short bet;
	public short coin;
	public short step;
	/// <summary>
	/// This array is only a starting value. READ_MSG_TURNSTART_REQ replaces it through ReadBytes'
	/// out parameter.
	/// </summary>
	public byte[] hold = new byte[3];
	/// <summary>
	/// Replaced in the same way as hold, with a count of 8.
	/// </summary>
	public byte[] linebet = new byte[8];
	public S_MSG_TURNSTART_REQ() {}
}
#endregion
#region S_MSG_TURNSTART_ANS
public class S_MSG_TURNSTART_ANS {
	public byte result;
	public int gift;
	public int coin;
	public int money;
	public int pool;
	public int thisPool;
	public short eventmode;
	public int score;
	public short cherry2EventAbandon;
	public short bellEventAbandon;
	/// <summary>
	/// Declared last but read second. The 3-element arrays of other messages do not apply here: the
	/// reader passes a count of 9.
	/// </summary>
	public byte[] rell = new byte[9];
	/// <summary>
	/// eventOn and eventCount are replaced by ReadBytes with counts of 2 and 4.
	/// </summary>
	public byte[] eventOn = new byte[2];
	public byte[] eventCount = new byte[4];
	public S_MSG_TURNSTART_ANS() {}
}
#endregion
#region S_MSG_EATCOIN_NTF
public class S_MSG_EATCOIN_NTF {
	public short multi;
	public S_MSG_EATCOIN_NTF() {}
}
#endregion
#region S_MSG_DOUBLEUP_REQ
public class S_MSG_DOUBLEUP_REQ {
	public short flag;
	public S_MSG_DOUBLEUP_REQ() {}
}
#endregion
#region S_MSG_DOUBLEUP_ANS
public class S_MSG_DOUBLEUP_ANS {
	public short degree;
	public S_MSG_DOUBLEUP_ANS() {}
}
#endregion
#region S_MSG_DOUBLEUP_RESULT
public class S_MSG_DOUBLEUP_RESULT {
	public short multi;
	public short result;
	public S_MSG_DOUBLEUP_RESULT() {}
}
#endregion
#region S_MSG_USERINFO_MONEY
public class S_MSG_USERINFO_MONEY {
	public short type;
	public int gift;
	public int coin;
	public int money;
	public S_MSG_USERINFO_MONEY() {}
}
#endregion
#region S_MSG_CON_CHECK_REQ
/// <summary>
/// Has no fields. READ_MSG_CON_CHECK_REQ returns a new, empty instance for any packet.
/// </summary>
public class S_MSG_CON_CHECK_REQ {
	public S_MSG_CON_CHECK_REQ() {}
}
#endregion
#region S_MSG_CON_CHECK_ANS
public class S_MSG_CON_CHECK_ANS {
	public byte result;
	public S_MSG_CON_CHECK_ANS() {}
}
#endregion
#region S_MSG_REQUESTCHARGE_NTF
public class S_MSG_REQUESTCHARGE_NTF {
	public byte result;
	public S_MSG_REQUESTCHARGE_NTF() {}
}
#endregion
#region S_MSG_REQUESTCHARGE_REQ
public class S_MSG_REQUESTCHARGE_REQ {
	public string userid;
	public S_MSG_REQUESTCHARGE_REQ() {}
}
#endregion
#region S_MSG_REQUESTCHARGE_ANS
/// <summary>
/// The declared coin, gift, money order matches the read order in READ_MSG_REQUESTCHARGE_ANS.
/// </summary>
public class S_MSG_REQUESTCHARGE_ANS {
	public byte result;
	public string userid;
	public int coin;
	public int gift;
	public int money;
	public short is_gift;
	public S_MSG_REQUESTCHARGE_ANS() {}
}
#endregion
#region S_MSG_PT_GAME_CHAT
public class S_MSG_PT_GAME_CHAT {
	/// <summary>
	/// Upper-case name, unlike str in the other chat classes. Code that reads this field must use
	/// STR.
	/// </summary>
	public string STR;
	public short flag;
	public S_MSG_PT_GAME_CHAT() {}
}
#endregion
#region S_MSG_PT_GAME_CHAT2
public class S_MSG_PT_GAME_CHAT2 {
	public string who;
	public string str;
	public short flag;
	public short channel;
	public short room;
	public string sendnick;
	public short notice;
	public S_MSG_PT_GAME_CHAT2() {}
}
#endregion
#region S_MSG_PT_GAME_CHATALL
public class S_MSG_PT_GAME_CHATALL {
	public string who;
	public string str;
	public short notice;
	public short flag;
	/// <summary>
	/// A byte run of length 10, unlike the short channel fields of the other chat classes.
	/// </summary>
	public byte[] channel = new byte[10];
	public S_MSG_PT_GAME_CHATALL() {}
}
#endregion
#region S_MSG_PT_GAME_CHAT_USER
public class S_MSG_PT_GAME_CHAT_USER {
	public string who;
	public string str;
	public short flag;
	public short channel;
	public short room;
	public short p2pid;
	public S_MSG_PT_GAME_CHAT_USER() {}
}
#endregion
#region S_MSG_PT_GAME_CHAT_P2PID
public class S_MSG_PT_GAME_CHAT_P2PID {
	public string sendnick;
	public short p2pid;
	public S_MSG_PT_GAME_CHAT_P2PID() {}
}
#endregion
#region S_MSG_PT_GAME_CHAT_USER2
public class S_MSG_PT_GAME_CHAT_USER2 {
	public string who;
	public string str;
	public short flag;
	public short channel;
	public short room;
	public S_MSG_PT_GAME_CHAT_USER2() {}
}
#endregion
#region S_MSG_PT_ROOM_IN_USER
/// <summary>
/// chan and roomnum are shorts read before both strings.
/// </summary>
public class S_MSG_PT_ROOM_IN_USER {
	public short chan;
	public short roomnum;
	public string userid;
	public string usernick;
	public short flag;
	public S_MSG_PT_ROOM_IN_USER() {}
}
#endregion
