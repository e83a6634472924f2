// The main lobby.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Builds the main lobby: a single window whose LobbyMain gets an alert and one button per
	/// action, plus a My page overlay outside that window.
	/// </summary>
	[Scene("LobbyMain", "TLobbyMain")]
	static void LobbyMain()
	{
		Transform canvas = Child(null, "Canvas", typeof(Canvas));
		Transform main = Window(canvas, "Main", 0, 0);
		LobbyMain lobby = main.gameObject.AddComponent<LobbyMain>();
		lobby.alertDlg = Alert(canvas);
		Button(main, "ButtonGameRoom", lobby.PressGameRoom);
		// The VIP room button is the only one kept as a reference, on lobby.vipButton.
		lobby.vipButton = Button(main, "ButtonGameRoomVIP", lobby.PressGameRoomVIP);
		Button(main, "Button37GameRoom", lobby.Press37GameRoom);
		Button(main, "Button3x5GameRoom", lobby.Press3x5GameRoom);
		Button(main, "ButtonCharge", lobby.PressCharge);
		Button(main, "ButtonOutcome", lobby.PressOutcome);
		Button(main, "ButtonNotice", lobby.PressNotice);
		Button(main, "ButtonQnA", lobby.PressQnA);
		Button(main, "ButtonRealTimeOut", lobby.PressRealTimeOut);
		Button(main, "ButtonMyPage", lobby.PressMyPage);
		lobby.myPage = Add<LobbyMyPage>(canvas, "MyPage");
		Transform page = Child(lobby.myPage.transform, "Page");
		Label(page, "Title", "My page");
		Button(page, "ButtonClose", lobby.myPage.PressClose);
		// The page starts hidden, but the MyPage object and its LobbyMyPage stay active, and its
		// close button calls that component.
		page.gameObject.SetActive(false);
		Button(main, "ButtonScore", lobby.PressScore);
		Button(main, "ButtonSTScore", lobby.PressSTScore);
		Button(main, "ButtonExit", lobby.PressExit);
		Add<DisConnectUI>(null, "DisConnectUI");
	}
}
