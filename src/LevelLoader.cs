/*
 * Builds a level from a binary TextAsset under Resources/Levels. Initialize finds PanelGame,
 * clears its old children and the GameManager registries, and then calls loadLevel. loadLevel
 * reads an int32 record count and passes each record, by its type byte, to an r* reader; it then
 * reads a second count of collision boxes. Each reader takes all of its fields from the shared
 * ByteArrayReader and drops the object when the record's mode bits miss VarsManager.GameMode;
 * otherwise it builds the object through gp and nm and registers it in GameManager lists. The
 * static root and decors fields are set only by Initialize and loadLevel, so the readers work only
 * inside that call.
 */
using UnityEngine;

public class LevelLoader
{

	/// <summary>
	/// Record type codes, matched against the byte that starts each record in loadLevel's first
	/// loop; gp maps most of them to a new object.
	/// </summary>
	const int TYPE_TILE = 0;
	const int TYPE_UPDOWN = 1;
	const int TYPE_HYDRANT = 2;
	const int TYPE_COIN = 3;
	const int TYPE_BOMBER = 4;
	const int TYPE_CRAWLER = 5;
	const int TYPE_FIREMAN = 6;
	const int TYPE_FLAMMER = 7;
	const int TYPE_RUNNER = 8;
	const int TYPE_SPIDER = 9;
	const int TYPE_THROWER = 10;
	const int TYPE_VICTIM = 11;
	const int TYPE_EXIT = 12;
	const int TYPE_HURT = 13;
	const int TYPE_TELEPORT = 14;
	const int TYPE_TRIGGER = 15;
	const int TYPE_PET = 16;
	const int TYPE_HIDDENOBJECT = 17;
	const int TYPE_BUBBLEBLAST = 18;
	
	const int TYPE_BOSS1 = 19;
	const int TYPE_SWITCH = 20;
	const int TYPE_TANK = 21;
	const int TYPE_CUSTOM = 99;
	/// <summary>
	/// TYPE_BOX is not read from a record byte: rBox passes it to gp for every entry of the second
	/// section.
	/// </summary>
	const int TYPE_BOX = -1;
	const int TYPE_BG = -2;

	public LevelLoader ()
	{
	}
	/// <summary>
	/// Indexed by the flip code from Read_Flip and passed as paired angles: code 1 gives (180, 0),
	/// 2 gives (0, 180), 3 gives (180, 180), and 0 and 4 give (0, 0); any other code throws
	/// IndexOutOfRangeException.
	/// </summary>
	static readonly int[] FLIP_H = new int[] { 0, 180, 0, 180, 0 };
	static readonly int[] FLIP_V = new int[] { 0, 0, 180, 180, 0 };
	/// <summary>
	/// Collects the Decor components of tile and hurt records during one loadLevel call; it is
	/// created at the start, copied into GameManager.decors at the end, then set to null.
	/// </summary>
	static ListOf<Decor> decors;
	/// <summary>
	/// The PanelGame object found by Initialize; nm parents every grid-placed object to it.
	/// </summary>
	static GameObject root;

