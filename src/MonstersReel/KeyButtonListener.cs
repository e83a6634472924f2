/*
 * Exposes whether a UI element is held down through pointer events, for other code to poll through
 * pressed. Each press also plays the buttonClick clip of the SoundClipPack object.
 */
using UnityEngine;

using UnityEngine.EventSystems;

namespace MonstersReel
{
	public class KeyButtonListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		[System.NonSerialized]
		public bool pressed = false;

		// Use this for initialization
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {
		
		}

		public void OnPointerDown(PointerEventData eventData) 
		{
			pressed = true;
			PressSoundButtonClick();
		}
		
		public void OnPointerUp(PointerEventData eventData) 
		{
			pressed = false;
		}

		void PressSoundButtonClick()
		{
			// Looked up by name on every press, so a missing object or component throws here.
			GameObject soundPack = GameObject.Find ("SoundClipPack");
			AudioClip ac = soundPack.GetComponent<SoundClipPack>().buttonClick;
			soundPack.GetComponent<AudioSource> ().PlayOneShot (ac);
		}
	}
}
