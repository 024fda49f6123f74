/*
 * Builds a game level by reading a binary level asset from Resources under "Levels/" and spawning
 * one object per record beneath the "PanelGame" object. Initialize first clears the panel and the
 * GameManager lists, then loadLevel sets the shared static root, decors list and count that every
 * record reader and nm depend on, so readers must only run inside loadLevel. Each record's leading
 * type byte picks a reader that consumes its whole payload, skips it unless its mode bits match
 * the current game mode, then places the object on a 50-unit grid. After all records, decors go
 * into GameManager.decors, firemen are set up and every registered enemy is activated.
 */
using UnityEngine;
using System;

public class MyLevelLoader {
	
	/// <summary>
	/// Record type codes as stored in the level file; loadLevel compares each record's first byte
	/// against these, while the negative codes are only passed to gp.
	/// </summary>
	private const int TYPE_TILE     = 0;
	private const int TYPE_UPDOWN   = 1;
	private const int TYPE_HYDRANT  = 2;
	private const int TYPE_COIN     = 3;
	
	private const int TYPE_BOMBER   = 4;
	private const int TYPE_CRAWLER  = 5;
	private const int TYPE_FIREMAN  = 6;
	private const int TYPE_FLAMMER  = 7;
	private const int TYPE_RUNNER   = 8;
	private const int TYPE_SPIDER   = 9;
	private const int TYPE_THROWER  = 10;
	
	private const int TYPE_VICTIM   = 11;
	private const int TYPE_EXIT     = 12;
	
	private const int TYPE_HURT     = 13;
	
	private const int TYPE_TELEPORT = 14;
	private const int TYPE_TRIGGER  = 15;
	private const int TYPE_PET      = 16;
	private const int TYPE_HIDDENOBJECT = 17;
	private const int TYPE_BUBBLEBLAST = 18;
	private const int TYPE_BOSS1 = 19;
	private const int TYPE_CUSTOM   = 99;
	
	private const int TYPE_BOX      = -1;
	private const int TYPE_BG       = -2;
	
	/// <summary>
	/// Indexed by a tile's flip byte to give the Y and X rotations passed to Decor.SetData: 0 none,
	/// 1 horizontal, 2 vertical, 3 both, 4 none; the byte must be 0 to 4 or the lookup throws.
	/// </summary>
	static int[] FLIP_H = {0,180,0,180,0};
	static int[] FLIP_V = {0,0,180,180,0};
	
	/// <summary>
	/// Filled by rTile and rHurt during one load, copied into GameManager.decors at the end, then
	/// set back to null.
	/// </summary>
	static ListOf<Decor> decors;
	static GameObject root;
	/// <summary>
	/// Running count of tile and hurt records, including ones skipped by mode, used to push each
	/// later decor slightly further back in z; reset to zero by clearLevel.
	/// </summary>
	static int count;
	
	
	/// <summary>
	/// Passing -1 for either id loads "testLevel"; otherwise the name pads the level number to two
	/// digits, e.g. idW 3 and idL 7 give "level_3_07". Returns false when the asset does not exist.
	/// </summary>
	public static bool Initialize(int idW, int idL) {
		
		Debug.Log ("==== LOAD ====");

		bool loaded = false;
		
		// clear everything.
		clearLevel();
		
		if (idW == -1 || idL == -1) {
			loaded = loadLevel("testLevel");
		} else {
			loaded = loadLevel("level_"+idW+"_"+string.Format("{0:00}",idL));
		}

		Debug.Log ("==== DONE ====");

		return loaded;
	}
	
	//=================================================================================
	
	private static void clearLevel () {
		Debug.Log ("==== CLEAR LEVEL :: START ====");
		GameObject root = getRoot();
		// cc is the starting child count and drops by one per pass, so each original child is
		// visited once. DestroyImmediate removes the child at once, so index i then points at the
		// next child; kept children advance i instead. Example: [BG, tile, talky, enemy] destroys
		// tile and enemy and leaves [BG, talky].
		int cc = root.transform.childCount;
		int i = 0;
		
		count = 0;
		GameManager.decors = null;

		GameManager.ennemies.Clear ();
		GameManager.pompiers.Clear ();
		
		while(root.transform.childCount > 0) {
			GameObject go = root.transform.GetChild(i).gameObject;
			if( "BG".Equals(go.name) || "talky".Equals(go.name) ) {
				i++;
			} else {
				GameObject.DestroyImmediate(go);
			}
			cc--;
			if(cc <= 0) {
				break;
			}
		}
		
		Debug.Log ("==== CLEAR LEVEL :: DONE ====");
		
	}
	
