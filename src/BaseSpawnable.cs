using UnityEngine;

/// <summary>
/// Base of the short-lived level objects (coins, tanks, drops): setting Deleted destroys the object.
/// </summary>
public class BaseSpawnable : MonoBehaviour {

	private bool deleted;

	public bool Deleted {
		get { return deleted; }
		set {
			deleted = value;
			if (value) {
				Destroy(gameObject);
			}
		}
	}
}
