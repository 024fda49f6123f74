// Stand-in for UnityEngine.Renderer, MeshRenderer, MeshFilter, Mesh and Material (Unity 4): data holders, nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public Vector3[] normals { get; set; }
		public Vector2[] uv { get; set; }
		public int[] triangles { get; set; }
		public Color[] colors { get; set; }

		public void Clear()
		{
			vertices = null;
			normals = null;
			uv = null;
			triangles = null;
			colors = null;
		}

		public void RecalculateBounds() { }

		public void Optimize() { }
	}

	public class Material : Object
	{
		/// <summary>Unity 4's constructor from shader source; the source is not kept.</summary>
		public Material(string contents) { }

		public Texture mainTexture { get; set; }

		public void SetTexture(string propertyName, Texture texture)
		{
			if (propertyName == "_MainTex") mainTexture = texture;
		}
	}
}
