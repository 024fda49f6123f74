using UnityEngine;
using UnityEngine.Advertisements;


public static class UnityAdsHelper  {
	private static bool Testing = false;
	private static string AppID = "YOUR_UNITY_ADS_GAME_ID";
	private static string ZoneID = "rewardedVideoZone";

	public static void Initialize ()
	{
		if (IsSupported) {
			Advertisement.Initialize (AppID, Testing);
        }
    }

    /// <summary>
    /// Reports false on Google TV, so Initialize does nothing there.
    /// </summary>
    public static bool IsSupported
    {
        get
        {
            if (AndroidPlugin.Core.IsGoogleTV())
            {
                return false;
            }
            return Advertisement.isSupported;
        }
    }

    public static bool IsReady
    {
        get
        {
            if (AndroidPlugin.Core.IsGoogleTV())
            {
                return false;
            }

            return Advertisement.isReady(ZoneID);
        }
    }

    /// <summary>
    /// Returns false without showing if an ad is already showing or the zone is not ready. This
    /// check skips the Google TV test that IsReady does.
    /// </summary>
    public static bool Show ()
	{	
		if (!Advertisement.isShowing && Advertisement.isReady(ZoneID)) {
			// Create the show options
			var options = new ShowOptions ();

			// Set resultCallback to be called when the Ad is finished showing
			// your ShowCallBack function will handle the ShowResult
			options.resultCallback = ShowCallBack;
			
			// Show the add to the player
			options.pause = true;
			Advertisement.Show (ZoneID, options); 
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Each result calls only its own handler, and only if one is assigned.
	/// </summary>
	private static void ShowCallBack (ShowResult result)
	{
		switch (result) {
            case ShowResult.Finished:
			    // Ad was allowed to play to completion
                if (OnAdFinished != null)
                {
                    OnAdFinished();
                }
                break;
            case ShowResult.Failed:
                // Ad was not able to show
                if (OnAdFailed != null)
                {
                    OnAdFailed();
                }
                break;
            case ShowResult.Skipped:
                // Ad was skipped
                if (OnAdSkipped != null)
                {
                    OnAdSkipped();
                }
                break;
        }
    }

    /// <summary>
    /// Assign these before Show(); they are static and stay set across shows until replaced.
    /// </summary>
    public static System.Action OnAdSkipped { get; set; }
    public static System.Action OnAdFailed { get; set; }
    public static System.Action OnAdFinished { get; set; }
}
