/*
 * Static builders, one per message, each serializing its message into a pooled NStream. A builder
 * takes a stream from Session.Instance.nPool, resets it, sets Protocols to the message ID, and
 * appends fields in a fixed order. That order and each width argument form the wire layout, so the
 * peer's reader must change with them. Callers pass the stream's Packets and PacketSize to
 * ClientSession.WritePacket, as TCPMainSimple does for the connection check.
 */
using UnityEngine;


public class WritePackets
{
	public WritePackets()
	{
	}

	/// <summary>
	/// Layout: is_out, is_say and is_gift as Int16, gongji_memo at width 512, then status and
	/// is_outmoney as Int16.
	/// </summary>
	public static NStream WRITE_MSG_STATUS_NTF(S_MSG_STATUS_NTF cls)
	{
		// Reset comes before any field is written because pooled streams are reused between
		// messages.
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_STATUS_NTF;
		nStream.WriteInt16(cls.is_out);
		nStream.WriteInt16(cls.is_say);
		nStream.WriteInt16(cls.is_gift);
		nStream.WriteString(cls.gongji_memo, 512);
		nStream.WriteInt16(cls.status);
		nStream.WriteInt16(cls.is_outmoney);
		return nStream;
	}

	/// <summary>
	/// id, pw and ip, each written at width 20, in that order.
	/// </summary>
	public static NStream WRITE_MSG_USERLOGIN_REQ(string id, string pw, string ip)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_USERLOGIN_REQ;
		nStream.WriteString(id, 20);
		nStream.WriteString(pw, 20);
		nStream.WriteString(ip, 20);
		return nStream;
	}

	/// <summary>
	/// A result byte, followed by answer at width 100.
	/// </summary>
	public static NStream WRITE_MSG_USERLOGIN_ANS(S_MSG_USERLOGIN_ANS cls)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_USERLOGIN_ANS;
		nStream.WriteByte(cls.result);
		nStream.WriteString(cls.answer, 100);
		return nStream;
	}

	/// <summary>
	/// Only the id, at width 20.
	/// </summary>
	public static NStream WRITE_MSG_USERLOGOUT_REQ(string id)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_USERLOGOUT_REQ;
		nStream.WriteString(id, 20);
		return nStream;
	}

	/// <summary>
	/// A single result byte.
	/// </summary>
	public static NStream WRITE_MSG_USERLOGOUT_ANS(byte result)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_USERLOGOUT_ANS;
		nStream.WriteByte(result);
		return nStream;
	}

	/// <summary>
	/// roomNo at width 20, pointInfo at width 50, isPopup and popupImageSeg as Int16, then nickName
	/// at width 20.
	/// </summary>
	public static NStream WRITE_MSG_POINT_CHAT_NTF(string roomNo, string pointInfo, short isPopup, short popupImageSeg, string nickName)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_POINT_CHAT_NTF;
		nStream.WriteString(roomNo, 20);
		nStream.WriteString(pointInfo, 50);
		nStream.WriteInt16(isPopup);
		nStream.WriteInt16(popupImageSeg);
		nStream.WriteString(nickName, 20);
		return nStream;
	}

	/// <summary>
	/// Four Int32 values: the start gift and coin pair, then the end pair.
	/// </summary>
	public static NStream WRITE_MSG_GIFT2COIN_REQ(int startgift, int startcoin, int endgift, int endcoin)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_GIFT2COIN_REQ;
		nStream.WriteInt32(startgift);
		nStream.WriteInt32(startcoin);
		nStream.WriteInt32(endgift);
		nStream.WriteInt32(endcoin);
		return nStream;
	}

	/// <summary>
	/// result as a single Int16.
	/// </summary>
	public static NStream WRITE_MSG_GIFT2COIN_ANS(short result)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_GIFT2COIN_ANS;
		nStream.WriteInt16(result);
		return nStream;
	}

	/// <summary>
	/// One Int32 amount.
	/// </summary>
	public static NStream WRITE_MSG_MONEY2COIN_REQ(int addmoney)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_MONEY2COIN_REQ;
		nStream.WriteInt32(addmoney);
		return nStream;
	}

	/// <summary>
	/// coin, then money, both as Int32.
	/// </summary>
	public static NStream WRITE_MSG_MONEY2COIN_ANS(int coin, int money)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_MONEY2COIN_ANS;
		nStream.WriteInt32(coin);
		nStream.WriteInt32(money);
		return nStream;
	}

	/// <summary>
	/// Chat text at width 128; the ANS builder below writes the same layout under a different
	/// protocol ID.
	/// </summary>
	public static NStream WRITE_MSG_GAMECHAT_REQ(string str)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_GAMECHAT_REQ;
		nStream.WriteString(str, 128);
		return nStream;
	}

	public static NStream WRITE_MSG_GAMECHAT_ANS(string str)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_GAMECHAT_ANS;
		nStream.WriteString(str, 128);
		return nStream;
	}

	/// <summary>
	/// roomNo at width 5; bet, coin and step as Int16; then 3 bytes of hold and 8 bytes of linebet.
	/// </summary>
	public static NStream WRITE_MSG_TURNSTART_REQ(S_MSG_TURNSTART_REQ cls)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_TURNSTART_REQ;
		nStream.WriteString(cls.roomNo, 5);
		nStream.WriteInt16(cls.bet);
		nStream.WriteInt16(cls.coin);
		nStream.WriteInt16(cls.step);
		nStream.WriteBytes(cls.hold, 3);
		nStream.WriteBytes(cls.linebet, 8);
		return nStream;
	}

	/// <summary>
	/// A result byte only.
	/// </summary>
	public static NStream WRITE_MSG_EATPOOL_NTF(byte result)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_EATPOOL_NTF;
		nStream.WriteByte(result);
		return nStream;
	}

	/// <summary>
	/// The largest layout. It has a result byte and 9 bytes of rell, then gift, coin, money, pool
	/// and thisPool as Int32. After that come eventmode as Int16, score as Int32, the two abandon
	/// values as Int16, then 2 bytes of eventOn and 4 bytes of eventCount.
	/// </summary>
	public static NStream WRITE_MSG_TURNSTART_ANS(S_MSG_TURNSTART_ANS cls)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_TURNSTART_ANS;
		nStream.WriteByte(cls.result);
		nStream.WriteBytes(cls.rell, 9);
		nStream.WriteInt32(cls.gift);
		nStream.WriteInt32(cls.coin);
		nStream.WriteInt32(cls.money);
		nStream.WriteInt32(cls.pool);
		nStream.WriteInt32(cls.thisPool);
		nStream.WriteInt16(cls.eventmode);
		nStream.WriteInt32(cls.score);
		nStream.WriteInt16(cls.cherry2EventAbandon);
		nStream.WriteInt16(cls.bellEventAbandon);
		nStream.WriteBytes(cls.eventOn, 2);
		nStream.WriteBytes(cls.eventCount, 4);
		return nStream;
	}

	/// <summary>
	/// multi as one Int16.
	/// </summary>
	public static NStream WRITE_MSG_EATCOIN_NTF(short multi)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_EATCOIN_NTF;
		nStream.WriteInt16(multi);
		return nStream;
	}

	/// <summary>
	/// type as Int16, then gift, coin and money as Int32.
	/// </summary>
	public static NStream WRITE_MSG_USERINFO_MONEY(S_MSG_USERINFO_MONEY cls)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_USERINFO_MONEY;
		nStream.WriteInt16(cls.type);
		nStream.WriteInt32(cls.gift);
		nStream.WriteInt32(cls.coin);
		nStream.WriteInt32(cls.money);
		return nStream;
	}

	/// <summary>
	/// flag as one Int16.
	/// </summary>
	public static NStream WRITE_MSG_DOUBLEUP_REQ(short flag)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_DOUBLEUP_REQ;
		nStream.WriteInt16(flag);
		return nStream;
	}

	/// <summary>
	/// degree as one Int16.
	/// </summary>
	public static NStream WRITE_MSG_DOUBLEUP_ANS(short degree)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_DOUBLEUP_ANS;
		nStream.WriteInt16(degree);
		return nStream;
	}

	/// <summary>
	/// multi, then result, both as Int16.
	/// </summary>
	public static NStream WRITE_MSG_DOUBLEUP_RESULT(short multi, short result)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_DOUBLEUP_RESULT;
		nStream.WriteInt16(multi);
		nStream.WriteInt16(result);
		return nStream;
	}

	/// <summary>
	/// The argument is written as is; TCPMainSimple passes 0 for its periodic connection check.
	/// </summary>
	public static NStream WRITE_MSG_CON_CHECK_REQ(short nouse)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_CON_CHECK_REQ;
		nStream.WriteInt16(nouse);
		return nStream;
	}

	/// <summary>
	/// A result byte only.
	/// </summary>
	public static NStream WRITE_MSG_CON_CHECK_ANS(byte result)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_CON_CHECK_ANS;
		nStream.WriteByte(result);
		return nStream;
	}

	/// <summary>
	/// roomSeq as Int32.
	/// </summary>
	public static NStream WRITE_MSG_ROOMIN_REQ(int roomSeq)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_ROOMIN_REQ;
		nStream.WriteInt32(roomSeq);
		return nStream;
	}

	/// <summary>
	/// A result byte, roomSeq and pool as Int32, then cherry2_ct and bell_ct as single bytes.
	/// </summary>
	public static NStream WRITE_MSG_ROOMIN_ANS(S_MSG_ROOMIN_ANS cls)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_ROOMIN_ANS;
		nStream.WriteByte(cls.result);
		nStream.WriteInt32(cls.roomSeq);
		nStream.WriteInt32(cls.pool);
		nStream.WriteByte(cls.cherry2_ct);
		nStream.WriteByte(cls.bell_ct);
		return nStream;
	}

	/// <summary>
	/// roomSeq as Int32.
	/// </summary>
	public static NStream WRITE_MSG_ROOMOUT_REQ(int roomSeq)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_ROOMOUT_REQ;
		nStream.WriteInt32(roomSeq);
		return nStream;
	}

	/// <summary>
	/// No payload: only the protocol ID is set.
	/// </summary>
	public static NStream WRITE_MSG_ROOMOUT_ANS()
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_ROOMOUT_ANS;
		return nStream;
	}

	/// <summary>
	/// The name lacks the MSG_ prefix, but the builder sets MSG_REQUESTCHARGE_REQ; userid is
	/// written at width 20.
	/// </summary>
	public static NStream WRITE_REQUESTCHARGE_REQ(string userid)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_REQUESTCHARGE_REQ;
		nStream.WriteString(userid, 20);
		return nStream;
	}

	/// <summary>
	/// A result byte, userid at width 20, then coin, gift and money as Int32, and is_gift as Int16.
	/// Coin comes before gift here, unlike in USERINFO_MONEY.
	/// </summary>
	public static NStream WRITE_MSG_REQUESTCHARGE_ANS(S_MSG_REQUESTCHARGE_ANS cls)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_REQUESTCHARGE_ANS;
		nStream.WriteByte(cls.result);
		nStream.WriteString(cls.userid, 20);
		nStream.WriteInt32(cls.coin);
		nStream.WriteInt32(cls.gift);
		nStream.WriteInt32(cls.money);
		nStream.WriteInt16(cls.is_gift);
		return nStream;
	}

	/// <summary>
	/// A result byte only.
	/// </summary>
	public static NStream WRITE_MSG_REQUESTCHARGE_NTF(byte result)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_REQUESTCHARGE_NTF;
		nStream.WriteByte(result);
		return nStream;
	}

	/// <summary>
	/// STR at width 128, then flag as Int16.
	/// </summary>
	public static NStream WRITE_MSG_PT_GAME_CHAT(S_MSG_PT_GAME_CHAT cls)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_PT_GAME_CHAT;
		nStream.WriteString(cls.STR, 128);
		nStream.WriteInt16(cls.flag);
		return nStream;
	}

	/// <summary>
	/// who at width 32 and str at width 128; flag, channel and room as Int16; sendnick at width 32;
	/// then notice as Int16.
	/// </summary>
	public static NStream WRITE_MSG_PT_GAME_CHAT2(S_MSG_PT_GAME_CHAT2 cls)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_PT_GAME_CHAT2;
		nStream.WriteString(cls.who, 32);
		nStream.WriteString(cls.str, 128);
		nStream.WriteInt16(cls.flag);
		nStream.WriteInt16(cls.channel);
		nStream.WriteInt16(cls.room);
		nStream.WriteString(cls.sendnick, 32);
		nStream.WriteInt16(cls.notice);
		return nStream;
	}

	/// <summary>
	/// who and str as in CHAT2, then 10 bytes of channel, then notice before flag, the reverse of
	/// CHAT2's order.
	/// </summary>
	public static NStream WRITE_MSG_PT_GAME_CHATALL(S_MSG_PT_GAME_CHATALL cls)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_PT_GAME_CHATALL;
		nStream.WriteString(cls.who, 32);
		nStream.WriteString(cls.str, 128);
		nStream.WriteBytes(cls.channel, 10);
		nStream.WriteInt16(cls.notice);
		nStream.WriteInt16(cls.flag);
		return nStream;
	}

	/// <summary>
	/// who at width 32 and str at width 128, then flag, channel, room and p2pid as Int16.
	/// </summary>
	public static NStream WRITE_MSG_PT_GAME_CHAT_USER(S_MSG_PT_GAME_CHAT_USER cls)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_PT_GAME_CHAT_USER;
		nStream.WriteString(cls.who, 32);
		nStream.WriteString(cls.str, 128);
		nStream.WriteInt16(cls.flag);
		nStream.WriteInt16(cls.channel);
		nStream.WriteInt16(cls.room);
		nStream.WriteInt16(cls.p2pid);
		return nStream;
	}

	/// <summary>
	/// Same layout as the struct overload above, with manager in the flag slot and roomNum in the
	/// room slot.
	/// </summary>
	public static NStream WRITE_MSG_PT_GAME_CHAT_USER(string nickName, string chatLine, short manager, short channel, short roomNum, short p2pid)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_PT_GAME_CHAT_USER;
		nStream.WriteString(nickName, 32);
		nStream.WriteString(chatLine, 128);
		nStream.WriteInt16(manager);
		nStream.WriteInt16(channel);
		nStream.WriteInt16(roomNum);
		nStream.WriteInt16(p2pid);
		return nStream;
	}

	/// <summary>
	/// sendnick at width 32, then p2pid as Int16.
	/// </summary>
	public static NStream WRITE_MSG_PT_GAME_CHAT_P2PID(S_MSG_PT_GAME_CHAT_P2PID cls)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_PT_GAME_CHAT_P2PID;
		nStream.WriteString(cls.sendnick, 32);
		nStream.WriteInt16(cls.p2pid);
		return nStream;
	}

	/// <summary>
	/// Same as CHAT_USER without the trailing p2pid.
	/// </summary>
	public static NStream WRITE_MSG_PT_GAME_CHAT_USER2(S_MSG_PT_GAME_CHAT_USER2 cls)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_PT_GAME_CHAT_USER2;
		nStream.WriteString(cls.who, 32);
		nStream.WriteString(cls.str, 128);
		nStream.WriteInt16(cls.flag);
		nStream.WriteInt16(cls.channel);
		nStream.WriteInt16(cls.room);
		return nStream;
	}

	/// <summary>
	/// chan and roomnum as Int16, userid and usernick at width 32, then flag as Int16.
	/// </summary>
	public static NStream WRITE_MSG_PT_ROOM_IN_USER(short chan, short roomnum, string userid, string usernick, short flag)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_PT_ROOM_IN_USER;
		nStream.WriteInt16(chan);
		nStream.WriteInt16(roomnum);
		nStream.WriteString(userid, 32);
		nStream.WriteString(usernick, 32);
		nStream.WriteInt16(flag);
		return nStream;
	}

	/// <summary>
	/// roomSeq as Int32 under the 37ST room-in ID.
	/// </summary>
	public static NStream WRITE_MSG_ROOMIN_37ST_REQ(int roomSeq)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_ROOMIN_37ST_REQ;
		nStream.WriteInt32(roomSeq);
		return nStream;
	}

	/// <summary>
	/// A result byte, roomSeq as Int32, then gameMode and fev as Int16.
	/// </summary>
	public static NStream WRITE_MSG_ROOMIN_37ST_ANS(S_MSG_ROOMIN_37ST_ANS cls)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_ROOMIN_37ST_ANS;
		nStream.WriteByte(cls.result);
		nStream.WriteInt32(cls.roomSeq);
		nStream.WriteInt16(cls.gameMode);
		nStream.WriteInt16(cls.fev);
		return nStream;
	}

	/// <summary>
	/// The name lacks the MSG_ prefix, but the builder sets MSG_ROOMOUT_37ST_REQ; roomSeq is
	/// written as Int32.
	/// </summary>
	public static NStream WRITE_ROOMOUT_37ST_REQ(int roomSeq)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_ROOMOUT_37ST_REQ;
		nStream.WriteInt32(roomSeq);
		return nStream;
	}

	/// <summary>
	/// The answer carries only roomSeq, so its layout matches the request.
	/// </summary>
	public static NStream WRITE_ROOMOUT_37ST_ANS(int roomSeq)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_ROOMOUT_37ST_ANS;
		nStream.WriteInt32(roomSeq);
		return nStream;
	}

	/// <summary>
	/// Only roomNo at width 5, unlike the larger TURNSTART_REQ.
	/// </summary>
	public static NStream WRITE_TURNSTART_37ST_REQ(string roomNo)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_TURNSTART_37ST_REQ;
		nStream.WriteString(roomNo, 5);
		return nStream;
	}

	/// <summary>
	/// A result byte; gift, coin and money as Int32; item at width 10; gameMode as Int16; score as
	/// Int32; then baedang and fev as Int16.
	/// </summary>
	public static NStream WRITE_TURNSTART_37ST_ANS(S_MSG_TURNSTART_37ST_ANS cls)
	{
		NStream nStream = Session.Instance.nPool.Get();
		nStream.Reset();
		nStream.Protocols = (uint)Protocol.MSG_TURNSTART_37ST_ANS;
		nStream.WriteByte(cls.result);
		nStream.WriteInt32(cls.gift);
		nStream.WriteInt32(cls.coin);
		nStream.WriteInt32(cls.money);
		nStream.WriteString(cls.item, 10);
		nStream.WriteInt16(cls.gameMode);
		nStream.WriteInt32(cls.score);
		nStream.WriteInt16(cls.baedang);
		nStream.WriteInt16(cls.fev);
		return nStream;
	}
}
