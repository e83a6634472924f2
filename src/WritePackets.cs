using UnityEngine;


public class WritePackets
{
	public WritePackets()
	{
	}

	public static NStream WRITE_MSG_STATUS_NTF(S_MSG_STATUS_NTF cls)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_STATUS_NTF;
		position.WriteInt16(cls.is_out);
		position.WriteInt16(cls.is_say);
		position.WriteInt16(cls.is_gift);
		position.WriteString(cls.gongji_memo, 512);
		position.WriteInt16(cls.status);
		position.WriteInt16(cls.is_outmoney);
		return position;
	}

	public static NStream WRITE_MSG_USERLOGIN_REQ(string id, string pw, string ip)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_USERLOGIN_REQ;
		position.WriteString(id, 20);
		position.WriteString(pw, 20);
		position.WriteString(ip, 20);
		return position;
	}

	public static NStream WRITE_MSG_USERLOGIN_ANS(S_MSG_USERLOGIN_ANS cls)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_USERLOGIN_ANS;
		position.WriteByte(cls.result);
		position.WriteString(cls.answer, 100);
		return position;
	}

	public static NStream WRITE_MSG_USERLOGOUT_REQ(string id)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_USERLOGOUT_REQ;
		position.WriteString(id, 20);
		return position;
	}

	public static NStream WRITE_MSG_USERLOGOUT_ANS(byte result)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_USERLOGOUT_ANS;
		position.WriteByte(result);
		return position;
	}

	public static NStream WRITE_MSG_POINT_CHAT_NTF(string roomNo, string pointInfo, short isPopup, short popupImageSeg, string nickName)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_POINT_CHAT_NTF;
		position.WriteString(roomNo, 20);
		position.WriteString(pointInfo, 50);
		position.WriteInt16(isPopup);
		position.WriteInt16(popupImageSeg);
		position.WriteString(nickName, 20);
		return position;
	}

	public static NStream WRITE_MSG_GIFT2COIN_REQ(int startgift, int startcoin, int endgift, int endcoin)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_GIFT2COIN_REQ;
		position.WriteInt32(startgift);
		position.WriteInt32(startcoin);
		position.WriteInt32(endgift);
		position.WriteInt32(endcoin);
		return position;
	}

	public static NStream WRITE_MSG_GIFT2COIN_ANS(short result)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_GIFT2COIN_ANS;
		position.WriteInt16(result);
		return position;
	}

	public static NStream WRITE_MSG_MONEY2COIN_REQ(int addmoney)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_MONEY2COIN_REQ;
		position.WriteInt32(addmoney);
		return position;
	}

	public static NStream WRITE_MSG_MONEY2COIN_ANS(int coin, int money)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_MONEY2COIN_ANS;
		position.WriteInt32(coin);
		position.WriteInt32(money);
		return position;
	}

	public static NStream WRITE_MSG_GAMECHAT_REQ(string str)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_GAMECHAT_REQ;
		position.WriteString(str, 128);
		return position;
	}

	public static NStream WRITE_MSG_GAMECHAT_ANS(string str)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_GAMECHAT_ANS;
		position.WriteString(str, 128);
		return position;
	}

	public static NStream WRITE_MSG_TURNSTART_REQ(S_MSG_TURNSTART_REQ cls)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_TURNSTART_REQ;
		position.WriteString(cls.roomNo, 5);
		position.WriteInt16(cls.bet);
		position.WriteInt16(cls.coin);
		position.WriteInt16(cls.step);
		position.WriteBytes(cls.hold, 3);
		position.WriteBytes(cls.linebet, 8);
		return position;
	}

	public static NStream WRITE_MSG_EATPOOL_NTF(byte result)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_EATPOOL_NTF;
		position.WriteByte(result);
		return position;
	}

	public static NStream WRITE_MSG_TURNSTART_ANS(S_MSG_TURNSTART_ANS cls)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_TURNSTART_ANS;
		position.WriteByte(cls.result);
		position.WriteBytes(cls.rell, 9);
		position.WriteInt32(cls.gift);
		position.WriteInt32(cls.coin);
		position.WriteInt32(cls.money);
		position.WriteInt32(cls.pool);
		position.WriteInt32(cls.thisPool);
		position.WriteInt16(cls.eventmode);
		position.WriteInt32(cls.score);
		position.WriteInt16(cls.cherry2EventAbandon);
		position.WriteInt16(cls.bellEventAbandon);
		position.WriteBytes(cls.eventOn, 2);
		position.WriteBytes(cls.eventCount, 4);
		return position;
	}

	public static NStream WRITE_MSG_EATCOIN_NTF(short multi)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_EATCOIN_NTF;
		position.WriteInt16(multi);
		return position;
	}

	public static NStream WRITE_MSG_USERINFO_MONEY(S_MSG_USERINFO_MONEY cls)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_USERINFO_MONEY;
		position.WriteInt16(cls.type);
		position.WriteInt32(cls.gift);
		position.WriteInt32(cls.coin);
		position.WriteInt32(cls.money);
		return position;
	}

	public static NStream WRITE_MSG_DOUBLEUP_REQ(short flag)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_DOUBLEUP_REQ;
		position.WriteInt16(flag);
		return position;
	}

	public static NStream WRITE_MSG_DOUBLEUP_ANS(short degree)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_DOUBLEUP_ANS;
		position.WriteInt16(degree);
		return position;
	}

	public static NStream WRITE_MSG_DOUBLEUP_RESULT(short multi, short result)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_DOUBLEUP_RESULT;
		position.WriteInt16(multi);
		position.WriteInt16(result);
		return position;
	}

	public static NStream WRITE_MSG_CON_CHECK_REQ(short nouse)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_CON_CHECK_REQ;
		position.WriteInt16(nouse);
		return position;
	}

	public static NStream WRITE_MSG_CON_CHECK_ANS(byte result)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_CON_CHECK_ANS;
		position.WriteByte(result);
		return position;
	}

	public static NStream WRITE_MSG_ROOMIN_REQ(int roomSeq)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_ROOMIN_REQ;
		position.WriteInt32(roomSeq);
		return position;
	}

	public static NStream WRITE_MSG_ROOMIN_ANS(S_MSG_ROOMIN_ANS cls)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_ROOMIN_ANS;
		position.WriteByte(cls.result);
		position.WriteInt32(cls.roomSeq);
		position.WriteInt32(cls.pool);
		position.WriteByte(cls.cherry2_ct);
		position.WriteByte(cls.bell_ct);
		return position;
	}

	public static NStream WRITE_MSG_ROOMOUT_REQ(int roomSeq)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_ROOMOUT_REQ;
		position.WriteInt32(roomSeq);
		return position;
	}

	public static NStream WRITE_MSG_ROOMOUT_ANS()
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_ROOMOUT_ANS;
		return position;
	}

	public static NStream WRITE_REQUESTCHARGE_REQ(string userid)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_REQUESTCHARGE_REQ;
		position.WriteString(userid, 20);
		return position;
	}

	public static NStream WRITE_MSG_REQUESTCHARGE_ANS(S_MSG_REQUESTCHARGE_ANS cls)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_REQUESTCHARGE_ANS;
		position.WriteByte(cls.result);
		position.WriteString(cls.userid, 20);
		position.WriteInt32(cls.coin);
		position.WriteInt32(cls.gift);
		position.WriteInt32(cls.money);
		position.WriteInt16(cls.is_gift);
		return position;
	}

	public static NStream WRITE_MSG_REQUESTCHARGE_NTF(byte result)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_REQUESTCHARGE_NTF;
		position.WriteByte(result);
		return position;
	}

	public static NStream WRITE_MSG_PT_GAME_CHAT(S_MSG_PT_GAME_CHAT cls)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_PT_GAME_CHAT;
		position.WriteString(cls.STR, 128);
		position.WriteInt16(cls.flag);
		return position;
	}

	public static NStream WRITE_MSG_PT_GAME_CHAT2(S_MSG_PT_GAME_CHAT2 cls)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_PT_GAME_CHAT2;
		position.WriteString(cls.who, 32);
		position.WriteString(cls.str, 128);
		position.WriteInt16(cls.flag);
		position.WriteInt16(cls.channel);
		position.WriteInt16(cls.room);
		position.WriteString(cls.sendnick, 32);
		position.WriteInt16(cls.notice);
		return position;
	}

	public static NStream WRITE_MSG_PT_GAME_CHATALL(S_MSG_PT_GAME_CHATALL cls)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_PT_GAME_CHATALL;
		position.WriteString(cls.who, 32);
		position.WriteString(cls.str, 128);
		position.WriteBytes(cls.channel, 10);
		position.WriteInt16(cls.notice);
		position.WriteInt16(cls.flag);
		return position;
	}

	public static NStream WRITE_MSG_PT_GAME_CHAT_USER(S_MSG_PT_GAME_CHAT_USER cls)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_PT_GAME_CHAT_USER;
		position.WriteString(cls.who, 32);
		position.WriteString(cls.str, 128);
		position.WriteInt16(cls.flag);
		position.WriteInt16(cls.channel);
		position.WriteInt16(cls.room);
		position.WriteInt16(cls.p2pid);
		return position;
	}

	public static NStream WRITE_MSG_PT_GAME_CHAT_USER(string nickName, string chatLine, short manager, short channel, short roomNum, short p2pid)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_PT_GAME_CHAT_USER;
		position.WriteString(nickName, 32);
		position.WriteString(chatLine, 128);
		position.WriteInt16(manager);
		position.WriteInt16(channel);
		position.WriteInt16(roomNum);
		position.WriteInt16(p2pid);
		return position;
	}

	public static NStream WRITE_MSG_PT_GAME_CHAT_P2PID(S_MSG_PT_GAME_CHAT_P2PID cls)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_PT_GAME_CHAT_P2PID;
		position.WriteString(cls.sendnick, 32);
		position.WriteInt16(cls.p2pid);
		return position;
	}

	public static NStream WRITE_MSG_PT_GAME_CHAT_USER2(S_MSG_PT_GAME_CHAT_USER2 cls)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_PT_GAME_CHAT_USER2;
		position.WriteString(cls.who, 32);
		position.WriteString(cls.str, 128);
		position.WriteInt16(cls.flag);
		position.WriteInt16(cls.channel);
		position.WriteInt16(cls.room);
		return position;
	}

	public static NStream WRITE_MSG_PT_ROOM_IN_USER(short chan, short roomnum, string userid, string usernick, short flag)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_PT_ROOM_IN_USER;
		position.WriteInt16(chan);
		position.WriteInt16(roomnum);
		position.WriteString(userid, 32);
		position.WriteString(usernick, 32);
		position.WriteInt16(flag);
		return position;
	}

	public static NStream WRITE_MSG_ROOMIN_37ST_REQ(int roomSeq)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_ROOMIN_37ST_REQ;
		position.WriteInt32(roomSeq);
		return position;
	}

	public static NStream WRITE_MSG_ROOMIN_37ST_ANS(S_MSG_ROOMIN_37ST_ANS cls)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_ROOMIN_37ST_ANS;
		position.WriteByte(cls.result);
		position.WriteInt32(cls.roomSeq);
		position.WriteInt16(cls.gameMode);
		position.WriteInt16(cls.fev);
		return position;
	}

	public static NStream WRITE_ROOMOUT_37ST_REQ(int roomSeq)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_ROOMOUT_37ST_REQ;
		position.WriteInt32(roomSeq);
		return position;
	}

	public static NStream WRITE_ROOMOUT_37ST_ANS(int roomSeq)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_ROOMOUT_37ST_ANS;
		position.WriteInt32(roomSeq);
		return position;
	}

	public static NStream WRITE_TURNSTART_37ST_REQ(string roomNo)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_TURNSTART_37ST_REQ;
		position.WriteString(roomNo, 5);
		return position;
	}

	public static NStream WRITE_TURNSTART_37ST_ANS(S_MSG_TURNSTART_37ST_ANS cls)
	{
		NStream position = Session.Instance.nPool.Get();
		position.Reset();
		position.Protocols = (uint)Protocol.MSG_TURNSTART_37ST_ANS;
		position.WriteByte(cls.result);
		position.WriteInt32(cls.gift);
		position.WriteInt32(cls.coin);
		position.WriteInt32(cls.money);
		position.WriteString(cls.item, 10);
		position.WriteInt16(cls.gameMode);
		position.WriteInt32(cls.score);
		position.WriteInt16(cls.baedang);
		position.WriteInt16(cls.fev);
		return position;
	}
}
