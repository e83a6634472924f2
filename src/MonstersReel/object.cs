using System.Runtime.InteropServices;

/// <summary>
/// Sequential layout keeps the fields in memory in declared order, so reordering them changes the
/// layout this struct is marshalled with.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct WARNING
{
	public bool ok;
	public int type;
	public int pos;
	public int index;
}

namespace MonstersReel {
/// <summary>
/// Values follow member order from 0, so inserting or moving a member shifts every later value. As
/// declared, Reel_Dragon is 12.
/// </summary>
public enum ReelAttrib
{
	Reel_9 = 0,				// pay은 고정임 배열 순서 바꾸지 말것!!!!
	Reel_10,				// pay은 고정임 배열 순서 바꾸지 말것!!!!
	Reel_J,					// pay은 고정임 배열 순서 바꾸지 말것!!!!
	Reel_Q,					// pay은 고정임 배열 순서 바꾸지 말것!!!!
	Reel_K,					// pay은 고정임 배열 순서 바꾸지 말것!!!
	Reel_A,					// pay은 고정임 배열 순서 바꾸지 말것!!
	Reel_Bat,				// pay은 고정임 배열 순서 바꾸지 말것!!
	Reel_Fich,				// pay은 고정임 배열 순서 바꾸지 말것!!
	Reel_Chikin,
	Reel_Tiger,
	Reel_Scatter,				// pay은 고정임 배열 순서 바꾸지 말것!!
	Reel_Joker,
	Reel_Dragon,
};
}

/// <summary>
/// Request and answer codes have no fixed offset. ROOMIN_ANS 300 is below its REQ 301, and
/// ROOMIN_37ST_ANS is 406 against REQ 401, so look up each code on its own.
/// </summary>
public enum Protocol
{
	// Login
	MSG_USERLOGIN_REQ = 4,
	MSG_USERLOGIN_ANS = 6,
	MSG_USERLOGOUT_REQ = 5,
	MSG_USERLOGOUT_ANS = 7,

	// Room 관련..
	MSG_ROOMOUT_REQ = 28,
	MSG_ROOMOUT_ANS = 29,

	// Chat 관련..
	MSG_GAMECHAT_REQ = 32,
	MSG_GAMECHAT_ANS = 33,


	//방입장
	MSG_ROOMIN_ANS = 300,
	MSG_ROOMIN_REQ = 301,

	// 37 입장
	MSG_ROOMIN_37ST_ANS = 406,
	MSG_ROOMIN_37ST_REQ = 401,

	// 37 퇴장
	MSG_ROOMOUT_37ST_REQ = 402,
	MSG_ROOMOUT_37ST_ANS = 403,

	MSG_TURNSTART_37ST_REQ = 404,
	MSG_TURNSTART_37ST_ANS = 405,


	//충전하기
	MSG_REQUESTCHARGE_ANS = 302,
	MSG_REQUESTCHARGE_REQ = 303,
	MSG_REQUESTCHARGE_NTF = 304,

	// 게임 시작
	MSG_TURNSTART_REQ = 59,
	MSG_TURNSTART_ANS = 60,

	// 체리코인
	MSG_EATCOIN_NTF = 65,
	MSG_EATPOOL_NTF = 69,

	//나의 보유금액
	MSG_USERINFO_MONEY = 64,

	// 더블
	MSG_DOUBLEUP_REQ = 66,
	MSG_DOUBLEUP_ANS = 67,
	MSG_DOUBLEUP_RESULT = 68,

	// 접속 상태 알림 Notify
	MSG_STATUS_NTF = 400,

	// 선물 코인 전환
	MSG_GIFT2COIN_REQ = 70,
	MSG_GIFT2COIN_ANS = 71,

	// 보유금 코인 전환
	MSG_MONEY2COIN_REQ = 72,
	MSG_MONEY2COIN_ANS = 73,

	// 광고 POINT.
	MSG_POINT_CHAT_NTF = 75,

	// 접속 체크
	MSG_CON_CHECK_REQ = 97,
	MSG_CON_CHECK_ANS = 98,

	// 점대점 체팅
	MSG_PT_GAME_CHAT = 500,
	MSG_PT_GAME_CHAT2 = 501,

	MSG_PT_GAME_CHATALL = 602,

	MSG_PT_GAME_CHAT_USER = 603,
	MSG_PT_GAME_CHAT_P2PID = 604,
	MSG_PT_GAME_CHAT_USER2 = 599,

	// 게임
	MSG_PT_ROOM_IN_USER = 1602,
	PT_END = 1603,

};

public enum GameName
{
	Game_Cherry = 0,
	Game_37,
	Game_Cherry2
};

public enum GameReelType
{
	노말 = 0,
	이벤트 = 1,
	바이벤트 = 2
};

/// <summary>
/// Times are in milliseconds, so 5000 is 5 s and 1800000 is 30 min.
/// </summary>
public static class GameConstants {
	public const int GAMERESULT_TIME = 5000;        // 게임의 결과 관련 처리를 기다리는 시간 기본 5초
	public const int MAXTURN_TIME = 10000;          // 한 턴당 게임시간 최대 10이다. (심각한 오류 상황에서의 마지막 테스트 시간)
	public const int WAITTURN_TIME = 5000;          // 턴은 5초가 기본이지.
	public const int GAME_DELAY_TIME = 3000;        // 한 턴이 시작하고 끝나는 시간 간격
	public const int GAME_END_TIME = 1800000;        // 방이 열리고 최대로 있는 시간 --> 한게임 30분
	public const int CHECK_CONNECT = 1000;        // 1초가 지나도면.. 서버에 접속 확인..

