/*
 * Switches a SkeletonAnimation to one of eight pet skeletons chosen by index, then resets it to
 * its setup pose.
 */
using UnityEngine;

public class Pets {

	private static SkeletonDataAsset[] All {
		get {
			// A new array is built on every access, so Setup builds it up to three times.
			return new[] { SpineData.Instance.dataPet1, SpineData.Instance.dataPet2, SpineData.Instance.dataPet3, 
				SpineData.Instance.dataPet4, SpineData.Instance.dataPet5, SpineData.Instance.dataPet6, 
				SpineData.Instance.dataPet7, SpineData.Instance.dataPet8 };
		}
	}

	public static void Setup(SkeletonAnimation anim, int index) {
		// A null animation or an index outside 0..7 leaves the animation unchanged.
		if (anim == null || index < 0 || index >= All.Length) return;
		anim.skeletonDataAsset = All[index];
		anim.Initialize();
		anim.skeleton.SetSlotsToSetupPose();
		anim.skeleton.SetToSetupPose();
	}

}
