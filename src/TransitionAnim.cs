/*
 * Animates a GUI_Sprite wipe by interpolating the transform's x scale between two values. FadeOut
 * or FadeIn sets the range and resets progress. FixedUpdate then advances the factor and marks the
 * state dirty, and Update writes the interpolated scale. Hide and Show stop playback and set a
 * fixed scale instead.
 */
using UnityEngine;

public class TransitionAnim : MonoBehaviour {

    private GUI_Sprite s;
	public void Start () {

        // Hide, Show, FadeOut and FadeIn all use this cached sprite, so Start must run before any
        // of them.
        s = GetComponent<GUI_Sprite>();
	}

    private float speed = 2;

    /// <summary>
    /// Starts true, so the first Update writes an x scale of 0, because every interpolation field
    /// is still zero.
    /// </summary>
    private bool dirty = true;
    private bool reverse;
    private bool playing = false;

    private float vFactor;
    private float vFrom;
    private float vTo;
    public void Update()
    {
        if (dirty == false)
           return;
        // At vFactor 0.5 during FadeOut this gives 0 + 0.5 * 6000 = 3000.
        transform.localScale = new Vector3(vFrom + vFactor * (vTo - vFrom), 750, 1);
        dirty = false;
    }

    public void FixedUpdate()
    {
        if (playing == false)
            return;
        dirty = true;
        // Here speed is a rate, not a time: a value of 2 finishes the wipe in about half a
        // second.
        vFactor += Time.deltaTime*speed;

		// Clamping to 1 and stopping leaves dirty set, so the next Update writes exactly vTo.
		if(vFactor > 1)
        {
            if (reverse)
            {
                vFactor = 1;
				playing = false;
            }
            else
            {
                vFactor = 1;
                playing = false;
            }
        }
    }

    public bool IsPlaying
    {
        get
        {
            return playing;
        }
    }
	public void Hide()
    {
        dirty = false;
        playing = false;
		s.transform.localPosition = new Vector3(-550, 0, -10);     
		s.transform.localScale = new Vector3(0, 750, 1);
    }
	
	public void Show()
    {
        dirty = false;
        playing = false;
        s.transform.localPosition = new Vector3(-550, 0, -10);
		s.transform.localScale = new Vector3(-6000, 750, 1);
    }

    public void FadeOut()
    {
        vFrom = 0;
        vTo = 6000;
        vFactor = 0;

        playing = true;
        reverse = false;
        dirty = false;
        s.transform.localPosition = new Vector3(550, 0, -10);
        s.transform.localScale = new Vector3(vFrom, 750, 1);

        s.Apply();
        gameObject.SetActiveRecursively(true);
    }

    public void FadeIn()
    {
        vFrom = -6000;
        vTo = 0;

        vFactor = 0;

        playing = true;
        reverse = true;
        dirty = false;
        s.transform.localPosition = new Vector3(-550, 0, -10);
        s.transform.localScale = new Vector3(vFrom, 750, 1);
        s.Apply();
		gameObject.SetActiveRecursively(true);
    }
}