	//=================================================================================
	
	
	private static GameObject getRoot () {
		return GameObject.Find("PanelGame").gameObject;
	}
	
	/// <summary>
	/// Returns null when no TextAsset with that path exists, which loadLevel reports as a failed
	/// load.
	/// </summary>
	private static byte[] loadRawFile (string assetName) {
		TextAsset fileData = (TextAsset) Resources.Load (assetName, typeof(TextAsset));
		if(fileData == null) {
			return null;
		}
		return fileData.bytes;
	}
	
	
	
	/// <summary>
	/// Creates a new, unplaced object for a type code; coins and flammers come from their own
	/// factories, a box is a bare "Wall" object, and any other code, including the bubble-blast and
	/// boss codes, gives null.
	/// </summary>
	private static GameObject gp (int type) {
		
		if(type == TYPE_TILE) {
			return (GameObject) GameObject.Instantiate (GameManager.Instance.prefabDecor);
		} else if(type == TYPE_UPDOWN) {
			return (GameObject) GameObject.Instantiate (GameManager.Instance.prefabUpDown);
		} else if(type == TYPE_HYDRANT) {
			return (GameObject) GameObject.Instantiate (GameManager.Instance.prefabBorne);
		} else if(type == TYPE_COIN) {
			return GameManager.newCoin(0,0,0, 0,1).gameObject;
		} else if(type == TYPE_BOMBER) {
			return (GameObject) GameObject.Instantiate (GameManager.Instance.prefabEnnemi4);
		} else if(type == TYPE_CRAWLER) {
			return (GameObject) GameObject.Instantiate (GameManager.Instance.prefabEnnemi3);
		} else if(type == TYPE_FIREMAN) {
			return (GameObject) GameObject.Instantiate (GameManager.Instance.prefabPompier);
		} else if(type == TYPE_FLAMMER) {
			return Fire.create ().gameObject;
		} else if(type == TYPE_RUNNER) {
			return (GameObject) GameObject.Instantiate (GameManager.Instance.prefabEnnemi2);
		} else if(type == TYPE_SPIDER) {
			return (GameObject) GameObject.Instantiate (GameManager.Instance.prefabEnnemi6);
		} else if(type == TYPE_THROWER) {
			return (GameObject) GameObject.Instantiate (GameManager.Instance.prefabEnnemi5);
		} else if(type == TYPE_VICTIM) {
			return (GameObject) GameObject.Instantiate (GameManager.Instance.prefabVictim);
		} else if(type == TYPE_EXIT) {
			return (GameObject) GameObject.Instantiate (GameManager.Instance.prefabExit);
		} else if(type == TYPE_HURT) {
			return (GameObject) GameObject.Instantiate (GameManager.Instance.prefabPic);
		} else if(type == TYPE_TELEPORT) {
			return (GameObject) GameObject.Instantiate (GameManager.Instance.prefabTeleporter);
		} else if(type == TYPE_TRIGGER) {
			return (GameObject) GameObject.Instantiate (GameManager.Instance.prefabEventBloc);
		} else if(type == TYPE_PET) {
			return (GameObject) GameObject.Instantiate (GameManager.Instance.prefabTruc);
		} else if(type == TYPE_BG) {
			return (GameObject) GameObject.Instantiate (GameManager.Instance.prefabBackground);
		} else if(type == TYPE_CUSTOM) {
			return (GameObject) GameObject.Instantiate (GameManager.Instance.prefabDecor);
		} else if(type == TYPE_HIDDENOBJECT) {
			return (GameObject) GameObject.Instantiate (GameManager.Instance.prefabHiddenObject);
		} else if(type == TYPE_BOX) {
			return new GameObject("Wall");
		}
		
		return null;
	}
	
