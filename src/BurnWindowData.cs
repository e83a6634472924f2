/*
 * Stores inspector data for a build window, and loads two register-script text resources into
 * regScriptText.
 */
using UnityEngine;

public class BurnWindowData : MonoBehaviour {
    public string fileDir;	
	public string appName;
	public string dayStr;
	public string comName1;
	public string comName2;	
	public string keyDir;
	public string keyName;


	[System.NonSerialized]
	public string[] regScriptText = new string[2];
	
	public Texture2D [] iconTex;	
	public string[] titleName;
	public string[] recommandName;
	
	public string registerScriptFileDir;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Reads the text assets registeruser1 and registeruser2 from Resources into slots 0 and 1. The
	/// array is not serialized, so this call fills it at run time.
	/// </summary>
	public void ReadScriptFile()
	{
                                
        TextAsset txtFile =  (TextAsset)Resources.Load("registeruser1");
		regScriptText[0] = txtFile.text;
        TextAsset txtFile2 =  (TextAsset)Resources.Load("registeruser2");
		regScriptText[1] = txtFile2.text;
}
}
