// Entry scenes for the parts that no scene of the game loads: "Parts" holds the small screens
// (LobbyFixCarot, SelectedLineCtrl), CheckProcess, the device's receivers, the tables
// (SpinCodePack, FruitsItemCodePack with its alert, BetSlotsCtrl for the bet OutputEventData reads)
// and the build helpers (BurnProject with its name and icon lists, BurnWindowData); "TextChat" is
// the chat test screen. Their calls are reached with `press Class.Method args`.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	[Scene("Parts")]
	static void Parts()
	{
		// The web root the launch (TCPIpGet, open server) sets, and the window stack of the canvas,
		// as a lobby scene's Start sets it up, for the item codes' alert.
		WWWLocated.root = "http://game-open.example/ajax_jquery/";
		Transform canvas = Child(null, "Canvas", typeof(Canvas));
		UUIRootWindow.Instance.InitRootUICanvas("Canvas");

		// The caret the InputField makes beside its text; LobbyFixCarot moves it down.
		Transform id = Child(canvas, "InputFieldID", typeof(InputField), typeof(LobbyFixCarot));
		((RectTransform)Child(id, "InputFieldID Input Caret", typeof(Image))).sizeDelta = new Vector2(2, 30);

		SelectedLineCtrl lines = Add<SelectedLineCtrl>(canvas, "Lines");
		lines.lineImg = new Image[8];
		for (int i = 0; i < 8; i++) lines.lineImg[i] = Add<Image>(lines.transform, "Line" + (i + 1));

		BetSlotsCtrl bet = Add<BetSlotsCtrl>(canvas, "Bet");
		Label(bet.transform, "Text");
		Button(canvas, "ButtonBet", bet.PressBet);

		Add<CheckProcess>(null, "CheckProcess").productName = "Games";
		Add<DialogObjectReceiver>(null, "DialogObjectReceiver");
		Add<ProgressObjectReceiver>(null, "ProgressObjectReceiver");
		Add<SpinCodePack>(null, "SpinCodePack");
		Add<FruitsItemCodePack>(null, "FruitsItemCodePack").alertDlg = Alert(canvas);

		Transform burn = Child(null, "BurnProject", typeof(BurnProject), typeof(BurnNameList), typeof(BurnIconList));
		burn.GetComponent<BurnNameList>().productNames = new[] { "Fruits", "Cherry", "Lucky" };
		burn.GetComponent<BurnIconList>().iconTextures = new[] { new Texture2D(8, 8) { name = "IconFruits" }, new Texture2D(8, 8) { name = "IconCherry" }, new Texture2D(8, 8) { name = "IconLucky" } };
		Add<BurnWindowData>(null, "BurnWindowData");
	}

	[Scene("TextChat")]
	static void TextChat()
	{
		Transform canvas = Child(null, "Canvas", typeof(Canvas));
		TextChat chat = canvas.gameObject.AddComponent<TextChat>();
		// The row prefab sits, active, under an inactive object, so only its copies show.
		Transform prefabs = Child(null, "Prefabs");
		prefabs.gameObject.SetActive(false);
		chat.textPref = Add<Text>(prefabs, "ChatLine").gameObject;
		chat.contents = Child(canvas, "Content");
		chat.scrollBar = Add<Scrollbar>(canvas, "Scrollbar");
		chat.chatBox = Add<Image>(canvas, "ChatBox");
	}
}
