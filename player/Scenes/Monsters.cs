// The five-reel video slot (src/MonstersReel), an entry scene of its own: --scene MonstersReel.
// Nothing in src loads it, and it needs no server.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	[Scene("MonstersReel")]
	static void Monsters()
	{
		// This entry scene has no login, so the player arrives with a coin of the scene's own.
		MyInfo.Instance.SetCoin(5000);

		Transform canvas = Child(null, "Canvas", typeof(Canvas));
		Transform ui = Child(canvas, "UI");
		MonstersReel.UIMain main = ui.gameObject.AddComponent<MonstersReel.UIMain>();
		main.batPerLineText = Label(ui, "BetPerLine");
		main.totalBetText = Label(ui, "TotalBet");
		main.coinText = Child(ui, "Coin", typeof(Text), typeof(MonstersReel.UICoinDisplay)).GetComponent<Text>();
		main.winText = Child(ui, "Win", typeof(Text), typeof(MonstersReel.UICoinDisplay)).GetComponent<Text>();
		Key(Button(ui, "ButtonBPLMinus", main.PressBPLMinus));
		Key(Button(ui, "ButtonBPLPlus", main.PressBPLPlus));
		main.autoButton = Key(Button(ui, "ButtonAuto", main.PressAutoButton)).image;
		main.autoButtonImg = Sprites("autoButtonImg", 2);
		main.autoButton.sprite = main.autoButtonImg[0];
		Key(Button(ui, "ButtonHelp", main.PressHelp));
		Key(Button(ui, "ButtonFreeCharge", main.PressFreeChrage));
		Key(Button(ui, "ButtonExit", main.PressExit));

		// Help pages, each chained to its neighbours; the first has no previous page, the last no next.
		Transform help = Child(canvas, "Help");
		MonstersReel.UIHelpPanel[] pages = new MonstersReel.UIHelpPanel[3];
		for (int i = 0; i < pages.Length; i++)
		{
			pages[i] = Add<MonstersReel.UIHelpPanel>(help, "Page" + (i + 1));
			pages[i].closeButton = Key(Button(pages[i].transform, "ButtonClose", null));
			pages[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < pages.Length; i++)
		{
			pages[i].prePanel = i > 0 ? pages[i - 1] : None<MonstersReel.UIHelpPanel>();
			pages[i].preButton = i > 0 ? Key(Button(pages[i].transform, "ButtonPrev", null)) : None<Button>();
			pages[i].nextPanel = i < pages.Length - 1 ? pages[i + 1] : None<MonstersReel.UIHelpPanel>();
			pages[i].nextButton = i < pages.Length - 1 ? Key(Button(pages[i].transform, "ButtonNext", null)) : None<Button>();
		}
		main.helpPanel = pages[0];

		main.reelCtrl = Add<MonstersReel.ReelCtrl>(null, "ReelCtrl");
		main.reelCtrl.uiMain = main;

		Image chatWindow = Add<Image>(canvas, "ChatWindow");
		chatWindow.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 180);
		chatWindow.transform.localPosition = new Vector3(340, 120, 0);
		Add<MonstersReel.ColorUIChatBox>(null, "ChatBox").rectWindow = chatWindow;

		Child(null, "SoundClipPack", typeof(MonstersReel.SoundClipPack), typeof(AudioSource));
		Add<MonstersReel.ReelManager>(null, "ReelManager");
	}

	static Button Key(Button b)
	{
		b.gameObject.AddComponent<MonstersReel.KeyButtonListener>();
		return b;
	}

	// A field the scene leaves as None: a destroyed object is null to the code, and the loader
	// leaves the field as it is.
	static T None<T>() where T : Component
	{
		T c = Add<T>(null, "None");
		Object.DestroyImmediate(c.gameObject);
		return c;
	}
}