	/// <summary>
	/// With -1 for either id it loads "testLevel"; otherwise idL is padded to two digits, so ids 2
	/// and 5 load "level_2_05". It returns loadLevel's result, which is false when the asset or its
	/// bytes are missing.
	/// </summary>
	public static bool Initialize (int idW, int idL)
	{
		bool b = false;
		root = GameObject.Find ("PanelGame").gameObject;
		// Clearing runs before the load is tried, so a missing level still leaves the panel and
		// registries empty.
		clearLevel (root);
		if (idW == -1 || idL == -1) {
			b = loadLevel ("testLevel");
		} else {
			b = loadLevel ("level_" + idW + "_" + string.Format ("{0:00}", idL)); 
		}
		return b;
	}
	/// <summary>
	/// Removes every child of pRoot except those named "BG" and "talky", and empties the
	/// GameManager registries. A destroyed child shifts the later ones down, so index stays put; a
	/// kept child is stepped over by advancing index. childCount counts one down per child visited,
	/// which ends the loop once each original child has been checked, since the while condition
	/// alone would not end while kept children remain. Example: [BG, A, talky, B] keeps BG,
	/// destroys A, keeps talky, destroys B, then breaks.
	/// </summary>
	static void clearLevel (GameObject pRoot)
	{		
		int childCount = pRoot.transform.childCount;
		int index = 0;
		// Restarts the tile counter, so depth offsets begin again for each level.
		count = 0;
		GameManager.decors = null;
		GameManager.switchables.Clear ();
		GameManager.switches.Clear ();
		GameManager.platforms.Clear ();
		GameManager.ennemies.Clear ();
		GameManager.pompiers.Clear ();
		while (pRoot.transform.childCount > 0) {
			var child = pRoot.transform.GetChild (index).gameObject;
			if (!"BG".Equals (child.name) && !"talky".Equals (child.name)) {
				// DestroyImmediate removes the child at once, so the next GetChild(index) already
				// sees the shifted list.
				Object.DestroyImmediate (child);
			} else {
				index++;
			}
			--childCount;
			if (childCount <= 0) {
				break;
			}
		}
	}
	/// <summary>
	/// Maps a type code to a fresh GameObject. Most types clone a GameManager prefab; coin and tank
	/// come from GameManager factories, flammer from Fire.create, and TYPE_BOX is a bare object
	/// named "Wall". TYPE_TILE and TYPE_CUSTOM share prefabDecor. Any other code returns null, and
	/// bubble blasts, bosses and switches are built by the add_ helpers instead.
	/// </summary>
	static GameObject gp (int type)
	{
		if (type == TYPE_TILE) {
			return (GameObject)Object.Instantiate (GameManager.Instance.prefabDecor);
		}
		if (type == TYPE_UPDOWN) {
			return (GameObject)Object.Instantiate (GameManager.Instance.prefabUpDown);
		}
		if (type == TYPE_HYDRANT) {
			return (GameObject)Object.Instantiate (GameManager.Instance.prefabBorne);
		}
		if (type == TYPE_COIN) {
			return GameManager.newCoin (0, 0, 0, 0, 1).gameObject;
		}
		if (type == TYPE_TANK) {
			return GameManager.newTank (0, 0, 0, 0, 1).gameObject;
		}
		if (type == TYPE_BOMBER) {
			return (GameObject)Object.Instantiate (GameManager.Instance.prefabEnnemi4);
		}
		if (type == TYPE_CRAWLER) {
			return (GameObject)Object.Instantiate (GameManager.Instance.prefabEnnemi3);
		}
		if (type == TYPE_FIREMAN) {
			return (GameObject)Object.Instantiate (GameManager.Instance.prefabPompier);
		}
		if (type == TYPE_FLAMMER) {
			return Fire.create ().gameObject;
		}
		if (type == TYPE_RUNNER) {
			return (GameObject)Object.Instantiate (GameManager.Instance.prefabEnnemi2);
		}
		if (type == TYPE_SPIDER) {
			return (GameObject)Object.Instantiate (GameManager.Instance.prefabEnnemi6);
		}
		if (type == TYPE_THROWER) {
			return (GameObject)Object.Instantiate (GameManager.Instance.prefabEnnemi5);
		}
		if (type == TYPE_VICTIM) {
			return (GameObject)Object.Instantiate (GameManager.Instance.prefabVictim);
		}
		if (type == TYPE_EXIT) {
			return (GameObject)Object.Instantiate (GameManager.Instance.prefabExit);
		}
		if (type == TYPE_HURT) {
			return (GameObject)Object.Instantiate (GameManager.Instance.prefabPic);
		}
		if (type == TYPE_TELEPORT) {
			return (GameObject)Object.Instantiate (GameManager.Instance.prefabTeleporter);
		}
		if (type == TYPE_TRIGGER) {
			return (GameObject)Object.Instantiate (GameManager.Instance.prefabEventBloc);
		}
		if (type == TYPE_PET) {
			return (GameObject)Object.Instantiate (GameManager.Instance.prefabTruc);
		}
		if (type == TYPE_BG) {
			return (GameObject)Object.Instantiate (GameManager.Instance.prefabBackground);
		}
		if (type == TYPE_CUSTOM) {
			return (GameObject)Object.Instantiate (GameManager.Instance.prefabDecor);
		}
		if (type == TYPE_HIDDENOBJECT) {
			return (GameObject)Object.Instantiate (GameManager.Instance.prefabHiddenObject);
		}
		if (type == TYPE_BOX) {
			return new GameObject ("Wall");
		}
		return null;
	}
	/// <summary>
	/// Turns a grid column into a local x at 50 units per column, with column 10 at x 0; column 3
	/// gives 3*50-500 = -350.
	/// </summary>
	public static int scaleX (int v)
	{
		return v * 50 - 500;
	}
	/// <summary>
	/// Turns a grid row into a local y, with rows going downward and row 6 at y 0; row 2 gives
	/// 300-100 = 200.
	/// </summary>
	public static int scaleY (int v)
	{
		return 300 - v * 50;
	}

