// Stand-in for the web server's asset-bundle files: Bundles/SceneList/play_store_url.txt names the
// store page (store.html here), whose softwareVersion is the store version;
// Bundles/SceneList/<version>/scene.txt lists the bundles (Name^version lines); and
// Bundles/Scenes/Android/<version>/<name>.unity3d is a bundle's file, a blank placeholder (no engine
// assets exist). Settings at the start: --store-version N, --bundle NAME:VERSION (listed and
// served), --missing-bundle NAME:VERSION (listed, but its file is not there: 404).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

public partial class GameServer
{
	public int StoreVersion;
	// The bundles scene.txt lists: name -> version.
	public readonly Dictionary<string, int> Bundles = new Dictionary<string, int>();

	public void BundleSettings(string[] args)
	{
		for (int i = 0; i + 1 < args.Length; i++)
		{
			string[] b = args[i + 1].Split(':');
			if (args[i] == "--store-version") StoreVersion = int.Parse(args[i + 1]);
			else if (args[i] == "--bundle" || args[i] == "--missing-bundle") Bundles[b[0]] = int.Parse(b[1]);
			// Each file there is a page of its own, named as the loader asks for it (in lower case).
			if (args[i] == "--bundle") httpHandlers[b[0].ToLower() + ".unity3d"] = GetType().GetMethod("BundleFile", BindingFlags.Instance | BindingFlags.NonPublic);
		}
	}

	[Http("play_store_url.txt")]
	string StoreUrl(HttpRequest r) { return "http://127.0.0.1:" + WebPort + "/store/store.html"; }

	[Http("store.html")]
	string Store(HttpRequest r) { return "<html><body><div itemprop=\"softwareVersion\"> " + StoreVersion + " </div></body></html>"; }

	[Http("scene.txt")]
	string SceneList(HttpRequest r) { return string.Concat(Bundles.Select(b => b.Key + "^" + b.Value + "\n")); }

	byte[] BundleFile(HttpRequest r)
	{
		string file = r.Path.Substring(r.Path.LastIndexOf('/') + 1);
		KeyValuePair<string, int> b = Bundles.First(x => x.Key.ToLower() + ".unity3d" == file);
		return Encoding.UTF8.GetBytes("bundle " + b.Key + " " + b.Value);
	}
}
