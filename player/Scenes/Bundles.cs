// The asset-bundle loader's entry scene (the first scene of the Android build): LoadAssetBundleExample
// reads the bundle list and the bundles from the web server that BUNDLE_URL names (default
// http://127.0.0.1:8080), then goes on to the game's Start.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	[Scene("LoadAssetBundle")]
	static void LoadAssetBundle()
	{
		Transform canvas = Child(null, "Canvas", typeof(Canvas));
		LoadAssetBundleExample loader = canvas.gameObject.AddComponent<LoadAssetBundleExample>();
		loader.version = 171;
		loader.firstSceneName = "Start";
		loader.sceneListURL = Environment.GetEnvironmentVariable("BUNDLE_URL") ?? "http://127.0.0.1:8080";
		loader.barLength = 500;
		loader.verText = Label(canvas, "VerText");
		loader.totCursor = Cursor(canvas, "TotCursor");
		loader.curCursor = Cursor(canvas, "CurCursor");
		loader.updatePanel = Child(canvas, "UpdatePanel").gameObject;
		Label(loader.updatePanel.transform, "Text", "A new version is out. Please update.");
		loader.updateCursor = Cursor(loader.updatePanel.transform, "UpdateCursor");
		loader.updatePanel.SetActive(false);
	}

	// A progress bar's cursor: its width grows from 0 to barLength.
	static Transform Cursor(Transform parent, string name)
	{
		RectTransform r = (RectTransform)Child(parent, name, typeof(Image));
		r.sizeDelta = new Vector2(0, 20);
		return r;
	}
}
