/*
 * Runs an intro screen that loads the next scene in the background while showing a scrolling list
 * of apps fetched from a web API. Start posts device, language, package name and platform.
 * WaitForRequest then turns the JSON reply, or a cached copy, into apiPreHome items, and jsonReady
 * builds one IntroScreenButton per item and asks IntroScreenImageCacheManager for each icon.
 * loadCoroutine holds scene 2 loaded but inactive until loadNextScene, reached from the play
 * button or Escape, allows activation. List clicks are reported to the API and tracked.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Nix.Text.Json;
using Ionic.Zlib;
using System.IO;

public class MagmaIntroScreen : MonoBehaviour {

	[Header("Settings")]
	public string PackageName;
	
	[Header("Touch and i break your legs")]
	public GameObject prefabButtonForList;
	public GameObject wrapContent;
	public GameObject uiScrollView;

	public UISlider uiSlider;
	public UILabel labelProgress;
	
	[SerializeField]
	public preHome apiPreHome = new preHome();
	
	private bool clickedGameItem = false;
	
	private string tmpScreenFingerPrint = string.Empty;

	private static MagmaIntroScreen instance = null;

	public static MagmaIntroScreen Instance {
		get {
			return instance;	
		}
	}
		
    public static string apiUrl;
    /// <summary>
    /// Counts failed requests; a retry happens while it is 0, 1 or 2, so three retries follow the
    /// first failure before falling back to the cache.
    /// </summary>
    private int trycount = 0;
	
	void Awake(){

		if (instance != null && instance != this){
			 
			Destroy(this);
			Destroy(this.gameObject);
			Debug.Log("Destroy MainManager instance !");
			
		}else{
			instance = this;	
		}

	}
	
	
	
	// Use this for initialization
	void Start () {
		
		apiUrl = "http://api.vendor-host.example/api/mmusiaph.ashx";
		
		// These values only log an error, and loading continues; an empty name then makes
		// getAppPackageName throw while the request form is built.
		if (PackageName == "0" || PackageName == "NOTSET" || PackageName == string.Empty){
			Debug.LogError("PACKAGENAME NOT SET IN INTROSCREEN !!!");	
		}
		
		
		StartMMUSIA();
	
		
	
	
		StartCoroutine(loadCoroutine());


		PluginScript.Instance.track("IntroScreen/");
	}

    
    private AsyncOperation async;
    private bool AsyncSceneReady = false;
	/// <summary>
	/// Needs async from loadCoroutine, which Start launches; allowing activation lets the held
	/// scene switch in. The tracked path records whether any list item was clicked before leaving.
	/// </summary>
	public void loadNextScene(){
		async.allowSceneActivation = true;
		
		if (clickedGameItem){
			PluginScript.Instance.track("IntroScreen/PlayButton/ClickedItem");
		}else{
			PluginScript.Instance.track("IntroScreen/PlayButton/NOTClickedItem");
		}
	}
	
	
	
	public void StartMMUSIA(){	
        loadUrlParam();
	}


    public void loadUrlParam()
    {
        WWWForm form = new WWWForm();
        form.AddField("di", AndroidPlugin.Core.deviceUniqueIdentifier);
        form.AddField("lng", SystemLanguage.French.Equals(Application.systemLanguage) ? "fr" : "en");
        form.AddField("pn", this.getAppPackageName());
        form.AddField("os", this.getPlatformString());
        
        var headers = new Dictionary<string,string>();
        headers.Add("Accept-Encoding","gzip");

        Debug.Log("loading url : "+apiUrl);
        
        WWW www = new WWW(apiUrl, form.data, headers);
        StartCoroutine(WaitForRequest(www));
    }

    IEnumerator WaitForRequest(WWW www) {



        // A cache file written less than 15 minutes ago is used directly, and the coroutine ends
        // without waiting for the request: written 10 minutes ago it is used, written 20 minutes
        // ago it is not.
        if (File.Exists(Application.persistentDataPath + "/mmusiaprehomejsoncache") && (File.GetLastWriteTime(Application.persistentDataPath + "/mmusiaprehomejsoncache").AddMinutes(15) > System.DateTime.Now) ){


            Debug.Log("Recup du json dans le cache !");

            Debug.Log(File.GetLastWriteTime(Application.persistentDataPath + "/mmusiaprehomejsoncache"));
            Debug.Log(File.GetLastWriteTime(Application.persistentDataPath + "/mmusiaprehomejsoncache").AddMinutes(15));
            Debug.Log(System.DateTime.Now);

            loadJsonInApiObj(WorkAround.IO.File.ReadAllText(Application.persistentDataPath + "/mmusiaprehomejsoncache"));
            jsonReady();
            yield break;
        }



        yield return www;
        // return from WWW call and do the following
        if (string.IsNullOrEmpty(www.error) && www.isDone) {


            string uncompressed_string = null;
            
            // Gzip bodies are decompressed from the raw bytes; otherwise the response text is used
            // as is.
            if (www.responseHeaders.ContainsKey("CONTENT-ENCODING"))
            {
                string encoding = www.responseHeaders["CONTENT-ENCODING"];
                if (encoding.Contains("gzip"))
                {
                    uncompressed_string = Ionic.Zlib.GZipStream.UncompressString(www.bytes);
                }
            }
            if (uncompressed_string == null)
                uncompressed_string = www.text;
            
            Debug.Log(uncompressed_string);

            loadJsonInApiObj(uncompressed_string);

			// Every successful reply rewrites the cache, whatever loadJsonInApiObj found in it,
			// which also resets its 15-minute age.
			if (File.Exists(Application.persistentDataPath + "/mmusiaprehomejsoncache"))
			{
				File.Delete(Application.persistentDataPath + "/mmusiaprehomejsoncache");
			}
			
            WorkAround.IO.File.WriteAllText(Application.persistentDataPath + "/mmusiaprehomejsoncache", uncompressed_string);


            jsonReady();
        }else{


            Debug.LogError(www.error);

            // Each retry waits half a second and calls loadUrlParam, which builds a new request
            // and a new WaitForRequest, so the fresh-cache check runs again.
            if (trycount <= 2)
            {
                trycount++;

                yield return new WaitForSeconds(0.5f);

                loadUrlParam();

            }
            else if (File.Exists(Application.persistentDataPath + "/mmusiaprehomejsoncache"))
            {


                // Reached only after the retries are used up, and a cached reply of any age is
                // loaded here; with no cache file, jsonReady never runs and the list never starts
                // scrolling.
                string uncompressed_string = null;
                uncompressed_string = WorkAround.IO.File.ReadAllText(Application.persistentDataPath + "/mmusiaprehomejsoncache");

                if (uncompressed_string == null)
                    uncompressed_string = www.text;

                loadJsonInApiObj(uncompressed_string);
                jsonReady();
            }

        }
    }
	
	
    /// <summary>
    /// Expects a top-level object with "OK" equal to "1" and an "items" list; anything else leaves
    /// the list unchanged.
    /// </summary>
    public void loadJsonInApiObj(string str)
    {

        var dict = MagmaJson.Deserialize(str) as Dictionary<string, object>;

        if (dict == null)
            return;

        if (!dict.ContainsKey("OK") || !dict.ContainsKey("items") || (dict["OK"].ToString() != "1"))
            return;

        Debug.Log("OK");
        Debug.Log(((List<object>)dict["items"]).Count);


        var items = (List<object>)dict["items"];
        // Entries missing any of the five keys are skipped. Items are appended to apiPreHome.items
        // without clearing it first.
        foreach (Dictionary<string, object> o in items)
        {
            if (!o.ContainsKey("appid") || !o.ContainsKey("name") || !o.ContainsKey("pname") || !o.ContainsKey("url") || !o.ContainsKey("iconurl"))
                continue;

            var item = new preHome.preHomeItem();
            item.appid = o["appid"].ToString();
            item.name = o["name"].ToString();
            item.pname = o["pname"].ToString();
            item.url = o["url"].ToString();
            item.iconurl = o["iconurl"].ToString();

            apiPreHome.items.Add(item);
        }



    }
	  
	[Serializable]
	public class preHome {
		
		public List<preHomeItem> items = new List<preHomeItem>();

        [Serializable]
		public class preHomeItem{
		
			public string appid = "0";
			public string name = string.Empty;
			public string pname = string.Empty;
			public string url = string.Empty;
			public string iconurl = string.Empty;
		}
				
	} 
	
    public string getPlatformString() { return "android"; }
    /// <summary>
    /// Reads the singleton's PackageName rather than this object's, and throws when it is null or
    /// empty.
    /// </summary>
    public string getAppPackageName() { 
		
		if (string.IsNullOrEmpty(instance.PackageName)){
			throw new UnityException("NO PACKAGENAME SET IN MMUSIA PREHOME UNITY MANAGER !!!");
		}
		
		return instance.PackageName; 		
	}
 
	private float deltaScroll;
	private bool jsonIsLoaded = false;


	// Update is called once per frame
	void Update () {
		
		
		// Once the list is built it drifts left at 10 units per second.
		if (jsonIsLoaded)
			uiScrollView.GetComponent<UIDraggablePanel>().MoveRelative( new Vector3(-10 * Time.deltaTime, 0, 0));
		
		
			
		if (Input.GetKeyDown(KeyCode.Escape)){	
			loadNextScene();
		}
		
		checkScreenRotation();
		
	
	}
	
	
	public void checkScreenRotation(){
		
		// The width/height string acts as a fingerprint, so this runs on the first frame, while
		// the stored value is empty, and whenever the size or orientation changes.
		if (tmpScreenFingerPrint != Screen.width.ToString()+"/"+Screen.height.ToString()){
			uiScrollView.GetComponent<UIDraggablePanel>().ResetPosition();	
			float psa =  GetComponent<UIRoot>().pixelSizeAdjustment;	
			tmpScreenFingerPrint = Screen.width.ToString()+"/"+Screen.height.ToString();
			uiScrollView.transform.localPosition = new Vector3(0, 220, 0);
			
			if (Screen.width > Screen.height){
				// The visible strip is 90 percent of the screen width in UI units and 150 high in
				// either orientation: width 1280 with pixelSizeAdjustment 0.5 gives 576.
				uiScrollView.GetComponent<UIPanel>().clipRange = new Vector4(0, 0, Screen.width*psa*0.9f, 150);
			}else{
				uiScrollView.GetComponent<UIPanel>().clipRange = new Vector4(0, 0, Screen.width*psa*0.9f, 150);
			}
			wrapContent.GetComponent<UIGrid>().repositionNow = true;
			wrapContent.GetComponent<UIGrid>().Reposition();
			
			uiScrollView.GetComponent<UIDraggablePanel>().ResetPosition();
		}
	}
	
	/// <summary>
	/// Marks that an item was clicked, for loadNextScene's tracking, and posts action "cph" with
	/// the clicked item's pname as pn2; ignoreResponse only logs the reply.
	/// </summary>
	public void preHomeClick(preHome.preHomeItem item){
		
		clickedGameItem = true;
		
		WWWForm form = new WWWForm();
        form.AddField("di", AndroidPlugin.Core.deviceUniqueIdentifier);
		
		form.AddField("a", "cph");
		form.AddField("lng", SystemLanguage.French.Equals(Application.systemLanguage) ? "fr" : "en" );
        form.AddField("pn", this.getAppPackageName());
		form.AddField("pn2",item.pname);
        form.AddField("os", this.getPlatformString());
        Dictionary<string,string> headers = new Dictionary<string,string>();
        headers.Add("Accept-Encoding","gzip, deflate");
        
        WWW www = new WWW(apiUrl, form.data, headers);
        StartCoroutine(ignoreResponse(www));
		
		PluginScript.Instance.track("IntroScreen/Click/"+item.pname);
		
	}
	
    IEnumerator ignoreResponse(WWW www) {
        yield return www;
        yield return www;

        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            Debug.Log("Click PreHome OK !");
        }
        else
        {
            Debug.LogError("Click PreHome ERROR !!! : " + www.error);
        }
    }
	
	
	private void jsonReady(){
		
		
		Debug.Log("Received !");
		

	
		for(int i = 0; i < apiPreHome.items.Count; i++)
        {
            // Each button is added under wrapContent, pushed to z -100, cleared and given its
            // item; the icon and label arrive later through getAppIcon.
            GameObject go = NGUITools.AddChild(wrapContent.gameObject, prefabButtonForList);
            go.transform.localPosition = new Vector3(go.transform.localPosition.x,go.transform.localPosition.y, -100);
            
            go.GetComponent<IntroScreenButton>().cleanImageAndLabelInList();
			go.GetComponent<IntroScreenButton>().pname = apiPreHome.items[i].name;
			go.GetComponent<IntroScreenButton>().itemFromApi = apiPreHome.items[i];
			go.name = Nix.Text.Utils.int2String0000(i)+"button";

			StartCoroutine(getAppIcon(0.01f, go, apiPreHome.items[i].iconurl, apiPreHome.items[i].name, apiPreHome.items[i].url));
        }	
		
		// Repositioning the grid and resetting the panel after all children exist lays them out
		// before auto-scroll starts.
		wrapContent.GetComponent<UIGrid>().repositionNow = true;
		wrapContent.GetComponent<UIGrid>().Reposition();
		
		
		uiScrollView.GetComponent<UIDraggablePanel>().ResetPosition();
		
		jsonIsLoaded = true;
	}
	
	
	/// <summary>
	/// Waits 0.01 seconds, then hands the button to the image cache with no notify target, so no
	/// callback message is sent.
	/// </summary>
	private IEnumerator getAppIcon(float waitTime, GameObject go, string url, string appName, string urlMarket){
		yield return new WaitForSeconds(waitTime);
		
		IntroScreenImageCacheManager.Instance.getImageCache ( go.GetComponent<IntroScreenButton>(), url, null, string.Empty, appName, urlMarket);
				
	
	}
	
	
	
	private IEnumerator loadCoroutine() {
		Debug.Log("Loading starts");
		
        // With activation disabled, Unity loads scene 2 until progress reaches 0.9 and holds it
        // there. isDone stays false, so the loop keeps running until loadNextScene allows
        // activation.
        async = Application.LoadLevelAsync(2);
        async.priority = 0;

		async.allowSceneActivation = false;



		while (!async.isDone) {
			
			Debug.Log("Loading Progress : "+async.progress);
			
			// At the held 0.9 point each pass sets AsyncSceneReady, waits 3 seconds and shows
			// 100%; before that the slider follows progress, and the label shows getPercent's
			// value with no decimals.
			if (async.progress == 0.9f){
				Debug.Log("Loading done - ACTIVATE SCENE");
                AsyncSceneReady = true;

                yield return new WaitForSeconds(3f);

				uiSlider.sliderValue = 1;
				labelProgress.text = "100%";
			}else{
				uiSlider.sliderValue = async.progress;
				labelProgress.text = string.Format("{0:0}", Nix.Maths.Utils.getPercent(1, async.progress, 0) )+"%";
			}
			
			yield return 0;
		}

		
	
	}
	
}
