/*
 * Fetches a list of records from one server URL when the scene starts and builds one row per
 * record from a prefab placed under root, stacking the rows downward. The reply holds records
 * separated by '#', each with fields separated by '|' in the order date, money, status, id and
 * name. PressLobby returns to the main lobby scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class LobbyRealTimeOut : MonoBehaviour
{
	public GameObject itemPref;
	public Transform root;
	/// <summary>
	/// Vertical anchored position for the next row.
	/// </summary>
	private int sy;
	private List<GameObject> objList = new List<GameObject>();

	// Use this for initialization
	void Start () {
		StartCoroutine(IReadList());
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void SetContent(string date, string money, string status, string id, string name)
	{
		GameObject obj = Instantiate(itemPref);
		obj.transform.parent = root;
		obj.GetComponent<RectTransform>().localPosition = new Vector3(1, 1, 1);
		obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, sy);

		Transform t = obj.transform.FindChild("Date");
		t.GetComponent<Text>().text = date;
		t = obj.transform.FindChild("Money");
		t.GetComponent<Text>().text = money;
		t = obj.transform.FindChild("Status");
		t.GetComponent<Text>().text = status;
		t = obj.transform.FindChild("ID");
		t.GetComponent<Text>().text = id;
		t = obj.transform.FindChild("Name");
		t.GetComponent<Text>().text = name;

		objList.Add(obj);

		// Each row sits 50 units below the previous one: the first at 0, the third at -100.
		sy -= 50;
	}

	IEnumerator IReadList()
	{
		string url = string.Format("{0}", WWWLocated.Instance.returnAllList);
		Debug.Log(url);
		WWW www = new WWW(url);
		yield return www;
		// Old rows are destroyed before parsing, even when the request failed.
		for (int i = 0; i < objList.Count; i++) {
			DestroyImmediate(objList[i]);
		}
		objList.Clear();

		if (www.error == null)
		{
			Debug.Log(www.text);
			string[] temp = new []{"#"};
			string[] va = www.text.Split(temp, System.StringSplitOptions.None);
			// Stops at Length-1 because a trailing '#' leaves an empty last piece; "a|b|c|d|e#"
			// splits into two pieces and only the first becomes a row. Each record needs at least
			// five fields.
			for (int i = 0; i < va.Length-1; i++) {
				string[] temp2 = new []{"|"};
				string[] va2 = va[i].Split(temp2, System.StringSplitOptions.None);
				SetContent(va2 [0], va2 [1], va2 [2], va2 [3], va2 [4]);
			}
		}
	}

	IEnumerator NextStage(string name)
	{
		yield return Application.LoadLevelAsync(name);
	}

	public void PressLobby()
	{
		StartCoroutine(NextStage("LobbyMain"));
	}
}
