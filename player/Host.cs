// The host: runs the frame loop in real time (or faster, with --speed) and takes the user's
// commands, one a line, between frames. A command that waits holds the ones after it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Host
{
	public const string Help =
@"commands:
  press Class.Method [args]  press the button wired to that handler (or call it, if none is; it prints what it gives)
  press Class.field [value]  set the field to the value (if given) and print it
  click PATH                 click the object at PATH (""Canvas/Main/ButtonLogin"", ""Grid/Room(Clone)[3]/Button"")
  type PATH TEXT             type TEXT into the InputField at PATH
  gui Class N TEXT           type TEXT into the N-th IMGUI text field (from 0) that Class draws
  guiclick Class N           click the N-th IMGUI button (from 0) that Class draws
  key NAME                   press a key (Return, Escape, A, S, D, ...)
  wait SECONDS               let the game run
  waitfor TEXT [SECONDS]     run until TEXT is on the screen (10 s at most)
  show                       print the scene and every text, input field, button, sprite, sound and IMGUI item
  quit                       close the program, as the user closing the window
  help                       this list";

	readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
	readonly float speed;
	float waitUntil = -1;
	string waitText;

	public Host(float speed)
	{
		this.speed = speed;
		PlayerLoop.SceneBuilder = Scenes.Load;
		PlayerLoop.HostInput = Commands;
	}

	public void Feed(string line) { commands.Enqueue(line); }

	// Reads commands from standard input; its end is the same as quit.
	public void ReadConsole()
	{
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) Feed(line);
			Feed("quit");
		}) { IsBackground = true }.Start();
	}

	public int Run(string scene)
	{
		PlayerLoop.LoadScene(scene);
		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		while (!PlayerLoop.HasQuit)
		{
			double now = clock.Elapsed.TotalSeconds;
			float dt = (float)Math.Min(now - last, 0.1) * speed;
			last = now;
			PlayerLoop.Frame(dt);
			double spare = 1.0 / 60 - (clock.Elapsed.TotalSeconds - now);
			if (spare > 0) Thread.Sleep(TimeSpan.FromSeconds(spare));
		}
		Console.WriteLine("quit");
		return 0;
	}

	void Commands()
	{
		if (waitUntil >= 0)
		{
			if (waitText != null && Screen().Contains(waitText))
			{
				Console.WriteLine("found: " + waitText);
				waitUntil = -1;
			}
			else if (UnityEngine.Time.time < waitUntil) return;
			else if (waitText != null) Console.WriteLine("not found: " + waitText);
			waitUntil = -1;
			waitText = null;
		}
		// Commands wait for a scene the code (or the start) asked for to be built.
		while (waitUntil < 0 && !PlayerLoop.SceneQueued && commands.TryDequeue(out string line))
		{
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			try { Do(line.Trim()); }
			catch (TargetInvocationException e) { Console.WriteLine("error: " + e.InnerException); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
			// What gui and guiclick hand in lands in this frame's OnGUI, before the next command.
			if (line.TrimStart().StartsWith("gui")) break;
		}
	}

	void Do(string line)
	{
		string[] w = line.Split(new[] { ' ' }, 2);
		string rest = w.Length > 1 ? w[1] : string.Empty;
		switch (w[0])
		{
			case "press": Press(rest); break;
			case "click": Click(Path(rest)); break;
			case "type":
				{
					string[] a = rest.Split(new[] { ' ' }, 2);
					Path(a[0]).GetComponent<InputField>().text = a.Length > 1 ? a[1] : string.Empty;
					break;
				}
			case "gui":
				{
					string[] a = rest.Split(new[] { ' ' }, 3);
					GUI.TypeInto(Find(a[0]), int.Parse(a[1]), a.Length > 2 ? a[2] : string.Empty);
					break;
				}
			case "guiclick":
				{
					string[] a = rest.Split(' ');
					GUI.Click(Find(a[0]), int.Parse(a[1]));
					break;
				}
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
			case "wait": waitUntil = UnityEngine.Time.time + float.Parse(rest, CultureInfo.InvariantCulture); break;
			case "waitfor":
				{
					int sp = rest.LastIndexOf(' ');
					float secs = 10;
					if (sp > 0 && float.TryParse(rest.Substring(sp + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float s))
					{
						secs = s;
						rest = rest.Substring(0, sp);
					}
					waitText = rest;
					waitUntil = UnityEngine.Time.time + secs * speed;
					break;
				}
			case "show": Console.Write(Screen()); break;
			case "quit": Application.Quit(); break;
			case "help": Console.WriteLine(Help); break;
			default: Console.WriteLine("unknown command: " + w[0] + " (help lists them)"); break;
		}
	}

	// press Class.Method [arg]: the button the scene wired to that handler, if there is one;
	// a button that is off (disabled, not interactable or hidden) refuses the press.
	void Press(string rest)
	{
		string[] a = rest.Split(new[] { ' ' }, 2);
		int dot = a[0].LastIndexOf('.');
		string cls = a[0].Substring(0, dot), method = a[0].Substring(dot + 1);
		List<Button> wired = AllComponents<Button>(true).Where(b => b.onClick.Listeners.Any(l => l.Method.Name == method && Is(l.Target, cls))).ToList();
		if (wired.Count > 0 && a.Length == 1)
		{
			Button on = wired.FirstOrDefault(b => b.gameObject.activeInHierarchy && b.enabled && b.interactable);
			if (on == null) Console.WriteLine("button " + a[0] + " is off");
			else Click(on.gameObject);
			return;
		}
		// A class that is no component of the scene: its static member, its Instance, a new one,
		// or (Class.Class) its constructor.
		Type type = AppDomain.CurrentDomain.GetAssemblies().Select(x => x.GetType(cls)).FirstOrDefault(x => x != null) ?? Find(cls).GetType();
		// Several arguments are split at the spaces; a single one takes the whole rest.
		string[] words = a.Length > 1 ? a[1].Split(' ') : new string[0];
		const BindingFlags all = BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		List<MethodBase> ms = (method == type.Name ? type.GetConstructors(all).Cast<MethodBase>() : type.GetMethods(all).Where(x => x.Name == method)).ToList();
		MethodBase m = ms.FirstOrDefault(x => x.GetParameters().Length == words.Length) ?? ms.FirstOrDefault(x => x.GetParameters().Length == 1 && words.Length > 1);
		FieldInfo field = type.GetField(method, all);
		if (m == null && field == null) throw new Exception("no method " + a[0]);
		// A component not in the scene yet is made by its Instance, as the code's first use makes it.
		object target = null;
		PropertyInfo instance = type.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public);
		if (m != null ? !m.IsStatic && m is MethodInfo : !field.IsStatic)
			target = typeof(MonoBehaviour).IsAssignableFrom(type) ? AllComponents<MonoBehaviour>(false).FirstOrDefault(x => Is(x, cls)) ?? instance?.GetValue(null) ?? Find(cls)
				: instance?.GetValue(null) ?? Activator.CreateInstance(type, true);
		// press Class.field [value] sets the field, then prints its value.
		if (m == null)
		{
			if (a.Length > 1) field.SetValue(target, Arg(a[1], field.FieldType));
			Console.WriteLine("=> " + Show(field.GetValue(target)));
			return;
		}
		ParameterInfo[] ps = m.GetParameters();
		if (ps.Length == 1) words = new[] { a[1] };
		object[] args = ps.Select((p, i) => Arg(words[i], p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType)).ToArray();
		object r = m is ConstructorInfo c ? c.Invoke(args) : m.Invoke(target, args);
		if (r is System.Collections.IEnumerator e) ((MonoBehaviour)target).StartCoroutine(e);
		else if (r != null || m is MethodInfo mi && mi.ReturnType != typeof(void))
			Console.WriteLine("=> " + Show(r) + string.Concat(ps.Where(p => p.ParameterType.IsByRef).Select(p => " " + p.Name + "=" + Show(args[p.Position]))));
		// A new object the call worked on is printed as it is left.
		else if (target != null && !(target is MonoBehaviour) && instance == null)
			Console.WriteLine("=> " + Show(target));
	}

	static object Arg(string word, Type t)
	{
		return t.IsEnum ? Enum.Parse(t, word) : Convert.ChangeType(word, t, CultureInfo.InvariantCulture);
	}

	// A value printed: plain values as they are, lists in brackets, other objects by their fields.
	static string Show(object v)
	{
		if (v == null) return "null";
		if (v is string || v is Enum || v.GetType().IsPrimitive) return Convert.ToString(v, CultureInfo.InvariantCulture);
		if (v is UnityEngine.Object o) return o.name + (o is Behaviour b && !b.enabled ? " (off)" : string.Empty);
		if (v is System.Collections.IEnumerable list) return "[" + string.Join(",", list.Cast<object>().Select(Show)) + "]";
		return v.GetType().Name + " {" + string.Join(", ", v.GetType().GetFields().Select(f => f.Name + "=" + Show(f.GetValue(v)))) + "}";
	}

	static bool Is(object target, string cls)
	{
		for (Type t = target?.GetType(); t != null; t = t.BaseType)
			if (t.Name == cls || t.FullName == cls) return true;
		return false;
	}

	// A click: pointer down and up to the object's handlers, then its button, if it is on.
	static void Click(GameObject go)
	{
		PointerEventData e = new PointerEventData();
		foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(e);
		foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(e);
		Button b = go.GetComponent<Button>();
		if (b != null)
		{
			if (b.enabled && b.interactable) b.onClick.Invoke();
			else Console.WriteLine("button " + PathOf(go.transform) + " is off");
		}
	}

	static MonoBehaviour Find(string cls)
	{
		MonoBehaviour mb = AllComponents<MonoBehaviour>(false).FirstOrDefault(c => Is(c, cls));
		if (mb == null) throw new Exception("no active " + cls);
		return mb;
	}

	static IEnumerable<T> AllComponents<T>(bool inactiveToo)
	{
		return PlayerLoop.AllObjects().Where(g => inactiveToo || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>());
	}

	// An active object by path from a root; "Name[2]" takes the third child of that name.
	static GameObject Path(string path)
	{
		IEnumerable<Transform> level = PlayerLoop.Roots().Where(g => g.activeInHierarchy).Select(g => g.transform);
		Transform t = null;
		foreach (string part in path.Split('/'))
		{
			string name = part;
			int index = 0;
			int br = part.IndexOf('[');
			if (br > 0)
			{
				index = int.Parse(part.Substring(br + 1, part.Length - br - 2));
				name = part.Substring(0, br);
			}
			t = level.Where(x => x.name == name && x.gameObject.activeInHierarchy).ElementAtOrDefault(index);
			if (t == null) throw new Exception("no active object " + path);
			level = t.Cast<Transform>();
		}
		return t.gameObject;
	}

	public static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	// The screen as text: the scene, then every active text, audio source (its volume and the clips
	// it played), input field, image sprite and button, and what each OnGUI drew.
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("scene: " + PlayerLoop.ActiveScene);
		foreach (GameObject root in PlayerLoop.Roots()) Describe(root.transform, sb);
		foreach (MonoBehaviour mb in GUI.Drawing().Where(m => m.isActiveAndEnabled))
			foreach (GUI.Item i in GUI.Drawn(mb))
				sb.AppendLine("  " + mb.GetType().Name + " [GUI " + i.kind + (i.index >= 0 ? " " + i.index : string.Empty) + "] \"" + i.text + "\"");
		return sb.ToString();
	}

	static void Describe(Transform t, StringBuilder sb)
	{
		if (!t.gameObject.activeInHierarchy) return;
		Text text = t.GetComponent<Text>();
		if (text != null && text.enabled) sb.AppendLine("  " + PathOf(t) + " [Text] \"" + text.text + "\"");
		// A size the scene or the code set (Unity's default is 100x100), such as a progress bar's,
		// and where it stands when it is moved (a sliding panel).
		if (t is RectTransform r && r.sizeDelta != new Vector2(100, 100)) sb.AppendLine("  " + PathOf(t) + " [RectTransform] " + r.sizeDelta.x + "x" + r.sizeDelta.y + (r.anchoredPosition != Vector2.zero ? " at " + r.anchoredPosition.x + "," + r.anchoredPosition.y : string.Empty));
		AudioSource audio = t.GetComponent<AudioSource>();
		if (audio != null) sb.AppendLine("  " + PathOf(t) + " [AudioSource volume " + audio.volume.ToString(CultureInfo.InvariantCulture) + "] \"" + string.Join(",", audio.played.Distinct()) + "\"");
		InputField input = t.GetComponent<InputField>();
		if (input != null) sb.AppendLine("  " + PathOf(t) + " [InputField] \"" + input.text + "\"");
		Image image = t.GetComponent<Image>();
		if (image != null && image.sprite != null) sb.AppendLine("  " + PathOf(t) + " [Image] \"" + image.sprite.name + "\"");
		Button b = t.GetComponent<Button>();
		if (b != null)
		{
			string handlers = string.Join(",", b.onClick.Listeners.Where(l => !l.Method.Name.Contains("<")).Select(l => l.Target.GetType().Name + "." + l.Method.Name));
			sb.AppendLine("  " + PathOf(t) + " [Button" + (handlers.Length > 0 ? " " + handlers : string.Empty) + "]" + (b.enabled && b.interactable ? string.Empty : " (off)"));
		}
		WebcamTex cam = t.GetComponent<WebcamTex>();
		if (cam != null && cam.enabled && cam.tex != null)
		{
			Color[] px = cam.tex.GetPixels();
			sb.AppendLine("  " + PathOf(t) + " [WebcamTex] frames " + cam.tex.applyCount + " mean " + string.Join(",", new Func<Color, float>[] { c => c.r, c => c.g, c => c.b }.Select(f => (int)(px.Average(f) * 255))));
		}
		foreach (Transform c in t) Describe(c, sb);
	}
}
