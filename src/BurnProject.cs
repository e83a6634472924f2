/*
 * Holds per-build settings such as directories, names, key data and an icon, and can step to the
 * next product name and icon from the BurnNameList and BurnIconList components on the same
 * GameObject.
 */
using UnityEngine;

public class BurnProject : MonoBehaviour {
    public string fileDir;
    public string appName;
    public string productName;
    public string dayStr;
    public string comName1;
    public string comName2;
    public string keyDir;
    public string keyName;
    public string keyAliase;
    public Texture2D icon;
    public int count = 1;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    
    public void GetNameList()
    {
        if (GetComponent<BurnNameList>() == null)
        {
            Debug.Log("Need BurnNameList Component");
            return;
        }
            
        // The index is raised before it is read, so the first call uses index 1. It wraps to 0 on
        // reaching the name count, so with 3 names the calls give 1, 2, 0, 1.
        GetComponent<BurnNameList>().startNum++;

        if (GetComponent<BurnNameList>().startNum >= GetComponent<BurnNameList>().productNames.Length)
            GetComponent<BurnNameList>().startNum = 0;

        int  curNum = GetComponent<BurnNameList>().startNum;

        productName = GetComponent<BurnNameList>().productNames[curNum];
        // The icon array is read with the same index as the name array, so names and icons pair up
        // by position.
        icon = GetComponent<BurnIconList>().iconTextures[curNum];
        Debug.Log("iconname:" + icon.name);
        return;
    }
}
