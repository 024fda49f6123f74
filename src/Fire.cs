using UnityEngine;

public class Fire : MonoBehaviour {

	static Material material;

	// animation
	class Frame {

		public Mesh mesh;
		public float time;

		public Frame(UIAtlas.Sprite sp, int OfsY) {
			mesh = Fire.createMesh(sp, OfsY);
			time = 0.08f;
		}
	}

	static Anim animFire;
	static Anim animAsh;
	
	/// <summary>
	/// Meshes, material and animations are static and shared by every fire, so only the first Start
	/// builds them.
	/// </summary>
	static bool init;

	public bool isAshes = false;
	
	float nextFrame;
	int frameCount;
	Frame[] frames;
	int frame;
	MeshFilter mf;
	MeshRenderer mr;

	class Anim 
	{
		public Frame[] frames;
	}

	public static Fire create()
	{
		GameObject g = new GameObject ("Fire");
		Fire F = g.AddComponent<Fire>();
		g.AddComponent<Ennemi1>();
		return F;
	}

	public void Start () {

		// init animation de feu
		if(!init) {

			init = true;

			// chargement de l'atlas
			UIAtlas a = GameManager.Instance.AtlasFire;
			Texture2D texFire = (Texture2D)a.texture;


			// mise en place du material du feu
			material = a.spriteMaterial;
		    material.SetTexture("_MainTex", texFire);
	
		    animFire = new Anim();
		    animFire.frames = new Frame[6];
		    for(int i=1 ; i<=animFire.frames.Length; i++) {
		        // Names run from Flamme01 to Flamme06; the "0"+i pattern only holds up to nine
		        // frames.
		        UIAtlas.Sprite u = a.GetSprite("Flamme0"+i);
		        animFire.frames[i-1] = new Frame(u, 20);
		    }
		    
		    animAsh = new Anim();
		    animAsh.frames = new Frame[5];
		    for(int i=1 ; i<=animAsh.frames.Length; i++) {

		        UIAtlas.Sprite u = a.GetSprite("Cendre0"+i);
		        animAsh.frames[i-1] = new Frame(u, 15);
		    }
		}

		// chargement des components
	    mf = gameObject.GetComponent<MeshFilter>();
	    if (mf == null) {
	        mf = gameObject.AddComponent<MeshFilter>();
	    }
	    mr = gameObject.GetComponent<MeshRenderer>();
	    if (mr == null) {
	        mr = gameObject.AddComponent<MeshRenderer>();
	    }
	    mr.sharedMaterial = material;

		// mise en place du feu
	    SetFire();

		// mise en place du component ennemi du feu
		Ennemi1 e = GetComponent<Ennemi1>();
		e.mAnim = this;
		e.setEnnemi(this.transform.localPosition);
	}

	public void SetAsh() {
		frameCount = animAsh.frames.Length;
		// A random delay and start frame keep neighbouring fires from flickering in step.
		nextFrame = Random.value * 0.08f;
		frame = Random.Range(0, animAsh.frames.Length);
		frames = animAsh.frames;
		Frame f = frames[frame];
		mf.sharedMesh = f.mesh;
		
		isAshes = true;
	}

	public void SetFire() {
		frameCount = animFire.frames.Length;
		nextFrame = Random.value * 0.08f;
		frame = Random.Range(0, animFire.frames.Length);
		frames = animFire.frames;
		Frame f = frames[frame];
		mf.sharedMesh = f.mesh;
		
		isAshes = false;
	}
	
	void Update() {

		// changement d'image toutes les 0.08 s (d'ou la notion de temps depuis la dernière frame)
		nextFrame -= Time.deltaTime;

		// si il est temp de changer d'image
		if(nextFrame <= 0) {

			// on modifie le numero de frame puis on l'applique sur l'objet
			frame = (frame + 1) % frameCount;
			Frame f = frames[frame];
			mf.sharedMesh = f.mesh;

			// on récupere le temps par défaut pour la prochaine frame
			nextFrame = f.time;
		}
	}

	private static Mesh createMesh(UIAtlas.Sprite u, float OfsY) {

		// récupération de la texture du matériel (la texture contenant le feu)
		Texture texture = Fire.material.mainTexture;

		int paddingX = 0; int paddingY = 0;
		float vx = 0, vy = 0, vw = 0, vh = 0;

		int sw = (int)u.inner.width;
		int sh = (int)u.inner.height;
		int w = sw;
		int h = sh;

		int sx = (int)u.inner.x;
		int sy = (int)u.inner.y;

		// The atlas rectangle counts y from the top and UVs from the bottom, so y is flipped. With
		// sy=0, h=64 and a texture height of 256, uvy=1 and uvh=0.75.
		float uvx = (float)sx / (float)texture.width;
		float uvy = 1 - (float)sy / (float) texture.height;
		float uvw = (float)(sx + w) / (float)texture.width;
		float uvh = 1 - (float)(sy + h) / (float) texture.height ;

		// The quad is shrunk by 1.5: a 96 px sprite gives 64 units.
		w = (int)((paddingX > 0 ? paddingX : w) / 1.5f);
		h = (int)((paddingY > 0 ? paddingY : h) / 1.5f);

		Mesh m = new Mesh();

		// Integer halving drops an odd unit, so 65 gives ±32.
		float x = w>>1;
		vx = -x;
		vw = x;
		
		float y = h>>1;
		vy = -y;
		vh = y;
		
		m.vertices = new Vector3[] 
		{
			new Vector3(vx, vh + OfsY),
			new Vector3(vw, vh + OfsY),
			new Vector3(vw, vy + OfsY),
			new Vector3(vx, vy + OfsY)
        };
		
		m.normals = new Vector3[] 
		{
			new Vector3(0f, 0f, 1f),
			new Vector3(0f, 0f, 1f),
			new Vector3(0f, 0f, 1f),
			new Vector3(0f, 0f, 1f)
		};
		
		m.uv = new Vector2[] 
		{
			new Vector2(uvx, uvy),
			new Vector2(uvw, uvy),
			new Vector2(uvw, uvh),
			new Vector2(uvx, uvh)
		};
		
		m.triangles = new int[] 
		{
			0, 1, 2, 2, 3 ,0
		};
		
		m.RecalculateBounds();
		m.Optimize();
		
		return m;
	}
}
