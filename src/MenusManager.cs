/*
 * Runs the main menu scene from one singleton component: every menu panel, the wipe between
 * panels, the shop carousel, the headquarters tabs (skins, pets, achievements, lost-and-found,
 * ranks) and the settings toggles. Navigation happens in two phases. A button handler stores the
 * target in nextPanel and sets sensTransition; Update then grows ratioTransition until the screen
 * is covered and calls the matching show method. That method sets currentPanel, hides the rest
 * through hidePanels and activates the target. Start must run first, because Update reads
 * listItemShop[selectedItemShop] and textBulleShop, which only genAllItemShop and updateUIShop
 * fill. World select and the lost-and-found tab share selectedWorld.
 */
using UnityEngine;
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using AndroidPlugin;
using Spine;

public class MenusManager : UIButtonClickReceiver {

	/// <summary>
	/// Set in Awake, so Instance is null until this component has awoken. If several copies awake,
	/// the last one wins.
	/// </summary>
	private static MenusManager instance = null;
	public static MenusManager Instance {
		get {
			return instance;
		}
	}
	public GameObject mBando = null;
	public UIGrid uiGridWorld,
		uiGridAchiev;
	public UILabel lblDifficulty;
	public UIButton btnDifficulty;
	public UIPanel draggablePanelWorld,
		draggablePanelLostAndFound;
	public GameObject prefabItemShop,
		prefabItemWorld,
		prefabItemAchievement,
		panelHome,
		panelDialogHome;
	/// <summary>
	/// Start creates this as an empty object that is never shown. It only serves as a marker value
	/// for nextPanel, meaning "load the game scene" when the wipe completes.
	/// </summary>
	[HideInInspector]
	public GameObject panelGame;
	public GameObject panelHarder,
		panelChangeLog,
		panelWorldSelect,
		panelShop,
		panelQuit,
		panelSettings,
		panelSettingsElements,
		panelCredit,
		LogoExtreme,
		LogoHardcore,
		LogoFireman,
		spriteTransition;
	/// <summary>
	/// Coverage of the wipe sprite, kept between 0 and 1 by Update. sensTransition true makes it
	/// grow toward 1 (covering); false makes it shrink toward 0 (revealing).
	/// </summary>
	public float ratioTransition;
	public bool sensTransition;
	
	public GameObject panelQG,
		panelQGSkins,
		panelQGAchievements,
		panelQGPets,
		panelQGLostAndFound,
		panelQGRangs;
	public SkeletonAnimation qgAnimSkin,
		qgAnimPet,
		shopAnimSkin,
		shopAnimPet;
	public GameObject buttonQGSkins,
		buttonQGAchievements,
		buttonQGPets,
		buttonQGLostAndFound,
		buttonQGRangs;
	public UISprite spriteRang;
	public UILabel labelPiece;
	
	public Camera mCam;
	private float orthoSize;
	
	/// <summary>
	/// currentPanel is the panel the camera sits on and the one hidePanels leaves active. nextPanel
	/// is read only when a covering wipe reaches 1.
	/// </summary>
	public GameObject currentPanel, nextPanel;

	public GameObject buttonGameServices,
		buttonAchievGooglePlus,
		buttonNews;

	public GameObject ButtonMoreGames,
		SmallButtonNews,
		ButtonShare,
		ButtonFacebook,
		ButtonAppOfDay,
		ButtonNewsletter;

	/// <summary>
	/// Screen position of the touch recorded when it begins. Update compares it with the position
	/// where the touch ends to detect a swipe.
	/// </summary>
	private float touchSelectX, touchSelectY;

	/// <summary>
	/// Rises at 4 per second and jumps back to -1 once past 1, so each cycle lasts about half a
	/// second. While it is non-negative, the shop gauge shows one extra level as a blink.
	/// </summary>
	private float timeBlink;
	/// <summary>
	/// Remaining speaking time for the shop speaker, in seconds. updateUIShop sets it from the
	/// bubble text length, and Update counts it down.
	/// </summary>
	private float timeSpeakDocShop;
	/// <summary>
	/// Countdown to the next mouth frame. It starts at 0, so the first frame of speech already
	/// swaps the mouth, and each swap resets it to 0.07 s.
	/// </summary>
	private float timeSpeakMouthDocShop;
	public UISprite spriteMouthDoc, spriteDocArm, spriteDocArm2;
	/// <summary>
	/// Full bubble text for the selected shop item. Update reveals it one character at a time up to
	/// textBulleShopIndex.
	/// </summary>
	private string textBulleShop;
	/// <summary>
	/// Per-character delay. Once it drops below zero it is reset to 0.01 and one more character
	/// appears. At most one character appears per frame, so at 60 fps a 30-character text types out
	/// in about half a second.
	/// </summary>
	private float ratioTextBulleShop;
	private int textBulleShopIndex;
	/// <summary>
	/// Mode value returned by VarsManager.HasHarderMode when the offer panel opened. btnYesHarder
	/// unlocks and selects exactly this value.
	/// </summary>
	private int harderModeToUnlock;
	/// <summary>
	/// Suffix of the next mouth sprite, always 0 to 4. Update never picks the same value twice in a
	/// row.
	/// </summary>
	private int cptSpeakMouthDocShop = 1;

	public void Awake() {
		instance = this;
	}

	
	// Use this for initialization
	public void Start () {
		if(!Core.IsGoogleTV() && !Core.IsLexibox()){
			Adskit.preloadInterstitialAd(0);	
		}
		
		// Overrides whatever texture the inspector assigned to the third world with the one loaded
		// from Resources.
		textureWorld3 = (Texture)Resources.Load("Textures/LevelSelector_01_Map3");
		
		InAppManager.Instance.checkInAppPrice();
		// Must exist before any transition can target it, since Update compares nextPanel against
		// this object.
		panelGame = new GameObject("PanelGame");
		
		Musics.music_menu.PlayFade(1);
		VarsManager.Instance.genRank();
		
		// With selectedItemShop still at its default of 0, the first updateUIShop shows the first
		// world item.
		shopCategorie = 0;
		
		genAllItemShop();
		genAllItemAchiev();
		genAllItemWorld();
		
		// Each world page is four screen-heights wide, as Update scrolls and updateUIWorld places them. For
		// example, at 720 px high a page is 2880 wide. The prefab collider is widened to match so
		// swipes hit the whole page.
		uiGridWorld.cellWidth = Screen.height * 4;
		prefabItemWorld.GetComponent<BoxCollider>().size = new Vector3(Screen.height * 4, prefabItemWorld.GetComponent<BoxCollider>().size.y, 0);
		
		// Fills textBulleShop. Without this call, Update would fail on textBulleShop.Length during
		// the first frame.
		updateUIShop();
		updateUIWorld();
		
		selectedPet = VarsManager.Instance.getPetSkin();
		UpdateDifficultyLabel();
		
		sensTransition = false;
		ratioTransition = 1;
		
		VarsManager.Instance.loadMenu = false;
		VarsManager.Instance.loadGame = false;

		// Returning from a game can ask for the level selector or the shop; otherwise the home
		// panel opens. Setting currentPanel first places the camera on the world panel while
		// btnShowWorldSelect starts its wipe.
		if(VarsManager.Instance.goToLevelSelector){
			currentPanel = panelWorldSelect;
			btnShowWorldSelect();
			VarsManager.Instance.goToLevelSelector = false;
		}else if(VarsManager.Instance.goToShop){
			showShop();
		}else{
			showHome();
		}
		
		PluginScript.Instance.showPromo();
		PluginScript.Instance.track("menu");
		
		autoShowChangeLog();
		
		if (Core.IsGoogleTV() || Core.IsLexibox()){
			PluginScript.Instance.pub = false;
		}
	}
	
