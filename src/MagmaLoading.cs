/*
 * Shows a splash screen whose three textures fade in, additively loads either the intro scene or
 * the main game scene, then fades out and destroys itself once loading finishes. Start picks the
 * scene from a launch counter kept in PlayerPrefs, increments the counter, and starts the fade-in
 * coroutine. When the fade-in ends, that coroutine starts the load and stores asyncOp. Update
 * polls asyncOp and starts the fade-out. The logo is resized in Awake and again on every frame.
 */
using UnityEngine;
using System.Collections;

public class MagmaLoading : MonoBehaviour {
    public GameObject logoTexture, backTopTexture, backBottomTexture; 
	public Camera cam;
	
	AsyncOperation asyncOp;	
	bool startedFadeOut = false;
	
	int SceneToLoadIndex = 2;
	public float DURATION;
	int MainGameSceneIndex = 2;
	int IntroSceneIndex = 1;
	//display the "Intro/Logo" scene once the launch count reaches this value
	int displayIntroSceneAfterXLaunch = 1;
	
	string tmpScreenFingerPrint = string.Empty;
	
	void Awake() {
		checkScreenRotation();
	}
	
	void Start() {
		// With the threshold at 1, the first launch (count 0) loads the main game and every later
		// launch loads the intro.
		if(getlaunchCount() >= displayIntroSceneAfterXLaunch)
			SceneToLoadIndex = IntroSceneIndex;
		else
			SceneToLoadIndex = MainGameSceneIndex;
		
		//for Google TV, Lexibox and Amazon, straight Main Game
		if(AndroidPlugin.Core.IsGoogleTV() || AndroidPlugin.Core.IsLexibox() || AndroidPlugin.Core.IsAmazon())
			SceneToLoadIndex = MainGameSceneIndex;
		
		// The counter is incremented only after the choice above, so that choice is made on the
		// count from earlier launches.
		launchCountIncrement();
		StartCoroutine(startFade(true));
	}
	
	void launchCountIncrement() {
		PlayerPrefs.SetInt("MMUSIA_PreHomeCount", getlaunchCount() + 1);
		PlayerPrefs.Save();		
	}
	
	int getlaunchCount() {
		return PlayerPrefs.GetInt("MMUSIA_PreHomeCount", 0);
	}
	
	void Update() {
		checkScreenRotation();
		
        // isDone stays true once loading ends, so the flag keeps the fade-out from starting more
        // than once.
        if (asyncOp != null && asyncOp.isDone && !startedFadeOut)
        {
            startedFadeOut = true;
            StartCoroutine(startFade(false));
        }
	}
	
	public IEnumerator startFade(bool fadeIn) {
		float timeStart = Time.time;
		// Alpha follows elapsed time over DURATION; with DURATION 2, alpha is 0.25 after 0.5 s on
		// fade-in and 0.75 on fade-out.
		while(Time.time < timeStart + DURATION) {
			float percent = (Time.time - timeStart)/DURATION;
			backTopTexture.GetComponent<UITexture>().alpha = fadeIn ? percent : 1.0f - percent;
			logoTexture.GetComponent<UITexture>().alpha = fadeIn ? percent : 1.0f - percent;
			backBottomTexture.GetComponent<UITexture>().alpha = fadeIn ? percent : 1.0f - percent;
			yield return null;
		}
		
		cam.clearFlags = CameraClearFlags.Depth;
		
		if(fadeIn) {
			// The additive load keeps this object alive so it can fade out over the new scene.
			asyncOp = Application.LoadLevelAdditiveAsync(SceneToLoadIndex);
		} else {
			Object.Destroy(this.gameObject);
		}
	}
	
	/**
	 * Resizes the logo texture to the screen width, keeping the image proportion.
	 */
	public void checkScreenRotation() {
		// The logo is rescaled only when the "width/height" string differs from the stored
		// fingerprint.
		if(tmpScreenFingerPrint != Screen.width.ToString() + "/" + Screen.height.ToString()) {
			float adjustedScale = GetComponent<UIRoot>().pixelSizeAdjustment;
			float newWidth = Screen.width;
			float newHeight = newWidth*adjustedScale/742.0f*145.0f;

			if(Screen.width > Screen.height)
				logoTexture.transform.localScale = new Vector3((int)(newWidth*adjustedScale), (int)(newHeight), 10.0f);
			else
				logoTexture.transform.localScale = new Vector3((int)(newWidth*adjustedScale), (int)(newHeight), 10.0f);
		}
	}
}
