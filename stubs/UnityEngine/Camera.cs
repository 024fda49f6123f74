// Stand-in for UnityEngine.Camera and CameraClearFlags (Unity 4): an orthographic camera converting world and screen points.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>Half the visible height in world units (set by the host, as in the scene).</summary>
		public float orthographicSize = 1f;

		public CameraClearFlags clearFlags { get; set; }
		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }

		float HalfWidth { get { return orthographicSize * pixelWidth / pixelHeight; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((p.x / HalfWidth + 1f) * 0.5f * pixelWidth, (p.y / orthographicSize + 1f) * 0.5f * pixelHeight, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 p = new Vector3((position.x / pixelWidth * 2f - 1f) * HalfWidth, (position.y / pixelHeight * 2f - 1f) * orthographicSize, position.z);
			return transform.position + transform.rotation * p;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.rotation * new Vector3(0f, 0f, 1f));
		}
	}

	public enum CameraClearFlags { Depth = 3 }
}