	/// <summary>
	/// Parents obj to root, resets its scale and puts it at the cell's position with the given z;
	/// readers pass -1 for characters and 0 for scenery. A null obj is returned as null.
	/// </summary>
	static GameObject nm (GameObject obj, int col, int row, int z)
	{
		if (obj == null)
			return null;
		obj.transform.parent = root.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = new Vector3 (scaleX (col), scaleY (row), z);
		return obj;
	}

	/// <summary>
	/// Counts tile and hurt records, including those dropped by the mode check, so each gets a
	/// different depth -(count/100); the 250th gives -2.5. loadLevel's local count hides this
	/// field, so its record totals leave it alone.
	/// </summary>
	static int count;
	/// <summary>
	/// Record layout: int16 col, int16 row, byte flag, byte dtype, then the fields Read_Angle,
	/// Read_Flip, Read_OfsX and Read_OfsY take according to flag. dtype is stored from 1, so
	/// SetData gets dtype-1.
	/// </summary>
	static void rTile (ByteArrayReader br)
	{
		count++;
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();
		int flag = br.ReadByte ();
		int dtype = br.ReadByte ();

		int angle = br.Read_Angle (flag);
		int iflip = br.Read_Flip (flag);
		int ofsx = br.Read_OfsX (flag);
		int ofsy = br.Read_OfsY (flag);
		// Every field is read before this return, so a dropped record still moves the reader to
		// the start of the next one; returning earlier would misparse the rest of the file.
		if (!check_Mode (flag))
			return;
		
		var obj = nm (gp (TYPE_TILE), col, row, 0);
		
		Decor d = obj.GetComponent<Decor> ();
		d.SetData (dtype - 1, angle, FLIP_H [iflip], FLIP_V [iflip], ofsx, ofsy, -(count / 100.0f));
		decors.Add (d);
	}
	
