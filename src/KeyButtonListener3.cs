/*
 * Plays the clip assigned on this component through its audio source each time a pointer presses
 * the element; releasing it does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class KeyButtonListener3
 : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public AudioSource audioSource;
    public AudioClip audioClip;

    void Start()
    {
    }

    void Update()
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        PressSoundButtonClick();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    void PressSoundButtonClick()
    {
        // No source means no sound.
        if (audioSource == null) return;

        audioSource.PlayOneShot(audioClip);
    }
}
