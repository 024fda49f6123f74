using UnityEngine;

public class FPSManager
{
	/// <summary>
	/// Seconds between readout refreshes. Start copies it into the countdown, so a change applies
	/// after the next reset.
	/// </summary>
	public static float updateInterval = 0.5F;

	private static float accum = 0;
	private static int frames = 0;
	private static float timeleft;
	
	private static UILabel fpsLabel;

	// Use this for initialization
	public static void Start (UILabel label) {
		fpsLabel =  label;
		timeleft = updateInterval; 
	}
	
	public static void Update () {

		timeleft -= Time.deltaTime;
		accum += (Time.timeScale)/Time.deltaTime;
		++frames;

		if( timeleft <= 0.0 )
		{
			
			// The label shows the frames per second averaged over the interval, such as 60.00000.
			float fps = accum/frames;
			fpsLabel.text = System.String.Format("{0:F5}", fps);
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	
	}
}
