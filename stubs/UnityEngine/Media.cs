// Stand-in for Unity's assets and media components: Sprite, Texture2D (keeps its pixels),
// AudioClip, AudioSource (records what it plays, no sound), Animator (normalizedTime grows with
// time), AnimationCurve (interpolates between its keys), Canvas, GUISkin. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		// How many times Apply has sent new pixels.
		public int applyCount { get; private set; }

		public void SetPixels(Color[] colors)
		{
			if (colors.Length != pixels.Length) throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of data available");
			pixels = (Color[])colors.Clone();
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		public void Apply(bool updateMipmaps) { applyCount++; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : string.Empty };
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		// Every clip this source started, in order (no sound is made).
		[NonSerialized]
		public List<string> played = new List<string>();

		public void Play()
		{
			isPlaying = true;
			played.Add(clip != null ? clip.name : string.Empty);
		}

		public void PlayOneShot(AudioClip c)
		{
			played.Add(c != null ? c.name : string.Empty);
		}

		public void Stop() { isPlaying = false; }
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; internal set; }
	}

	public class Animator : Behaviour
	{
		readonly float startTime = Time.time;

		// Each state lasts one second here, so normalizedTime is the time since the animator began.
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { normalizedTime = Time.time - startTime };
		}
	}

	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		readonly List<Keyframe> keyList = new List<Keyframe>();

		public int AddKey(float time, float value)
		{
			keyList.Add(new Keyframe(time, value));
			keyList.Sort((a, b) => a.time.CompareTo(b.time));
			return keyList.FindIndex(k => k.time == time);
		}

		// Linear between the keys, held at the ends.
		public float Evaluate(float time)
		{
			if (keyList.Count == 0) return 0;
			if (time <= keyList[0].time) return keyList[0].value;
			for (int i = 1; i < keyList.Count; i++)
			{
				Keyframe a = keyList[i - 1], b = keyList[i];
				if (time <= b.time) return b.time == a.time ? b.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
			}
			return keyList[keyList.Count - 1].value;
		}
	}

	public class Canvas : Behaviour
	{
	}
}