	//=================================================================================
	
	private static bool check_Angle (int f) {
		// Flag byte layout: bit 0 angle present, bit 1 flip present, bit 2 x offset present, bit 3
		// y offset present, bits 4 to 6 game-mode mask, bit 7 tag present.
		return (f & 1) == 1;
	}
	
	private static bool check_Flip (int f) {
		return (f & 2) == 2;
	}
	
	private static bool check_OfsX (int f) {
		return (f & 4) == 4;
	}
	
	private static bool check_OfsY (int f) {
		return (f & 8) == 8;
	}
	private static bool check_Mode (int f) {
		// A record loads only if its three mode bits share a bit with VarsManager.GameMode; e.g. f
		// = 53 gives 53/16 = 3, which matches mode 1 or 2, and a record with no mode bits never
		// loads.
		return ((f/16) & 7 & VarsManager.GameMode) != 0;
	}
	private static bool check_Tag (int f) {
		return (f & 128) == 128;
	}
	
	/// <summary>
	/// Grid column to local x at 50 units per cell, so column 10 is 0 and column 0 is -500.
	/// </summary>
	public static int scaleX (int v) {
		return (v * 50) - 500;
	}
	
	/// <summary>
	/// Grid row to local y with rows growing downward: row 0 is 300, row 6 is 0.
	/// </summary>
	public static int scaleY (int v) {
		return 300 - (v * 50);
	}
	
	//=================================================================================
	
	private static GameObject nm (GameObject obj, int col, int row, int z) {
		if(obj == null) {
			return null;
		}
		obj.transform.parent = root.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = new Vector3(scaleX(col), scaleY(row), z);
		return obj;
	}

	//=================================================================================
	
	
	private static void rTile (JavaReader j) {
		// Counted before the mode check so depth order does not depend on the game mode; the 250th
		// counted record gets z -2.5.
		count++;
		
		int x = j.ReadInt16();
		int y = j.ReadInt16();
		int f = j.ReadByte();
		// Image index is stored 1-based in the file, hence i-1 below. The optional fields that
		// follow are read in angle, flip, x offset, y offset order and only when their flag bit is
		// set, so this order must match the writer.
		int i = j.ReadByte();
		int a = j.Read_Angle(f);
		int m = j.Read_Flip(f);
		int ox = j.Read_OfsX(f);
		int oy = j.Read_OfsY(f);
		
		// All fields are read before this check so a skipped record still leaves the stream at the
		// next record.
		if(!check_Mode(f))
			return;
			
		GameObject g = nm (gp(TYPE_TILE), x, y, 0);
		Decor dd = g.GetComponent<Decor>();
		dd.SetData(i-1, a, FLIP_H[m], FLIP_V[m], ox, oy, -(count/100f));
		
		decors.Add(dd);
	}
	
	
	private static void rUpDown (JavaReader j) {
		
		int x = j.ReadInt16();
		int y = j.ReadInt16();
		int f = j.ReadByte();
		int doX = j.ReadInt16();
		int doY = j.ReadInt16();
		int i = j.ReadByte();
		
		if(!check_Mode(f))
			return;
		
		GameObject g = nm (gp(TYPE_UPDOWN), x, y, 0);
		UpDown dd = g.GetComponent<UpDown>();
		// The target values are stored as read from the file, while the start position is
		// converted to local units.
		dd.moveToDoX = doX;
		dd.moveToDoY = doY;
		dd.startX = scaleX(x);
		dd.startY = scaleY(y);
		dd.SetLayer (i-1);
		
	}
	
	private static void rHiddenObject (JavaReader j) {
		
		int x = j.ReadInt16();
		int y = j.ReadInt16();
		int f = j.ReadByte();
		int id = j.ReadInt16();
		
		if(!check_Mode(f))
			return;
		
		GameObject g = nm (gp(TYPE_HIDDENOBJECT), x, y, 0);
		ObjetCache oc = g.GetComponent<ObjetCache>();
		oc.setObjetCache(id);
		
	}
	
