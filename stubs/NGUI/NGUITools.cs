// Stand-in for NGUI 2.x NGUITools: the two helpers the game calls.
using UnityEngine;

static public class NGUITools
{
	/// <summary>
	/// True when go exists and is active in the scene.
	/// </summary>
	static public bool GetActive (GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	/// <summary>
	/// Instantiates prefab under parent at local position zero, no rotation, scale one, on the parent's layer.
	/// </summary>
	static public GameObject AddChild (GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}
