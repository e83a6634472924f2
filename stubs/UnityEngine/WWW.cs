// Stand-in for Unity's WWW: a real HTTP GET through HttpClient (which honours HTTP_PROXY), with
// text, bytes, error, texture, isDone and progress; WWW.LoadFromCacheOrDownload keeps each url and
// version once in a cache folder and gives an AssetBundle holding the bytes.
using System;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly string url;
		volatile bool done;
		volatile float progressValue;
		byte[] data = new byte[0];
		string errorText;
		string cacheFile;

		public WWW(string url)
		{
			this.url = url;
			Task.Run(Download);
		}

		WWW(string url, string cacheFile)
		{
			this.url = url;
			this.cacheFile = cacheFile;
			if (File.Exists(cacheFile))
			{
				data = File.ReadAllBytes(cacheFile);
				progressValue = 1;
				done = true;
			}
			else Task.Run(Download);
		}

		async Task Download()
		{
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
				{
					long total = response.Content.Headers.ContentLength ?? 0;
					MemoryStream ms = new MemoryStream();
					using (Stream s = await response.Content.ReadAsStreamAsync())
					{
						byte[] buf = new byte[16384];
						int n;
						while ((n = await s.ReadAsync(buf, 0, buf.Length)) > 0)
						{
							ms.Write(buf, 0, n);
							if (total > 0) progressValue = Math.Min(0.99f, ms.Length / (float)total);
						}
					}
					data = ms.ToArray();
					if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
					else if (cacheFile != null)
					{
						Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
						File.WriteAllBytes(cacheFile, data);
					}
				}
			}
			catch (Exception e)
			{
				errorText = e is TaskCanceledException ? "Request timeout" : e.Message;
			}
			progressValue = 1;
			done = true;
		}

		public bool isDone { get { return done; } }

		public float progress { get { return progressValue; } }

		public string error { get { return done ? errorText : null; } }

		public byte[] bytes { get { return done ? data : new byte[0]; } }

		public string text { get { return done ? Encoding.UTF8.GetString(data) : string.Empty; } }

		// A PNG gives a texture of its size; anything else the 8x8 texture Unity shows for bad data.
		public Texture2D texture
		{
			get
			{
				byte[] d = bytes;
				bool png = d.Length >= 24 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G';
				int w = png ? (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19] : 8;
				int h = png ? (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23] : 8;
				return new Texture2D(w, h) { name = Path.GetFileName(url) };
			}
		}

		public AssetBundle assetBundle
		{
			get { return done && errorText == null ? new AssetBundle(Path.GetFileName(new Uri(url).AbsolutePath), data) : null; }
		}

		public void Dispose() { }

		public static string EscapeURL(string s) { return System.Web.HttpUtility.UrlEncode(s, Encoding.UTF8); }

		// The cache folder is named by the setting UNITY_CACHE, else a folder in the temp folder.
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			string dir = Environment.GetEnvironmentVariable("UNITY_CACHE") ?? Path.Combine(Path.GetTempPath(), "unity-cache");
			string key = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url + "#" + version)));
			return new WWW(url, Path.Combine(dir, key));
		}
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
	}

	public class AssetBundle : Object
	{
		readonly byte[] data;

		internal AssetBundle(string name, byte[] data)
		{
			this.name = name;
			this.data = data;
		}

		// A bundle here holds no engine assets: its bytes come back as one plain text asset.
		public Object[] LoadAllAssets()
		{
			return new Object[] { new TextAsset { name = name, text = Encoding.UTF8.GetString(data) } };
		}
	}
}
