/*
 * Sets pressed while a pointer holds this UI element down. On each press it plays the shared
 * button-click clip, then calls PressRunReq on the linked slot controller.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class KeyButtonListener4
 : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public AudioSource audioSource;

    public FSlotsCtrl slotCtrl;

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

        // Called even when no audio source is set, because the sound step returns early in that
        // case.
        slotCtrl.PressRunReq();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressed = false;
    }

    void PressSoundButtonClick()
    {
        if (audioSource == null) return;

        GameObject go = GameObject.Find("SoundClipPack");
        AudioClip clip = go.GetComponent<SoundClipPack>().buttonClick;

        audioSource.PlayOneShot(clip);
    }
}
