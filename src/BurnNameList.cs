using UnityEngine;

public class BurnNameList : MonoBehaviour {
    
    public string [] productNames;
    /// <summary>
    /// This is advanced before use, so the first pick is startNum + 1, wrapping to 0.
    /// </summary>
    public int startNum = 0;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
