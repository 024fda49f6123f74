/*
 * Counts clicks on a logo; each OnClick adds one and restarts the timer. When the count rests at 8
 * for five seconds, Update cycles VarsManager.GameMode 1→2→4→1 and refreshes the mode logo. At 12
 * it sets masterOfTheKeys instead. Enabling or disabling the object resets both the count and the
 * timer.
 */
using UnityEngine;

public class LogoFireman : MonoBehaviour
{
	private const int COUNT1 = 8;
	private const int COUNT2 = 12;
	private const float WAIT = 5f;
	
	// Use this for initialization
	public void Start ()
	{
		mTime = 0f;
		mCount = 0;
	}
	
	public void OnEnable()
	{
		mTime = 0f;
		mCount = 0;
	}
	
	public void OnDisable()
	{
		mTime = 0f;
		mCount = 0;
	}
	
	private int mCount;
	private float mTime;
	
	// Update is called once per frame
	public void Update ()
	{
		if(mCount == COUNT1)
		{
			mTime += Time.deltaTime;
			
			if(mTime >= WAIT)
			{
				if(VarsManager.GameMode == 1)
				{
					VarsManager.GameMode = 2;
				}
				else if(VarsManager.GameMode == 2)
				{
					VarsManager.GameMode = 4;
				}
				else if(VarsManager.GameMode == 4)
				{
					VarsManager.GameMode = 1;
				}
				
				Sounds.snd_mob2_kill.Play();
				MenusManager.Instance.ShowBando("LevelSelector_02_Post-it0","Yeah Baby !",true);
				MenusManager.Instance.SetGameModeLogo();
				
				// Moving past 8 makes the reward fire once, while further clicks can still reach
				// 12.
				mCount++;
			}
		}
		else if(mCount == COUNT2)
		{
			mTime += Time.deltaTime;
			
			if(mTime >= WAIT)
			{
				VarsManager.Instance.masterOfTheKeys = true;
				
				Sounds.snd_mob2_kill.Play();
				MenusManager.Instance.ShowBando("LevelSelector_02_Post-it0","Easy Baby !",true);
				
				mCount++;
			}
		}
	}
	
	public void OnClick()
	{
		Sounds.snd_ig_teleport.Play();
		mTime = 0f;
		mCount++;
	}
}
