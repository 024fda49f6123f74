// Stand-in for NGUI 2.x UISlider: keeps its value (0..1); draws nothing.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}