	private static void rHydrant (JavaReader j) {
		
		int x = j.ReadInt16();
		int y = j.ReadInt16();
		int f = j.ReadByte();
		
		if(!check_Mode(f))
			return;
		
		nm (gp(TYPE_HYDRANT), x, y, 0);
		
	}
	
	private static void rCoin (JavaReader j) {
		
		int x = j.ReadInt16();
		int y = j.ReadInt16();
		int f = j.ReadByte();
		
		if(!check_Mode(f))
			return;
		
		GameObject g = nm (gp(TYPE_COIN), x, y, 0);
		Coin dd = g.GetComponent<Coin>();
		
		dd.isStatic = true;
	}
	
	private static void rFlammer (JavaReader j) {
		
		int x = j.ReadInt16();
		int y = j.ReadInt16();
		int f = j.ReadByte();
		
		if(!check_Mode(f))
			return;
		
		GameObject g = nm (gp(TYPE_FLAMMER), x, y, -1);
		Ennemi1 dd = g.GetComponent<Ennemi1>();
	
		GameManager.AddEnnemie(dd);
		
	}
	
	private static void rRunner (JavaReader j) {
		
		int x = j.ReadInt16();
		int y = j.ReadInt16();
		int f = j.ReadByte();
		
		if(!check_Mode(f))
			return;
		
		GameObject g = nm (gp(TYPE_RUNNER), x, y, 0);
		Ennemi2 dd = g.GetComponent<Ennemi2>();
		dd.setEnnemi(g.transform.localPosition);
		
		GameManager.AddEnnemie(dd);
		
	}
	
	private static void rCrawler (JavaReader j) {
		
		int x = j.ReadInt16();
		int y = j.ReadInt16();
		int f = j.ReadByte();
		// Read before the mode check and passed with a zero vector, unlike the other enemies,
		// which get their placed position.
		int i = j.ReadInt16();
		
		if(!check_Mode(f))
			return;
		
		GameObject g = nm (gp(TYPE_CRAWLER), x, y, -1);
		Ennemi3 dd = g.GetComponent<Ennemi3>();
		dd.setEnnemi(Vector3.zero, i);
		
		GameManager.AddEnnemie(dd);
		
	}
	
	private static void rBomber (JavaReader j) {
		
		int x = j.ReadInt16();
		int y = j.ReadInt16();
		int f = j.ReadByte();
		
		if(!check_Mode(f))
			return;
		
		GameObject g = nm (gp(TYPE_BOMBER), x, y, -1);
		Ennemi4 dd = g.GetComponent<Ennemi4>();
		dd.setEnnemi(g.transform.localPosition);
		
		GameManager.AddEnnemie(dd);
		
	}
	
	private static void rThrower (JavaReader j) {
		
		int x = j.ReadInt16();
		int y = j.ReadInt16();
		int f = j.ReadByte();
		
		if(!check_Mode(f))
			return;
		
		GameObject g = nm (gp(TYPE_THROWER), x, y, -1);
		Ennemi5 dd = g.GetComponent<Ennemi5>();
		dd.setEnnemi(g.transform.localPosition);
		
		GameManager.AddEnnemie(dd);
		
	}
	
	private static void rSpider (JavaReader j) {
		
		int x = j.ReadInt16();
		int y = j.ReadInt16();
		int f = j.ReadByte();
		
		if(!check_Mode(f))
			return;
		
		GameObject g = nm (gp(TYPE_SPIDER), x, y, -1);
		Ennemi6 dd = g.GetComponent<Ennemi6>();
		dd.setEnnemi(g.transform.localPosition);
		
		GameManager.AddEnnemie(dd);
		
	}
	
	private static void rFireman (JavaReader j) {
		
		int x = j.ReadInt16();
		int y = j.ReadInt16();
		int f = j.ReadByte();
		
		if(!check_Mode(f))
			return;
			
		GameObject g = nm (gp(TYPE_FIREMAN), x, y, -1);
		Pompier p = g.GetComponent<Pompier>();
		
		// The index equals the list size before the add, so the first fireman in the file gets 0.
		p.playerIndex = GameManager.pompiers.Count;
		p.setPompier (g.transform.localPosition);
		
		GameManager.pompiers.Add(p);
	}
	
