// Stand-in for spine-unity's SkeletonAnimation: draws nothing; keeps the skeleton and the animation state of its data asset.
using UnityEngine;
using Spine;

public class SkeletonAnimation : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public Skeleton skeleton;
	public Spine.AnimationState state;

	void Awake ()
	{
		Initialize();
	}

	/// <summary>
	/// Makes sure the object has a MeshRenderer, then (when a data asset is set) a new skeleton and state for it.
	/// </summary>
	public virtual void Initialize ()
	{
		if (GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>();
		if (skeletonDataAsset == null) return;
		skeleton = new Skeleton();
		state = new Spine.AnimationState(skeletonDataAsset.durations);
	}

	void Update ()
	{
		if (state != null) state.Update(Time.deltaTime);
	}
}
