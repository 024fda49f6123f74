// The game's scenes, built in code as Unity would load them from its scene files: the objects, their
// components and inspector references, with blank placeholder art. Tests may register and load them too.
using System;
using System.Reflection;
using UnityEngine;

public static class Scenes {

	/// <summary>
	/// Entries that Fill makes for an inspector array.
	/// </summary>
	const int ARRAY = 5;

	static readonly Assembly game = typeof(MenusManager).Assembly;
	static readonly Assembly stubs = typeof(GameObject).Assembly;
	static readonly MethodInfo addComponent = typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes);

	/// <summary>
	/// The scenes by the names and build indexes that the code loads.
	/// </summary>
	public static void Register() {
		Host.RegisterScene("splash", 0, Splash);
		Host.RegisterScene("intro", 1, Intro);
		Host.RegisterScene("SceneMenus", 2, Menus);
		Host.RegisterScene("SceneLoading", 3, Loading);
		Host.RegisterScene("ScenePlay3", 4, Play);
	}

	/// <summary>
	/// Scene 0: the logo fading in and out, and the game state kept across scenes.
	/// </summary>
	public static void Splash() {
		MagmaLoading loading = Fill(Make<MagmaLoading>("MagmaLoading", null, typeof(UIRoot)));
		loading.DURATION = 1f;
		foreach (GameObject texture in new[] { loading.logoTexture, loading.backTopTexture, loading.backBottomTexture }) {
			texture.AddComponent<UITexture>();
		}
		Make<VarsManager>("VarsManager", null);
	}

	/// <summary>
	/// Scene 1: the list of other games (from the server or its cache), a progress bar and Play ("ButtonPlay").
	/// </summary>
	public static void Intro() {
		MagmaIntroScreen intro = Make<MagmaIntroScreen>("MagmaIntroScreen", null, typeof(UIRoot));
		intro.PackageName = "com.renrivan.game.fireman";
		IntroScreenButton item = Fill(Make<IntroScreenButton>("ButtonForList", null, typeof(BoxCollider)));
		item.introScreenButtonType = IntroScreenButton.IntroScreenButtonType.ListItem;
		intro.prefabButtonForList = Host.MakePrefab(item.gameObject);
		intro.uiScrollView = Obj("uiScrollView", intro.gameObject, typeof(UIPanel), typeof(UIDraggablePanel));
		intro.wrapContent = Obj("wrapContent", intro.uiScrollView, typeof(UIGrid));
		Fill(intro);
		Fill(Make<IntroScreenButton>("ButtonPlay", intro.gameObject, typeof(BoxCollider))).introScreenButtonType = IntroScreenButton.IntroScreenButtonType.PlayNow;
		Make<IntroScreenImageCacheManager>("IntroScreenImageCacheManager", null);
	}

	/// <summary>
	/// Where each object of the menu goes, as "parent: entry entry ...". An entry is
	/// name[:rename][+Component...][=function]: name is a field of MenusManager (its object) or a new object;
	/// =function makes it a button that sends function to MenusManager (UIButtonMessage), =* a button that
	/// MenusManager.OnButtonClick tells by its name (UIButtonClick).
	/// </summary>
	static readonly string[] MENU = {
		"panelHome: LogoFireman+LogoFireman+BoxCollider LogoExtreme+UITexture LogoHardcore+UITexture TextureBackground+UITexture"
			+ " KoalaHome+UIAnchor+SkeletonAnimation+KoalaHome ButtonBar+ButtonBar panelDialogHome ButtonPlay=btnShowWorldSelect"
			+ " ButtonShop=btnShowShop ButtonQG=btnShowQG buttonNews=OnClickBtnNews ButtonMoreGames=OnClickBtnMoreGames"
			+ " buttonAchievGooglePlus=OnClickBtnAchievGooglePlus buttonGameServices:SmallButtonGameService=OnClickBtnGameService"
			+ " ButtonAppOfDay:SmallButtonAOTD ButtonFacebook:SmallButtonFacebook=OnClickBtnFacebook"
			+ " ButtonShare:SmallButtonShare=OnClickBtnShare SmallButtonSettings=OnClickBtnSettings"
			+ " ButtonNewsletter:SmallButtonNewsLetter=OnClickBtnNewsLetter",
		"panelDialogHome: LabelDialogHome+UILabel ButtonYesDialogHome=btnYesDialogHome ButtonNoDialogHome=btnNoDialogHome",
		"panelQuit: mContentQuit ButtonYesQuit=btnYesQuit ButtonNoQuit=btnNoQuit",
		"panelHarder: ButtonYesHarder=btnYesHarder ButtonNoHarder=btnBack",
		"panelChangeLog: LabelChangeLog+UILabel SmallButtonNews=OnClickBtnNewsChangeLog ButtonYesChangeLog=btnYesChangeLog",
		"panelWorldSelect: draggablePanelWorld textureFondWorld labelSelectWorldName buttonWorldLeft=dragWorldG"
			+ " buttonWorldRight=dragWorldD spritePetCache1 spritePetCache2 spritePetCache3 spritePetCache4 spritePetCache5"
			+ " spritePetCache6 ButtonBackWorldSelect=btnBack",
		"draggablePanelWorld: uiGridWorld",
		"panelShop: spriteTabLevels ButtonTabWorlds=btnTabWorlds spriteTabCustoms ButtonTabCustom=btnTabCustom"
			+ " spriteTabUpgrades ButtonTabUpgrades=btnTabUpgrades buttonShopLeft=btnShopLeft buttonShopRight=btnShopRight"
			+ " spriteItemShop shopAnimSkin shopAnimPet labelNomItemShop labelPiece buttonPrixInApp:ButtonInApp+UIAnchor=btnBuyInApp"
			+ " labelPrixInApp buttonPrixPiece:ButtonPiece+UIAnchor=btnBuyPiece labelPrixPiece spriteGaugeBase spriteGaugeLvl1"
			+ " spriteGaugeLvl2 spriteGaugeLvl3 spriteShopCheck spriteMouthDoc spriteDocArm spriteDocArm2 ButtonBackShop=btnBack",
		"panelSettings: panelSettingsElements panelCredit ButtonBackSettings=btnBack",
		"panelSettingsElements: btnDifficulty:ButtonDifficulty=* lblDifficulty ButtonMusic=* chkMusic ButtonSound=* chkSound"
			+ " ButtonCredit=* ButtonPrivacyPolicy=* ButtonRestorePurchase=*",
		"panelCredit: LabelCredits+UILabel+TweenPosition",
		"panelQG: buttonQGSkins=btnQGSkins buttonQGAchievements=btnQGAchievements buttonQGPets=btnQGPets"
			+ " buttonQGLostAndFound=btnQGLostAndFound buttonQGRangs=btnQGRangs panelQGSkins panelQGAchievements panelQGPets"
			+ " panelQGLostAndFound panelQGRangs ButtonBackQG=btnBack",
		"panelQGSkins: qgAnimSkin buttonQGSkinHeadLeft=btnQGSkinHeadLeft buttonQGSkinHeadRight=btnQGSkinHeadRight"
			+ " buttonQGSkinJacketLeft=btnQGSkinJacketLeft buttonQGSkinJacketRight=btnQGSkinJacketRight",
		"panelQGPets: qgAnimPet buttonQGPetLeft=btnQGPetLeft buttonQGPetRight=btnQGPetRight boutonQGPetBuyIt=btnGoShopQGPet"
			+ " buttonQGPetChoose=btnChoosePet spriteQGPetCheck spriteNoPets",
		"panelQGAchievements: uiGridAchiev labelNotifAchievements",
		"panelQGLostAndFound: draggablePanelLostAndFound buttonWorldQGUp=dragWorldG buttonWorldQGDown=dragWorldD",
		"panelQGRangs: spriteRang ItemRang+ItemRang",
	};

	/// <summary>
	/// Scene 2: the menus (home, world select, shop, headquarters, settings and the dialogs), as MENU lays them out.
	/// </summary>
	public static void Menus() {
		NeedVars();
		Fill(Make<InAppManager>("InAppManager", null));
		Fill(Make<Ask4RateScreen>("Ask4RateScreen", null)).panel.SetActive(false);
		Fill(Make<SpineData>("SpineData", null));
		MenusManager menus = Make<MenusManager>("MenusManager", null);
		menus.mBando = Fill(Make<Bando>("Bando", null)).gameObject;
		ItemLevel level = Fill(Make<ItemLevel>("ItemLevel", null, typeof(BoxCollider), typeof(UIButtonMessage), typeof(UIButtonKeysExt)));
		level.GetComponent<UIButtonMessage>().functionName = "btnShowLevel";
		ItemWorld world = Make<ItemWorld>("ItemWorld", null, typeof(BoxCollider));
		world.prefabItemLevel = Host.MakePrefab(level.gameObject);
		menus.prefabItemWorld = Host.MakePrefab(Fill(world).gameObject);
		menus.prefabItemAchievement = Host.MakePrefab(Fill(Make<ItemAchiev>("ItemAchiev", null)).gameObject);
		Fill(menus, "prefabItemShop", "currentPanel", "nextPanel");
		menus.mCam.gameObject.AddComponent<UICamera>();
		menus.spriteTransition.AddComponent<UISprite>();
		menus.spriteTransition.AddComponent<UIAnchor>();
		menus.spriteTransition.AddComponent<UIStretch>();
		Layout(menus, MENU);
		// On a TV the world arrows take part in the key navigation (elsewhere UIButtonKeysExt removes itself).
		menus.buttonWorldLeft.AddComponent<UIButtonKeysExt>();
		menus.buttonWorldRight.AddComponent<UIButtonKeysExt>();
		for (int w = 1; w <= 3; w++) {
			for (int i = 0; i < 5; i++) {
				ItemObjetCache o = Make<ItemObjetCache>("ObjetCache" + w + "_" + i, menus.draggablePanelLostAndFound.gameObject, typeof(UISprite));
				o.idWorld = w;
				o.idObjet = i;
			}
		}
	}

	/// <summary>
	/// The loading scene between the menus and a level: the helmet turns while the next scene loads.
	/// </summary>
	public static void Loading() {
		NeedVars();
		Fill(Make<LoadManager>("LoadManager", null));
	}

	/// <summary>
	/// The level scene: GameManager with its prefabs and atlases, the level root "PanelGame", the banner and the
	/// pointer to the victims.
	/// </summary>
	public static void Play() {
		NeedVars();
		Fill(Make<SpineData>("SpineData", null));
		GameManager gm = Make<GameManager>("GameManager", null);
		gm.mBando = Fill(Make<Bando>("Bando", null)).gameObject;
		gm.atlasWorlds = new[] { Atlas("World1", "goutte"), Atlas("World2", "goutte"), Atlas("World3", "goutte") };
		gm.AtlasFire = Atlas("Fire", "Flamme01", "Flamme02", "Flamme03", "Flamme04", "Flamme05", "Flamme06",
			"Cendre01", "Cendre02", "Cendre03", "Cendre04", "Cendre05", "bubbleblast", "switch_on", "switch_off");
		gm.defaultMaterial = new PhysicMaterial();
		gm.prefabDecor = Prefab("Decor", typeof(Decor));
		gm.prefabUpDown = Prefab("UpDown", typeof(UpDown));
		gm.prefabBorne = Prefab("Borne", typeof(Borne));
		Pompier pompier = Fill(Make<Pompier>("Pompier", null), "mainCollider");
		pompier.mAnim.AddComponent<SkeletonAnimation>().skeletonDataAsset = new SkeletonDataAsset { name = "Pompier" };
		Body(Host.MakePrefab(pompier.gameObject), 30f, 50f);
		pompier.mainCollider = pompier.GetComponent<BoxCollider>();
		gm.prefabPompier = pompier.gameObject;
		gm.prefabCoin = Body(Prefab("Coin", typeof(Coin)), 20f, 20f);
		gm.prefabTank = Body(Prefab("Tank", typeof(Tank)), 30f, 30f);
		gm.prefabEnnemi2 = Body(Prefab("Ennemi2", typeof(Ennemi2)), 35f, 35f);
		gm.prefabEnnemi3 = Body(Prefab("Ennemi3", typeof(Ennemi3)), 35f, 35f);
		gm.prefabEnnemi4 = Body(Prefab("Ennemi4", typeof(Ennemi4)), 35f, 35f);
		gm.prefabEnnemi5 = Body(Prefab("Ennemi5", typeof(Ennemi5)), 35f, 35f);
		gm.prefabEnnemi6 = Body(Prefab("Ennemi6", typeof(Ennemi6)), 35f, 35f);
		// The enemies' hit boxes for the drops, half a block, as set in their prefabs' inspector.
		foreach (GameObject enemy in new[] { gm.prefabEnnemi2, gm.prefabEnnemi3, gm.prefabEnnemi4, gm.prefabEnnemi5, gm.prefabEnnemi6 }) {
			BaseEntity entity = enemy.GetComponent<BaseEntity>();
			entity.ColX = entity.ColY = 25;
		}
		gm.prefabVictim = Prefab("Victim", typeof(Victim));
		gm.prefabExit = Prefab("Exit", typeof(Exit));
		gm.prefabPic = Prefab("Pic", typeof(Pic));
		gm.prefabTeleporter = Prefab("Teleporter", typeof(Teleporter));
		gm.prefabEventBloc = Prefab("EventBloc", typeof(EventBloc));
		gm.prefabTruc = Prefab("Truc", typeof(Truc));
		gm.prefabBackground = Prefab("Background");
		gm.prefabHiddenObject = Prefab("HiddenObject", typeof(ObjetCache));
		gm.prefabTalky = Prefab("Talky", typeof(Talky));
		gm.prefabPoufAnim = Prefab("PoufAnim");
		gm.prefabRelicAnim = Prefab("RelicAnim");
		Fill(gm, "Player1", "mTruc", "mDudeA", "mDudeB", "mDudeC");
		gm.panelGame.name = "PanelGame";
		// One physics unit is uiScale panel units, for the bodies as for the drops.
		gm.panelGame.transform.localScale = new Vector3(1f / GameManager.uiScaleX, 1f / GameManager.uiScaleY, 1f / GameManager.uiScaleX);
		// The cameras show 720 panel units top to bottom; the pointer is placed by the scene's UI camera, which stays put.
		Camera ui = Obj("UICamera", null, typeof(Camera)).GetComponent<Camera>();
		ui.orthographicSize = 360f;
		gm.gameCamera.orthographicSize = 360f * gm.panelGame.transform.localScale.y;
		Fill(Make<PointeurDude>("PointeurDude", null), "cible", "cam").cam = ui;
	}

	/// <summary>
	/// The game state, for a scene loaded without scene 0 before it (as in a test).
	/// </summary>
	static void NeedVars() {
		if (VarsManager.Instance == null) {
			Make<VarsManager>("VarsManager", null);
		}
	}

	/// <summary>
	/// Fills c's unset public fields (not [HideInInspector], not in skip) as the inspector would: a GameObject, a
	/// Transform or a component becomes a new child object named after the field (carrying that component), an
	/// array of them ARRAY such children; a texture is blank, a skeleton data asset has the field's name.
	/// </summary>
	public static T Fill<T>(T c, params string[] skip) where T : Component {
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (Array.IndexOf(skip, f.Name) >= 0 || f.IsDefined(typeof(HideInInspector), false)) {
				continue;
			}
			Type t = f.FieldType;
			object v = f.GetValue(c);
			if (t.IsArray && Makes(t.GetElementType()) && (v == null || ((Array)v).Length == 0)) {
				Array a = Array.CreateInstance(t.GetElementType(), ARRAY);
				for (int i = 0; i < ARRAY; i++) {
					a.SetValue(New(c.gameObject, f.Name + i, t.GetElementType()), i);
				}
				f.SetValue(c, a);
			} else if (Makes(t) && (v == null || v is UnityEngine.Object && (UnityEngine.Object)v == null)) {
				f.SetValue(c, New(c.gameObject, f.Name, t));
			}
		}
		return c;
	}

	static bool Makes(Type t) {
		return t == typeof(GameObject) || t == typeof(SkeletonDataAsset) || typeof(Texture).IsAssignableFrom(t)
			|| typeof(Component).IsAssignableFrom(t) && !t.IsAbstract;
	}

	static object New(GameObject parent, string name, Type t) {
		if (t == typeof(SkeletonDataAsset)) {
			return new SkeletonDataAsset { name = name };
		}
		if (typeof(Texture).IsAssignableFrom(t)) {
			return new Texture2D(4, 4, TextureFormat.ARGB32, false) { name = name };
		}
		GameObject go = Obj(name, parent);
		if (t == typeof(GameObject)) {
			return go;
		}
		return t == typeof(Transform) ? go.transform : Add(go, t, false);
	}

	/// <summary>
	/// A new object under parent (or at the root) carrying these components.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent, params Type[] components) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		foreach (Type t in components) {
			Add(go, t, false);
		}
		return go;
	}

	/// <summary>
	/// A new object carrying T, then the other components; returns its T.
	/// </summary>
	public static T Make<T>(string name, GameObject parent, params Type[] more) where T : Component {
		GameObject go = Obj(name, parent, typeof(T));
		foreach (Type t in more) {
			Add(go, t, false);
		}
		return go.GetComponent<T>();
	}

	/// <summary>
	/// Adds a component; a skeleton animation gets a data asset named after the object, and with fill a
	/// component of the game gets its fields filled.
	/// </summary>
	static Component Add(GameObject go, Type t, bool fill) {
		Component c = (Component)addComponent.MakeGenericMethod(t).Invoke(go, null);
		if (c is SkeletonAnimation) {
			((SkeletonAnimation)c).skeletonDataAsset = new SkeletonDataAsset { name = go.name };
		}
		if (fill && t.Assembly == game) {
			Fill(c);
		}
		return c;
	}

	/// <summary>
	/// A prefab carrying these components, those of the game filled; its "mAnim" child, if any, is a skeleton
	/// animation (the code gives it its data).
	/// </summary>
	public static GameObject Prefab(string name, params Type[] components) {
		GameObject go = new GameObject(name);
		foreach (Type t in components) {
			Add(go, t, true);
		}
		for (int i = 0; i < go.transform.childCount; i++) {
			GameObject child = go.transform.GetChild(i).gameObject;
			if (child.name == "mAnim") {
				child.AddComponent<SkeletonAnimation>();
			}
		}
		return Host.MakePrefab(go);
	}

	/// <summary>
	/// Gives a prefab a body as Boss1 makes its own: a box collider of this width and height and a Rigidbody moving in
	/// the plane; the trigger box of its feet, if it has a FootCollider, pokes out under it.
	/// </summary>
	static GameObject Body(GameObject prefab, float width, float height) {
		prefab.AddComponent<BoxCollider>().size = new Vector3(width, height, 50f);
		prefab.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX
			| RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		FootCollider foot = prefab.GetComponentInChildren<FootCollider>();
		if (foot != null) {
			foot.transform.localPosition = new Vector3(0f, -height / 2, 0f);
			BoxCollider box = foot.gameObject.AddComponent<BoxCollider>();
			box.size = new Vector3(width * 0.8f, 6f, 50f);
			box.isTrigger = true;
		}
		return prefab;
	}

	/// <summary>
	/// A blank atlas (a prefab) with these 32x32 sprites on a 64x64 blank texture.
	/// </summary>
	public static UIAtlas Atlas(string name, params string[] sprites) {
		UIAtlas atlas = Make<UIAtlas>("Atlas" + name, null);
		atlas.spriteMaterial = new Material("") { mainTexture = new Texture2D(64, 64, TextureFormat.ARGB32, false) };
		foreach (string s in sprites) {
			Rect r = new Rect(0f, 0f, 32f, 32f);
			atlas.spriteList.Add(new UIAtlas.Sprite { name = s, outer = r, inner = r });
		}
		Host.MakePrefab(atlas.gameObject);
		return atlas;
	}

	/// <summary>
	/// Places objects as the lines say (see MENU); a parent is a field of owner.
	/// </summary>
	public static void Layout(Component owner, params string[] lines) {
		foreach (string line in lines) {
			string[] head = line.Split(':', 2);
			GameObject parent = Field(owner, head[0].Trim());
			foreach (string entry in head[1].Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
				string[] call = entry.Split('=');
				string[] parts = call[0].Split('+');
				string[] names = parts[0].Split(':');
				GameObject go = Field(owner, names[0]) ?? new GameObject(names[0]);
				if (names.Length > 1) {
					go.name = names[1];
				}
				for (int i = 1; i < parts.Length; i++) {
					Add(go, game.GetType(parts[i]) ?? stubs.GetType(parts[i]) ?? stubs.GetType("UnityEngine." + parts[i]), true);
				}
				if (call.Length > 1) {
					if (go.GetComponent<UISprite>() == null) {
						go.AddComponent<UISprite>();
					}
					go.AddComponent<BoxCollider>();
					if (call[1] == "*") {
						go.AddComponent<UIButtonClick>();
					} else {
						UIButtonMessage message = go.AddComponent<UIButtonMessage>();
						message.target = owner.gameObject;
						message.functionName = call[1];
					}
				}
				go.transform.parent = parent.transform;
			}
		}
	}

	/// <summary>
	/// The object that owner's field of this name refers to, or null.
	/// </summary>
	static GameObject Field(Component owner, string name) {
		FieldInfo f = owner.GetType().GetField(name);
		object v = f != null ? f.GetValue(owner) : null;
		return v is Component ? ((Component)v).gameObject : v as GameObject;
	}
}