	private static void rVictim (JavaReader j) {
		
		int x = j.ReadInt16();
		int y = j.ReadInt16();
		int f = j.ReadByte();
	
		if(!check_Mode(f))
			return;
			
		GameObject g = nm (gp(TYPE_VICTIM), x, y, -1);
		Victim v = g.GetComponent<Victim>();
		v.setVictim();
		
	}
	
	private static void rExit (JavaReader j) {
		
		int x = j.ReadInt16();
		int y = j.ReadInt16();
		int f = j.ReadByte();
	
		if(!check_Mode(f))
			return;
			
		GameObject g = nm (gp(TYPE_EXIT), x, y, 0);
		Exit e = g.GetComponent<Exit>();
		e.setSprite();
		
	}
	
	private static void rHurt (JavaReader j) {
		count++;
		int x = j.ReadInt16();
		int y = j.ReadInt16();
		int f = j.ReadByte();
		int i = j.ReadByte();
		// The angle here is always present as a 16-bit value, not gated by the flag byte as in
		// tiles.
		int a = j.ReadInt16();
		
		if(!check_Mode(f))
			return;
			
		GameObject g = nm (gp(TYPE_HURT), x, y, 0);
		Pic d = g.GetComponent<Pic>();

		// Pics are added to decors as well, so they share the tile depth ordering through count.
		d.SetData(i-1, a, 0, 0, 0f, 0f, -(count/100f));
		d.setPic();
		
		decors.Add(d);
	}
	
	
	
	private static void rTeleport (JavaReader j) {
		
		int x = j.ReadInt16();
		int y = j.ReadInt16();
		int f = j.ReadByte();
		int dx = j.ReadInt16();
		int dy = j.ReadInt16();
		
		if(!check_Mode(f))
			return;
		
		GameObject g = nm (gp(TYPE_TELEPORT), x, y, 0);
		Teleporter t = g.GetComponent<Teleporter>();
		t.setTeleporter(dx, dy);
		t.setSprite();
		
	}
	
	private static void rTrigger (JavaReader j) {
		
		int x = j.ReadInt16();
		int y = j.ReadInt16();
		int f = j.ReadByte();
		int id = j.ReadInt16();
		// Not used, but it must still be read to keep the stream aligned with the next record.
		int ec = j.ReadInt16();
		
		if(!check_Mode(f))
			return;
		
		GameObject g = nm (gp(TYPE_TRIGGER), x, y, 0);
		EventBloc eb = g.GetComponent<EventBloc>();
		eb.eventID = id;
	}

	private static void rPet (JavaReader j) {
		
		int x = j.ReadInt16();
		int y = j.ReadInt16();
		int f = j.ReadByte();
		
		if(!check_Mode(f))
			return;
			
		// The pet is only spawned when the pet skin setting is 0; its variant is random, e.g. a
		// random value of 0.5 gives 2.
		if(VarsManager.Instance.getPetSkin() != 0)
			return;
		
		GameObject g = nm (gp(TYPE_PET), x, y, -1);
		GameManager.Instance.mTruc = g;
		
		Truc t = g.GetComponent<Truc>();
		t.setTruc ((int)(UnityEngine.Random.value*3)+1, false);

	}

	
	private static void rBubbleBlast (JavaReader j) {
		
		int x = j.ReadInt16();
		int y = j.ReadInt16();
		int f = j.ReadByte();
		// The tag is 0 unless flag bit 7 is set; an object whose tag VarsManager.getSecret reports
		// true is not spawned.
		int t = j.Read_Tag(f);
		
		if(!check_Mode(f))
			return;
			
		if (VarsManager.getSecret(t))
			return;
		
		// Built through CreateObject rather than gp and nm, so it is parented to
		// GameManager.instance.panelGame and registered as an enemy there.
		MyLevelLoader.add_BubbleBlast(new Vector3(scaleX(x),scaleY(y)), t);
		
	}
	
	private static void rBoss1 (JavaReader j) {
		
		int x = j.ReadInt16();
		int y = j.ReadInt16();
		int f = j.ReadByte();
		int t = j.Read_Tag(f);
		
		if(!check_Mode(f))
			return;
		
			if (VarsManager.getSecret(t))
			return;
		
		MyLevelLoader.add_Boss1(new Vector3(scaleX(x),scaleY(y)), t);
		
	}
	