	/// <summary>
	/// Same layout as a tile, but it builds a Pic, calls setPic after SetData, and adds it to the
	/// same decors list.
	/// </summary>
	static void rHurt (ByteArrayReader br)
	{
		count++;
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();
		int flag = br.ReadByte ();
		int dtype = br.ReadByte ();
		
		int angle = br.Read_Angle (flag);
		int iflip = br.Read_Flip (flag);
		int ofsx = br.Read_OfsX (flag);
		int ofsy = br.Read_OfsY (flag);
		if (!check_Mode (flag))
			return;
		
		var obj = nm (gp (TYPE_HURT), col, row, 0);
		
		Pic p = obj.GetComponent<Pic> ();
		p.SetData (dtype - 1, angle, FLIP_H [iflip], FLIP_V [iflip], ofsx, ofsy, -(count / 100.0f));
		p.setPic ();
		decors.Add (p);
	}
	/// <summary>
	/// Layout: col, row, flag, int16 target col and row, byte dtype, the flag-driven fields
	/// including the tag, and then a switch byte whose bit 1 sets enabled and bit 2 sets looping.
	/// The platform is registered both as a switchable and as a platform, and its depth is 0 rather
	/// than count-based.
	/// </summary>
	static void rUpDown (ByteArrayReader br)
	{
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();

		int flag = br.ReadByte ();
		int targ_col = br.ReadInt16 ();
		int targ_row = br.ReadInt16 ();
		int dtype = br.ReadByte ();


		int angle = br.Read_Angle (flag);
		int iflip = br.Read_Flip (flag);
		int ofsx = br.Read_OfsX (flag);
		int ofsy = br.Read_OfsY (flag);
		int tag = br.Read_Tag (flag);
		int switchFlag = br.ReadByte ();
		if (!check_Mode (flag))
			return;
		
		
		var obj = nm (gp (TYPE_UPDOWN), col, row, 0);
		
		UpDown u = obj.GetComponent<UpDown> ();
		u.SetData (dtype - 1, angle, FLIP_H [iflip], FLIP_V [iflip], ofsx, ofsy, 0);
		u.Setup (targ_col, targ_row, check_Enabled (switchFlag), check_IsLoop (switchFlag), tag);
		
		GameManager.switchables.Add (u);
		GameManager.platforms.Add (u);
	}
	/// <summary>
	/// The trailing int16 goes to setObjetCache; nothing is registered in GameManager.
	/// </summary>
	static void rHiddenObject (ByteArrayReader br)
	{
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();
		int flag = br.ReadByte ();
		int reveId = br.ReadInt16 ();
		if (!check_Mode (flag))
			return;
		
		var obj = nm (gp (TYPE_HIDDENOBJECT), col, row, 0);
		
		ObjetCache o = obj.GetComponent<ObjetCache> ();
		o.setObjetCache (reveId);
	}
	static void rHydrant (ByteArrayReader br)
	{
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();
		int flag = br.ReadByte ();
		
		if (!check_Mode (flag))
			return;
		
		nm (gp (TYPE_HYDRANT), col, row, 0);
	}
	static void rCoin (ByteArrayReader br)
	{
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();
		int flag = br.ReadByte ();
		
		if (!check_Mode (flag))
			return;
		
		var obj = nm (gp (TYPE_COIN), col, row, 0);
		Coin c = obj.GetComponent<Coin> ();
		// Placed coins are marked static; rTank does the same for tanks.
		c.isStatic = true;
	}
	
