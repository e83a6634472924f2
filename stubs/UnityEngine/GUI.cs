// Stand-in for Unity's immediate-mode GUI (GUI, GUIUtility, GUIStyle, GUISkin, GUIContent, Event).
// Nothing is drawn: each OnGUI's labels, boxes, text fields and buttons are recorded per component,
// and the host hands in the text typed into the n-th text field and the click of the n-th button.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, MiddleLeft = 3 }

	public enum FontStyle { Normal }

	public enum EventType { KeyDown = 4, KeyUp = 5, Repaint = 7 }

	public class Event
	{
		public EventType type;
		public KeyCode keyCode;

		public static Event current { get; internal set; } = new Event { type = EventType.Repaint };
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public int fontSize;
		public TextAnchor alignment;
		public FontStyle fontStyle;

		// An estimate of the text's size: wide (Hangul and other non-Latin) letters take a full
		// font size, others six tenths of it.
		public Vector2 CalcSize(GUIContent content)
		{
			float size = fontSize > 0 ? fontSize : 14;
			float w = content.text.Sum(c => c > 0x2E80 ? size : size * 0.6f);
			return new Vector2(w, size * 1.2f);
		}
	}

	public class GUISettings
	{
		public Color cursorColor = Color.white;
	}

	public class GUISkin : ScriptableObject
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUISettings settings { get; } = new GUISettings();

		// A blank skin makes each style it is asked for.
		public GUIStyle FindStyle(string styleName)
		{
			if (!styles.TryGetValue(styleName, out GUIStyle s)) styles[styleName] = s = new GUIStyle { name = styleName };
			return s;
		}

		public GUIStyle GetStyle(string styleName) { return FindStyle(styleName); }
	}

	// No control takes the keyboard here: the host hands text to a field (gui), not key presses, so
	// keyboardControl stays 0 unless the code sets it.
	public static class GUIUtility
	{
		public static int keyboardControl;
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		// One thing an OnGUI drew: its kind (Label, Box, TextField, TextArea, Button, Texture),
		// its index among the text fields or buttons of that component, and its text.
		public class Item
		{
			public string kind;
			public int index;
			public string text;
		}

		static readonly Dictionary<MonoBehaviour, List<Item>> drawn = new Dictionary<MonoBehaviour, List<Item>>();
		static readonly Dictionary<KeyValuePair<MonoBehaviour, int>, string> typed = new Dictionary<KeyValuePair<MonoBehaviour, int>, string>();
		static readonly HashSet<KeyValuePair<MonoBehaviour, int>> clicked = new HashSet<KeyValuePair<MonoBehaviour, int>>();
		static MonoBehaviour current;
		static List<Item> items;
		static int fields;
		static int buttons;

		public static Color color = Color.white;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		static GUISkin skinValue;

		public static GUISkin skin
		{
			get { return skinValue ?? (skinValue = new GUISkin()); }
			set { skinValue = value; }
		}

		// What each component drew in its last OnGUI.
		public static List<Item> Drawn(MonoBehaviour mb)
		{
			return drawn.TryGetValue(mb, out List<Item> list) && !mb.destroyed ? list : new List<Item>();
		}

		public static IEnumerable<MonoBehaviour> Drawing() { return drawn.Keys.Where(k => !k.destroyed).ToList(); }

		// The host types into the n-th text field (from 0) that a component draws.
		public static void TypeInto(MonoBehaviour mb, int field, string text) { typed[new KeyValuePair<MonoBehaviour, int>(mb, field)] = text; }

		// The host clicks the n-th button (from 0) that a component draws.
		public static void Click(MonoBehaviour mb, int button) { clicked.Add(new KeyValuePair<MonoBehaviour, int>(mb, button)); }

		internal static void BeginFrame()
		{
			foreach (MonoBehaviour mb in drawn.Keys.Where(k => k.destroyed).ToList()) drawn.Remove(mb);
		}

		internal static void BeginComponent(MonoBehaviour mb)
		{
			current = mb;
			items = new List<Item>();
			fields = 0;
			buttons = 0;
		}

		internal static void EndComponent()
		{
			drawn[current] = items;
			current = null;
		}

		static void Record(string kind, int index, string text)
		{
			if (items != null) items.Add(new Item { kind = kind, index = index, text = text });
		}

		public static void Label(Rect r, string text) { Record("Label", -1, text); }

		public static void Label(Rect r, string text, GUIStyle style) { Record("Label", -1, text); }

		public static void Box(Rect r, string text) { Record("Box", -1, text); }

		public static void Box(Rect r, string text, GUIStyle style) { Record("Box", -1, text); }

		public static void DrawTexture(Rect r, Texture image) { Record("Texture", -1, image != null ? image.name : string.Empty); }

		public static string TextField(Rect r, string text) { return Field("TextField", text, -1); }

		public static string TextField(Rect r, string text, GUIStyle style) { return Field("TextField", text, -1); }

		public static string TextField(Rect r, string text, int maxLength) { return Field("TextField", text, maxLength); }

		public static string TextField(Rect r, string text, int maxLength, GUIStyle style) { return Field("TextField", text, maxLength); }

		public static string TextArea(Rect r, string text) { return Field("TextArea", text, -1); }

		public static string TextArea(Rect r, string text, GUIStyle style) { return Field("TextArea", text, -1); }

		static string Field(string kind, string text, int maxLength)
		{
			int index = fields++;
			KeyValuePair<MonoBehaviour, int> key = new KeyValuePair<MonoBehaviour, int>(current, index);
			if (current != null && typed.TryGetValue(key, out string t))
			{
				typed.Remove(key);
				text = maxLength >= 0 && t.Length > maxLength ? t.Substring(0, maxLength) : t;
			}
			Record(kind, index, text ?? string.Empty);
			return text;
		}

		public static bool Button(Rect r, string text) { return Press(text); }

		public static bool Button(Rect r, string text, GUIStyle style) { return Press(text); }

		static bool Press(string text)
		{
			int index = buttons++;
			Record("Button", index, text);
			return current != null && clicked.Remove(new KeyValuePair<MonoBehaviour, int>(current, index));
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Record("Window", -1, text);
			func(id);
			return clientRect;
		}

		public static void BeginGroup(Rect position) { }

		public static void EndGroup() { }
	}
}