	//=================================================================================
	
	private static void rBox (JavaReader j) {
		int x = j.ReadInt16();
		int y = j.ReadInt16();
		int nx = j.ReadInt16();
		int ny = j.ReadInt16();
		
		GameObject t = nm (gp(TYPE_BOX), x, y, 0);
		t.layer = 9;
		
		BoxCollider bc = t.AddComponent<BoxCollider>();
		// The collider spans from half a cell left of and above the start cell's position.
		// Example: x=2, y=3, nx=6, ny=5 gives size 200 by 100 and center (75, -25).
		bc.center = new Vector3 ( (nx-x) * 25 - 25 , -((ny-y) *25) +25, 0 );
		bc.size = new Vector3 ( (nx-x) * 50, (ny-y) *50, 200 );
		bc.material = GameManager.Instance.defaultMaterial;
		bc.enabled = true;
	}
	

	//=================================================================================
	
	private static bool loadLevel (string assetName) {
		
		Debug.Log ("==== LOAD LEVEL :: START ====");
		
		root = getRoot();
		// root and decors must be set before any reader runs, since nm and rTile use them.
		decors = new ListOf<Decor>();
		
		byte[] fileBytes = loadRawFile ("Levels/" + assetName);
		
		if(fileBytes == null) {
			return false;
		}
		
		using (System.IO.Stream memStream = new System.IO.MemoryStream(fileBytes))
		using (JavaReader reader = new JavaReader(memStream)) {
			
			// File layout: an int32 record count, that many typed records, then an int32 box count
			// and that many box records.
			int nMaxTiles = reader.ReadInt32();
			
			Debug.Log(" - TOTAL BLOCS : "+nMaxTiles);
			
			for(int i=0; i<nMaxTiles; i++) {
				
				// A type byte with no branch below reads no payload, so the next byte would be
				// taken as a type; every record type in the file needs a reader here.
				int type = reader.ReadByte();
				
				if(type == TYPE_TILE) {
					rTile (reader);
				} else if(type == TYPE_UPDOWN) {
					rUpDown (reader);
				} else if(type == TYPE_HYDRANT) {
					rHydrant (reader);
				} else if(type == TYPE_COIN) {
					rCoin (reader);
				} else if(type == TYPE_BOMBER) {
					rBomber (reader);
				} else if(type == TYPE_CRAWLER) {
					rCrawler (reader);
				} else if(type == TYPE_FIREMAN) {
					rFireman (reader);
				} else if(type == TYPE_FLAMMER) {
					rFlammer (reader);
				} else if(type == TYPE_RUNNER) {
					rRunner (reader);
				} else if(type == TYPE_SPIDER) {
					rSpider (reader);
				} else if(type == TYPE_THROWER) {
					rThrower (reader);
				} else if(type == TYPE_VICTIM) {
					rVictim (reader);
				} else if(type == TYPE_EXIT) {
					rExit (reader);
				} else if(type == TYPE_HURT) {
					rHurt (reader);
				} else if(type == TYPE_TELEPORT) {
					rTeleport (reader);
				} else if(type == TYPE_TRIGGER) {
					rTrigger (reader);
				} else if(type == TYPE_PET) {
					rPet (reader);
				} else if(type == TYPE_HIDDENOBJECT) {
					rHiddenObject (reader);
				} else if(type == TYPE_BUBBLEBLAST) {
					rBubbleBlast (reader);
				} else if(type == TYPE_BOSS1) {
					rBoss1 (reader);
				}
				
			}
			
			nMaxTiles = reader.ReadInt32();
			
			Debug.Log(" - TOTAL BOX : "+nMaxTiles);
			
			for(int i=0; i<nMaxTiles; i++) {
				rBox (reader);
			}
		}
		
		
		GameManager.decors = new Decor[decors.Count];
		for(int i=0; i<decors.Count; i++) {
			GameManager.decors[i] = decors[i];
		}
		
		if(GameManager.pompiers.Count > 0) {
			// The first fireman in the file becomes the main one; in two-player mode a second is
			// spawned at the same position with playerIndex 1 when only one was in the file.
			GameManager.Instance.mPompier = GameManager.pompiers[0].gameObject;
			
			if(VarsManager.Instance.twoPlayer) {
				add_Pompier(GameManager.Instance.mPompier.transform.localPosition);
			}
		}
		
		
		// Runs after all records, so enemies added by add_BubbleBlast and add_Boss1 during the
		// load are activated too.
		for(int i=0; i<GameManager.ennemies.Count; i++) {
			GameManager.ennemies[i].OnActivate();
		}
		
		decors = null;
		
		Debug.Log ("==== LOAD LEVEL :: DONE ====");
		
		return true;
	}
	
	
	