	static void rTank (ByteArrayReader br)
	{
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();
		int flag = br.ReadByte ();
		
		if (!check_Mode (flag))
			return;
		
		var obj = nm (gp (TYPE_TANK), col, row, 0);
		Tank c = obj.GetComponent<Tank> ();
		c.isStatic = true;
	}
	static void rFlammer (ByteArrayReader br)
	{
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();
		int flag = br.ReadByte ();
		
		if (!check_Mode (flag))
			return;
		
		// Enemies sit at z -1 and are registered through AddEnnemie. Runner, bomber, thrower and
		// spider also get their spawn position through setEnnemi.
		GameObject obj = nm (gp (TYPE_FLAMMER), col, row, -1);
		Ennemi1 e = obj.GetComponent<Ennemi1> ();
		GameManager.AddEnnemie (e);
	}
	static void rRunner (ByteArrayReader br)
	{
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();
		int flag = br.ReadByte ();
		
		if (!check_Mode (flag))
			return;
		
		GameObject obj = nm (gp (TYPE_RUNNER), col, row, 0);
		Ennemi2 e = obj.GetComponent<Ennemi2> ();
		e.setEnnemi (obj.transform.localPosition);
		GameManager.AddEnnemie (e);
	}
	static void rCrawler (ByteArrayReader br)
	{
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();
		int flag = br.ReadByte ();
		// The only enemy record with an extra field: an int16 jump limit, read before the mode
		// check. This enemy gets Vector3.zero rather than its position.
		int jumpMax = br.ReadInt16 ();
		if (!check_Mode (flag))
			return;
		
		GameObject obj = nm (gp (TYPE_CRAWLER), col, row, -1);
		Ennemi3 e = obj.GetComponent<Ennemi3> ();
		e.setEnnemi (Vector3.zero, jumpMax);
		GameManager.AddEnnemie (e);
	}
	static void rBomber (ByteArrayReader br)
	{
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();
		int flag = br.ReadByte ();
		
		if (!check_Mode (flag))
			return;
		
		GameObject obj = nm (gp (TYPE_BOMBER), col, row, -1);
		Ennemi4 e = obj.GetComponent<Ennemi4> ();
		e.setEnnemi (obj.transform.localPosition);
		GameManager.AddEnnemie (e);
	}
	static void rThrower (ByteArrayReader br)
	{
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();
		int flag = br.ReadByte ();
		
		if (!check_Mode (flag))
			return;
		
		GameObject obj = nm (gp (TYPE_THROWER), col, row, -1);
		Ennemi5 e = obj.GetComponent<Ennemi5> ();
		e.setEnnemi (obj.transform.localPosition);
		GameManager.AddEnnemie (e);
	}
	static void rSpider (ByteArrayReader br)
	{
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();
		int flag = br.ReadByte ();
		
		if (!check_Mode (flag))
			return;
		
		GameObject obj = nm (gp (TYPE_SPIDER), col, row, -1);
		Ennemi6 e = obj.GetComponent<Ennemi6> ();
		e.setEnnemi (obj.transform.localPosition);
		GameManager.AddEnnemie (e);
	}
	static void rFireman (ByteArrayReader br)
	{
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();
		int flag = br.ReadByte ();
		
		if (!check_Mode (flag))
			return;
		
		GameObject obj = nm (gp (TYPE_FIREMAN), col, row, -1);
		Pompier p = obj.GetComponent<Pompier> ();
		// playerIndex is the list size before the add, so the first fireman gets 0 and the next 1.
		p.playerIndex = GameManager.pompiers.Count;
		p.setPompier (obj.transform.localPosition);
		
		GameManager.pompiers.Add (p);
	}
	static void rVictim (ByteArrayReader br)
	{
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();
		int flag = br.ReadByte ();
		
		if (!check_Mode (flag))
			return;
		
		GameObject obj = nm (gp (TYPE_VICTIM), col, row, -1);
		Victim v = obj.GetComponent<Victim> ();
		v.setVictim ();
	}
	static void rExit (ByteArrayReader br)
	{
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();
		int flag = br.ReadByte ();
		
		if (!check_Mode (flag))
			return;
		
		GameObject obj = nm (gp (TYPE_EXIT), col, row, 0);
		Exit e = obj.GetComponent<Exit> ();
		e.setSprite ();
	}
	static void rTeleport (ByteArrayReader br)
	{
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();
		int flag = br.ReadByte ();
		// The destination stays in grid cells; it is passed to setTeleporter without scaleX or
		// scaleY.
		int col_dst = br.ReadInt16 ();
		int row_dst = br.ReadInt16 ();
		if (!check_Mode (flag))
			return;
		
		GameObject obj = nm (gp (TYPE_TELEPORT), col, row, 0);
		Teleporter t = obj.GetComponent<Teleporter> ();
		t.setTeleporter (col_dst, row_dst);
		t.setSprite ();
	}
	
