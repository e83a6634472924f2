// The lobby's screens: LobbyCombine (charge, withdrawal, Q&A, notices, score pages; the one
// LobbyCombine.combineAttr names is switched on) and LobbyRealTimeOutList.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Builds every lobby sub-screen on one canvas. Each window gets its dialog component, its
	/// buttons are bound to that component's methods, and its GameObject is handed to the
	/// LobbyCombine object created first.
	/// </summary>
	[Scene("LobbyCombine", "TLobbyCombine")]
	static void LobbyCombine()
	{
		Transform canvas = Child(null, "Canvas", typeof(Canvas));
		// The row prefabs sit under an inactive holder: they never run, and their copies are active.
		Transform prefabs = Child(null, "Prefabs");
		prefabs.gameObject.SetActive(false);
		// One row prefab, with five labels and a delete button, is shared by both the charge list
		// and the withdrawal list below, so any change to its labels affects both.
		GameObject row = Row(prefabs, "ChargeItem", "Date", "Money", "Name", "Status", "Result");
		Button(row.transform, "ButtonDel", null);
		// The Q&A row has two plain labels, a button carrying a Text label, and a separate delete
		// button; the notice row below has the same shape without the delete button.
		GameObject qnaRow = Row(prefabs, "QnAItem", "Rep", "Date");
		Label(Button(qnaRow.transform, "Button", null).transform, "Text");
		Button(qnaRow.transform, "ButtonDel", null);
		GameObject noticeRow = Row(prefabs, "NoticeItem", "Date");
		Label(Button(noticeRow.transform, "Button", null).transform, "Text");

		// LobbyCombine gets no window of its own; it only collects the GameObjects of the dialogs
		// built below, one field per screen.
		LobbyCombine combine = Add<LobbyCombine>(null, "LobbyCombine");

		Transform w = Window(canvas, "Charge", 1, 0);
		LobbyCharge charge = w.gameObject.AddComponent<LobbyCharge>();
		charge.bonusText = new Text[1];
		Button(w, "Button1Man", charge.Press1Man);
		Button(w, "Button5Man", charge.Press5Man);
		Button(w, "Button10Man", charge.Press10Man);
		Button(w, "ButtonCharge", charge.PressCharge);
		Button(w, "ButtonChange", charge.PressChange);
		Button(w, "ButtonChargeList", charge.OpenChargeList);
		Button(w, "ButtonLobby", charge.PressGoLobby);
		combine.chargeDlg = w.gameObject;

		// The charge list is stored on the charge screen as chargeListDlg, and its rows are copies
		// of the shared row prefab placed under its List child.
		w = Window(canvas, "ChargeList", 2, 1);
		LobbyChargeListDlg chargeList = w.gameObject.AddComponent<LobbyChargeListDlg>();
		chargeList.itemPref = row;
		chargeList.root = Child(w, "List");
		// The close button has no click handler of its own; CloseButton gives it a
		// UUIButtonLinkDlg that points at this list dialog.
		CloseButton(w, chargeList);
		charge.chargeListDlg = chargeList;

		w = Window(canvas, "Outcome", 3, 0);
		LobbyOutcome outcome = w.gameObject.AddComponent<LobbyOutcome>();
		Button(w, "ButtonOutcome", outcome.PressOutcome);
		Button(w, "ButtonGiftToCoin", outcome.GiftToCoin);
		Button(w, "ButtonOutcomeList", outcome.OpenChargeList);
		Button(w, "ButtonLobby", outcome.PressGoLobby);
		combine.outcomeDlg = w.gameObject;

		// This mirrors the charge list: same row prefab, same close link, stored on the withdrawal
		// screen as outcomeListDlg.
		w = Window(canvas, "OutcomeList", 4, 1);
		LobbyOutcomeListDlg outcomeList = w.gameObject.AddComponent<LobbyOutcomeListDlg>();
		outcomeList.itemPref = row;
		outcomeList.root = Child(w, "List");
		CloseButton(w, outcomeList);
		outcome.outcomeListDlg = outcomeList;

		w = Window(canvas, "QnAList", 5, 0);
		LobbyQnAList qnaList = w.gameObject.AddComponent<LobbyQnAList>();
		qnaList.itemPref = qnaRow;
		qnaList.root = Child(w, "List");
		// The page label starts as "1"; PagePre and PageNext belong to the list component, so any
		// page count lives there.
		qnaList.pageText = Label(w, "Page", "1");
		Button(w, "ButtonPre", qnaList.PagePre);
		Button(w, "ButtonNext", qnaList.PageNext);
		Button(w, "ButtonWrite", qnaList.PressWrite);
		Button(w, "ButtonAccount", qnaList.PressAccount);
		Button(w, "ButtonLobby", qnaList.PressGoLobby);
		combine.qnaListDlg = w.gameObject;

		w = Window(canvas, "QnAView", 6, 0);
		LobbyQnAView qnaView = w.gameObject.AddComponent<LobbyQnAView>();
		Button(w, "ButtonPrev", qnaView.PressGoPrev);
		combine.qnaViewDlg = w.gameObject;

		w = Window(canvas, "QnAWrite", 7, 0);
		LobbyQnAWrite qnaWrite = w.gameObject.AddComponent<LobbyQnAWrite>();
		Button(w, "ButtonWrite", qnaWrite.PressWrite);
		Button(w, "ButtonPrev", qnaWrite.PressGoPrev);
		combine.qnaWriteDlg = w.gameObject;

		w = Window(canvas, "Notice", 8, 0);
		LobbyNotice notice = w.gameObject.AddComponent<LobbyNotice>();
		notice.itemPref = noticeRow;
		notice.root = Child(w, "List");
		Button(w, "ButtonLobby", notice.PressGoLobby);
		combine.noticeDlg = w.gameObject;

		w = Window(canvas, "NoticeCont", 9, 0);
		LobbyNotice2 notice2 = w.gameObject.AddComponent<LobbyNotice2>();
		notice2.contImg = Add<Image>(w, "Image");
		Button(w, "ButtonPrev", notice2.PressGoPrev);
		combine.noticeContDlg = w.gameObject;

		// The last argument becomes the sprite count that ScorePanel asks for under the panel's
		// own name: 3 for ScorePanel and 2 for STScorePanel.
		combine.scorePanelDlg = ScorePanel(canvas, "ScorePanel", 10, 3);
		combine.stScorePanelDlg = ScorePanel(canvas, "STScorePanel", 11, 2);

		// A single alert object serves the six components that take one; the Q&A view and both
		// notice screens get no alert here.
		LobbyAlertDlg alert = Alert(canvas);
		charge.alertDlg = chargeList.alertDlg = outcome.alertDlg = outcomeList.alertDlg = alert;
		qnaList.alertDlg = qnaWrite.alertDlg = alert;
		// This runs after every window exists and hides each direct child of the canvas except one
		// named "AlertDlg". A window created after this loop would start visible.
		foreach (Transform t in canvas)
			if (t.name != "AlertDlg") t.gameObject.SetActive(false);
		// DisConnectUI sits at the scene root, outside the canvas, so the hiding loop above never
		// touches it.
		Add<DisConnectUI>(null, "DisConnectUI");
	}

	[Scene("LobbyRealTimeOutList")]
	static void LobbyRealTimeOutList()
	{
		Transform canvas = Child(null, "Canvas", typeof(Canvas));
		Transform prefabs = Child(null, "Prefabs");
		prefabs.gameObject.SetActive(false);
		Transform main = Window(canvas, "Main", 0, 0);
		LobbyRealTimeOut list = main.gameObject.AddComponent<LobbyRealTimeOut>();
		list.itemPref = Row(prefabs, "OutItem", "Date", "Money", "Status", "ID", "Name");
		list.root = Child(main, "List");
		Button(main, "ButtonLobby", list.PressLobby);
		Add<DisConnectUI>(null, "DisConnectUI");
	}

	/// <summary>
	/// Makes a child called name under parent, adds one Label call per entry in texts, and returns
	/// the child's GameObject; with no texts it is a bare object.
	/// </summary>
	static GameObject Row(Transform parent, string name, params string[] texts)
	{
		Transform r = Child(parent, name);
		foreach (string t in texts) Label(r, t);
		return r.gameObject;
	}

	/// <summary>
	/// The button itself gets a null handler. Closing works through the UUIButtonLinkDlg it
	/// carries, which is marked as a close button and aimed at dlg.
	/// </summary>
	static void CloseButton(Transform window, BaseWinDialog dlg)
	{
		UUIButtonLinkDlg link = Button(window, "ButtonClose", null).gameObject.AddComponent<UUIButtonLinkDlg>();
		link.closeButton = true;
		link.closeDialog = dlg;
	}

	/// <summary>
	/// Builds a window with an Image and a LobbyScorePanel. The panel's scoreSpr gets the sprites
	/// loaded by name and count, and both its prev and next buttons are kept on the panel. The
	/// window's GameObject is returned for LobbyCombine to hold.
	/// </summary>
	static GameObject ScorePanel(Transform canvas, string name, int id, int pages)
	{
		Transform w = Window(canvas, name, id, 0);
		w.gameObject.AddComponent<Image>();
		LobbyScorePanel panel = w.gameObject.AddComponent<LobbyScorePanel>();
		panel.scoreSpr = Sprites(name, pages);
		panel.PreButton = Button(w, "ButtonPrev", panel.PressPrev);
		panel.nextButton = Button(w, "ButtonNext", panel.PressNext);
		return w.gameObject;
	}
}
