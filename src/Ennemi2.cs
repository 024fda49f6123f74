using UnityEngine;

/// <summary>
/// The runner enemy of the level files; here it is placed and stands.
/// </summary>
public class Ennemi2 : BaseEntity {

	public void setEnnemi(Vector3 pos) {
		transform.parent = GameManager.Instance.panelGame.transform;
		transform.localScale = Vector3.one;
		transform.localPosition = pos;
	}
}
