/*
 * Toggles mute by setting the volume of every AudioSource found at press time, with sprite 0 for
 * on and 1 for muted.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISound : MonoBehaviour {

  public Image buttonImg;
  public Sprite[] buttonSpr;
  bool on = true;
 
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

  public void PressSound()
  {
    if (on)
    {
      on = false;
      SetSoundVolume(0.0f);
      buttonImg.sprite = buttonSpr[1];
    }
    else
    {
      on = true;
      SetSoundVolume(1.0f);
      buttonImg.sprite = buttonSpr[0];
    }
  }

  private void SetSoundVolume(float v)
  {
    // Sources created after the press keep their own volume.
    AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
    foreach (AudioSource source in audioSources)
    {
      source.volume = v;
    }
  }
}
