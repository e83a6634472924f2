// The room lists: LobbyRoom, LobbyRoomVIP and 37Room, each with the room-in dialog. The prefabs
// the code instantiates (a room slot, a row of the wins list) sit, active, under the inactive
// "Prefabs" object, so only their copies run.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// One builder serves both room scenes. The name passed in sets VIP, for example 1 for
	/// "LobbyRoomVIP" and 0 for "LobbyRoom"; everything else is identical.
	/// </summary>
	[Scene("LobbyRoom", "LobbyRoomVIP")]
	static void LobbyRoom(string name)
	{
		Transform canvas = Child(null, "Canvas", typeof(Canvas));
		Transform main = Window(canvas, "Main", 0, 0);
		LobbyRoom room = main.gameObject.AddComponent<LobbyRoom>();
		room.VIP = name == "LobbyRoomVIP" ? 1 : 0;
		Transform prefabs = Prefabs();
		room.roomPref = RoomPrefab(prefabs);
		room.roomSprite = Sprites("room", 3);
		room.roomSprite2 = Sprites("roomBlink", 3);
		room.pageButtonSpr = Sprites("page", 2);
		room.pager = Pagers(main, room);
		Button(main, "ButtonPrev", room.PagePrev);
		Button(main, "ButtonNext", room.PageNext);
		Button(main, "ButtonLobby", room.PressGoLobby);
		// The room-in dialog's row prefab goes under the same inactive holder as the room slot.
		room.roomLotteryDlg = LotteryDlg(canvas, prefabs);
		Add<DisConnectUI>(null, "DisConnectUI");
	}

	[Scene("37Room")]
	static void Room37()
	{
		Transform canvas = Child(null, "Canvas", typeof(Canvas));
		Transform main = Window(canvas, "Main", 0, 0);
		STLobbyRoom room = main.gameObject.AddComponent<STLobbyRoom>();
		Transform prefabs = Prefabs();
		room.roomPref = RoomPrefab(prefabs);
		room.roomSprite = Sprites("room", 3);
		room.roomSprite2 = Sprites("roomBlink", 3);
		room.pageButtonSpr = Sprites("page", 2);
		room.pager = Pagers(main, room);
		room.roomDivText = new Text[5];
		room.toggleBut = new Toggle[5];
		// Five toggles, with the first one on; the room keeps each toggle and its Text label in
		// matching slots.
		for (int i = 0; i < 5; i++)
		{
			// A toggle of one group: clicking it turns it on and the others off, then asks for
			// its category.
			Toggle t = Child(main, "Toggle" + (i + 1), typeof(Image), typeof(Button), typeof(Toggle)).GetComponent<Toggle>();
			t.isOn = i == 0;
			t.GetComponent<Button>().onClick.AddListener(() =>
			{
				// Because t is declared inside the loop body, each listener captures its own
				// toggle, so only the clicked one stays on.
				foreach (Toggle o in room.toggleBut) o.isOn = o == t;
				room.PressRoomDiv1();
			});
			room.toggleBut[i] = t;
			room.roomDivText[i] = Label(t.transform, "Text");
		}
		Button(main, "ButtonPrev", room.PagePrev);
		Button(main, "ButtonNext", room.PageNext);
		Button(main, "ButtonLobby", room.PressGoLobby);
		room.roomLotteryDlg = LotteryDlg(canvas, prefabs);
		Add<DisConnectUI>(null, "DisConnectUI");
	}

	/// <summary>
	/// Creates the inactive Prefabs holder. Each room scene calls this once and then passes the
	/// holder to both RoomPrefab and LotteryDlg.
	/// </summary>
	static Transform Prefabs()
	{
		Transform t = Child(null, "Prefabs");
		t.gameObject.SetActive(false);
		return t;
	}

	/// <summary>
	/// A room slot is a LobbyRoomInfo object with a Button, a Text label and an Image; it is
	/// returned as the scene's roomPref.
	/// </summary>
	static GameObject RoomPrefab(Transform prefabs)
	{
		Transform r = Child(prefabs, "Room", typeof(LobbyRoomInfo));
		Button(r, "Button", null);
		Label(r, "Text");
		Add<Image>(r, "Image");
		return r.gameObject;
	}

	// Ten pager strips, hidden; strip k has Button1 to Button(k+1) for as many pages.
	static GameObject[] Pagers(Transform main, MonoBehaviour room)
	{
		GameObject[] pager = new GameObject[10];
		for (int k = 0; k < 10; k++)
		{
			Transform strip = Child(main, "Pager" + (k + 1));
			for (int n = 1; n <= k + 1; n++)
				Button(strip, "Button" + n, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), room, "PressPage" + n));
			strip.gameObject.SetActive(false);
			pager[k] = strip.gameObject;
		}
		return pager;
	}

	/// <summary>
	/// Builds the room-in dialog, its row prefab (Date, Money and Card labels) under prefabs, a
	/// Fade overlay and its own alert. The dialog and the fade both start hidden, and the component
	/// is returned.
	/// </summary>
	static LobbyRoomLotteryDlg LotteryDlg(Transform canvas, Transform prefabs)
	{
		Transform w = Window(canvas, "LotteryDlg", 1, 1);
		LobbyRoomLotteryDlg dlg = w.gameObject.AddComponent<LobbyRoomLotteryDlg>();
		dlg.roomNumText = Label(w, "RoomNum");
		dlg.root = Child(w, "List");
		dlg.notSupportText = Label(w, "NotSupport", "Free members cannot see the wins of a room.");
		Button(w, "ButtonGame", dlg.PressGame);
		Button(w, "ButtonLobby", dlg.PressLobby);
		Transform item = Child(prefabs, "Item");
		Label(item, "Date");
		Label(item, "Money");
		Label(item, "Card");
		dlg.itemPref = item.gameObject;
		// Fade is a direct child of the canvas, not of the dialog, so hiding or showing the dialog
		// leaves the fade alone.
		Transform fade = Child(canvas, "Fade");
		Add<Image>(fade, "Panel");
		Label(fade, "Text");
		fade.gameObject.SetActive(false);
		dlg.fadePanel = fade.gameObject;
		dlg.alertDlg = Alert(canvas);
		// The dialog is hidden only after all its children, the fade and the alert are in place.
		w.gameObject.SetActive(false);
		return dlg;
	}
}
