using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
/// <summary>
/// This class represents a basic Texture object. it can be used as the building
/// block for more complex GUI creation.
/// The class setups a Mesh representing the texture and a MeshRenderer will
/// display it.
/// </summary>
public class GUI_Texture : MonoBehaviour {
	/// <summary>
	/// Used to create a 2D collider matching texture size.
	/// </summary>
	[SerializeField]
	protected bool		_useCollider;
	/// <summary>
	/// Marks the texture as opaque.
	/// </summary>
	[SerializeField]
	protected bool		_isOpaque;
	/// <summary>
	/// The _texture.
	/// </summary>
	[SerializeField]
	protected Texture2D	_texture;
	/// <summary>
	/// The material, created when the instance starts.
	/// </summary>
	protected Material _material;
	/// <summary>
	/// The texture vertex start position on x
	/// </summary>
	protected float _vsx;
	/// <summary>
	/// The texture vertex end position on x
	/// </summary>
	protected float _vex;
	/// <summary>
	/// The texture vertex start position on y
	/// </summary>
	protected float _vsy;
	/// <summary>
	/// The texture vertex End position on y
	/// </summary>
	protected float _vey;
	
	/// <summary>
	/// Value used to define the texture position inside its container (but the container isn't represented visually) on horizontal axis.
	/// </summary>
    [SerializeField]
    protected AlignHorizontalEnum _alignHorizontal = AlignHorizontalEnum.AlignCenter;
	/// <summary>
	/// Value used to define the texture position inside its container (but the container isn't represented visually) on vertical axis.
	/// </summary>
    [SerializeField]
    protected AlignVerticalEnum _alignVertical = AlignVerticalEnum.AlignMiddle;
    [SerializeField]
	/// <summary>
	/// If true, the texture is visible.
	/// </summary>
    protected bool _visible = true;
    [SerializeField]
	/// <summary>
	/// The width of the texture, this could be set to Texture.width in pixel perfect mode.
	/// </summary>
    protected float _width = 1f;
    [SerializeField]
	/// <summary>
	/// The height of the texture, could be set to Texture.height in pixel perfect mode.
	/// </summary>
    protected float _height = 1f;
    [SerializeField]
	/// <summary>
	/// the color of the texture. Default = white
	/// </summary>
    protected Color _color = Color.white;
	/// <summary>
	/// If any one of the properties of the object is changed, this boolean
	/// is set to true, and during the next frame when Update is called,
	/// call Apply
	/// </summary>
    protected bool _update = true;

	/// <summary>
	/// Reset the texture, but at next frame call Apply.
	/// </summary>
    public virtual void Reset()
    {
        // Only raises the flag; the mesh is rebuilt on the next Update, not now.
        _update = true;
    }

	/// <summary>
	/// Start this instance and create its material.
	/// </summary>
    public virtual void Start()
    {
        // The material is built from inline shader source, so the texture needs no shader asset;
        // until Start has run, Apply returns before touching the mesh.
        _material = new Material("Shader \"CybeDor/Sprite - Colored Vertex\" {Properties {    _MainTex (\"Texture\", 2D) = \"white\" {}}SubShader {    Tags {Queue = Transparent}    Blend               SrcAlpha OneMinusSrcAlpha    ZWrite              On    Lighting            Off    Cull                Off    ColorMaterial       AmbientAndDiffuse    SeparateSpecular    Off    Fog {        Mode Off       }    Pass {        SetTexture[_MainTex] {            Combine texture * primary, texture * primary        }    }}}");
    }

	/// <summary>
	/// Called once after all other components have been initialized for this actor/game object.
	/// </summary>
    public virtual void Awake()
    {
        // Force Apply during update
        _update = true;
    }

	/// <summary>
	/// Destroy the material made in Start and the mesh made in Apply.
	/// </summary>
    public virtual void OnDestroy()
    {
        DestroyImmediate(_material);
        MeshFilter mf = GetComponent<MeshFilter>();
        if (mf != null)
            DestroyImmediate(mf.sharedMesh);
    }

    /// <summary>
    /// Update this instance.
	/// Test for _update has been done in order to apply changes for the current frame,
	/// because Apply can't be called during OnRender (prohibited operation)
    /// </summary>
    public virtual void Update()
    {
        // Apply runs here rather than from the setters, so every property change in a frame is
        // folded into one mesh rebuild.
        if (_update)
        {
            _update = false;
            Apply();
        }
    }
	
	/// <summary>
	/// Gets or sets the texture property
	/// </summary>
	/// <value>
	/// The texture.
	/// </value>
    public Texture2D Texture
    {
        get { return _texture; }
        set
        {
            // Assigning the same value leaves the flag down, so redundant sets cost no rebuild.
            if (value != _texture)
            {
                _texture = value;
				_update = true;
            }
        }
    }
	
