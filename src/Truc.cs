using UnityEngine;

/// <summary>
/// A pet waiting in the level (placed only while the player has none).
/// </summary>
public class Truc : MonoBehaviour {

	public GameObject mAnim;

	/// <summary>
	/// Shows pet number kind (1 to 8, as Pets: dataPet1 to dataPet8). The flag is false at every call
	/// and changes nothing.
	/// </summary>
	public void setTruc(int kind, bool flag) {
		Pets.Setup(mAnim.GetComponent<SkeletonAnimation>(), kind - 1);
	}
}
