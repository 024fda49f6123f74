/*
 * Creates a named GameObject under parent with identity rotation, unit scale and the given local
 * position, then adds and returns component T.
 */
using UnityEngine;

public static class MonoBehaviourExtension
{
 	public static T New<T>(this MonoBehaviour sender, string name, Transform parent, Vector3 position) where T : MonoBehaviour{
		GameObject o = new GameObject(name);
		Transform tr = o.transform;
		tr.parent = parent;
		tr.localRotation = Quaternion.identity;
		tr.localScale = Vector3.one;
		tr.localPosition = position;
		return o.AddComponent<T>();
	}
}
