/*
 * Holds audio clips assigned in the Inspector; CrDoubleUp plays oneCoin, doubleUpSuccess and
 * doubleUpFail from it through PlayOneShot on its own AudioSource.
 */
using UnityEngine;

public class SoundClipPack : MonoBehaviour 
{
	public AudioClip roll4;
	public AudioClip roll5;
	public AudioClip stopNone;
	public AudioClip stopSelect;
	public AudioClip oneCoin;
	public AudioClip cherryEvent;
	public AudioClip bellEvent;
	public AudioClip barEvent;
	public AudioClip pool7;
	public AudioClip doubleUpSuccess;
	public AudioClip doubleUpFail;
	public AudioClip buttonClick;
	public AudioClip insertCoin;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
