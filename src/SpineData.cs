using UnityEngine;

/// <summary>
/// Scene singleton holding the skeleton data of the animated objects; the scene sets the fields.
/// </summary>
public class SpineData : MonoBehaviour {

	private static SpineData instance;
	public static SpineData Instance {
		get { return instance; }
	}

	public SkeletonDataAsset dataCoin;
	public SkeletonDataAsset dataTank;
	public SkeletonDataAsset dataEnnemi2;
	public SkeletonDataAsset dataEnnemi3;
	public SkeletonDataAsset dataEnnemi5;
	public SkeletonDataAsset dataEnnemi6;
	public SkeletonDataAsset dataPet1;
	public SkeletonDataAsset dataPet2;
	public SkeletonDataAsset dataPet3;
	public SkeletonDataAsset dataPet4;
	public SkeletonDataAsset dataPet5;
	public SkeletonDataAsset dataPet6;
	public SkeletonDataAsset dataPet7;
	public SkeletonDataAsset dataPet8;

	public void Awake() {
		instance = this;
	}
}