	static void rTrigger (ByteArrayReader br)
	{
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();
		int flag = br.ReadByte ();
		// Both int16s are read before the mode check to keep the reader aligned; the first becomes
		// the block's eventID.
		int dtype = br.ReadInt16 ();
		int t0 = br.ReadInt16 ();
		if (!check_Mode (flag))
			return;
		
		GameObject obj = nm (gp (TYPE_TRIGGER), col, row, 0);
		EventBloc t = obj.GetComponent<EventBloc> ();
		t.eventID = dtype;
	}
	static void rPet (ByteArrayReader br)
	{
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();
		int flag = br.ReadByte ();
		if (!check_Mode (flag))
			return;

		// The pet is spawned only when getPetSkin() returns 0. (int)(Random.value*3)+1 gives 1, 2
		// or 3 for values below 1.
		if (VarsManager.Instance.getPetSkin () == 0) {
			GameObject obj = nm (gp (TYPE_PET), col, row, -1);
			GameManager.Instance.mTruc = obj;
			Truc t = obj.GetComponent<Truc> ();
			t.setTruc ((int)(Random.value * 3) + 1, false);
		}
	}
	static void rBubbleBlast (ByteArrayReader br)
	{
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();
		int flag = br.ReadByte ();
		// The tag is read through Read_Tag using flag. When VarsManager.getSecret(tag) is true the
		// record is dropped; otherwise add_BubbleBlast places the object at z 0 under panelGame,
		// without nm.
		int tag_id = br.Read_Tag (flag);
		if (!check_Mode (flag))
			return;
		if (VarsManager.getSecret (tag_id))
			return;
		add_BubbleBlast (new Vector3 (scaleX (col), scaleY (row)), tag_id);
	}
	static void rBoss1 (ByteArrayReader br)
	{
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();
		int flag = br.ReadByte ();
		int tag_id = br.Read_Tag (flag);
		if (!check_Mode (flag))
			return;
		if (VarsManager.getSecret (tag_id))
			return;
		add_Boss1 (new Vector3 (scaleX (col), scaleY (row)), tag_id);
	}

	static void rSwitch (ByteArrayReader br)
	{
		int col = br.ReadInt16 ();
		int row = br.ReadInt16 ();
		int flag = br.ReadByte ();

		
		int angle = br.Read_Angle (flag);
		int iflip = br.Read_Flip (flag);
		int ofsx = br.Read_OfsX (flag);
		int ofsy = br.Read_OfsY (flag);
		int tag_id = br.Read_Tag (flag);
		
		int switchFlag = br.ReadByte ();
		
		bool isEnabled = check_Enabled (switchFlag);
		// When bit 2 of the switch byte is set, an int32 loop time follows; otherwise none is read
		// and the loop time is 0. This must happen before the mode check so the stream stays
		// aligned.
		int loopTime = check_IsLoop (switchFlag) ? br.ReadInt32 () : 0;
		
		if (!check_Mode (flag))
			return;
		
		BlocSwitch b = add_Switch (new Vector3 (scaleX (col), scaleY (row)));
		b.setup (angle, FLIP_H [iflip], FLIP_V [iflip], ofsx, ofsy, 0, tag_id, loopTime, isEnabled);
	}
	
	
	/// <summary>
	/// Layout: four int16 grid values xmin, ymin, xmax, ymax. The object sits at the centre of cell
	/// (xmin, ymin), which covers ±25 units, so half the extent minus 25 moves the collider's
	/// centre to the middle of the box. Example: xmin 0, xmax 2 gives w 100 and centre x 25; the
	/// size of 101 covers columns 0 and 1, so xmax is exclusive, and the same holds downward for
	/// rows. The extra unit makes neighbouring boxes overlap slightly, and the collider uses layer
	/// 9 and a depth of 200.
	/// </summary>
	static void rBox (ByteArrayReader br)
	{
		int xmin = br.ReadInt16 (), ymin = br.ReadInt16 (), xmax = br.ReadInt16 (), ymax = br.ReadInt16 ();
		
		GameObject obj = nm (gp (TYPE_BOX), xmin, ymin, 0);

		obj.layer = 9;
		BoxCollider box = obj.AddComponent<BoxCollider> ();
		int w = (xmax - xmin) * 50;
		int h = (ymax - ymin) * 50;
		box.center = new Vector3 ((w >> 1) - 25, -(h >> 1) + 25, 0);
		box.size = new Vector3 (w + 1, h + 1, 200);
		box.material = GameManager.Instance.defaultMaterial;
		box.enabled = true;
	}
	
	
	/// <summary>
	/// Bits of the separate switch byte read by rUpDown and rSwitch: 1 means enabled, 2 means
	/// looping.
	/// </summary>
	static bool check_Enabled (int f)
	{
		return (f & 1) == 1;
	}
	static bool check_IsLoop (int f)
	{
		return (f & 2) == 2;
	}
	/// <summary>
	/// Bits of the record flag byte: 1 angle, 2 flip, 4 x offset, 8 y offset, 128 tag; bits 4 to 6
	/// hold the mode mask.
	/// </summary>
	static bool check_Angle (int f)
	{		
		return (f & 1) == 1;
	}
	static bool check_Flip (int f)
	{
		
		return (f & 2) == 2;
	}
	static bool check_OfsX (int f)
	{
		return (f & 4) == 4;
	}
	static bool check_OfsY (int f)
	{
		return (f & 8) == 8;
	}
	/// <summary>
	/// ANDs the three-bit mode mask with VarsManager.GameMode. Flag 0x30 gives mask 3, so the
	/// record shows in modes 1 and 2 but not 4; a record with all three bits clear is never built.
	/// </summary>
	static bool check_Mode (int f)
	{
		return ((f >> 4) & 7 & VarsManager.GameMode) != 0;
	}
	static bool check_Tag (int f)
	{
		return (f & 128) == 128;
	}
	
