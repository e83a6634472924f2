// The scene registry. Unity's scenes are not here, so each scene the code loads has a builder (a
// method marked [Scene] in player/Scenes/) that creates the objects the code finds by name or
// path, adds the components and sets the fields that must point at one shared object or need a
// length. The loader then fills each still-unassigned serialized field of a UnityEngine.Object
// type with a blank placeholder named after the field, as the missing scene would have.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[AttributeUsage(AttributeTargets.Method)]
public class SceneAttribute : Attribute
{
	public readonly string[] Names;

	public SceneAttribute(params string[] names) { Names = names; }
}

public static partial class Scenes
{
	static readonly Dictionary<string, MethodInfo> builders = new Dictionary<string, MethodInfo>();

	static Scenes()
	{
		foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
		{
			SceneAttribute a = m.GetCustomAttribute<SceneAttribute>();
			if (a != null) foreach (string n in a.Names) builders[n] = m;
		}
	}

	public static bool Has(string name) { return builders.ContainsKey(name); }

	// Builds the scene in place of the one loaded now; false when there is no such scene.
	public static bool Load(string name)
	{
		if (!builders.TryGetValue(name, out MethodInfo m)) return false;
		PlayerLoop.ReplaceScene(name, () =>
		{
			HashSet<GameObject> before = new HashSet<GameObject>(PlayerLoop.AllObjects());
			m.Invoke(null, m.GetParameters().Length == 0 ? null : new object[] { name });
			foreach (GameObject go in PlayerLoop.AllObjects().Where(g => !before.Contains(g)).ToList())
				foreach (Component c in go.GetComponents<Component>()) Fill(c, 0);
		});
		return true;
	}

	// Unity never leaves a serialized field null: strings are empty, arrays empty, and an
	// Object field the scene did not set gets a blank placeholder here.
	static void Fill(Component c, int depth)
	{
		if (c is Transform) return;
		for (Type t = c.GetType(); t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic) continue;
				if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || f.IsLiteral) continue;
				object v = f.GetValue(c);
				Type ft = f.FieldType;
				if (ft == typeof(string) && v == null) f.SetValue(c, string.Empty);
				else if (ft.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(ft.GetElementType()))
				{
					Array a = (Array)v ?? Array.CreateInstance(ft.GetElementType(), 0);
					for (int i = 0; i < a.Length; i++)
						if (ReferenceEquals(a.GetValue(i), null)) a.SetValue(Placeholder(ft.GetElementType(), f.Name + i, c, depth), i);
					f.SetValue(c, a);
				}
				else if (ft.IsArray && v == null) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				else if (typeof(UnityEngine.Object).IsAssignableFrom(ft) && ReferenceEquals(v, null))
					f.SetValue(c, Placeholder(ft, f.Name, c, depth));
			}
		}
	}

	static UnityEngine.Object Placeholder(Type type, string name, Component owner, int depth)
	{
		if (type == typeof(GameObject)) return Child(owner.transform, name).gameObject;
		if (typeof(Component).IsAssignableFrom(type))
		{
			if (depth > 2 || type.IsAbstract) return null;
			Component c = Child(owner.transform, name).gameObject.AddComponent(type);
			// A script of the game's own stays on an inactive object, so it runs only if the code
			// opens it.
			if (type.Assembly != typeof(Component).Assembly) c.gameObject.SetActive(false);
			Fill(c, depth + 1);
			return c;
		}
		if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(8, 8) { name = name };
		if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
		UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(type);
		o.name = name;
		return o;
	}

	// ---- helpers for the builders ----

	// A UI object (with a RectTransform), under the parent, with the components asked for.
	public static Transform Child(Transform parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
		if (parent != null) go.transform.SetParent(parent, false);
		return go.transform;
	}

	public static T Add<T>(Transform parent, string name) where T : Component
	{
		return Child(parent, name, typeof(T)).GetComponent<T>();
	}

	public static Text Label(Transform parent, string name, string text = "")
	{
		Text t = Add<Text>(parent, name);
		t.text = text;
		return t;
	}

	// A button wired to the handler, as the scene's onClick would be.
	public static Button Button(Transform parent, string name, UnityAction handler)
	{
		Button b = Child(parent, name, typeof(Image), typeof(Button)).GetComponent<Button>();
		if (handler != null) b.onClick.AddListener(handler);
		return b;
	}

	// A window of the UUIRootWindow stack: a child of the canvas with its id and depth.
	public static Transform Window(Transform canvas, string name, int id, int depth)
	{
		Transform w = Child(canvas, name, typeof(UUIWindowDepth));
		UUIWindowDepth d = w.GetComponent<UUIWindowDepth>();
		d.windowID = id;
		d.depth = depth;
		return w;
	}

	// The lobby's alert dialog: closed, above the other windows, with its three OK buttons.
	public static LobbyAlertDlg Alert(Transform canvas)
	{
		Transform w = Window(canvas, "AlertDlg", 90, 10);
		LobbyAlertDlg dlg = w.gameObject.AddComponent<LobbyAlertDlg>();
		dlg.contText = Label(w, "Text");
		Button(w, "ButtonOK1", dlg.PressOk);
		Button(w, "ButtonOK2", dlg.PressOk);
		Button(w, "ButtonOK3", dlg.PressClose);
		w.gameObject.SetActive(false);
		return dlg;
	}

	public static Sprite[] Sprites(string name, int count)
	{
		return Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();
	}
}