	/// <summary>
	/// Gets or sets If texture uses a collider
	/// </summary>
	/// <value>
	/// <c>true</c> if use collider; otherwise, <c>false</c>.
	/// </value>
	public bool UseCollider
    {
        get { return _useCollider; }
        set
        {
			if (value != _useCollider)
            {
                _useCollider = value;
				_update = true;
            }
        }
    }

	/// <summary>
	/// Gets or sets a value indicating whether this texture is opaque.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is opaque; otherwise, <c>false</c>.
	/// </value>
	public bool IsOpaque
    {
        get { return _isOpaque; }
        set
        {
            if (value != _isOpaque)
            {
                _isOpaque = value;
				_update = true;
            }
        }
    }

	/// <summary>
	/// Gets or sets the value used to define the texture position inside its container (but the container isn't represented visually)
	/// </summary>
	/// <value>
	/// The align horizontal.
	/// </value>
	public AlignHorizontalEnum AlignHorizontal
    {
        get { return _alignHorizontal; }
        set
        {
			if(value != _alignHorizontal)
            {
                _alignHorizontal = value;
                _update = true;
            }
        }
    }

	/// <summary>
	/// Gets or sets the value used to define the texture position inside its container (but the container isn't represented visually)
	/// </summary>
	/// <value>
	/// The align vertical.
	/// </value>
	public AlignVerticalEnum AlignVertical
    {
        get { return _alignVertical; }
        set
        {
            if (value != _alignVertical)
            {
                _alignVertical = value;
                _update = true;
            }
        }
    }

	/// <summary>
	/// Gets or sets the width of the texture
	/// </summary>
	/// <value>
	/// The width.
	/// </value>
	public float InnerWidth
    {
        get { return _width; }
        set
        {
			if(value != _width)
            {
                _width = value;
				_update = true;
            }
        }
    }

	/// <summary>
	/// Gets or sets the height of the texture
	/// </summary>
	/// <value>
	/// The height.
	/// </value>
	public float InnerHeight
    {
        get { return _height; }
        set
        {
			if(value != _height)
            {
                _height = value;
				_update = true;
            }
        }
    }

	/// <summary>
	/// Gets a value indicating whether this <see cref="GUI_Texture"/> has been requested to change.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance has update; otherwise, <c>false</c>.
	/// </value>
	public bool HasUpdate
	{
		get { return _update; }
	}

	/// <summary>
	/// Invalidate this instance and force rebuild at next update cycle.
	/// </summary>
	public void invalidate()
    {
        _update = true;
    }

	/// <summary>
	/// Gets or sets the color of the meshed texture
	/// </summary>
	/// <value>
	/// The color.
	/// </value>
	public Color Color
    {
        get { return _color; }
        set
        {
			if(value != _color)
            {
                _color = value;
				_update = true;
            }
        }
    }

	/// <summary>
	/// Gets or sets a value indicating whether this texture is visible or not.
	/// </summary>
	/// <value>
	/// <c>true</c> if visible; otherwise, <c>false</c>.
	/// </value>
	public bool Visible
    {
        get { return _visible; }
        set
        {
			if(value != _visible)
            {
                _visible = value;
				_update = true;
                // A hidden object gets no Update to run Apply, so showing it activates it here.
                if (_visible)
                    gameObject.SetActive(true);
            }
        }
    }

	/// <summary>
	/// Pixel perfect mode, assign texture size to dimension mesh.
	/// </summary>
    public void PixelPerfect()
    {
        // With no texture the size is left as it was instead of dropping to zero.
        if (_texture == null)
            return;
        _width = _texture.width;
        _height = _texture.height;
        // Applies at once rather than waiting a frame, so the new size is visible immediately.
        Apply();
    }

