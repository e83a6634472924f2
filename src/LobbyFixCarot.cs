using UnityEngine;

public class LobbyFixCarot : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Checked every frame because the caret child may not exist yet; once found it is pinned
		// at y -30.
		Transform t = transform.FindChild("InputFieldID Input Caret");
		if (t != null) {
			RectTransform rt = t.GetComponent<RectTransform>();
			rt.anchoredPosition = new Vector2(0, -30);
		}
	}
}
