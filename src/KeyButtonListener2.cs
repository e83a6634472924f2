/*
 * Sets pressed while a pointer holds this UI element down and clears it on release. Each press
 * plays the button-click clip, which it reads from the scene's SoundClipPack object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class KeyButtonListener2
 : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public AudioSource audioSource;

    [System.NonSerialized]
    public bool pressed;

    void Start()
    {
    }

    void Update()
    {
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
        // With no audio source assigned, the scene lookup is skipped and nothing plays.
        if (audioSource == null) return;

        GameObject go = GameObject.Find("SoundClipPack");
        AudioClip clip = go.GetComponent<SoundClipPack>().buttonClick;

        audioSource.PlayOneShot(clip);
    }
}
