using UnityEngine;

/// <summary>
/// Base of the enemies. ColX/ColY are the half sizes a drop tests against; BaseType 1 marks a fire.
/// </summary>
public class BaseEntity : MonoBehaviour {

	public int ColX;
	public int ColY;
	public int TagID;

	public virtual int BaseType {
		get { return 0; }
	}

	public virtual void OnGoutteHit(Goutte goutte) {
	}

	public virtual void Die() {
		Destroy(gameObject);
	}

	/// <summary>
	/// Called once the whole level is built.
	/// </summary>
	public virtual void OnActivate() {
	}
}
