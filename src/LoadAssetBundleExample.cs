/*
 * Startup loader: it checks a store page for a newer app version, reads a scene list, downloads
 * each listed scene bundle and then opens the first scene. Start begins ReadUpdateVersion, which
 * either shows the update panel or chains to ReadSceneList. ReadSceneList fills sceneList and
 * chains to LoadAssetBundle, which downloads the bundles one by one while driving the progress
 * bars. A failed download opens the CR_DownError scene. version is the app version used in the
 * comparison and also the folder name for the list and bundles.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class LoadAssetBundleExample : MonoBehaviour
{
  
	public int version;
	
	public string firstSceneName;
	public string sceneListURL;
	
    public Transform totCursor;
    public Transform curCursor;
    public float barLength;	
    public GameObject updatePanel;
    
    public Transform updateCursor;
    
    public Text verText;
    
    private string playStoreUrl = string.Empty;
    
	private bool updateResource = true;
	
	/// <summary>
	/// Keeps the first bundle request so its bundle can be used after the download loop.
	/// </summary>
	WWW localWWW;
	
	/// <summary>
	/// Maps each scene name to its bundle version from scene.txt.
	/// </summary>
	Dictionary<string, int> sceneList = new Dictionary<string, int>();
	
	


	private static DeviceHelper helperScript = null;


	void Start ()
	{
	   Screen.SetResolution(1280, 768, false);
       Screen.sleepTimeout = SleepTimeout.NeverSleep;
		helperScript = new DeviceHelper();
		verText.text = version.ToString();
         StartCoroutine(ReadUpdateVersion());		


	}
	
	IEnumerator ReadUpdateVersion()
	{
        WWW www1 = new WWW(sceneListURL + "/Bundles/SceneList/play_store_url.txt");
        
        yield return www1;
        
        // If play_store_url.txt is missing or holds two characters or fewer, the version check is
        // skipped and the scene list is read directly.
        if(www1.error == null)
        {
            if(www1.text.Length > 2)
            {
                playStoreUrl = www1.text;
            }
            else
            {
               StartCoroutine(ReadSceneList());
               yield break;
            }
        }
        else
        {
            StartCoroutine(ReadSceneList());
            yield break;
        }
        string searchUrl = playStoreUrl;
        
		WWW www = new WWW(searchUrl);
		
		yield return www;
		Debug.Log(searchUrl);
		if(www.error == null)
		{

			int ver = 0;
			string startToken = "softwareVersion\">";
        	string endToken = "<";
        	int index1 = www.text.IndexOf(startToken);
            if (index1 >= 0)
			{ 
            	int index2 =  www.text.IndexOf(endToken, index1);
            	// 17 is the length of startToken, so the substring starts right after it:
            	// 'softwareVersion">12<' yields "12".
            	string vstr = www.text.Substring(index1 + 17, index2  - (index1 + 17));
            	ver = System.Convert.ToInt32(vstr.Trim());
            	Debug.Log(ver);
            }
			
			// Only a parsed version higher than this build's shows the update panel, and then
			// nothing more is loaded. If the token is absent, ver stays 0 and loading goes on.
			if(ver > version  && ver > 0)
			{
                updatePanel.SetActive(true);
			}
			else
			{

				StartCoroutine(ReadSceneList());
			}
		}
		else
		{
			Debug.Log(www.error);
			// A failed store page request goes to the error scene instead of continuing.
			Application.LoadLevel("CR_DownError");
		}

	}
	


 	void OnPermitWD()
	{
	}



 	  /// <summary>
 	  /// Takes a percentage string, so "45" becomes 0.45, and sizes the update bar to that
 	  /// fraction.
 	  /// </summary>
 	  void ViewProgress(string point)
        {
            double per = System.Convert.ToDouble(point) / 100;

            SetUpdatePos((float)per);
        }
	
	IEnumerator ReadSceneList()
	{
		
			
		string verdir = version.ToString();

		// The list sits in a folder named after version, so version 3 reads SceneList/3/scene.txt.
		WWW www = new WWW(sceneListURL + "/Bundles/SceneList/" +  verdir + "/scene.txt");
		
		yield return www;
		
		if(www.error == null)
		{


           char[] temp = {'\n'};
            string[] lines =  www.text.Split(temp);
            for(int i=0; i< lines.Length;i++)
            {
                char[] temp2 = {'^'};

               string[] parts = lines[i].Split(temp2);

               // Each line is name^version. Lines without a caret, such as an empty last line, are
               // skipped. Dictionary.Add throws on a repeated scene name.
               if(parts.Length >= 2)
               {

                   int sver =  System.Convert.ToInt32(parts[1]);
                   Debug.Log("SceneName:" + parts[0] + "," +  parts[1]);
                   sceneList.Add(parts[0], sver);
               }
            }
            StartCoroutine(LoadAssetBundle());
		}
		else
		{

			// If the list can't be read, loading still runs with an empty sceneList and ends in
			// the error scene.
			StartCoroutine(LoadAssetBundle());					
		}	
		
		
		
			
		
	}




	
	/// <summary>
	/// Sets the bar width to barLength times a 0–1 fraction, truncated and keeping the height: 400
	/// × 0.45 gives 180.
	/// </summary>
	void SetUpdatePos(float per)
	{
    	int pos = (int)(barLength * per);
    	Vector2 v2 = updateCursor.GetComponent<RectTransform>().sizeDelta;
		updateCursor.GetComponent<RectTransform>().sizeDelta = new Vector2(pos,v2.y);
		
	}
	
	/// <summary>
	/// Same width mapping for the bar that counts finished bundles.
	/// </summary>
	void SetTotPos(float per)
	{
    	int pos = (int)(barLength * per);
    	Vector2 v2 = totCursor.GetComponent<RectTransform>().sizeDelta;
		totCursor.GetComponent<RectTransform>().sizeDelta = new Vector2(pos,v2.y);
	}
	
	void SetCurPos(float per)
	{
    	int pos = (int)(barLength * per);
    	Vector2 v2 = curCursor.GetComponent<RectTransform>().sizeDelta;
		curCursor.GetComponent<RectTransform>().sizeDelta = new Vector2(pos,v2.y);
	}
	
	IEnumerator LoadAssetBundle()
	{
		string verdir = version.ToString();
		string firstScene = string.Empty;
		int tot = 0;
		foreach(KeyValuePair<string,  int> h in sceneList)
		{
			
			while (!Caching.ready)
			yield return null;
			
			string bundleUrl = string.Empty;

		
			// Bundle files are the lower-cased scene names under this version's Android folder.
			bundleUrl = sceneListURL + "/Bundles/Scenes/Android/" +  verdir + "/" +h.Key.ToLower() + ".unity3d";

			
		
			int ver = h.Value;
			Debug.Log("scnenName:" + bundleUrl);

			// The scene-list version is the cache version, so raising it in scene.txt forces a new
			// download.
			WWW www = WWW.LoadFromCacheOrDownload(bundleUrl, ver);
         while (!www.isDone)
         {
            SetCurPos(www.progress);
            yield return null;
         }
        
         // wait for download to complete

             if(www.error != null)
             {
                   Debug.Log("WWW 다운로드에 에러가 생겼습니다.:" + www.error);
                   Application.LoadLevel("CR_DownError");
                   yield break;
             }
			     
			     
              // tot is 0 only on the first pass, so only the first bundle's request is kept.
              if(tot == 0)
              {
               firstScene = h.Key;
              localWWW = www;
              }
			
				
				
				www.assetBundle.LoadAllAssets();
				
				tot++;
				
				// Completed bundles over listed ones: after 2 of 5 the total bar is set to 0.4.
				// The current bar then resets for the next download.
				float per = ((float)tot) / ((float)sceneList.Count);
				
				SetTotPos(per);
				
				SetCurPos(0);




		}
		
		
		
		
         // No bundle listed (or the list not read): nothing to go on with, as when a download fails.
         if(localWWW == null)
         {
               Application.LoadLevel("CR_DownError");
               yield break;
         }
         AssetBundle bundle = localWWW.assetBundle;

        

        	if(bundle != null)
         	{
           	 // Load them!
              bundle.LoadAllAssets();

              // The scene opened is the inspector-set firstSceneName, after the kept bundle's
              // assets are loaded again.
              Application.LoadLevel (firstSceneName);

        	 }

         


	
	}



	
}