	public const int MAX_TIME_OVER = 15000;     // 15초 동안 움직임이 없으면 클라이언트를 종료 시킨다. 단.. 알림.


	public const int ID_STRING_LEN = 32;     // 아이디 길이
	public const int MAX_GAMEUSER_CNT = 4;      // 게임 플레이하는 사람의 수
	public const int MAX_GAMEROOM_CNT = 30;     // 최고로 개설할 수 있는 방의 개수
	public const int MAX_SENDROOM_CNT = 30;     // 한번에 보낼 수 있는 방의 최대 개수
	public const int MAX_LOBBYUSER_CNT = 50;    // 로비에 있는 인원수
	public const int MAX_MAP_CNT = 32;      // 맵 최대 갯수: 실제 쓰는 것은 28개 이지만 ㅎㅎ


	//-------------- GameStatus -------------------
	public const int GAMESTATUS_WAIT = 0;      // 대기 중이라는 표시
	public const int GAMESTATUS_PLAY = 1;      // 플레이 중


	//-------------- Game Join Status -------------------
	public const int JOINSTATUS_WAIT = 0;      // 랜덤으로 한 턴이 끝나는 경우 어떤 사용자가 파산이나 어떤 변화에 의해서 그 사람이 꺼져야 할 시간 이다. 이것만 해 준다. 
	public const int JOINSTATUS_PLAY = 1;
	public const int JOINSTATUS_DIE = 2;      // 그 사람이 한판 끝나는 시점에 온다. 


	//-------------- 건물 종류 -------------------
	public const int BUY_LAND = 1;       // 땅
	public const int BUY_VILLA = 2;      // 빌라
	public const int BUY_BUILDING = 4;      // 빌딩
	public const int BUY_HOTEL = 8;       // 호텔 
	public const int BUY_LANDMARK = 16;      // 랜드마크
};


public enum STGameMode
{
	Normal = 0,
	Event
}

public enum STReelName
{
	//일반(Normal)
	N_cherry = 0,
	N_lemon,
	N_watermelon,
	N_jong,
	N_seven,
	N_star,
	N_target,
	N_1bar,
	N_2bar,
	N_3bar,
	N_Jobbar,


	/// <summary>
	/// Values carry on from N_Jobbar at 10, so N_37star is 11 and N_8_6 is 31.
	/// </summary>
	N_37star,			//Line 0
	N_1_1,				//Line 1
	N_1_2,				//Line 2
	N_1_3,				//Line 3
	N_2_1,				//Line 10,12
	N_3_1,				//Line 9,11
	N_4_1,				//Line 4,5,7,8
	N_4_2,				//Line 4,5,7,8
	N_4_3,				//Line 4,5,7,8
	N_4_4,				//Line 4,5,7,8
	N_4_5,				//Line 4,5,7,8
	N_4_6,				//Line 4,5,7,8
	N_5_1,				//Line 7,8
	N_6_1,				//Line 7,8
	N_7_1,				//Line 6
	N_8_1,				//Line 4,5,7,8
	N_8_2,				//Line 4,5,7,8
	N_8_3,				//Line 4,5,7,8
	N_8_4,				//Line 4,5,7,8
	N_8_5,				//Line 4,5,7,8
	N_8_6,				//Line 4,5,7,8
};

public enum LineAttr
{
	없음,
	가로,
	세로,
	대각선_아래로,
	대각선_위로
};


public enum REventAttr
{
	노말,
	체리,
	벨,
	_1바,
};

/// <summary>
/// Spin_Cherry2 is 1 while EventFlagAttr.F_CHERRY2 is 0, so casting one enum to the other shifts
/// the meaning by one.
/// </summary>
public enum SpinIndex
{
	Spin_Normal = 0,
	Spin_Cherry2,
	Spin_Cherry3,
	Spin_Bell,
	Spin_Bar
};

public enum EventFlagAttr
{
	F_CHERRY2 = 0,
	F_CHERRY3,
	F_BELL,
	F_BAR1
};

public enum FruitsAttr
{
	/* 1-Line */
	F_CHERRY = 0,	//체리
	F_ORANGE,	//레몬
	F_GAJI,		//수박
	F_WMELON,	//종
	F_JONG,		//7
	F_BAR1,		//목성
	F_BAR2,		//토성
	F_BAR3,
	F_7,		//777
	F_77,
	F_SBAR,		//별
	F_BLANK,	//목표물
	F_NONE
};

public enum CombineAttr
{
	Charge = 0,
	Outcome,
	QnAList,
	QnAView,
	QnAWrite,
	Notice,
	NoticeCont,
	ScorePanel,
	STScorePanel
};

namespace MonstersReel
{
	public enum ReelTypeAttr
	{
		/// <summary>
		/// Each _ScatterN has the value N-1, and _Joker is 5.
		/// </summary>
		_Normal = 0,
		_Scatter2,
		_Scatter3,
		_Scatter4,
		_Scatter5,
		_Joker
	};
}
