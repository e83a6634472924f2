// The 37 game: four reels driven by STReelCtrl, the coin exchange, the exit panel and the chat.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Builds the 37 game scene: the reel objects under Games, and the game UI, coin exchange, exit
	/// panel and chat under Canvas, all wired to one STReelCtrl.
	/// </summary>
	[Scene("Game37")]
	static void Game37()
	{
		Transform games = Child(null, "Games");
		Add<STReelImagePack>(games, "ReelImgPack").baseImg = Sprites("symbol", 11);
		// One object carries the AudioSource, STReelResultCode and STReelCtrl together; the coin
		// exchange below reuses this same AudioSource.
		Transform ctrlObj = Child(games, "ReelCtrl", typeof(AudioSource), typeof(STReelResultCode), typeof(STReelCtrl));
		STReelCtrl ctrl = ctrlObj.GetComponent<STReelCtrl>();
		ctrl.reelCtrl = new STReelOneCtrl[4];
		// Each reel gets its index, a ReelImg child with an Image as its image prefab, and its
		// slot in ctrl.reelCtrl, so reelCtrl[i].index equals i for i from 0 to 3.
		for (int i = 0; i < 4; i++)
		{
			STReelOneCtrl reel = Child(games, "Reel" + i, typeof(AudioSource), typeof(STReelOneCtrl)).GetComponent<STReelOneCtrl>();
			reel.index = i;
			reel.reelImgPref = Child(reel.transform, "ReelImg", typeof(Image)).gameObject;
			ctrl.reelCtrl[i] = reel;
		}
		ctrl.buttonSpr = Sprites("spinButton", 2);
		ctrl.eatAudioSounds = new AudioClip[11];

		Transform canvas = Child(null, "Canvas", typeof(Canvas));
		Transform ui = Child(canvas, "UI");
		Transform win = Child(ui, "WinPanel");
		Label(win, "Score");
		// The win panel and its Score label are built first, then hidden until code shows them.
		win.gameObject.SetActive(false);
		Transform coins = Child(ui, "Coins");
		// Gift and Coin are kept because UICoinChange receives them as bonusText and coinText; the
		// four labels made next are not stored anywhere.
		Text gift = Label(coins, "Gift"), coin = Label(coins, "Coin");
		foreach (string n in new[] { "Money", "Multi", "Fev", "Room" }) Label(coins, n);
		ctrl.resultLines = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			ctrl.resultLines[i] = Label(ui, "ResultLine" + i, "Line " + (i + 1)).gameObject;
			ctrl.resultLines[i].SetActive(false);
		}
		Transform btns = Child(ui, "Buttons");
		Label(Button(btns, "SpinButton", ctrl.PressSpinButton).transform, "Text");
		Button(btns, "MoneyToCoin100", ctrl.PressMoneyToCoin100);
		Button(btns, "MoneyToCoin1000", ctrl.PressMoneyToCoin1000);
		Button(btns, "MoneyToCoinAllin", ctrl.PressMoneyToCoinAllin);
		Button(btns, "SubMenuButton", ctrl.PressSubMenu);
		ctrl.subMenuPanel = Child(ui, "SubMenu").gameObject;
		Button(ctrl.subMenuPanel.transform, "MainMenuButton", ctrl.PressMainMenu);
		Button(ctrl.subMenuPanel.transform, "ChangeCoinButton", ctrl.PressChangeCoin);
		ctrl.subMenuPanel.SetActive(false);
		ctrl.noticeMsgPanel = Child(ui, "NoticeMsg").gameObject;
		ctrl.noticeMsgText = Label(ctrl.noticeMsgPanel.transform, "Text");
		ctrl.noticeMsgPanel.SetActive(false);

		// The alert is handed only to the coin exchange in this scene.
		LobbyAlertDlg alert = Alert(canvas);
		UICoinChange change = Add<UICoinChange>(canvas, "CoinChange");
		Transform panel = Child(change.transform, "Panel");
		change.giftMoneyText = Label(panel, "Gift");
		change.coinMoneyText = Label(panel, "Coin");
		Button(panel, "Button100", change.Press100);
		Button(panel, "Button1000", change.Press1000);
		Button(panel, "ButtonAllin", change.PressAllin);
		Button(panel, "ButtonOK", change.PressOK);
		Button(panel, "ButtonCancel", change.PressCancel);
		// Only the exchange Panel is hidden; the CoinChange object holding the component stays
		// active.
		panel.gameObject.SetActive(false);
		change.coinText = coin;
		change.bonusText = gift;
		change.audioSource = ctrlObj.GetComponent<AudioSource>();
		change.alertDlg = alert;

		UIExitPanel exit = Add<UIExitPanel>(canvas, "ExitPanel");
		exit.mainPanel = Child(exit.transform, "Main").gameObject;
		Label(exit.mainPanel.transform, "Text", "Leave the room?");
		Button(exit.mainPanel.transform, "ButtonExit", exit.PressExit);
		Button(exit.mainPanel.transform, "ButtonReservedExit", exit.PressReservedExit);
		Button(exit.mainPanel.transform, "ButtonCancel", exit.PressCancel);
		exit.networkErrorPanel = Child(exit.transform, "NetworkError").gameObject;
		exit.moneyLeakPanel = Child(exit.transform, "MoneyLeak").gameObject;
		// This runs after Main, NetworkError and MoneyLeak exist and hides all three, while the
		// ExitPanel object itself stays active for ctrl.exitPanel.
		foreach (Transform p in exit.transform) p.gameObject.SetActive(false);
		ctrl.exitPanel = exit;

		YUIChatBox chat = Add<YUIChatBox>(canvas, "Chat");
		chat.chatOpenButSpr = Sprites("chatOpen", 2);
		// The chat window, shut (PressChatOpen slides it to 456,-80).
		chat.rectWindow = Add<Image>(chat.transform, "Window");
		chat.rectWindow.rectTransform.sizeDelta = new Vector2(280, 216);
		chat.rectWindow.rectTransform.anchoredPosition = new Vector2(746, -80);
		Button(chat.transform, "ChatOpenButton", chat.PressChatOpen);
		Add<DisConnectUI>(null, "DisConnectUI");
	}
}