	/// <summary>
	/// Instantiates the prefab and returns its existing T component, placed at local position p
	/// under the game panel with identity rotation and unit scale.
	/// </summary>
	static public T CreateObject<T>(string n, Vector3 p, GameObject prefab) where T:MonoBehaviour {
		GameObject go = (GameObject) GameObject.Instantiate (prefab);
		T a = go.GetComponent<T>();
		Transform tr = go.transform;
		tr.parent = GameManager.instance.panelGame.transform;
		tr.localRotation = Quaternion.identity;
		tr.localScale = Vector3.one;
		tr.localPosition = p;
		
		return a;
	}

	/// <summary>
	/// Creates an empty object named n, adds a new T component to it and places it like the prefab
	/// overload.
	/// </summary>
	static public T CreateObject<T>(string n, Vector3 p) where T:MonoBehaviour {
		GameObject go = new GameObject(n);
		T a = go.AddComponent<T>();
		
		Transform tr = go.transform;
		tr.parent = GameManager.instance.panelGame.transform;
		tr.localRotation = Quaternion.identity;
		tr.localScale = Vector3.one;
		tr.localPosition = p;
		
		return a;
	}
	
	/// <summary>
	/// Registering in GameManager.ennemies lets loadLevel's activation pass reach it when called
	/// during a load.
	/// </summary>
	public static BubbleBlast add_BubbleBlast (Vector3 p, int tag) {
		BubbleBlast a = CreateObject<BubbleBlast>("BubbleBlast", p);
		GameManager.ennemies.Add (a);
		a.TagID = tag;
		return a;
	}
	
	public static Boss1 add_Boss1 (Vector3 p, int tag) {
		Boss1 a = CreateObject<Boss1>("Boss1", p);
		GameManager.ennemies.Add (a);
		a.TagID = tag;
		return a;
	}
	
	/// <summary>
	/// Not registered in any GameManager list; only the velocity is set.
	/// </summary>
	public static Projectile2 add_Projectile2 (Vector3 p, Vector3 v) {
		Projectile2 a = CreateObject<Projectile2>("Projectile2", p);
		a.vel = v;
		return a;
	}

	public static Pompier add_Pompier (Vector3 p) {
		Pompier a = CreateObject<Pompier>("Pompier", p, GameManager.Instance.prefabPompier);
		// The new fireman takes the next free index, so it follows any firemen already loaded.
		a.playerIndex = GameManager.pompiers.Count;
		a.setPompier (a.transform.localPosition);
		GameManager.pompiers.Add (a);
		return a;
	}

	//=================================================================================
	private class JavaReader : System.IO.BinaryReader
	{
		public JavaReader (System.IO.Stream stream) : base (stream) {
			
		}
		
		public int Read_Flip (int f) {
			if(check_Flip(f)) {
				return ReadByte();
			}
			return 0;
		}
		
		public int Read_Angle (int f) {
			if(check_Angle(f)) {
				return ReadInt16();
			}
			return 0;
		}
		
		public int Read_OfsX (int f) {
			if(check_OfsX(f)) {
				return ReadInt16();
			}
			return 0;
		}
		
		public int Read_OfsY (int f) {
			if(check_OfsY(f)) {
				return ReadInt16();
			}
			return 0;
		}
		
		public int Read_Tag (int f) {
			if(check_Tag(f)) {
				return ReadInt16();
			}
			return 0;
		}
	}
}
