// Stand-in for spine-unity's SkeletonDataAsset (a ScriptableObject in Unity): a name and each animation's duration.
using System.Collections.Generic;

public class SkeletonDataAsset
{
	public string name;
	/// <summary>
	/// Seconds per animation name, filled by the host; an animation not listed lasts 1 second.
	/// </summary>
	public Dictionary<string, float> durations = new Dictionary<string, float>();
}
