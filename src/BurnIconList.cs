using UnityEngine;

public class BurnIconList : MonoBehaviour {
    /// <summary>
    /// BurnProject.GetNameList indexes this in step with BurnNameList.productNames, so it must be
    /// at least as long.
    /// </summary>
    public Texture2D [] iconTextures;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
