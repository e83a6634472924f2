/*
 * Shows one question-and-answer entry: Start copies three static strings into the title, body and
 * reply labels, so other code must set them before this scene starts. PressGoPrev marks the list
 * view as the target and loads one of two lobby scenes, chosen by game type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class LobbyQnAView : MonoBehaviour
{
	public Text titleText;
	public Text contText;
	public Text repText;

	/// <summary>
	/// Static, so the values survive the scene load that opens this view.
	/// </summary>
	public static string titleStr = string.Empty;
	public static string contStr = string.Empty;
	public static string repStr = string.Empty;

	// Use this for initialization
	void Start () {
		titleText.text = titleStr;
		contText.text = contStr;
		repText.text = repStr;
	}

	void OnGUI()
	{	
	}

	/// <summary>
	/// Converts a RectTransform to an IMGUI screen rectangle, flipping y because GUI coordinates
	/// start at the top-left.
	/// </summary>
	Rect RectTransformToScreenSpace(RectTransform transform)
	{
		Vector2 size = transform.rect.size;
		Vector2 sizes = Vector2.Scale(transform.rect.size, transform.lossyScale);
		float x = transform.position.x - (sizes.x-size.x)/2;
		float y = transform.position.y + (sizes.y-size.y)/2;
		return new Rect(x-transform.rect.width/2, Screen.height - y - (transform.rect.height/2), sizes.x, sizes.y);
	}

	public void PressGoPrev()
	{
		LobbyCombine.combineAttr = CombineAttr.QnAList;
		if (WWWLocated.Instance.gameType == 1)
		{
			StartCoroutine(NextLevel("TLobbyCombine"));
		}
		else
		{
			StartCoroutine(NextLevel("LobbyCombine"));
		}
	}

	IEnumerator NextLevel(string name)
	{
		yield return Application.LoadLevelAsync(name);
	}
}
