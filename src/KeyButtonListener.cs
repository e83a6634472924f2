/*
 * Tracks whether a UI element is held, using pointer down and up events, and plays a shared
 * button-click clip through the assigned audio source on each press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class KeyButtonListener
 : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public AudioSource audioSource;

    /// <summary>
    /// Not serialized, so it starts false and reflects only the live pointer state.
    /// </summary>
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
        if (audioSource == null) return;

        // Playing needs a scene object named SoundClipPack that carries a SoundClipPack component.
        GameObject go = GameObject.Find("SoundClipPack");
        AudioClip clip = go.GetComponent<SoundClipPack>().buttonClick;

        audioSource.PlayOneShot(clip);
    }
}
