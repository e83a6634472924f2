// Stand-in for Unity's application services: Time from the frame clock, Debug printing to standard
// output, Application and Screen, Input fed by the host, PlayerPrefs kept in one file, Resources
// reading Resources/<name>.txt beside the program, scene loading, and AndroidJNI as a no-op.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			deltaTime = dt;
			time += dt;
			frameCount++;
		}
	}

	public static class Debug
	{
		static readonly object gate = new object();

		public static void Log(object message) { Write(message); }

		/// <summary>
		/// Errors go to standard output exactly as Log does, with no error level, unlike Unity,
		/// which marks them as errors.
		/// </summary>
		public static void LogError(object message) { Write(message); }

		public static void LogException(Exception e) { Write(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

		static void Write(object message)
		{
			lock (gate) Console.Out.WriteLine(message);
		}
	}

	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public static class Application
	{
		/// <summary>
		/// Always LinuxPlayer in this stub, whatever the machine, unlike Unity, which reports the
		/// platform it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static string loadedLevelName { get { return PlayerLoop.ActiveScene; } }

		public static AsyncOperation LoadLevelAsync(string name) { return PlayerLoop.LoadScene(name); }

		public static void LoadLevel(string name) { PlayerLoop.LoadScene(name); }

		public static void Quit() { PlayerLoop.RequestQuit(); }

		public static void CancelQuit() { PlayerLoop.cancelQuit = true; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 768;
		public static int sleepTimeout { get; set; }

		public static void SetResolution(int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27,
		A = 97,
		B = 98,
		D = 100,
		S = 115
	}

	public static class Input
	{
		static readonly List<KeyCode> pending = new List<KeyCode>();
		static readonly List<KeyCode> down = new List<KeyCode>();

		// The host presses a key; it is down during the next frame.
		public static void PressKey(KeyCode key) { lock (pending) pending.Add(key); }

		internal static void BeginFrame()
		{
			down.Clear();
			lock (pending)
			{
				down.AddRange(pending);
				pending.Clear();
			}
		}

		// A frame with a key down sends OnGUI a KeyDown and a KeyUp event; other frames a Repaint.
		internal static IEnumerable<Event> GuiEvents()
		{
			if (down.Count == 0) return new[] { new Event { type = EventType.Repaint } };
			return down.SelectMany(k => new[] { new Event { type = EventType.KeyDown, keyCode = k }, new Event { type = EventType.KeyUp, keyCode = k } });
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		/// <summary>
		/// True only in the one frame after PressKey, the same as GetKeyDown, unlike Unity, where
		/// GetKey stays true while the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		// The file is named by the setting PLAYERPREFS_FILE, else playerprefs.txt in the working folder.
		static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static string GetString(string key) { return GetString(key, string.Empty); }

		public static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			// Each change rewrites the whole file at once, unlike Unity, which writes on Save or
			// on quit.
			Save();
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
			Save();
		}

		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		// Resources/<name>.txt beside the program, as a TextAsset; null when there is none.
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file)) return null;
			return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}
	}

	public static class AndroidJNI
	{
		/// <summary>
		/// Does nothing and returns 0, unlike Unity, which attaches the thread to the Java VM.
		/// </summary>
		public static int AttachCurrentThread() { return 0; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string name) { return PlayerLoop.LoadScene(name); }

		public static void LoadScene(string name) { PlayerLoop.LoadScene(name); }
	}
}
