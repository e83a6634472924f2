// Stand-in for Unity's UI (RectTransform, Text, Image, Button, InputField, Toggle, Scrollbar), its
// events (UnityEvent, UnityAction) and pointer interfaces. The components hold the values the code
// sets and reads; a click comes from the host.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }

		internal void CopyRect(RectTransform other)
		{
			sizeDelta = other.sizeDelta;
			pivot = other.pivot;
		}

		internal override void CopyFrom(Transform other)
		{
			base.CopyFrom(other);
			if (other is RectTransform r) CopyRect(r);
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
		internal abstract UnityEventBase CloneEmpty();
	}

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void RemoveListener(UnityAction call) { listeners.RemoveAll(l => l.Equals(call)); }

		public void RemoveAllListeners() { listeners.Clear(); }

		// The listeners, for the host to find the one a scene wired to a handler.
		public IEnumerable<UnityAction> Listeners { get { return listeners.ToArray(); } }

		public void Invoke()
		{
			foreach (UnityAction a in listeners.ToArray()) a();
		}

		internal override UnityEventBase CloneEmpty() { return (UnityEventBase)Activator.CreateInstance(GetType()); }
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		string textValue = string.Empty;

		public string text { get { return textValue; } set { textValue = value ?? string.Empty; } }
		public int fontSize = 14;
		public TextAnchor alignment;
		public FontStyle fontStyle;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;

		public Image image { get { return GetComponent<Image>(); } }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class InputField : Selectable
	{
		string textValue = string.Empty;

		public string text { get { return textValue; } set { textValue = value ?? string.Empty; } }
	}

	public class Toggle : Selectable
	{
		public bool isOn;
	}

	public class Scrollbar : Selectable
	{
		public float value;
	}
}

namespace UnityEngine.Assertions
{
	// The scripts import this namespace but call nothing in it.
	public static class Assert
	{
	}
}
