// Scenes from the launch to the login screen: Start, Intro, LobbyLogin and NetError.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// Start: TCPIpGet fetches the game server's address and goes on to Intro.
	[Scene("Start")]
	static void Start()
	{
		TCPIpGet get = Add<TCPIpGet>(null, "TCPIpGet");
		get.nextLevel = "Intro";
		get.gameServerType = TCPIpGet.GameServerType.Open;
		get.gameType = 0;
		get.fname = "ServerKey";
		get.idx = 0;
	}

	// Intro: GameIntro connects through "Global", which is kept for the rest of the game.
	[Scene("Intro")]
	static void Intro()
	{
		Transform global = Child(null, "Global", typeof(TCPMainSimple), typeof(IPList));
		global.GetComponent<IPList>().use = true;
		Child(global, "Audio", typeof(AudioSource));
		GameIntro intro = Child(null, "GameIntro", typeof(Animator), typeof(AudioSource), typeof(GameIntro)).GetComponent<GameIntro>();
		Child(intro.transform, "Panel", typeof(Image));
		intro.tcpMain = global.GetComponent<TCPMainSimple>();
	}

	[Scene("LobbyLogin", "TLobbyLogin", "TLobbyLogin2")]
	static void LobbyLogin()
	{
		Transform canvas = Child(null, "Canvas", typeof(Canvas));
		Transform main = Window(canvas, "Main", 0, 0);
		LobbyLogin login = main.gameObject.AddComponent<LobbyLogin>();
		login.alertDlg = Alert(canvas);
		Button(main, "ButtonLogin", login.PressLogin);
		Button(main, "ButtonRegister", login.PressRegisterUser);
		Add<DisConnectUI>(null, "DisConnectUI");
	}

	[Scene("NetError")]
	static void NetError()
	{
		Add<TcpNetError>(null, "TcpNetError");
	}
}