	/// <summary>
	/// Build a mesh corresponding to texture dimensions and positions.
	/// Assign the current texture to the material.
	/// Create a box collider if collider state is true.
	/// </summary>
    public void Apply()
    {
		// Manage active status
		if(_visible != gameObject.activeSelf)
        {
            // Deactivating the object stops its Update; setting Visible back to true activates it.
            if (!_visible)
                gameObject.SetActive(false);
            else
                gameObject.SetActive(true);
        }
        // Components are fetched or added on each call, so Apply also repairs an object missing
        // its filter or renderer.
        GameObject go = gameObject;
		// Create mesh and filter
        MeshFilter mf = go.GetComponent<MeshFilter>();
        if (mf == null)
            mf = go.AddComponent<MeshFilter>();
		// Create renderer and set material
        MeshRenderer mr = go.GetComponent<MeshRenderer>();
        if (mr == null)
        {
            mr = go.AddComponent<MeshRenderer>();
            mr.castShadows = false;
            mr.receiveShadows = false;
        }
        // Reached before Start has built the material; the mesh is left untouched and the flag is
        // already cleared.
        if (_material == null)
            return;
        mr.sharedMaterial = _material;
        // The material is shared, so every panel that uses it shows the texture set last.
        mr.sharedMaterial.SetTexture("_MainTex", _texture);
		// Now mesh uses UV, and UP (XY plane) vertex coordinates
        Texture tex = _material.mainTexture;
        // Without a texture the mesh is emptied or not built, and the collider is not updated.
        if (tex == null)
        {
            if (mf.sharedMesh != null)
                mf.sharedMesh.Clear();
            return;
        }
		
        // The whole texture is mapped, from 0 to 1 on both axes.
        float uvx = 0;
		float uvy = 0;
        float uv_w = 1;
		float uv_h = 1;
        float width = _width;
		float height = _height;

		// Retrieve the mesh or create a new one if needed
        Mesh m = mf.sharedMesh;
        if(m == null)
        {
            mf.mesh = new Mesh();
            m = mf.sharedMesh;
        }
		
		// Clearing first lets the vertex and index arrays be replaced without a size mismatch.
		m.Clear();
		
		// Manage horizontal align
		if(_alignHorizontal == AlignHorizontalEnum.AlignCenter)
        {
            // Centered pivot: a width of 4 gives x from -2 to 2.
            float wOn2 = width / 2;
            _vsx = -wOn2;
            _vex = wOn2;
        }
        if(_alignHorizontal == AlignHorizontalEnum.AlignRight)
        {
            // Right align puts the right edge on the pivot: a width of 4 gives x from -4 to 0.
            _vsx = -width;
			_vex = 0;
		}
        if(_alignHorizontal == AlignHorizontalEnum.AlignLeft)
        {
			_vsx = 0;
            _vex = width;
		}
		
		// Manage vertical align
		if(_alignVertical == AlignVerticalEnum.AlignMiddle)
        {
            float hOn2 = height / 2;
            _vsy = -hOn2;
            _vey = hOn2;
        }
        if(_alignVertical == AlignVerticalEnum.AlignBottom)
        {
            // Bottom align puts the quad below the pivot: a height of 3 gives y from -3 to 0.
            _vsy = -height;
			_vey = 0;
		}
        if(_alignVertical == AlignVerticalEnum.AlignTop)
        {
			_vsy = 0;
            _vey = height;
		}

		// Assign vertices coordinates
		m.vertices = new Vector3[] {
            new Vector3(_vsx, _vey, 0),
            new Vector3(_vex, _vey, 0),
            new Vector3(_vex, _vsy, 0),
            new Vector3(_vsx, _vsy, 0)
        };

		// Configure rest of the object
		m.normals = new Vector3[] {
            new Vector3(0, 0, 1),
            new Vector3(0, 0, 1),
            new Vector3(0, 0, 1),
            new Vector3(0, 0, 1)
        };
		
		// The UV order matches the vertex order of top-left, top-right, bottom-right and
		// bottom-left, so the image is not flipped.
		m.uv = new Vector2[] { 
            new Vector2(uvx, uv_h),
            new Vector2(uv_w, uv_h),
            new Vector2(uv_w, uvy),
            new Vector2(uvx, uvy)
        };
		
        // Vertex colors tint the texture because the shader multiplies the texture by the primary
        // color.
        m.colors = new Color[] {
            _color,_color, _color, _color
        };
		
        // Two triangles, 0-1-2 and 2-3-0, make the quad; with culling off, the winding does not
        // matter.
        m.triangles = new int[] { 0, 1, 2, 2, 3, 0 };
		
		// Done modifying the mesh
        m.RecalculateBounds();
        m.Optimize();
       
		// Modify state of possible collider
		if(_useCollider)
        {
            BoxCollider bc = go.GetComponent<BoxCollider>();
            if (bc == null)
                bc = go.AddComponent<BoxCollider>();
            // The collider uses the full size, centered on the quad for every alignment.
            bc.size = new Vector3(_width, _height, 1);
            bc.center = new Vector3((_vsx + _vex) / 2, (_vsy + _vey) / 2, 0);
            // As a trigger it still takes mouse clicks but does not push other bodies.
            bc.isTrigger = true;
        }
        else
        {
            var bc = go.GetComponent<BoxCollider>();
            // DestroyImmediate also works in edit mode; with no collider on the object there is
            // nothing to remove.
            DestroyImmediate(bc);
        }

	}
    
	/// <summary>
	/// Define values for horizontal align of the texture.
	/// </summary>
	public enum AlignHorizontalEnum
    {
		/// <summary>
		/// Texture is on left.
		/// </summary>
		AlignLeft = 0,
		/// <summary>
		/// Texture is to the right.
		/// </summary>
		AlignRight,
		/// <summary>
		/// Texture is on horizontal center.
		/// </summary>
		AlignCenter,
    };

	/// <summary>
	/// Define values for vertical align of the texture.
	/// </summary>
	public enum AlignVerticalEnum
    {
		/// <summary>
		/// Texture is on top.
		/// </summary>
		AlignTop = 0,
		/// <summary>
		/// Texture is on bottom.
		/// </summary>
		AlignBottom,
		/// <summary>
		/// Texture is on vertical center.
		/// </summary>
		AlignMiddle,
    };
}
