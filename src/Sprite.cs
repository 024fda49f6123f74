//////////////////////////////////////////////////////////////
// Class Sprite
//////////////////////////////////////////////////////////////
using UnityEngine;

/// <summary>
/// Awake, Start and Update also run in the editor, so the quad is built while a scene is being
/// edited.
/// </summary>
[ExecuteInEditMode]
public class Sprite : MonoBehaviour {

	#region variables
	//
	// Enums
	//
	public enum AlignHorizontalEnum {
		AlignLeft, AlignRight, AlignCenter
	}	
	public enum AlignVerticalEnum {
		AlignTop, AlignBottom, AlignMiddle
	}
	
	//
	// Serialized variables
	//
	[SerializeField] protected AlignHorizontalEnum _alignHorizontal = AlignHorizontalEnum.AlignCenter;
	[SerializeField] protected AlignVerticalEnum _alignVertical     = AlignVerticalEnum.AlignMiddle;
	[SerializeField] protected		 float _forcedWidth;
	[SerializeField] protected 		 float _forcedHeight;
	[SerializeField] protected 		UIAtlas _atlas;
	[SerializeField] protected string _spriteName;
	[SerializeField] protected  Color   _color = Color.white;
	[SerializeField] protected  bool    _visible = true;

	//
	// Protected internal variables
	//
	protected bool   _update = true;
	/// <summary>
	/// Buffers for one quad (four corners and two triangles), allocated once in Awake and refilled
	/// on each rebuild.
	/// </summary>
	protected        Vector3[] _vertices;
	protected        Vector3[] _normals;
	protected        Vector2[] _uvs;
	protected        int[] _tris;
	protected        Color[] _cols;
	// Current Face
	protected UIAtlas.Sprite _frame;
	/// <summary>
	/// Pixel size of the atlas sprite's inner rect; a forced width or height does not change these
	/// values.
	/// </summary>
	protected int _width;
	protected int _height;
	// Vertex position
	protected float _vsx;
	protected float _vex;
	protected float _vsy;
	protected float _vey;
	//
	// Mesh components
	//
	protected Mesh _mesh;
	protected MeshFilter _mf;
	protected MeshRenderer _mr;
	#endregion
	#region MonoBehaviour
	//Awake()
	public virtual void Awake() {
		
		//
		// Init arrays
		// 
		_tris = new int[]{0,1,2,2,3,0};
		// Corner order is top-left, top-right, bottom-right, bottom-left, so the indices 0,1,2 and
		// 2,3,0 split the quad into two triangles.
		_vertices = new Vector3[4];
		_uvs = new Vector2[4];
		_cols = new Color[4];
		_normals = new Vector3[]{
			new Vector3(0, 0, 1),
			new Vector3(0, 0, 1),
			new Vector3(0, 0, 1),
			new Vector3(0, 0, 1)
		};
		
		//
		// Init variables
		//
		_mesh = new Mesh();
		_mf   = gameObject.GetComponent<MeshFilter>();
		_mr   = gameObject.GetComponent<MeshRenderer>();

		// Add components if missing
		if(_mf == null)
			_mf = gameObject.AddComponent<MeshFilter>();
		if(_mr == null)
			_mr = gameObject.AddComponent<MeshRenderer>();
		//
		// Set updated flag
		//
		_update = true;
	}
	public virtual void Start()
	{
		_update = true;
	}
	/// <summary>
	/// Destroys the mesh made in Awake.
	/// </summary>
	public virtual void OnDestroy()
	{
		// The mesh is made with new Mesh rather than taken from an asset, so it is destroyed here
		// together with the component.
		DestroyImmediate(_mesh);
	}
	/// <summary>
	/// The mesh is rebuilt only when a setter, Awake or Start has raised _update. createMesh clears
	/// the flag only when it succeeds, so a missing atlas or sprite is retried every frame.
	/// </summary>
	public virtual void Update () {

		// If anything changed, update sprite
		if(_update)
			Apply();
	}
	#endregion
	#region properties		
	public AlignHorizontalEnum AlignHorizontal {
		get{ return _alignHorizontal;}
		set{ 
			if (value != _alignHorizontal) {
				_alignHorizontal = value;
				_update = true;
			}
		}
	}
	public AlignVerticalEnum AlignVertical {
		get{ return _alignVertical;}
		set{ 
			if (value != _alignVertical) {
				_alignVertical = value;
				_update = true;
			}
		}
	}
	public UIAtlas Atlas {
		get{ return _atlas;}
		set{ 
			if (_atlas != value) {
				_atlas = value;
				_update = true;
			}
		}
	}
	public string SpriteName {
		get { return _spriteName;}
		set { 
			if (_spriteName != value) {
				_spriteName = value;
				_update = true;
			}
		}
	}
	public Color Color {
		get{ return _color;} 
		set{
			if (value != _color) {
				_color = value;
				_update = true;
			}
		}
	}
	/// <summary>
	/// Setting the alpha also writes the same value into r, g and b, so a white sprite set to 0.5
	/// becomes (0.5, 0.5, 0.5, 0.5). The change is detected by comparing alpha alone.
	/// </summary>
	public float Alpha {
		get{ return _color.a;}
		set {
			if (_color.a != value) {
				_color.a = value;
				_color.r = value;
				_color.g = value;
				_color.b = value;
				_update = true;
			}
		}
	}
	public float ForcedWidth {
		get{ return _forcedWidth;}
		set{ 
			if (value != _forcedWidth) {
				_forcedWidth = value;
				_update      = true;
			}
		}
	}
	public float ForcedHeight {
		get{ return _forcedHeight;}
		set{ 
			if (value != _forcedHeight) {
				_forcedHeight = value;
				_update       = true;
			}
		}
	}
	/// <summary>
	/// Shows or hides the sprite by activating or deactivating its GameObject, without requesting a
	/// rebuild; while the object is inactive, Update does not run.
	/// </summary>
	public bool Visible {
		get{ return _visible;}
		set{ 
			if (_visible != value) {
				_visible = value;
				if (gameObject.activeSelf != _visible) {
					if (!_visible) {
						gameObject.SetActive(false);
					} else {
						gameObject.SetActive(true);
					}
				}
			}
		}
	}
	public int Width {
		get{ return _width;}
	}
	public int Height {
		get{ return _height;}
	}
	#endregion
	#region methods
	//
	// Apply parameters to current frame
	//
	public void Apply() {	
		createMesh();
	}
	//
	// Create mesh from values
	//
	private void createMesh()
	{
		
		// These early returns leave _update set, so the build is attempted again once the atlas or
		// sprite name is valid.
		if(_atlas == null)  return;
		UIAtlas.Sprite sprite = _atlas.GetSprite(_spriteName);
		if(sprite == null)  return;
		
		Texture tex = _atlas.texture;
		
		_width  = (int) sprite.inner.width;
		_height = (int) sprite.inner.height;
		
		// Sizes
		int w = _width;
		int h = _height;		
		
		// Pos		
		int x     = (int)sprite.inner.x;
		int y     = (int)sprite.inner.y;	
		// UVs are normalized by the texture size, and y is flipped because the atlas rect is
		// measured from the top. For example, with a texture height of 256, y = 0 and h = 64, puy
		// is 1 and pwy is 0.75.
		float pux = (float)x/(float)tex.width;
		float puy = 1-(float)y/(float)tex.height;
		float pwx = (float)(x+w)/(float)tex.width;
		float pwy = 1-(float)(y+h)/(float)tex.height;
		
		// A forced size changes only the quad, while the UVs still cover the whole inner rect, so
		// the image is stretched to fit.
		w = (int)(_forcedWidth > 0 ? _forcedWidth : w);
		h = (int)(_forcedHeight > 0 ? _forcedHeight : h);

		// Horizontal
		if (_alignHorizontal == AlignHorizontalEnum.AlignCenter) {
			// The shift halves w as an integer, so an odd width loses a pixel: a width of 65 gives
			// an offset of 32 and a quad 64 units wide.
			float off = w >> 1;
			_vsx = - off;
			_vex = + off;			
		} else if (_alignHorizontal == AlignHorizontalEnum.AlignRight) {
			_vsx = -w;
			_vex = 0;
		} else if (_alignHorizontal == AlignHorizontalEnum.AlignLeft) {
			_vsx = 0;
			_vex = w;
		}
		// Vertical
		if (_alignVertical == AlignVerticalEnum.AlignMiddle) {
			float off = h >> 1;
			_vsy = - off;
			_vey = + off;			
		} else if (_alignVertical == AlignVerticalEnum.AlignBottom) {
			_vsy = -h;
			_vey = 0;
		} else if (_alignVertical == AlignVerticalEnum.AlignTop) {
			_vsy = 0;
			_vey = h;
		}

		// Fill vertices for colliders and for tris'
		_vertices[0] = new Vector3(_vsx, _vey);
		_vertices[1] = new Vector3(_vex, _vey);
		_vertices[2] = new Vector3(_vex, _vsy);
		_vertices[3] = new Vector3(_vsx, _vsy);
		_uvs[0] = new Vector2(pux, puy);
		_uvs[1] = new Vector2(pwx, puy);
		_uvs[2] = new Vector2(pwx, pwy);
		_uvs[3] = new Vector2(pux, pwy);
		_cols[0] = _color;
		_cols[1] = _color;
		_cols[2] = _color;
		_cols[3] = _color;
		// Apply to mesh
		_mesh.Clear();
		_mesh.vertices  = _vertices;
		_mesh.normals   = _normals;
		_mesh.uv        = _uvs;
		_mesh.triangles = _tris;
		_mesh.colors    = _cols;
		// Apply mesh
		_mr.sharedMaterial = _atlas.spriteMaterial;
		_mf.sharedMesh     = _mesh; 		
		// End
		_update = false;
	}

	// Test a single coordinate in reference of the Sprite
	public bool Hit(float x, float y) {
		// x and y must be in the same space as localPosition, meaning the parent's space. Edges
		// count as hits, and scale and rotation are ignored.
		Vector3 pos = transform.localPosition;

		return 	(x >= _vsx+pos.x && y >= _vsy+pos.y && x <= _vex+pos.x && y <= _vey+pos.y);
	}

	// Detect a collision between Sprites
	public bool Intersect(Sprite r)
	{
		// This is an axis-aligned overlap test on local positions, so it is meaningful only for
		// sprites that share a parent space; touching edges count as an intersection.
		Vector3 our = transform.localPosition;
		Vector3 the = r.transform.localPosition;

		// One collides with the other
		return our.x+_vex >= the.x+r._vsx &&
			   our.x+_vsx <= the.x+r._vex &&
			   our.y+_vey >= the.y+r._vsy &&
			   our.y+_vsy <= the.y+r._vey;
	}

	#endregion
		
}
