/*
 * Holds a reference to a background texture and has no behaviour.
 */
using UnityEngine;

public class CameraRatio : MonoBehaviour {

    public UITexture backgroundTexture;
}
