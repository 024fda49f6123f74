// Stand-in for UnityEngine.RaycastHit (Unity 4): what Physics.Raycast hit, filled in by the Physics stand-in.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public float distance { get; internal set; }
		public Vector3 point { get; internal set; }
	}
}
