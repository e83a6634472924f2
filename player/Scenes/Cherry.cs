// The fruit slot game (CherryGame): the slot control with its nine cells, the bet panel, the
// double-up round, the event counters, chat, exit, coin change and sound.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	[Scene("CherryGame")]
	static void CherryGame()
	{
		Transform canvas = Child(null, "Canvas", typeof(Canvas));
		LobbyAlertDlg alert = Alert(canvas);

		SoundClipPack sounds = Add<SoundClipPack>(null, "SoundClipPack");
		FruitsImgPack fruits = Add<FruitsImgPack>(null, "FruitsImgPack");
		fruits.fruitsImgs = Sprites("fruit", 12);
		// The cell strips' prefab, copied by each cell (kept under an inactive holder, so only the copies
		// show). Its size makes `show` print where each copy stands: the one at the row (y -90) is in view.
		GameObject slotPref = Child(Prefabs(), "SlotPref", typeof(Image)).gameObject;
		slotPref.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 110);

		Transform game = Child(canvas, "Game", typeof(AudioSource), typeof(FSlotsCtrl), typeof(FSlotsResultCheck));
		FSlotsCtrl slots = game.GetComponent<FSlotsCtrl>();
		slots.alertDlg = alert;
		slots.soundClipPack = sounds;
		// The array is made before the register code takes it. Both components then hold the same
		// array, and the loop below fills it for both.
		slots.slotCtrls = new FSlotOneCtrl[9];
		// The board builder beside the board's rule, on the same nine cells.
		game.gameObject.AddComponent<FSlotsRegisterCode2>().slotCtrl = slots.slotCtrls;
		Transform board = Child(game, "Slots");
		for (int i = 0; i < 9; i++)
		{
			FSlotOneCtrl cell = Child(board, "Slot" + i, typeof(Image), typeof(FSlotOneCtrl)).GetComponent<FSlotOneCtrl>();
			// slotIndex matches the cell's place in slotCtrls, from 0 to 8.
			cell.slotIndex = i;
			cell.fruitsImgPack = fruits;
			cell.slotPref = slotPref;
			Child(cell.transform, "parent");
			cell.correntLine = Child(cell.transform, "correntLine").gameObject;
			// Four line images named "1" to "4" under correntLine, with sprites named line1 to
			// line4.
			for (int k = 1; k <= 4; k++)
				Child(cell.correntLine.transform, k.ToString(), typeof(Image)).GetComponent<Image>().sprite = new Sprite { name = "line" + k };
			slots.slotCtrls[i] = cell;
		}
		slots.coinText = Label(game, "Coin");
		slots.bonusText = Label(game, "Bonus");
		slots.bCoinText = Label(game, "Money");
		slots.textPool = Label(game, "Pool");
		slots.textRoomNum = Label(game, "RoomNum");
		slots.textWin = Label(game, "Win");
		slots.textLow = Label(game, "Low");
		slots.textEventCount = Label(game, "EventCount");
		slots.reelPerMoneyText = Label(game, "ReelPerMoney");
		Button(game, "ButtonReelPerCoinLeft", slots.PressReelPerCoinLeft);
		Button(game, "ButtonReelPerCoinRight", slots.PressReelPerCoinRight);
		// This listener's audioSource is set at the end, by finding ButtonStart again.
		Child(game, "ButtonStart", typeof(Image), typeof(Button), typeof(KeyButtonListener4)).GetComponent<KeyButtonListener4>().slotCtrl = slots;
		slots.autoButton = Button(game, "ButtonAuto", slots.PressAuto);
		slots.autoButtonSpr = Sprites("auto", 2);
		Button(game, "ButtonChangeCoin", slots.PressChangeCoin);
		Button(game, "ButtonMoneyToCoin100", slots.PressMoneyToCoin100);
		Button(game, "ButtonMoneyToCoin1000", slots.PressMoneyToCoin1000);
		Button(game, "ButtonMoneyToCoinAllin", slots.PressMoneyToCoinAllin);
		// Buttons 0 and 1 stand while no win waits; 2 and 3 (double-up and take) show on a win.
		string[] names = { "ButtonDoubleUpOff", "ButtonTakeOff", "ButtonDoubleUp", "ButtonTake" };
		// handlers[i] pairs with names[i], so both arrays must keep the same order. The two Off
		// buttons get null.
		UnityEngine.Events.UnityAction[] handlers = { null, null, slots.PressDoubleUp, slots.PressTake };
		slots.gameButtons = new Button[4];
		for (int i = 0; i < 4; i++)
		{
			slots.gameButtons[i] = Button(game, names[i], handlers[i]);
			// Even indexes read "D-UP" and odd ones "TAKE": 0 DoubleUpOff gives D-UP, 1 TakeOff
			// gives TAKE, 2 DoubleUp gives D-UP, 3 Take gives TAKE.
			Child(slots.gameButtons[i].transform, "Text", typeof(Text), typeof(CrBaseOnOff)).GetComponent<Text>().text = i % 2 == 0 ? "D-UP" : "TAKE";
			slots.gameButtons[i].gameObject.SetActive(i < 2);
		}
		slots.holdPanel = Child(game, "HoldPanel").gameObject;
		Button(slots.holdPanel.transform, "ButtonHold", slots.PressHold);
		slots.holdLinePanel = Child(game, "HoldLinePanel").gameObject;
		Button(slots.holdLinePanel.transform, "ButtonHoldLine1", slots.PressHoldLine1);
		Button(slots.holdLinePanel.transform, "ButtonHoldLine2", slots.PressHoldLine2);
		Button(slots.holdLinePanel.transform, "ButtonHoldLine3", slots.PressHoldLine3);
		// The icon order (cherry 2, cherry 3, bell, bar) fixes what each eventIcons index stands
		// for.
		slots.eventIcons = new CrBaseOnOff[4];
		string[] icons = { "IconCherry2", "IconCherry3", "IconBell", "IconBar" };
		for (int i = 0; i < 4; i++)
		{
			slots.eventIcons[i] = Child(game, icons[i], typeof(Image), typeof(CrBaseOnOff)).GetComponent<CrBaseOnOff>();
			slots.eventIcons[i].GetComponent<Image>().sprite = new Sprite { name = icons[i] };
		}
		slots.eatPicPanel = Add<Image>(game, "EatPic");
		// Hidden until a win picture is shown.
		slots.eatPicPanel.gameObject.SetActive(false);
		slots.eatPicSpr = Sprites("eatPic", 3);

		Transform bet = Child(canvas, "BetSlots", typeof(BetSlotsCtrl));
		Label(bet, "Text", "0");
		Child(bet, "ButtonBet", typeof(Image), typeof(Button), typeof(KeyButtonListener)).GetComponent<Button>().onClick.AddListener(bet.GetComponent<BetSlotsCtrl>().PressBet);

		Transform exit = Child(canvas, "ExitPanel", typeof(UIExitPanel));
		UIExitPanel exitPanel = exit.GetComponent<UIExitPanel>();
		exitPanel.mainPanel = Child(exit, "Main").gameObject;
		Button(exitPanel.mainPanel.transform, "ButtonExit", exitPanel.PressExit);
		Button(exitPanel.mainPanel.transform, "ButtonReservedExit", exitPanel.PressReservedExit);
		Button(exitPanel.mainPanel.transform, "ButtonCancel", exitPanel.PressCancel);
		exitPanel.networkErrorPanel = Child(exit, "NetworkError").gameObject;
		exitPanel.moneyLeakPanel = Child(exit, "MoneyLeak").gameObject;
		// All three exit panels start hidden. The UIExitPanel object itself stays active.
		exitPanel.mainPanel.SetActive(false);
		exitPanel.networkErrorPanel.SetActive(false);
		exitPanel.moneyLeakPanel.SetActive(false);
		slots.uiExitPanel = exitPanel;

		CherryMasterMgr mgr = Add<CherryMasterMgr>(canvas, "CherryMasterMgr");
		mgr.exitPanel = exitPanel;
		mgr.cherryEventCountText = Child(mgr.transform, "Cherry2Count", typeof(Text), typeof(CrBaseOnOff2)).GetComponent<Text>();
		mgr.bellEventCountText = Child(mgr.transform, "BellCount", typeof(Text), typeof(CrBaseOnOff2)).GetComponent<Text>();
		mgr.noticeMsgPanel = Child(mgr.transform, "NoticeMsg").gameObject;
		mgr.noticeMsgText = Label(mgr.noticeMsgPanel.transform, "Text");
		// The notice panel starts hidden.
		mgr.noticeMsgPanel.SetActive(false);
		Button(mgr.transform, "ButtonGoLobby", mgr.PressGoLobby);

		YUIChatBox chat = Add<YUIChatBox>(canvas, "ChatBox");
		slots.chatBox = chat;
		chat.chatOpenButSpr = Sprites("chatOpen", 2);
		Button(chat.transform, "ChatOpenButton", chat.PressChatOpen);
		// The chat window, shut (PressChatOpen slides it to 495,-80).
		chat.rectWindow = Add<Image>(chat.transform, "Window");
		chat.rectWindow.rectTransform.sizeDelta = new Vector2(280, 216);
		chat.rectWindow.rectTransform.anchoredPosition = new Vector2(777, -80);
		UIChatBox chat2 = Add<UIChatBox>(canvas, "UIChatBox");
		chat2.chatBox = chat;
		chat2.fruitsImgPack = fruits;
		chat2.popupPanel = Child(chat2.transform, "Popup").gameObject;
		chat2.popupText = new[] { Label(chat2.popupPanel.transform, "Text0"), Label(chat2.popupPanel.transform, "Text1") };
		chat2.popupImg = Add<Image>(chat2.popupPanel.transform, "Image");
		chat2.gameTypeImg = new Texture[2];
		chat2.popupPanel.SetActive(false);

		CrDoubleUp dbl = Child(canvas, "DoubleUp", typeof(AudioSource), typeof(CrDoubleUp)).GetComponent<CrDoubleUp>();
		slots.doubleUpCtrl = dbl;
		dbl.slotsCtrl = slots;
		dbl.soundPack = sounds;
		dbl.chatBox = chat.gameObject;
		// The bonus label is one object, shared by the slots, the double-up and the coin change,
		// so all three write the same text.
		dbl.gameBonusText = slots.bonusText;
		dbl.womanSpr = Sprites("woman", 5);
		dbl.cardsSpr = Sprites("card", 53);
		Transform panel = Child(dbl.transform, "Panel");
		foreach (string row in new[] { "UpCards", "DownCards" })
		{
			Transform cards = Child(panel, row);
			for (int k = 1; k <= 5; k++)
				Child(cards, "Card" + k, typeof(Image));
		}
		dbl.startCoinText = Label(panel, "StartCoin");
		dbl.oddsText = Label(panel, "Odds");
		dbl.creditText = Label(panel, "Credit");
		dbl.smallBigText = Label(panel, "SmallBig");
		dbl.winText = Label(panel, "WinText");
		dbl.womanImg = Add<Image>(panel, "Woman");
		dbl.buttonPanel = Child(panel, "Buttons").gameObject;
		Button(dbl.buttonPanel.transform, "ButtonSmall", dbl.PressSmall);
		Button(dbl.buttonPanel.transform, "ButtonBig", dbl.PressBig);
		// Label returns the Text, so takeButton and upButton hold the captions, not the buttons.
		dbl.takeButton = Label(Button(dbl.buttonPanel.transform, "ButtonTake", dbl.PressTakeButton).transform, "Text", "TAKE");
		dbl.upButton = Label(Button(dbl.buttonPanel.transform, "ButtonUp", dbl.PressUpButton).transform, "Text", "D-UP");
		// Only the panel is hidden, so the CrDoubleUp component stays active.
		panel.gameObject.SetActive(false);

		Transform coin = Child(canvas, "CoinChange", typeof(UICoinChange));
		UICoinChange change = coin.GetComponent<UICoinChange>();
		Transform coinPanel = Child(coin, "Panel");
		change.giftMoneyText = Label(coinPanel, "Gift");
		change.coinMoneyText = Label(coinPanel, "Coin");
		// The coin change writes to the game's own coin and bonus labels, not to labels of its
		// own.
		change.coinText = slots.coinText;
		change.bonusText = slots.bonusText;
		change.soundClipPack = sounds;
		change.alertDlg = alert;
		Button(coinPanel, "Button100", change.Press100);
		Button(coinPanel, "Button1000", change.Press1000);
		Button(coinPanel, "ButtonAllin", change.PressAllin);
		Button(coinPanel, "ButtonOK", change.PressOK);
		Button(coinPanel, "ButtonCancel", change.PressCancel);
		// The coin change panel starts hidden.
		coinPanel.gameObject.SetActive(false);

		UIRunMsg run = Add<UIRunMsg>(canvas, "RunMsg");
		run.msgPanel = Child(run.transform, "Msg").gameObject;
		run.runText = Label(run.msgPanel.transform, "Text");
		run.msgPanel.SetActive(false);

		UISound sound = Child(canvas, "ButtonSound", typeof(Image), typeof(Button), typeof(UISound)).GetComponent<UISound>();
		sound.GetComponent<Button>().onClick.AddListener(sound.PressSound);
		sound.buttonImg = sound.GetComponent<Image>();
		sound.buttonSpr = Sprites("sound", 2);

		// The click of the bet (KeyButtonListener), auto (KeyButtonListener2), hold (KeyButtonListener3)
		// and start buttons comes out of one source.
		AudioSource click = Add<AudioSource>(null, "ButtonAudio");
		// Transform.Find gives null if the child was renamed, and this line would then throw.
		bet.Find("ButtonBet").GetComponent<KeyButtonListener>().audioSource = click;
		slots.autoButton.gameObject.AddComponent<KeyButtonListener2>().audioSource = click;
		KeyButtonListener3 k3 = slots.holdPanel.transform.Find("ButtonHold").gameObject.AddComponent<KeyButtonListener3>();
		k3.audioSource = click;
		k3.audioClip = new AudioClip { name = "holdClick" };
		game.Find("ButtonStart").GetComponent<KeyButtonListener4>().audioSource = click;

		Add<DisConnectUI>(null, "DisConnectUI");
	}
}