	/// <summary>
	/// The file holds an int32 count of typed records followed by an int32 count of boxes. It
	/// returns false only when the asset or its bytes are missing. A type byte with no case here
	/// consumes only that byte.
	/// </summary>
	static bool loadLevel (string assetName)
	{
		var asset = (TextAsset)Resources.Load ("Levels/" + assetName, typeof(TextAsset));
		if (asset == null)
			return false;
		var bytes = asset.bytes;
		if (bytes == null)
			return false;
		
		decors = new ListOf<Decor> ();
		ByteArrayReader bytearray = new ByteArrayReader (bytes);
		
		int count = bytearray.ReadInt32 ();
		for (int i = 0; i < count; i++) {
			int type = bytearray.ReadByte ();
			switch (type) {
			case TYPE_TILE:
				rTile (bytearray);
				break;
			case TYPE_UPDOWN:
				rUpDown (bytearray);
				break;
			case TYPE_HYDRANT:
				rHydrant (bytearray);
				break;
			case TYPE_COIN:
				rCoin (bytearray);
				break;
			case TYPE_BOMBER:
				rBomber (bytearray);
				break;
			case TYPE_CRAWLER:
				rCrawler (bytearray);
				break;
			case TYPE_FIREMAN:
				rFireman (bytearray);
				break;
			case TYPE_FLAMMER:
				rFlammer (bytearray);
				break;
			case TYPE_RUNNER:
				rRunner (bytearray);
				break;
			case TYPE_SPIDER:
				rSpider (bytearray);
				break;
			case TYPE_THROWER:
				rThrower (bytearray);
				break;
			case TYPE_VICTIM:
				rVictim (bytearray);
				break;
			case TYPE_EXIT:
				rExit (bytearray);
				break;
			case TYPE_HURT:
				rHurt (bytearray);
				break;
			case TYPE_TELEPORT:
				rTeleport (bytearray);
				break;
			case TYPE_TRIGGER:
				rTrigger (bytearray);
				break;
			case TYPE_PET:
				rPet (bytearray);
				break;
			case TYPE_HIDDENOBJECT:
				rHiddenObject (bytearray);
				break;
			case TYPE_BUBBLEBLAST:
				rBubbleBlast (bytearray);
				break;
			case TYPE_BOSS1:
				rBoss1 (bytearray);
				break;
			case TYPE_SWITCH:
				rSwitch (bytearray);
				break;
			case TYPE_TANK:
				rTank (bytearray);
				break;
			}
			
		}
		
		
		count = bytearray.ReadInt32 ();
		for (int i = 0; i < count; i++) {
			rBox (bytearray);
		}

		// Built only after every record has been read, so GameManager sees each tile and hurt
		// decor of the level at once.
		GameManager.decors = decors.ToArray ();
		
		// The first fireman read becomes Player1. In two-player mode add_Pompier adds another at
		// Player1's position, with the next playerIndex.
		if (GameManager.pompiers.Count > 0) {
			GameManager.Instance.Player1 = GameManager.pompiers [0];
			if (VarsManager.Instance.twoPlayer) {
				add_Pompier (GameManager.Instance.Player1.transform.localPosition);
			}
		}
		
		// Runs after all records have been read, so OnActivate also reaches the bubble blasts and
		// bosses added through add_BubbleBlast and add_Boss1.
		for (int i = 0; i < GameManager.ennemies.Count; i++) {
			GameManager.ennemies [i].OnActivate ();
		}
		
		// The list is released; GameManager.decors keeps the components.
		decors = null;
		return true;
	}