	/// <summary>
	/// Shows the change log once per new version name. The stored name defaults to "1.0.0". When
	/// the running name differs from the stored one, the log opens unless this is the first use,
	/// and the new name is saved so later launches skip it. If the running name is itself "1.0.0",
	/// nothing is shown or saved.
	/// </summary>
	public void autoShowChangeLog(){
		string actVersion = Core.AppVersionName;
		string currVersion = PlayerPrefs.GetString("versionName", "1.0.0");
		if(currVersion != actVersion && actVersion != "1.0.0"){
			if(!VarsManager.Instance.firstUse){
				showChangeLog();
			}
			PlayerPrefs.SetString("versionName", actVersion);
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Mode 4 shows only the extreme logo and mode 2 only the hardcore logo; any other mode hides
	/// both. LogoFireman is not touched here.
	/// </summary>
	public void SetGameModeLogo(){
		UITexture logoExtreme = LogoExtreme.GetComponent<UITexture>();
		logoExtreme.enabled = VarsManager.GameMode == 4;
		
		UITexture logoHardcore = LogoHardcore.GetComponent<UITexture>();
		logoHardcore.enabled = VarsManager.GameMode == 2;
	}
	
	/// <summary>
	/// Handles the hardware back key and back buttons. If Ask4RateScreen.next() returns true, that
	/// screen takes the back press and nothing else runs, not even the sound. Panels not listed
	/// below only play the select sound.
	/// </summary>
	public void btnBack(){
		if(Ask4RateScreen.next()){
			return;
		}
		
		
		if(currentPanel == panelHome){
			showQuit();
			
		}else if(currentPanel == panelQuit){
			showHome();
			
		}else if(currentPanel == panelHarder){
			showHome();
			
		}else if(currentPanel == panelChangeLog){
			showHome();
			
		}else if(currentPanel == panelShop){
			// A shop opened from inside a game returns straight to the loading scene, with
			// loadGame set, instead of wiping to home.
			if(VarsManager.Instance.returnToGame){
				VarsManager.Instance.returnToGame = false;
				VarsManager.Instance.loadGame = true;
				Application.LoadLevel("SceneLoading");
			}else{
				nextPanel = panelHome;
				sensTransition = true;
				Musics.music_menu.PlayFade(0.2f);
			}
			
		}else if(currentPanel == panelWorldSelect || currentPanel == panelQG){
			nextPanel = panelHome;
			sensTransition = true;
			
		}else if(currentPanel == panelSettings){			
			// With credits open, back first restores the settings elements. A second back then
			// leaves settings.
			if(panelCredit.active){
				panelCredit.SetActiveRecursively(false);
				panelSettingsElements.SetActiveRecursively(true);
				
			}else{
				nextPanel = panelHome;
				sensTransition = true;
			}
		}
		Sounds.snd_ui_select.Play();
	}
	
	void Update () {
		// A flag set elsewhere is polled each frame, so the harder-mode offer opens on the next
		// Update after it is raised.
		if(VarsManager.Instance.tryItHarder){
			VarsManager.Instance.tryItHarder = false;
			showHarder();
		}
		
		// On Android the hardware back key arrives as KeyCode.Escape.
		if(Input.GetKeyUp(KeyCode.Escape)){
			btnBack();
		}
		
		if(textBulleShopIndex < textBulleShop.Length){
			ratioTextBulleShop-=Time.deltaTime;
			if(ratioTextBulleShop<0){
				ratioTextBulleShop=0.01f;
				textBulleShopIndex++;
			}

		}
			
		
		
		// For these languages the shop label is forced to white. Nothing here sets the color back
		// for other languages.
		if(TextManager.Lang == "ru" ||
			TextManager.Lang == "ja" ||
			TextManager.Lang == "ko" ||
			TextManager.Lang == "zhcn" || 
			TextManager.Lang == "th" ||
			TextManager.Lang == "el"){
				labelNomItemShop.color = Color.white;
		}
		
		labelNomItemShop.text = textBulleShop.Substring(0,textBulleShopIndex);
		
		timeBlink +=4*Time.deltaTime;
		if(timeBlink>1){
			
			timeBlink = -1;
		}
		
		
		
		
		
		// Items with three levels show a three-segment gauge. During the non-negative half of the
		// blink cycle, the count is raised by one so the next level flashes. For example, at step
		// 1 the first segment stays on and the second blinks; at step 3 all three stay on.
		if(listItemShop[selectedItemShop].stepMax == 3){
			spriteGaugeBase.gameObject.active = true;
			int gaugeLevel = listItemShop[selectedItemShop].step;
			
			if(timeBlink>=0){
				gaugeLevel++;
			}
			
			if(gaugeLevel>=1){
				spriteGaugeLvl1.gameObject.active = true;
			}else{
				spriteGaugeLvl1.gameObject.active = false;
			}
			
			if(gaugeLevel>=2){
				spriteGaugeLvl2.gameObject.active = true;
			}else{
				spriteGaugeLvl2.gameObject.active = false;
			}
			
			if(gaugeLevel>=3){
				spriteGaugeLvl3.gameObject.active = true;
			}else{
				spriteGaugeLvl3.gameObject.active = false;
			}
		}
		else{
			spriteGaugeBase.gameObject.active = false;
			spriteGaugeLvl1.gameObject.active = false;
			spriteGaugeLvl2.gameObject.active = false;
			spriteGaugeLvl3.gameObject.active = false;
			
			// Single-level items show a check mark instead of a gauge once owned, that is, when
			// step is at least 1.
			if(listItemShop[selectedItemShop].step >= 1){
				spriteShopCheck.gameObject.active = true;
			}else{
				spriteShopCheck.gameObject.active = false;
			}
		}
		
		// The speaker talks only while time remains and the shop is the current panel. A new
		// random talk clip starts whenever none of the four is playing, so clips follow one
		// another until the time runs out.
		if(timeSpeakDocShop>=0 && currentPanel == panelShop){
			spriteDocArm.gameObject.active = true;
			spriteDocArm2.gameObject.active = false;
			if(!Sounds.snd_ui_shop_talk01.isPlaying && 
				!Sounds.snd_ui_shop_talk02.isPlaying && 
				!Sounds.snd_ui_shop_talk03.isPlaying && 
				!Sounds.snd_ui_shop_talk04.isPlaying ){
				int rand = (int)(UnityEngine.Random.value*4) + 1;
				if(rand == 1){
					Sounds.snd_ui_shop_talk01.Play();
				}
				if(rand == 2){
					Sounds.snd_ui_shop_talk02.Play();
				}
				if(rand == 3){
					Sounds.snd_ui_shop_talk03.Play();
				}
				if(rand == 4){
					Sounds.snd_ui_shop_talk04.Play();
				}
			}
			timeSpeakDocShop-=Time.deltaTime;
			
			// Every 0.07 s the mouth sprite takes the current suffix, and a new suffix from 0 to 4
			// is drawn, redrawn until it differs from the last one.
			if(timeSpeakMouthDocShop>=0){
				timeSpeakMouthDocShop-=Time.deltaTime;
				if(timeSpeakMouthDocShop<=0){
					spriteMouthDoc.spriteName = "Shop_04_DocMouth"+cptSpeakMouthDocShop;
					int rand = (int)(UnityEngine.Random.value*5);
					while(rand == cptSpeakMouthDocShop){
						rand = (int)(UnityEngine.Random.value*5);
					}
					cptSpeakMouthDocShop = rand;
					timeSpeakMouthDocShop = 0.07f;
				}
			}
			
			// Once the speaking time reaches zero, mouth frame 4 is set. On the next frame the
			// time is negative, so the else branch swaps the arms and stops every talk clip.
			if(timeSpeakDocShop<=0){
				spriteMouthDoc.spriteName = "Shop_04_DocMouth4";
			}
			
		}else{
			spriteDocArm.gameObject.active = false;
			spriteDocArm2.gameObject.active = true;
			Sounds.snd_ui_shop_talk01.Stop();
			Sounds.snd_ui_shop_talk02.Stop();
			Sounds.snd_ui_shop_talk03.Stop();
			Sounds.snd_ui_shop_talk04.Stop();
		}
		

		
		// The camera is snapped to the current panel every frame rather than animated; the wipe
		// hides the jump.
		mCam.transform.position = currentPanel.transform.position;
		
		if(currentPanel == panelWorldSelect || currentPanel == panelQG){
			bool changeWorld = false;
			
			bool haveTouch = false;
			Vector2 vtTouch = Vector2.zero;
			haveTouch = Input.touchCount>0;
			if(haveTouch){
				vtTouch = Input.GetTouch(0).position;
			}
			
			if(haveTouch){
				
				if(Input.GetTouch(0).phase == TouchPhase.Began){
					touchSelectX = vtTouch.x;
					touchSelectY = vtTouch.y;
					
				}else if(Input.GetTouch(0).phase == TouchPhase.Ended){
					// Drag is measured as a fraction of the screen size. For example, on a
					// 1280-wide screen, a touch from x 900 to x 800 gives -0.078, past the -0.06
					// threshold, so the next world is selected. Vertical swipes need 7 percent of
					// the height, and an upward swipe also advances. A diagonal swipe can apply
					// both axes, and they may cancel out.
					float dragX = vtTouch.x/Screen.width-touchSelectX/Screen.width;
					float dragY = vtTouch.y/Screen.height-touchSelectY/Screen.height;
					
					
					if(dragX < -0.06f){
						selectedWorld+=1;
						changeWorld  = true;
					}
					
					if(dragX > 0.06f){
						selectedWorld-=1;
						changeWorld  = true;
					}
					
					if(dragY < -0.07f){
						selectedWorld-=1;
						changeWorld  = true;
					}
					
					if(dragY > 0.07f){
						selectedWorld+=1;
						changeWorld  = true;
					}
					
					if(changeWorld){
						updateUIWorld();
					}
				}
			}
			
			if(currentPanel == panelWorldSelect){
				// Eases the world strip 20 percent of the remaining distance per frame toward
				// -selectedWorld × 4 × screen height. For example, at 720 px high, moving to world
				// index 1 targets -2880, and the first frame from 0 moves to -576.
				draggablePanelWorld.transform.localPosition = new Vector3(draggablePanelWorld.transform.localPosition.x+(-selectedWorld*Screen.height*4-draggablePanelWorld.transform.localPosition.x)*0.2f,draggablePanelWorld.transform.localPosition.y,draggablePanelWorld.transform.localPosition.z);
			}else if(currentPanel == panelQG){
				// The lost-and-found list scrolls vertically instead, 510 units per world, with
				// the same 20 percent easing per frame.
				draggablePanelLostAndFound.transform.localPosition = new Vector3(draggablePanelLostAndFound.transform.localPosition.x, draggablePanelLostAndFound.transform.localPosition.y+(-selectedWorld*-510-draggablePanelLostAndFound.transform.localPosition.y)*0.2f, draggablePanelLostAndFound.transform.localPosition.z);
			}
		}
		// The covering phase takes about a third of a second at 3 per second. At full cover, the
		// target panel is shown and sensTransition flips so the wipe shrinks away. For the game
		// target, sensTransition stays true, so the screen stays covered while the loading scene
		// loads.
		if(sensTransition){
			ratioTransition += 3*Time.deltaTime;
			if(ratioTransition > 1){
				ratioTransition = 1;
				
				if(nextPanel == panelShop){
					showShop();
					sensTransition = false;
					
				}else if(nextPanel == panelHome){
					showHome();
					sensTransition = false;
					
				}else if(nextPanel == panelQG){
					showQG();
					sensTransition = false;
					
				}else if(nextPanel == panelWorldSelect){
					showWorldSelect();
					sensTransition = false;
					
				}else if(nextPanel == panelGame){
					VarsManager.Instance.loadGame = true;
					VarsManager.Instance.GameOverCount = 0;
					Application.LoadLevel("SceneLoading");
					
				}else if(nextPanel == panelSettings){
					showSettings();
					sensTransition = false;
				}
			}
		}else{
			ratioTransition -= 3*Time.deltaTime;
			if(ratioTransition < 0){
				ratioTransition = 0;
			}
		}
		
		// Covering stretches the sprite from the right edge to five times the ratio of the screen
		// width. Revealing anchors it on the left with a negative width, so it slides off in the
		// same direction. At ratio 0 the sprite is disabled.
		if(ratioTransition != 0){
			spriteTransition.active = true;
			if(sensTransition){
				if(spriteTransition.GetComponent<UISprite>().pivot != UIWidget.Pivot.Right){
					spriteTransition.GetComponent<UISprite>().pivot = UIWidget.Pivot.Right;
				}
				
				if(spriteTransition.GetComponent<UIAnchor>().side != UIAnchor.Side.Right){
					spriteTransition.GetComponent<UIAnchor>().side = UIAnchor.Side.Right;
				}
				
				spriteTransition.GetComponent<UIAnchor>().relativeOffset.x = 0.05f;
				spriteTransition.GetComponent<UIStretch>().relativeSize.x = ratioTransition*5;
				
			}else{
				if(spriteTransition.GetComponent<UISprite>().pivot != UIWidget.Pivot.Right){
					spriteTransition.GetComponent<UISprite>().pivot = UIWidget.Pivot.Right;
				}
				
				if(spriteTransition.GetComponent<UIAnchor>().side != UIAnchor.Side.Left){
					spriteTransition.GetComponent<UIAnchor>().side = UIAnchor.Side.Left;
				}
				
				spriteTransition.GetComponent<UIAnchor>().relativeOffset.x = -0.05f;
				spriteTransition.GetComponent<UIStretch>().relativeSize.x = -ratioTransition*5;
				
				
				
				
				
			}
		}else{
			spriteTransition.active = false;
		}
	}
	
	/// <summary>
	/// Deactivates every main panel except currentPanel, so callers must set currentPanel before
	/// calling it. The credit panel and the home dialog are not handled here.
	/// </summary>
	public void hidePanels(){
		if(currentPanel != panelHome){
			panelHome.SetActiveRecursively(false);
		}
		if(currentPanel != panelWorldSelect){
			panelWorldSelect.SetActiveRecursively(false);
		}
		if(currentPanel != panelShop){
			panelShop.SetActiveRecursively(false);
		}
		if(currentPanel != panelQuit){
			panelQuit.SetActiveRecursively(false);
		}
		if(currentPanel != panelQG){
			panelQG.SetActiveRecursively(false);
		}
		if(currentPanel != panelSettings){
			panelSettings.SetActiveRecursively(false);
		}
		if(currentPanel != panelHarder){
			panelHarder.SetActiveRecursively(false);
		}
		if(currentPanel != panelChangeLog){
			panelChangeLog.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// A progression of exactly 1001 skips the world selector and starts world 1, level 1 directly
	/// through the loading wipe. Any other value wipes to the selector.
	/// </summary>
	public void btnShowWorldSelect(){
		if(VarsManager.Instance.getProgression() == 1001){
			VarsManager.Instance.levelToLoad = 1;
			VarsManager.Instance.worldToLoad = 1;
			PluginScript.Instance.hidePub();
			nextPanel = panelGame;
			sensTransition = true;
		}else{
			nextPanel = panelWorldSelect;
			sensTransition = true;
		}
		Sounds.snd_ui_play.Play();
	}
	
	public void showWorldSelect(){
		PluginScript.Instance.track("menu/worlds");
		VarsManager.Instance.goToLevelSelector = false;
		if(!VarsManager.Instance.hideAllPub()){
			PluginScript.Instance.showPub(0);
		}
		currentPanel = panelWorldSelect;
		hidePanels();
		currentPanel.SetActiveRecursively(true);
		genAllItemWorld();
		
		// Progression encodes the world in its thousands: for example, 2005 / 1000 - 1 gives index
		// 1, the second world. updateUIWorld clamps the result to 0–2.
		selectedWorld = VarsManager.Instance.getProgression()/1000-1;
		updateUIWorld();
		mCam.transform.position = currentPanel.transform.position;
	}
	
	public void btnShowShop(){
		Sounds.snd_ui_select.Play();
		nextPanel = panelShop;
		sensTransition = true;
	}

	/// <summary>
	/// Rebuilds the item list, then picks the selection. If nothing was preselected (-1), it takes
	/// the first item of the current category. When in-app purchases are off, it skips items that
	/// are in-app only and have no coin price (prixPiece -1). If no item matches, the previous
	/// index stays. A preselected index is used as given.
	/// </summary>
	private void UpdateShopItems() {
		bool inAppEnabled = InAppEnabled();
		
		genAllItemShop();
		if (VarsManager.Instance.selectItemShop == -1)
		{
			for (int i = 0; i < listItemShop.Count; i++)
			{
				ItemShop item = listItemShop[i];
				if (item.categorie == shopCategorie)
				{
					if (inAppEnabled)
					{
						selectedItemShop = i;
						break;
					}
					else if (!item.IsInApp || item.prixPiece != -1)
					{
						selectedItemShop = i;
						break;
					}
				}
			}
		} else {
			selectedItemShop = VarsManager.Instance.selectItemShop;
		}
		
		updateUIShop();
	}
	
	public void btnTabWorlds(){
		Sounds.snd_ui_select.Play();
		// The list is rebuilt only when the tab actually changes, so tapping the active tab just
		// plays the sound.
		if(shopCategorie!=0){
			shopCategorie = 0;
			UpdateShopItems();
		}
	}
	
	public void btnTabCustom(){
		Sounds.snd_ui_select.Play();
		if(shopCategorie!=1){
			shopCategorie = 1;
			UpdateShopItems();
		}
	}
	
	public void btnTabUpgrades(){
		Sounds.snd_ui_select.Play();
		if(shopCategorie!=2){
			shopCategorie = 2;
			UpdateShopItems();
		}
	}
	
	public void showShop(){
		PluginScript.Instance.track("menu/shop");
		VarsManager.Instance.goToShop = false;
		PluginScript.Instance.hidePub();

		currentPanel = panelShop;
		hidePanels();
		currentPanel.SetActiveRecursively(true);
		
		// Entering the shop opens the custom tab when asked, otherwise the upgrades tab, never the
		// worlds tab. The preselected index is cleared after use, so it applies to one visit only.
		if (VarsManager.Instance.goToShopTabCustom)
			shopCategorie = 1;
		else
			shopCategorie = 2;

		VarsManager.Instance.goToShopTabCustom = false;
		UpdateShopItems();
		VarsManager.Instance.selectItemShop = -1;
		
		Musics.music_shop.PlayFade(0.2f);
	}
	
	public void btnShowHome(){
		nextPanel = panelHome;
		sensTransition = true;
		Sounds.snd_ui_select.Play();
	}
	
	
	public void showHome(){
		PluginScript.Instance.hidePub();
		currentPanel = panelHome;
		hidePanels();
		// Activating the panel recursively re-enables every child, which is why the
		// platform-specific buttons below are hidden again on every visit.
		currentPanel.SetActiveRecursively(true);
		panelDialogHome.SetActiveRecursively(false);

		if (GooglePlayServiceEnabled()) {
			buttonAchievGooglePlus.GetComponentInChildren<UISprite>().spriteName = GameServices.isSignedIn() ? "GooglePlayGame_On" : "GooglePlayGame_Off";
			buttonGameServices.GetComponentInChildren<UISprite>().spriteName = "googleplus";
			buttonGameServices.transform.localScale = new Vector3(0.8f,0.8f,1);
		}
		else
		{
			buttonGameServices.SetActiveRecursively(false);
			buttonAchievGooglePlus.SetActiveRecursively(false);
		}

		if(AppConfig.Platform == AppConfig.PlatformEnum.AndroidiDTGV){
			// GameObject.Find returns only active objects; it finds this button because the home
			// panel was activated just above.
			GameObject.Find("SmallButtonAOTD").SetActiveRecursively(false);
			ButtonMoreGames.SetActiveRecursively(false);
			ButtonShare.SetActiveRecursively(false);
			ButtonFacebook.SetActiveRecursively(false);
			ButtonAppOfDay.SetActiveRecursively(false);
			ButtonNewsletter.SetActiveRecursively(false);
		}else if(Core.IsGoogleTV() || Core.IsLexibox()){
			GameObject.Find("SmallButtonAOTD").SetActiveRecursively(false);
			ButtonMoreGames.SetActiveRecursively(false);
			ButtonFacebook.SetActiveRecursively(false);
			ButtonAppOfDay.SetActiveRecursively(false);
			ButtonNewsletter.SetActiveRecursively(false);
			ButtonShare.SetActiveRecursively(false);
			buttonGameServices.SetActiveRecursively(false);
			buttonAchievGooglePlus.SetActiveRecursively(false);
		}
		
		// This block runs after the TV check. On devices where IsAmazon is true, it hides the
		// extra buttons and re-enables the social buttons unless IsGoogleTV is also true.
		if(Core.IsAmazon()){
			GameObject.Find("SmallButtonAOTD").SetActiveRecursively(false);
			ButtonAppOfDay.SetActiveRecursively(false);
			ButtonMoreGames.SetActiveRecursively(false);
			buttonGameServices.SetActiveRecursively(false);
			buttonAchievGooglePlus.SetActiveRecursively(false);
			
			if (!Core.IsGoogleTV()) {
				ButtonFacebook.SetActiveRecursively(true);
				ButtonNewsletter.SetActiveRecursively(true);
				ButtonShare.SetActiveRecursively(true);
			}
		}
		
		SetGameModeLogo();
	}
	
	/// <summary>
	/// Refreshes the achievements button from the live sign-in state. The variant below forces the
	/// signed-in sprite without checking.
	/// </summary>
	public void switchButtonGameServicesAndroid() {
		buttonAchievGooglePlus.GetComponentInChildren<UISprite>().spriteName = GameServices.isSignedIn() ? "GooglePlayGame_On" : "GooglePlayGame_Off";
	}

	public void switchButtonGameServicesAndroidToLogged() {
		buttonAchievGooglePlus.GetComponentInChildren<UISprite>().spriteName = "GooglePlayGame_On";
	}

	
	public void btnShowSettings(){
		nextPanel = panelSettings;
		sensTransition = true;
		Sounds.snd_ui_select.Play();
	}
	
	public void showSettings(){
		// The banner is hidden and then shown again at slot 0 unless all ads are turned off.
		PluginScript.Instance.hidePub();
		if(!VarsManager.Instance.hideAllPub()){
			PluginScript.Instance.showPub(0);
		}
		currentPanel = panelSettings;
		hidePanels();
		currentPanel.SetActiveRecursively(true);
		panelCredit.SetActiveRecursively(false);
		
		if(AudioPlayerEx.MusicEnabled){
			chkMusic.spriteName = "CheckBox_Checked";
		}else{
			chkMusic.spriteName = "CheckBox_Base";
		}
		
		if(AudioPlayerEx.SoundEnabled){
			chkSound.spriteName = "CheckBox_Checked";
		}else{
			chkSound.spriteName = "CheckBox_Base";
		}
		
		if (!InAppEnabled()){
			// The restore button can be found here only because the settings panel was activated a
			// few lines earlier.
			GameObject.Find("ButtonRestorePurchase").SetActiveRecursively(false);
		}

		UpdateDifficultyLabel();
	}
	
	public void showChangeLog(){
		PluginScript.Instance.track("menu/changelog");
		PluginScript.Instance.hidePub();
		currentPanel = panelChangeLog;
		hidePanels();
		panelChangeLog.SetActiveRecursively(true);
		
		if(AppConfig.Platform == AppConfig.PlatformEnum.AndroidiDTGV){
			SmallButtonNews.SetActiveRecursively(false);
		}else if(Core.IsGoogleTV() || Core.IsLexibox() || Core.IsAmazon()){
			SmallButtonNews.SetActiveRecursively(false);
		}
		
		// The change-log label is filled from a text asset. If the label or its UILabel is
		// missing, the text is left unchanged.
		GameObject changelog = GameObject.Find("LabelChangeLog");
		if(changelog != null){
			UILabel changelogLabel = changelog.GetComponent<UILabel>();
			if(changelogLabel != null){
				changelogLabel.text = ((TextAsset) Resources.Load("ChangeLogs/android", typeof(TextAsset))).text;
			}
		}
	}
	
	public void showHarder(){
		// A result of 0 or below leaves the menu as it is; only a positive mode opens the offer
		// panel.
		harderModeToUnlock = VarsManager.HasHarderMode();
		
		if(harderModeToUnlock > 0) {
			PluginScript.Instance.track("menu/harder");
			PluginScript.Instance.hidePub();
			currentPanel = panelHarder;
			hidePanels();
			currentPanel.SetActiveRecursively(true);
		}
	}
	
	public GameObject mContentQuit;
	public void showQuit() {
		if (Core.IsGoogleTV() || Core.IsLexibox()) {
			// On TV-style devices, the quit content is shifted right by half the screen width
			// converted to UI units. For example, 1920 px wide with an adjustment of 1 gives an
			// offset of 960.
			int _offset = Mathf.FloorToInt( UIRoot.GetPixelSizeAdjustment(panelQuit.gameObject) * (Screen.width * 0.5f));
			mContentQuit.transform.localPosition = new Vector3( _offset, 0, 0);
		}
		
		PluginScript.Instance.track("menu/quit");
		PluginScript.Instance.hidePub();
		if(!VarsManager.Instance.hideAllPub()){
			PluginScript.Instance.showPub(1);
		}
		currentPanel = panelQuit;
		hidePanels();
		currentPanel.SetActiveRecursively(true);
	}
	
	
	public void btnShowQG(){
		nextPanel = panelQG;
		sensTransition = true;
	}
	
	public void showQG(){
		PluginScript.Instance.track("menu/qg");
		PluginScript.Instance.hidePub();
		// Clears the selected UI object before switching, so key or controller focus does not stay
		// on a button from the previous panel.
		UICamera.selectedObject = null;
		currentPanel = panelQG;
		hidePanels();
		currentPanel.SetActiveRecursively(true);
		hidePanelsQG();
		// hidePanelsQG has just deactivated the skins tab, so its "already open" check fails and
		// the tab always opens here.
		btnQGSkins();
	}
	
	public void btnShowLevel(GameObject button){
		ItemLevel il = button.GetComponent<ItemLevel>();
		if(il == null){
			return;
		}
		// Locked levels can still be played when masterOfTheKeys is set; otherwise a padlock
		// banner explains the lock.
		if(!il.locked || VarsManager.Instance.masterOfTheKeys){
			Sounds.snd_ui_postit.Play();
			VarsManager.Instance.levelToLoad = il.idLevel;
			VarsManager.Instance.worldToLoad = il.idWorld;
			
			PluginScript.Instance.hidePub();
			nextPanel = panelGame;
			sensTransition = true;
		}else{
			ShowBando("Padlock", TextManager.GetText("res_level_locked"), true);
		}
	}
	
	public void ShowBando(string icon, string text, bool invert) {
		mBando.GetComponent<Bando>().showBando(icon, text, invert);
	}
	
	
	/********************************************/
	
	
	private ItemWorld[] itemsWorld;
	
	/// <summary>
	/// The three world pages are instantiated once, each four screen-heights further right, and
	/// reused afterwards. Every call re-initializes them for worlds 1–3, so mode changes show up on
	/// the pages.
	/// </summary>
	private void genAllItemWorld(){
		if(itemsWorld == null){
			itemsWorld = new ItemWorld[3];
			for(int j=0;j<3;++j){
				GameObject go = (GameObject)Instantiate(prefabItemWorld);
				
				Transform t = go.transform;
				t.parent = uiGridWorld.transform;
				t.localScale = Vector2.one;
				t.localRotation = Quaternion.identity;
				t.localPosition = new Vector3(j*Screen.height*4,0,0);
				
				itemsWorld[j] = go.GetComponent<ItemWorld>();
			}
		}
		
		for(int j=0;j<3;++j){
			itemsWorld[j].setItemWorld2(j+1);
		}
	}
	
	public void genAllItemAchiev(){
		// The first call creates one entry per achievement that is not disabled. Later calls only
		// refresh the existing children with -1 and do not add or remove entries.
		if(uiGridAchiev.transform.childCount == 0){
			for(int i=0;i<VarsManager.Instance.listAchievs.Count;i++){
				if(!VarsManager.Instance.listAchievs[i].disabled){
					genItemAchiev(i);
				}
			}
			uiGridAchiev.repositionNow = true;
		} else {
			for(int i=0; i<uiGridAchiev.transform.childCount; i++){
				uiGridAchiev.transform.GetChild(i).gameObject.GetComponent<ItemAchiev>().setItemAchiev(-1);
			}
		}
	}
	
	private void genItemAchiev(int id){
		GameObject go = (GameObject)Instantiate(prefabItemAchievement, Vector3.zero, Quaternion.identity);
		go.transform.parent = uiGridAchiev.transform;
		
		go.transform.localScale = new Vector3(1,1,1);
		go.transform.localPosition = new Vector3(0,0,0);
		
		go.GetComponent<ItemAchiev>().setItemAchiev(id);
	}
	
	//world select
	public void dragWorldG(){
		selectedWorld-=1;
		Sounds.snd_ui_select.Play();
		updateUIWorld();
	}
	
	public void dragWorldD(){
		selectedWorld+=1;
		Sounds.snd_ui_select.Play();
		updateUIWorld();
	}
	
	
	
	public UITexture textureFondWorld;
	public Texture textureWorld1, textureWorld2, textureWorld3;
	public GameObject buttonWorldLeft, buttonWorldRight, buttonWorldQGDown, buttonWorldQGUp;
	
	public UISprite spritePetCache1,spritePetCache2,spritePetCache3,spritePetCache4,spritePetCache5,spritePetCache6;
	public UILabel labelSelectWorldName;
	
	public int selectedWorld = 0;
	/// <summary>
	/// Clamps selectedWorld to 0–2 before any use as an index. On the world panel, it sets the
	/// background and ambient sound and shows a marker for each of five hidden objects not yet
	/// found. Buying that world's extra levels hides all six markers. On the lost-and-found tab it
	/// only toggles the up and down arrows. Finally only the selected page is activated.
	/// </summary>
	private void updateUIWorld() {
		if(selectedWorld < 0){
			selectedWorld = 0;
		}
		else if(selectedWorld > 2){
			selectedWorld = 2;
		}
		
		if(currentPanel == panelWorldSelect){
			if(selectedWorld == 0){
				textureFondWorld.mainTexture = Instance.textureWorld1;
				Sounds.snd_ambiant_jungle.Play();
				
			}else if(selectedWorld == 1){
				textureFondWorld.mainTexture = Instance.textureWorld2;
				Sounds.snd_ambiant_desert.Play();
			}else if(selectedWorld == 2){
				textureFondWorld.mainTexture = Instance.textureWorld3;
				Sounds.snd_ambiant_mountain.Play();
			}
			
			if(selectedWorld==0)
				buttonWorldLeft.SetActiveRecursively(false);
			else
				buttonWorldLeft.SetActiveRecursively(true);
			if(selectedWorld==2)
				buttonWorldRight.SetActiveRecursively(false);
			else
				buttonWorldRight.SetActiveRecursively(true);
			
			int worldNumber = selectedWorld+1;
			if(!VarsManager.Instance.getObjetCache(worldNumber, 0)){
				spritePetCache1.gameObject.active = true;
			}
			else{
				spritePetCache1.gameObject.active = false;
			}
			
			if(!VarsManager.Instance.getObjetCache(worldNumber, 1)){
				spritePetCache2.gameObject.active = true;
			}
			else{
				spritePetCache2.gameObject.active = false;
			}
			
			if(!VarsManager.Instance.getObjetCache(worldNumber, 2)){
				spritePetCache3.gameObject.active = true;
			}
			else{
				spritePetCache3.gameObject.active = false;
			}
			
			if(!VarsManager.Instance.getObjetCache(worldNumber, 3)){
				spritePetCache4.gameObject.active = true;
			}
			else{
				spritePetCache4.gameObject.active = false;
			}
			
			if(!VarsManager.Instance.getObjetCache(worldNumber, 4)){
				spritePetCache5.gameObject.active = true;
			}
			else{
				spritePetCache5.gameObject.active = false;
			}
			
			if(VarsManager.Instance.getObjetShopStep("extralevel"+worldNumber) == 1){
				spritePetCache1.gameObject.active = false;
				spritePetCache2.gameObject.active = false;
				spritePetCache3.gameObject.active = false;
				spritePetCache4.gameObject.active = false;
				spritePetCache5.gameObject.active = false;
				spritePetCache6.gameObject.active = false;
			}
			else{
				spritePetCache6.gameObject.active = true;
			}
			
			labelSelectWorldName.text = TextManager.GetText("res_title_monde"+worldNumber);
			
			
			
		}else if(currentPanel == panelQG && panelQGLostAndFound.active){
			if(selectedWorld==0)
				buttonWorldQGUp.SetActiveRecursively(false);
			else
				buttonWorldQGUp.SetActiveRecursively(true);
			if(selectedWorld==2)
				buttonWorldQGDown.SetActiveRecursively(false);
			else
				buttonWorldQGDown.SetActiveRecursively(true);
		}
		
		
		
		// Assumes the grid's first three children are the pages created by genAllItemWorld.
		for(int i=0;i<3;i++){
			uiGridWorld.transform.GetChild(i).gameObject.SetActive(false);
		}

		if (Core.IsGoogleTV() || Core.IsLexibox()) {
			// On TV-style devices, when an arrow button disappears, focus moves to the first level
			// button of the page being shown.
			buttonWorldLeft.GetComponent<UIButtonKeysExt>().selectOnDisable = uiGridWorld.transform.GetChild(selectedWorld).GetComponent<ItemWorld>().uiGridLevel.transform.GetChild(0).GetComponent<UIButtonKeysExt>();
			buttonWorldRight.GetComponent<UIButtonKeysExt>().selectOnDisable = uiGridWorld.transform.GetChild(selectedWorld).GetComponent<ItemWorld>().uiGridLevel.transform.GetChild(0).GetComponent<UIButtonKeysExt>();
		}

		uiGridWorld.transform.GetChild(selectedWorld).transform.localPosition = new Vector3(4*Screen.height*selectedWorld,0,0);
		uiGridWorld.transform.GetChild(selectedWorld).gameObject.SetActive(true);

	}
	
	private bool GooglePlayServiceEnabled() {
		return AppConfig.Platform == AppConfig.PlatformEnum.AndroidGoogle;
	}
	
	/*********************************/
	
	
	
	
	
	//SHOP
	
	public List<ItemShop> listItemShop = new List<ItemShop>();
	private int shopCategorie;
	private int selectedItemShop;
	
	/// <summary>
	/// List order is relied on elsewhere: indexes 0–2 are worlds, 3–8 fireman skins, 9–16 pets
	/// (custom_pet1 at 9) and 17–23 upgrades. btnGoShopQGPet computes 8 + pet number. A coin price
	/// of -1 means the item has no coin price; category 0, 1 or 2 picks the tab.
	/// </summary>
	private void genAllItemShop(){
		listItemShop.Clear();
		//Worlds
		addIS("extralevel1",0, new int[]{0}, 1000, "res_shop_extralevel1", null, 1, "PostalCard_Jungle", "com.renrivan.game.fireman.extralevel1", "com.renrivan.game.fireman.ExtraLevel1", string.Empty);
		
		addIS("extralevel2",0, new int[]{0}, 1000, "res_shop_extralevel2", null, 1, "PostalCard_Desert", "com.renrivan.game.fireman.extralevel2", "com.renrivan.game.fireman.ExtraLevel2", string.Empty);
		addIS("extralevel3",0, new int[]{0}, 1000, "res_shop_world3_desc", null, 1, "PostalCard_Mountain", "com.renrivan.game.fireman.extralevel3", "com.renrivan.game.fireman.ExtraLevel3", string.Empty);
		
		//Custom
		addIS("custom_fireman_skin1",1,new int[]{0},500, "res_inapp2_desc", null,1, "spinePompier", "com.renrivan.game.fireman.extraskin1", "com.renrivan.game.fireman.ExtraSkin1", string.Empty);
		addIS("custom_fireman_skin2",1,new int[]{0},550, "res_inapp3_desc", null,1, "spinePompier", "com.renrivan.game.fireman.extraskin2", "com.renrivan.game.fireman.ExtraSkin2", string.Empty);
		addIS("custom_fireman_skin3",1,new int[]{0},550, "res_shop_skin3_desc", null,1, "spinePompier", "com.renrivan.game.fireman.extraskin3", "com.renrivan.game.fireman.Extraskin3", string.Empty);

		addIS("custom_fireman_skin4",1,new int[]{0},550, "res_shop_skin4_desc", null,1, "spinePompier", "com.renrivan.game.fireman.extraskin4", "com.renrivan.game.fireman.ExtraSkin4",string.Empty);
		addIS("custom_fireman_skin5",1,new int[]{0},550, "res_shop_skin5_desc", null,1, "spinePompier", "com.renrivan.game.fireman.extraskin5", "com.renrivan.game.fireman.ExtraSkin5",string.Empty);
		addIS("custom_fireman_skin6",1,new int[]{0},550, "res_shop_skin6_desc", null,1, "spinePompier", "com.renrivan.game.fireman.extraskin6", "com.renrivan.game.fireman.ExtraSkin6",string.Empty);
		
		addIS("custom_pet1",1,new int[]{0},200, "res_inapp8_desc", null,1, "spinePet", "com.renrivan.game.fireman.pet2", "com.renrivan.game.fireman.Pet2", string.Empty);
		addIS("custom_pet2",1,new int[]{0},250, "res_inapp7_desc", null,1, "spinePet", "com.renrivan.game.fireman.pet1", "com.renrivan.game.fireman.Pet1", string.Empty);
		addIS("custom_pet3",1,new int[]{0},250, "res_inapp9_desc", null,1, "spinePet", "com.renrivan.game.fireman.pet3", "com.renrivan.game.fireman.Pet3", string.Empty);
		
		addIS("custom_pet4",1,new int[]{0},250, "res_shop_pet4_desc", null,1, "spinePet", "com.renrivan.game.fireman.pet4", "com.renrivan.game.fireman.Pet4", string.Empty);
		addIS("custom_pet5",1,new int[]{0},250, "res_shop_pet5_desc", null,1, "spinePet", "com.renrivan.game.fireman.pet5", "com.renrivan.game.fireman.Pet5", string.Empty);
		addIS("custom_pet6",1,new int[]{0},250, "res_shop_pet6_desc", null,1, "spinePet", "com.renrivan.game.fireman.pet6", "com.renrivan.game.fireman.Pet6", string.Empty);
		addIS("custom_pet7",1,new int[]{0},250, "res_shop_pet7_desc", null,1, "spinePet", "com.renrivan.game.fireman.pet7", "com.renrivan.game.fireman.Pet7", string.Empty);
		addIS("custom_pet8",1,new int[]{0},250, "res_shop_pet8_desc", null,1, "spinePet", "com.renrivan.game.fireman.pet8", "com.renrivan.game.fireman.Pet8", string.Empty);
		
		//Upgrades
		addIS("upgrade_all",2,new int[]{0},-1, "res_shop_all", null, 1,"Present", "com.renrivan.game.fireman.all", "com.renrivan.game.fireman.All",string.Empty);
		// Three-level upgrades list one required rank per level. For example, the cannon needs
		// rank 1, 4 and 7, and its coin cost scales with the level in updateUIShop: 90, 180, then
		// 270.
		addIS("upgrade_canon",2,new int[]{1,4,7},90, "res_shop_range", null,3, "Blaster", null, null, null);
		addIS("upgrade_jetpack",2,new int[]{2,5,8},100, "res_shop_reservoir", null,3, "Jetpack", null, null, null);
		addIS("upgrade_life",2, new int[]{3,6,9},125, "res_shop_life", null,3, "Bonus_Life", null, null, null);
		addIS("upgrade_xpx2",2,new int[]{0},-1, "res_shop_xpx2", null,1, "Bonus_Xp", "com.renrivan.game.fireman.doublexp", "com.renrivan.game.fireman.DoubleXP", string.Empty);
		addIS("upgrade_piecex2",2,new int[]{0},-1, "res_shop_piecex2", null, 1,"Bonus_Coins", "com.renrivan.game.fireman.doublemoney", "com.renrivan.game.fireman.DoubleMoney", string.Empty);
		addIS("upgrade_piecesxp",2,new int[]{0},-1, "res_shop_maxipack", null,1, "Bonus_CoinsXp", "com.renrivan.game.fireman.doublexpmoney", "com.renrivan.game.fireman.DoubleXP", string.Empty);
	}
	
	private void addIS(string id, int cat, int[] rangRequired, int prixPiece, string title, string desc, int stepMax, string spriteName, string id_googleplay, string id_itunes, string id_wp8store){
		listItemShop.Add(new ItemShop(id, cat, rangRequired, prixPiece, title, desc, stepMax, spriteName, id_googleplay, id_itunes, id_wp8store));
	}
	
	private bool InAppEnabled() {
		 return ((AppConfig.Platform == AppConfig.PlatformEnum.AndroidGoogle || AppConfig.Platform == AppConfig.PlatformEnum.iOS || AppConfig.Platform == AppConfig.PlatformEnum.WindowPhone8) && !Core.IsAmazon() && !Core.IsLexibox() && !Core.IsGoogleTV());
	}

	/// <summary>
	/// Both price buttons make the same call on the selected item and pass along the pressed button
	/// object.
	/// </summary>
	public void btnBuyInApp(GameObject g){
		listItemShop[selectedItemShop].buy(g);
	}
	
	public void btnBuyPiece(GameObject g){
		listItemShop[selectedItemShop].buy(g);
	}
	
	/// <summary>
	/// Browsing wraps around the whole list across categories; updateUIShop then switches the
	/// highlighted tab to the item's category.
	/// </summary>
	private void prevShopItem() {
		selectedItemShop--;
		
		if(selectedItemShop<0){
			selectedItemShop = listItemShop.Count-1;
		}
	}

	private void nextShopItem() {
		selectedItemShop++;
		
		if(selectedItemShop>listItemShop.Count-1){
			selectedItemShop = 0;
		}
	}

	public void btnShopLeft(){
		prevShopItem();

		if (!InAppEnabled())
		{
			// With in-app purchases off, arrows step past items sold only through the store, with
			// no coin price, so they are never shown.
			while (listItemShop[selectedItemShop].IsInApp && listItemShop[selectedItemShop].prixPiece == -1)
			{
				prevShopItem();
			}
		}

		Sounds.snd_ui_select.Play();
		updateUIShop();
	}

	public void btnShopRight(){
		nextShopItem();

		if (!InAppEnabled()) 
		{
			while (listItemShop[selectedItemShop].IsInApp && listItemShop[selectedItemShop].prixPiece == -1)
			{
				nextShopItem();
			}
		}

		Sounds.snd_ui_select.Play();
		updateUIShop();
	}
	public UISprite spriteItemShop, spriteTabLevels, spriteTabCustoms, spriteTabUpgrades;
	public GameObject buttonShopLeft, buttonShopRight;
	public UILabel labelNomItemShop, labelPrixInApp, labelPrixPiece;
	public GameObject buttonPrixInApp, buttonPrixPiece;
	public UISprite spriteGaugeBase, spriteGaugeLvl1, spriteGaugeLvl2, spriteGaugeLvl3;
	public UISprite spriteShopCheck;
	
	public void updateUIShop() {
		// The tab always follows the selected item, so arrow browsing across a category boundary
		// changes the highlighted tab.
		if(listItemShop[selectedItemShop].categorie != shopCategorie){
			shopCategorie = listItemShop[selectedItemShop].categorie;
		}
		
		for(int i =0;i<listItemShop.Count;i++){
			listItemShop[i].updateStep();
		}
		
		//TABS
		if(shopCategorie == 0){
			spriteTabLevels.color = new Color(1,1,1,1);
			spriteTabCustoms.color = new Color(0.7f,0.7f,0.7f,1);
			spriteTabUpgrades.color = new Color(0.7f,0.7f,0.7f,1);
		}else if(shopCategorie == 1){
			spriteTabLevels.color = new Color(0.7f,0.7f,0.7f,1);
			spriteTabCustoms.color = new Color(1,1,1,1);
			spriteTabUpgrades.color = new Color(0.7f,0.7f,0.7f,1);
		}else if(shopCategorie == 2){
			spriteTabLevels.color = new Color(0.7f,0.7f,0.7f,1);
			spriteTabCustoms.color = new Color(0.7f,0.7f,0.7f,1);
			spriteTabUpgrades.color = new Color(1,1,1,1);
		}

		spriteShopCheck.gameObject.active = false;
		int upgradeStep = listItemShop[selectedItemShop].step;
		// A maxed item still describes its last level. For example, at step 3 of 3, the %s
		// placeholder becomes "3" instead of "4".
		if(upgradeStep >= listItemShop[selectedItemShop].stepMax){
			upgradeStep = listItemShop[selectedItemShop].stepMax-1;
		}
		
		textBulleShop = TextManager.GetText(listItemShop[selectedItemShop].desc).Replace("%s", ""+ (upgradeStep+1));
		textBulleShopIndex = 0;
		// Speech lasts a tenth of a second per character of the bubble text. For example, 30
		// characters talk for 3 s.
		timeSpeakDocShop = textBulleShop.Length/10f;
		
		// Stopping the talk clips lets the next Update start a fresh one for the new text.
		Sounds.snd_ui_shop_talk01.Stop();
		Sounds.snd_ui_shop_talk02.Stop();
		Sounds.snd_ui_shop_talk03.Stop();
		Sounds.snd_ui_shop_talk04.Stop();

		if (listItemShop[selectedItemShop].IsInApp && InAppEnabled()) {
			buttonPrixInApp.gameObject.SetActiveRecursively(true);
			labelPrixInApp.gameObject.active = true;
			labelPrixInApp.text = ""+listItemShop[selectedItemShop].prixInApp;
			// An empty store price, for example before prices arrive, falls back to the localized
			// buy text.
			if(labelPrixInApp.text.Length == 0){
				labelPrixInApp.text = TextManager.GetText("res_buy");
			}
		} else {
			buttonPrixInApp.gameObject.SetActiveRecursively(false);
		}
		
		if(listItemShop[selectedItemShop].prixPiece != -1){
			buttonPrixPiece.gameObject.SetActiveRecursively(true);
			labelPrixPiece.gameObject.active = true;
			// The coin price grows with ownership: base × (step + 1). For example, a 100-coin item
			// at step 1 costs 200.
			labelPrixPiece.text = ""+listItemShop[selectedItemShop].prixPiece*(listItemShop[selectedItemShop].step+1);
		}else{
			buttonPrixPiece.gameObject.SetActiveRecursively(false);
		}
		
		if(listItemShop[selectedItemShop].step == listItemShop[selectedItemShop].stepMax){
			buttonPrixPiece.gameObject.SetActiveRecursively(false);
			buttonPrixInApp.gameObject.SetActiveRecursively(false);
		}
		
		
		
		
		
		// Buttons are re-anchored by which are visible. A lone button sits at 0.07; with both
		// shown, the coin button goes to 0.14 and the store button to 0.
		if(!buttonPrixPiece.gameObject.active && buttonPrixInApp.gameObject.active){
			buttonPrixInApp.GetComponent<UIAnchor>().relativeOffset.y = 0.07f;
		}
		
		if(buttonPrixPiece.gameObject.active && !buttonPrixInApp.gameObject.active){
			buttonPrixPiece.GetComponent<UIAnchor>().relativeOffset.y = 0.07f;
		}
		
		if(buttonPrixPiece.gameObject.active && buttonPrixInApp.gameObject.active){
			buttonPrixPiece.GetComponent<UIAnchor>().relativeOffset.y = 0.14f;
			buttonPrixInApp.GetComponent<UIAnchor>().relativeOffset.y = 0f;
		}
		
		// While levels remain, a button turns gray when the player's rank is below the one
		// required for the next level. A step of -1 always grays the buttons.
		if(listItemShop[selectedItemShop].step < listItemShop[selectedItemShop].stepMax && listItemShop[selectedItemShop].step!=-1){
			if(VarsManager.Instance.rang < listItemShop[selectedItemShop].rangRequired[listItemShop[selectedItemShop].step]){
				//rang insufisant
				if(buttonPrixPiece.active){
					buttonPrixPiece.GetComponentInChildren<UISprite>().spriteName = "Shop_Button_Gris";
				}
				if(buttonPrixInApp.active){
					buttonPrixInApp.GetComponentInChildren<UISprite>().spriteName = "Shop_Button_Gris";
				}
			}else{
				//selectable
				if(buttonPrixPiece.active){
					buttonPrixPiece.GetComponentInChildren<UISprite>().spriteName = "Shop_Button_CoinsPrice";
				}
				if(buttonPrixInApp.active){
					buttonPrixInApp.GetComponentInChildren<UISprite>().spriteName = "Shop_Button_ReelPrice";
				}
			}
		}else if(listItemShop[selectedItemShop].step == -1){
			//Condition impossible
			if(buttonPrixPiece.active){
				buttonPrixPiece.GetComponentInChildren<UISprite>().spriteName = "Shop_Button_Gris";
			}
			if(buttonPrixInApp.active){
				buttonPrixInApp.GetComponentInChildren<UISprite>().spriteName = "Shop_Button_Gris";
			}
		}
		
		labelPiece.text = ""+VarsManager.Instance.getCoins();
		
		// Fireman skin items preview skin N as both head and jacket on the shop skeleton. Pet
		// items map custom_petN to Pets.Setup index N-1 after resetting the pose. Other items show
		// a static sprite.
		if(listItemShop[selectedItemShop].spriteName.Equals("spinePompier"))
		{
			if(listItemShop[selectedItemShop].id.Equals("custom_fireman_skin1"))
			{
				VarsManager.Instance.commonPompierSkinUpdater(shopAnimSkin, 1,1);
				
			}else if(listItemShop[selectedItemShop].id.Equals("custom_fireman_skin2"))
			{
				VarsManager.Instance.commonPompierSkinUpdater(shopAnimSkin, 2,2);

			}else if(listItemShop[selectedItemShop].id.Equals("custom_fireman_skin3"))
			{
				VarsManager.Instance.commonPompierSkinUpdater(shopAnimSkin, 3,3);

			}else if(listItemShop[selectedItemShop].id.Equals("custom_fireman_skin4"))
			{
				VarsManager.Instance.commonPompierSkinUpdater(shopAnimSkin, 4,4);

			}else if(listItemShop[selectedItemShop].id.Equals("custom_fireman_skin5"))
			{
				VarsManager.Instance.commonPompierSkinUpdater(shopAnimSkin, 5,5);

			}else if(listItemShop[selectedItemShop].id.Equals("custom_fireman_skin6"))
			{
				VarsManager.Instance.commonPompierSkinUpdater(shopAnimSkin, 6,6);

			}
			spriteItemShop.alpha = 0;
			shopAnimPet.renderer.enabled = false;
			shopAnimSkin.renderer.enabled = true;
			
		}else if(listItemShop[selectedItemShop].spriteName.Equals("spinePet"))
		{
			shopAnimPet.renderer.enabled = true;
			shopAnimPet.skeleton.SetToSetupPose();
			int petNumber = 0;
			if(listItemShop[selectedItemShop].id.Equals("custom_pet1"))
			{
				petNumber = 0;
			}else if(listItemShop[selectedItemShop].id.Equals("custom_pet2")){
				petNumber = 1;
			}else if(listItemShop[selectedItemShop].id.Equals("custom_pet3")){
				petNumber = 2;
			}else if(listItemShop[selectedItemShop].id.Equals("custom_pet4"))
			{
				petNumber = 3;
			}else if(listItemShop[selectedItemShop].id.Equals("custom_pet5"))
			{
				petNumber = 4;
			}else if(listItemShop[selectedItemShop].id.Equals("custom_pet6"))
			{
				petNumber = 5;
			}else if(listItemShop[selectedItemShop].id.Equals("custom_pet7"))
			{
				petNumber = 6;
			}else if(listItemShop[selectedItemShop].id.Equals("custom_pet8")){
				petNumber = 7;
			}
			Pets.Setup(this.shopAnimPet, petNumber);
			spriteItemShop.alpha = 0;
			shopAnimSkin.renderer.enabled = false;
			shopAnimPet.skeleton.SetSlotsToSetupPose();
		}else{
			shopAnimSkin.renderer.enabled = false;
			shopAnimPet.renderer.enabled = false;
			string spriteItemShopName = listItemShop[selectedItemShop].spriteName;
			int spriteStep = listItemShop[selectedItemShop].step;
			if(spriteStep >= listItemShop[selectedItemShop].stepMax){
				spriteStep = listItemShop[selectedItemShop].stepMax-1;
			}
		
			// These three upgrade sprites carry a 1-based level suffix. For example, Blaster at
			// step 0 shows "Blaster1", and a maxed item shows its last level.
			if(spriteItemShopName.Equals("Jetpack")){
				spriteItemShopName = spriteItemShopName+(spriteStep+1);
			
			}
			if(spriteItemShopName.Equals("Blaster")){
				spriteItemShopName = spriteItemShopName+(spriteStep+1);
			
			}
			if(spriteItemShopName.Equals("Bonus_Life")){
				spriteItemShopName = spriteItemShopName+(spriteStep+1);
			}
			
			spriteItemShop.spriteName = spriteItemShopName;
			spriteItemShop.alpha = 1;
			spriteItemShop.MakePixelPerfect();
		}
	}
	/**********************************QG**********************************/
	public UILabel labelNotifAchievements;
	/// <summary>
	/// Each headquarters tab opens only if it is not already active. The chosen tab button is
	/// tinted gray and the other four are reset to white.
	/// </summary>
	public void btnQGSkins(){
		if(!panelQGSkins.active){
			hidePanelsQG();
			panelQGSkins.SetActiveRecursively(true);
			Sounds.snd_ui_select.Play();
			updateSkinPompier(0,0);
			
			buttonQGSkins.GetComponentInChildren<UISprite>().color = new Color(0.8f,0.8f,0.8f,1);
			buttonQGAchievements.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);
			buttonQGPets.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);
			buttonQGLostAndFound.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);
			buttonQGRangs.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);
		}
	}
	public void btnQGAchievements(){
		if(!panelQGAchievements.active){
			hidePanelsQG();
			panelQGAchievements.SetActiveRecursively(true);
			Sounds.snd_ui_select.Play();
			
			buttonQGSkins.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);
			buttonQGAchievements.GetComponentInChildren<UISprite>().color = new Color(0.8f,0.8f,0.8f,1);
			buttonQGPets.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);
			buttonQGLostAndFound.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);
			buttonQGRangs.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);

			genAllItemAchiev();
		}
	}
	public void btnQGPets(){
		if(!panelQGPets.active){
			hidePanelsQG();
			panelQGPets.SetActiveRecursively(true);
			// With no pet equipped, the pets tab starts on pet 1 instead of the "no pet" slot;
			// otherwise the last browsed pet stays selected.
			if(VarsManager.Instance.getPetSkin() == 0){
				selectedPet = 1;
			}
			Sounds.snd_ui_select.Play();
			updateQGPet();
			
			buttonQGSkins.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);
			buttonQGAchievements.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);
			buttonQGPets.GetComponentInChildren<UISprite>().color = new Color(0.8f,0.8f,0.8f,1);
			buttonQGLostAndFound.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);
			buttonQGRangs.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);
		}
	}
	public void btnQGLostAndFound(){
		if(!panelQGLostAndFound.active){
			hidePanelsQG();
			panelQGLostAndFound.SetActiveRecursively(true);
			Sounds.snd_ui_select.Play();
			
			buttonQGSkins.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);
			buttonQGAchievements.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);
			buttonQGPets.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);
			buttonQGLostAndFound.GetComponentInChildren<UISprite>().color = new Color(0.8f,0.8f,0.8f,1);
			buttonQGRangs.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);
			// Called after activating the tab, because updateUIWorld only updates the up and down
			// arrows while the lost-and-found panel is active.
			updateUIWorld();
		}
	}
	
	public void btnQGRangs(){
		// Tracking is sent on every tap, even when the ranks tab is already open.
		PluginScript.Instance.track("menu/qg/ranks");
		if(!panelQGRangs.active){
			hidePanelsQG();
			panelQGRangs.SetActiveRecursively(true);
			Sounds.snd_ui_select.Play();
			
			buttonQGSkins.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);
			buttonQGAchievements.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);
			buttonQGPets.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);
			buttonQGLostAndFound.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);
			buttonQGRangs.GetComponentInChildren<UISprite>().color = new Color(0.8f,0.8f,0.8f,1);
		}
	}
	
	public void hidePanelsQG(){
		panelQGAchievements.SetActiveRecursively(false);
		panelQGLostAndFound.SetActiveRecursively(false);
		panelQGPets.SetActiveRecursively(false);
		panelQGSkins.SetActiveRecursively(false);
		panelQGRangs.SetActiveRecursively(false);
	}
	
	public GameObject buttonQGSkinHeadLeft, buttonQGSkinHeadRight, buttonQGSkinJacketLeft, buttonQGSkinJacketRight;
	public void btnQGSkinHeadLeft(){
		Sounds.snd_ui_select.Play();
		updateSkinPompier(-1, 0);
	}
	
	public void btnQGSkinHeadRight(){
		Sounds.snd_ui_select.Play();
		updateSkinPompier(1,0);
	}
	
	public void btnQGSkinJacketLeft(){
		Sounds.snd_ui_select.Play();
		updateSkinPompier(0,-1);
	}
	
	public void btnQGSkinJacketRight(){
		Sounds.snd_ui_select.Play();
		updateSkinPompier(0,1);
	}
	
	public int maxUnlockedSkin() {
		int maxSkin = 0;
		// The highest owned skin of 1–6. The right arrows hide once the index reaches it.
		for(int i=1;i<=6;i++){
			if(VarsManager.Instance.getObjetShopStep("custom_fireman_skin"+i) > 0){
				maxSkin = i;
			}
		}
		return maxSkin;
	}
	
	/// <summary>
	/// Each part steps by its delta only if the result stays within 0–6, then keeps stepping the
	/// same way past skins not owned (step not 1). Running off either end falls back to 0, the
	/// default skin. For example, owning skins 2 and 5, pressing right from 2 skips 3 and 4 and
	/// lands on 5. A delta of 0 only refreshes the arrows and the preview.
	/// </summary>
	private void updateSkinPompier(int changeHead, int changeJacket) {
		int currentSkinHead = VarsManager.Instance.getSkinHead();
		int currentSkinJacket = VarsManager.Instance.getSkinJacket();
		
		if(currentSkinHead + changeHead <= 6 && currentSkinHead + changeHead >= 0){
			currentSkinHead += changeHead;
		}
		while(currentSkinHead != 0 && VarsManager.Instance.getObjetShopStep("custom_fireman_skin"+currentSkinHead)!=1 && changeHead != 0){
			currentSkinHead += changeHead;
			if(currentSkinHead>6){
				currentSkinHead = 0;
				break;
			}
			if(currentSkinHead<0){
				currentSkinHead = 0;
				break;
			}
			
		}
		VarsManager.Instance.setSkinHead(currentSkinHead);
		
		if(currentSkinJacket + changeJacket <= 6 && currentSkinJacket + changeJacket >= 0){
			currentSkinJacket += changeJacket;
		}
		while(currentSkinJacket != 0 && VarsManager.Instance.getObjetShopStep("custom_fireman_skin"+currentSkinJacket)!=1 && changeJacket != 0){
			currentSkinJacket += changeJacket;
			if(currentSkinJacket>6){
				currentSkinJacket = 0;
				break;
			}
			if(currentSkinJacket<0){
				currentSkinJacket = 0;
				break;
			}
		}
		VarsManager.Instance.setSkinJacket(currentSkinJacket);
		
		int maxSkin = maxUnlockedSkin();
		
		if(currentSkinHead<=0){
			buttonQGSkinHeadLeft.gameObject.SetActive(false);
		}else{
			buttonQGSkinHeadLeft.gameObject.SetActive(true);
		}
		
		// The right arrow hides at or above the highest owned skin, so stepping right can only
		// reach owned skins.
		if(currentSkinHead>=maxSkin){
			buttonQGSkinHeadRight.gameObject.SetActive(false);
		}else{
			buttonQGSkinHeadRight.gameObject.SetActive(true);
		}
		
		if(currentSkinJacket<=0){
			buttonQGSkinJacketLeft.gameObject.SetActive(false);
		}else{
			buttonQGSkinJacketLeft.gameObject.SetActive(true);
		}
		
		if(currentSkinJacket>=maxSkin){
			buttonQGSkinJacketRight.gameObject.SetActive(false);
		}else{
			buttonQGSkinJacketRight.gameObject.SetActive(true);
		}

		VarsManager.Instance.commonPompierSkinUpdater(this.qgAnimSkin, currentSkinHead, currentSkinJacket);
	}
	
	
	public GameObject buttonQGPetLeft, buttonQGPetRight, boutonQGPetBuyIt, buttonQGPetChoose;
	public UISprite spriteQGPetCheck, spriteNoPets;
	/// <summary>
	/// 0 means no pet, and 1–8 match custom_pet1 to custom_pet8.
	/// </summary>
	private int selectedPet = 0;
	
	public void btnQGPetLeft(){
		if(selectedPet>0){
			selectedPet--;
		}
		Sounds.snd_ui_select.Play();
		updateQGPet();
	}
	
	public void btnQGPetRight(){
		if(selectedPet<8){
			selectedPet++;
		}
		Sounds.snd_ui_select.Play();
		updateQGPet();
	}
	
	private void updateQGPet() {
		if(selectedPet == 0){
			buttonQGPetLeft.gameObject.SetActive(false);
		}else{
			buttonQGPetLeft.gameObject.SetActive(true);
		}
		
		if(selectedPet == 8){
			buttonQGPetRight.gameObject.SetActive(false);
		}else{
			buttonQGPetRight.gameObject.SetActive(true);
		}
		
		int currentPetSkin = VarsManager.Instance.getPetSkin();
		if(currentPetSkin == selectedPet){
			spriteQGPetCheck.gameObject.active = true;
			
		}else{
			spriteQGPetCheck.gameObject.active = false;
			
			
		}
		
		// The buy button appears for a pet not owned (step 0) that is not equipped. Otherwise the
		// choose button appears unless this pet is already equipped. Slot 0 never offers a
		// purchase.
		if(VarsManager.Instance.getObjetShopStep("custom_pet"+selectedPet) == 0 && VarsManager.Instance.getPetSkin()!=selectedPet && selectedPet!=0)
		{
			boutonQGPetBuyIt.gameObject.SetActiveRecursively(true);
			buttonQGPetChoose.gameObject.SetActiveRecursively(false);
		}
		else
		{
			boutonQGPetBuyIt.gameObject.SetActiveRecursively(false);
			if(currentPetSkin!=selectedPet){
				buttonQGPetChoose.gameObject.SetActiveRecursively(true);
			}else{
				buttonQGPetChoose.gameObject.SetActiveRecursively(false);
			}
		}
		
		if(selectedPet == 0){
			spriteNoPets.gameObject.active = true;
			qgAnimPet.renderer.enabled = false;
			spriteQGPetCheck.gameObject.active = false;
			boutonQGPetBuyIt.gameObject.SetActiveRecursively(false);
		}else{
			spriteNoPets.gameObject.active = false;
			qgAnimPet.renderer.enabled = true;
			// Pets.Setup is 0-based, so pet N is shown with index N-1.
			Pets.Setup(this.qgAnimPet, selectedPet-1);
		}
	}
	
	public void btnChoosePet(){
		VarsManager.Instance.setPetSkin(selectedPet);
		Sounds.snd_ui_select.Play();
		updateQGPet();
	}
	
	public void btnGoShopQGPet(){
		PluginScript.Instance.track("menu/qg/pets");
		VarsManager.Instance.goToShopTabCustom = true;
		Sounds.snd_ui_select.Play();
		// Pets start at shop index 9, so pet N opens on its own item in the custom tab.
		VarsManager.Instance.selectItemShop = 8 + selectedPet;
		btnShowShop();
	}
	
	public void OnClickBtnNewsLetter(){
		Sounds.snd_ui_select.Play();
		PluginScript.Instance.track("menu/newsletter");
		Application.OpenURL("http://m.studio.example/redir.aspx?quid=nl&os=Android&source=Fireman");
	}
	
	public void OnClickBtnGameService() {
		Sounds.snd_ui_select.Play();
		PluginScript.Instance.track("menu/gameservices");
		// Signed out, this starts the sign-in. Signed in, it asks for confirmation to sign out
		// through the home dialog.
		if (!GameServices.isSignedIn()) {
			PluginScript.Instance.GPGSLogin();
		} else {
			UICamera.selectedObject = null;
			panelDialogHome.SetActiveRecursively(true);
			panelDialogHome.GetComponentInChildren<UILabel>().text = TextManager.GetText("res_ask_logout_gp");
		}
	}
	
	public void OnClickBtnAchievGooglePlus() {
		Sounds.snd_ui_select.Play();
		PluginScript.Instance.track("menu/gameservicesachievandroid");
		// The inverse of the button above: signed out, it asks whether to sign in; signed in, it
		// opens the achievements list.
		if (!GameServices.isSignedIn()) {
			UICamera.selectedObject = null;
			panelDialogHome.SetActiveRecursively(true);
			panelDialogHome.GetComponentInChildren<UILabel>().text = TextManager.GetText("res_ask_login_gp");
		} else {
			PluginScript.Instance.showAchievements();
		}
	}

	public void btnNoDialogHome(){
		PluginScript.Instance.track("menu/playgamesno");
		panelDialogHome.SetActiveRecursively(false);
	}
	
	public void btnYesDialogHome(){
		PluginScript.Instance.track("menu/playgamesyes");
		panelDialogHome.SetActiveRecursively(false);
		// The dialog does not record which question it asked. The current sign-in state decides
		// whether "yes" signs in or signs out.
		if (!GameServices.isSignedIn()) {
			PluginScript.Instance.GPGSLogin();

		} else {
			PluginScript.Instance.GPGSLogout();
			buttonAchievGooglePlus.GetComponentInChildren<UISprite>().spriteName = "GooglePlayGame_Off";
		}
	}
	
	public void OnClickBtnFacebook(){
		Sounds.snd_ui_select.Play();
		PluginScript.Instance.track("menu/facebook");
		// Opens the page in the installed app when present, otherwise in the browser, then sets
		// achievement 0.
		if(Core.HasFacebookApp()){
			Application.OpenURL("fb://page/000000000000000");
		}else{
			Application.OpenURL("https://m.facebook.com/000000000000000");
		}
		VarsManager.Instance.setAchievement(0, 1, false);
	}
	
	public void OnClickBtnShare(){
		Sounds.snd_ui_select.Play();
		PluginScript.Instance.track("menu/share");
		
		string sharetext = TextManager.GetText("res_share");
		// The share text template uses %1s for the app name and %2s for a link, which are filled
		// before the platform share sheet opens.
		sharetext = sharetext.Replace ("%1s", TextManager.GetText("app_name"));
		sharetext = sharetext.Replace("%2s", "http://m.studio.example/share");
		PluginScript.Instance.share(sharetext, TextManager.GetText("app_name"), TextManager.GetText("app_name"), "http://m.studio.example/FireMan");
		VarsManager.Instance.setAchievement(1, 1, false);
	}
	
	public void btnYesChangeLog(){
		Sounds.snd_ui_select.Play();
		showHome();
	}
	
	public void btnYesHarder(){
		Sounds.snd_mob2_kill.Play();
		// Unlocks and selects the offered mode, then rebuilds the world pages so they reflect it.
		VarsManager.UnlockGameMode(harderModeToUnlock);
		VarsManager.GameMode = harderModeToUnlock;
		genAllItemWorld();
		showHome();
	}
	
	public void btnYesQuit(){
		Sounds.snd_ui_select.Play();
		Application.Quit();
	}
	
	public void btnNoQuit(){
		Sounds.snd_ui_select.Play();
		showHome();
	}
	
	public void OnClickBtnSettings(){
		Sounds.snd_ui_select.Play();
		PluginScript.Instance.track("menu/settings");
		nextPanel = panelSettings;
		sensTransition = true;
	}
	
	public void OnClickCredit(){
		Sounds.snd_ui_select.Play();
		PluginScript.Instance.track("menu/credits");
		// The credit panel is activated before the animation, because MakeCreditsAnimation finds
		// its label with GameObject.Find, which ignores inactive objects.
		panelCredit.SetActiveRecursively(true);
		panelSettingsElements.SetActiveRecursively(false);
		MakeCreditsAnimation();
	}
	
	public void OnClickBtnMoreGames(){
		Sounds.snd_ui_select.Play();
		PluginScript.Instance.track("home/moregames");
		PluginScript.Instance.showMoreGames();
		VarsManager.Instance.setAchievement(2, 1, false);
		Interstial.Show();
	}
	
	public void OnClickRestorePurchases(){
		Sounds.snd_ui_select.Play();
		PluginScript.Instance.track("menu/restorepurchases");
		PluginScript.Instance.restorePurchases();
	}
	
	public void OnClickBtnNewsChangeLog(){
		Sounds.snd_ui_select.Play();
		PluginScript.Instance.track("menu/news");
		PluginScript.Instance.showNews();
	}
	
	public void OnClickBtnNews(){
		Sounds.snd_ui_select.Play();
		showChangeLog();
	}
	
	public void OnClickPrivacy()
	{
		PluginScript.Instance.track("settings/privacypolicy");
		Application.OpenURL("http://www.studio.example/privacypolicy");
	}
	
	public UISprite chkMusic, chkSound;
	
	public void OnToggleSound(){
		Sounds.snd_ui_select.Play();
		AudioPlayerEx.toggleSound();
		if(AudioPlayerEx.SoundEnabled){
			PluginScript.Instance.track("settings/sound/on");
			chkSound.spriteName = "CheckBox_Checked";
		}else{
			PluginScript.Instance.track("settings/sound/off");
			chkSound.spriteName = "CheckBox_Base";
		}
	}
	
	public void OnToggleMusic(){
		Sounds.snd_ui_select.Play();
		AudioPlayerEx.toggleMusic();
		if(AudioPlayerEx.MusicEnabled){
			PluginScript.Instance.track("settings/music/on");
			chkMusic.spriteName = "CheckBox_Checked";
		}else{
			PluginScript.Instance.track("settings/music/off");
			chkMusic.spriteName = "CheckBox_Base";
		}
	}
	
	/// <summary>
	/// Cycles normal (1) to hardcore (2) to extreme (4) and back to 1, skipping modes not
	/// available. From 1 with mode 2 unavailable, nothing changes; values other than 1, 2 and 4 are
	/// left as they are.
	/// </summary>
	public void OnToggleMode(){
		if(VarsManager.GameMode == 1 && VarsManager.IsGameModeAvailable(2)){
			VarsManager.GameMode = 2;
		}else if(VarsManager.GameMode == 2 && VarsManager.IsGameModeAvailable(4)){
			VarsManager.GameMode = 4;
		}else if(VarsManager.GameMode == 2){
			//Hardcore mode without extreme available
			VarsManager.GameMode = 1;
		}else if(VarsManager.GameMode == 4){
			VarsManager.GameMode = 1;
		}
		UpdateDifficultyLabel();
	}
	
	private void UpdateDifficultyLabel(){
		// The difficulty button and label are shown only when another mode exists. The mode name
		// after the localized prefix is not translated.
		if(VarsManager.HasOtherGameMode()){
			if(VarsManager.GameMode == 4){
				lblDifficulty.text = TextManager.GetText("res_difficulty") + ": Extreme";
			}else if(VarsManager.GameMode == 2){
				lblDifficulty.text = TextManager.GetText("res_difficulty") + ": Hardcore";
			}else{
				lblDifficulty.text = TextManager.GetText("res_difficulty") + ": Normal";
			}
			btnDifficulty.gameObject.SetActive(true);
			lblDifficulty.enabled = true;
		}else{
			btnDifficulty.gameObject.SetActive(false);
			lblDifficulty.enabled = false;
		}
	}
	
	/// <summary>
	/// Dispatch uses the sender's GameObject name, so renaming a scene button breaks its action.
	/// Unknown names are ignored.
	/// </summary>
	public override void OnButtonClick(UIButtonClick sender) {
		if (sender.name=="ButtonPrivacyPolicy") {
			OnClickPrivacy();
		}else if(sender.name == "ButtonRestorePurchase"){
			OnClickRestorePurchases();
		}else if(sender.name == "ButtonCredit"){
			OnClickCredit();
		}else if(sender.name == "ButtonMusic"){
			OnToggleMusic();
		}else if(sender.name == "ButtonSound"){
			OnToggleSound();
		}else if(sender.name == "ButtonDifficulty"){
			OnToggleMode();
		}
	}
	
	/// <summary>
	/// Resets the label's position tween to scroll up to y 2400. It then builds the credits with
	/// NGUI color tags: each header line in one color and its entries in white.
	/// </summary>
	private void MakeCreditsAnimation(){
		StringBuilder sb = new StringBuilder();
		
		UILabel label = GameObject.Find("LabelCredits").GetComponent<UILabel>();
		TweenPosition tp = label.gameObject.GetComponent<TweenPosition>();
		tp.to = new Vector3(0,2400,0);
		tp.Reset();
		
		sb.Append("[FFDC00]STAFF\n\n");
		
		sb.Append("[FFDC00]Studio CEO\n[FFFFFF]");
		sb.Append("Alex MARTIN\n");
		sb.Append("\n");
		
		sb.Append("[FFDC00]Studio CTO\n[FFFFFF]");
		sb.Append("Sam BERNARD\n");
		sb.Append("\n");
		
		sb.Append("[FFDC00]Team Leader\n[FFFFFF]");
		sb.Append("Chris DUBOIS\n");
		sb.Append("\n");
		
		sb.Append("[FFDC00]Developer\n[FFFFFF]");
		sb.Append("Jordan PETIT\n");
		sb.Append("\n");
		
		sb.Append("[FFDC00]Sound Designer\n[FFFFFF]");
		sb.Append("Robin LEROY\n");
		sb.Append("Morgan GIRARD\n");
		sb.Append("\n");
		
		sb.Append("[FFDC00]Game Artist\n[FFFFFF]");
		sb.Append("Camille MOREAU\n");
		sb.Append("Dominique LAURENT\n");
		sb.Append("\n");
		
		sb.Append("[FFDC00]Level Designer\n[FFFFFF]");
		sb.Append("Claude SIMON\n");
		sb.Append("\n");
		
		sb.Append("[FFDC00]Game Testers\n[FFFFFF]");
		sb.Append("Sacha MICHEL\n");
		sb.Append("Noa LEFEBVRE\n");
		sb.Append("Eden GARCIA\n");
		sb.Append("Lou ROUX\n");
		sb.Append("Ange FOURNIER\n");
		sb.Append("Charlie VINCENT\n");
		sb.Append("Yael BLANC\n");
		sb.Append("\n");
		
		sb.Append("[FFDC00]DEV TOOLS\n[FFFFFF]");
		sb.Append("Visual Basic 6\n");
		sb.Append("Photoshop CS 4\n");
		sb.Append("Unity 4\n");
		sb.Append("Spine\n");
		sb.Append("\n");
		
		sb.Append("[FFDC00]SPECIAL THANKS\n[FFFFFF]");
		sb.Append("To all the Bubble Blast\nrescuers\n\n");
		sb.Append("To all the Firefighters\naround the world\n\n");
		sb.Append("And special thanks to\n\n.:: YOU ::.\n");
		sb.Append("\n");
		
		label.text = sb.ToString();
	}
}
