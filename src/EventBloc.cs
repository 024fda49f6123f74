using UnityEngine;

/// <summary>
/// An invisible trigger: the first time the fireman touches it, a talk bubble shows.
/// </summary>
public class EventBloc : MonoBehaviour {

	public int eventID;
	private bool done;

	public void Update() {
		if (done || GameManager.Instance.Status != GameManager.RUNNING)
			return;
		Vector3 p = transform.localPosition;
		Vector3 pc = GameManager.Instance.Player1.transform.localPosition;
		if (Common.Absi(p.x - pc.x) < 40 && Common.Absi(p.y - pc.y) < 40) {
			done = true;
			LevelLoader.add_Talky();
		}
	}
}