	/// <summary>
	/// Clones prefab under panelGame with identity rotation, unit scale and local position p, and
	/// returns the clone's T component, or null if it has none.
	/// </summary>
	public static T CreateObject<T> (string n, Vector3 p, GameObject prefab) where T : MonoBehaviour
	{
		GameObject obj = (GameObject)Object.Instantiate (prefab);
		Transform t = obj.transform;
		t.parent = GameManager.instance.panelGame.transform;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		t.localPosition = p;
		return obj.GetComponent<T> ();
	}

	/// <summary>
	/// Makes an empty GameObject named n under panelGame with the same transform setup and adds a
	/// new T to it.
	/// </summary>
	public static T CreateObject<T> (string n, Vector3 p) where T : MonoBehaviour
	{
		GameObject obj = new GameObject (n);
		Transform t = obj.transform;		
		t.parent = GameManager.instance.panelGame.transform;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		t.localPosition = p;
		return obj.AddComponent<T> ();
	}

	/// <summary>
	/// Registered in the enemy list, so loadLevel's activation loop reaches it; add_Boss1 does the
	/// same.
	/// </summary>
	public static BubbleBlast add_BubbleBlast (Vector3 p, int tag)
	{
		var m = CreateObject<BubbleBlast> ("BubbleBlast", p);
		GameManager.ennemies.Add (m);
		m.TagID = tag;
		return m;
	}

	public static Boss1 add_Boss1 (Vector3 p, int tag)
	{
		var m = CreateObject<Boss1> ("Boss1", p);
		GameManager.ennemies.Add (m);
		m.TagID = tag;
		return m;
	}

	/// <summary>
	/// Layer 8, and added both as a switchable and as a switch.
	/// </summary>
	public static BlocSwitch add_Switch (Vector3 p)
	{
		var m = CreateObject<BlocSwitch> ("BlocSwitch", p);
		m.gameObject.layer = 8;
		GameManager.switchables.Add (m);
		GameManager.switches.Add (m);
		return m;
	}

	/// <summary>
	/// Sets the velocity only; the projectile is added to no GameManager list.
	/// </summary>
	public static Projectile2 add_Projectile2 (Vector3 p, Vector3 v)
	{
		var m = CreateObject<Projectile2> ("Projectile2", p);
		m.vel = v;
		return m;
	}

	/// <summary>
	/// Clones prefabTalky without setting a parent here and calls setTalky before returning it.
	/// </summary>
	public static Talky add_Talky()
	{
		GameObject talk = (GameObject)Object.Instantiate (GameManager.Instance.prefabTalky);
		Talky talky = talk.GetComponent<Talky>();
		talky.setTalky();
		
		return talky;
	}

	/// <summary>
	/// Uses prefabPompier and gives the new fireman the next playerIndex, in the same way as
	/// rFireman.
	/// </summary>
	public static Pompier add_Pompier (Vector3 p)
	{
		var m = CreateObject<Pompier> ("Pompier", p,GameManager.Instance.prefabPompier);
		m.playerIndex = GameManager.pompiers.Count;
		m.setPompier (m.transform.localPosition);
		GameManager.pompiers.Add (m);
		return m;
	}
}
