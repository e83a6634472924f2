using UnityEngine;

namespace MonstersReel
{
	/// <summary>
	/// Holds the click clip that KeyButtonListener plays through this object's AudioSource.
	/// </summary>
	public class SoundClipPack : MonoBehaviour {

		public AudioClip	buttonClick;
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}
	}
}
