/*
 * Shows the notice body from the static content field and, when imgURL is non-empty, downloads
 * that image and shows it as a centred-pivot sprite. Both static fields are written by
 * LobbyNotice.ReadNoticeText before this scene loads. The back button sets combineAttr to Notice
 * and reloads the combine scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

	public class LobbyNotice2 : MonoBehaviour {
		
		public static string content;
		public static string imgURL = string.Empty;
		
	public Text			contStr;
	public Image			contImg;
	
	// Use this for initialization
	void Start ()
	{
		contStr.text = content;
		// The image stays hidden until LoadImg has assigned a sprite.
		contImg.gameObject.SetActive(false);
		if(imgURL.Length > 0)
			StartCoroutine(LoadImg());
	}
	
	IEnumerator LoadImg()
		{
			WWW www = new WWW(imgURL);
			yield return www;
			Texture2D texture = www.texture;
			
			Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			contImg.sprite = sprite;
			contImg.gameObject.SetActive(true);
		}

	public void PressGoPrev()
	{
		LobbyCombine.combineAttr = CombineAttr.Notice;
		if(WWWLocated.Instance.gameType==1)
			StartCoroutine(NextLevel("TLobbyCombine"));
		else
			StartCoroutine(NextLevel("LobbyCombine"));
	}
	
	IEnumerator NextLevel(string name)
	{
		
		yield return Application.LoadLevelAsync(name);
	}

	

}
