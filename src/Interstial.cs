/*
 * Shows a single interstitial ad slot through static flags. Initialize registers the ad unit.
 * Preload and Show do nothing until Initialize has run or while ads are hidden. NotifyLoaded
 * enables Show, and NotifyClosed re-arms Preload for the next ad.
 */
using UnityEngine;



public class Interstial

{

	private static bool isInitialized = false;

	private static bool isReady = false;



	
	public static void Initialize()
	{
		isInitialized = true;
		AndroidPlugin.Adskit.addInterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
	}

	public static void Preload()
	{
		if (!isInitialized)
		{
			return;
		}
		if (VarsManager.Instance.hideAllPub() == false)
		{
			if (isReady == false)
			{
				AndroidPlugin.Adskit.preloadInterstitialAd(0);
			}
		}
	}

	public static void Show()
	{
		if (!isInitialized)
		{
			return;
		}
		if (VarsManager.Instance.hideAllPub() == false)
		{
			if (isReady == true)
			{
				AndroidPlugin.Adskit.showInterstitialAd(0);
			}
		}
	}

	public static void NotifyClosed()
	{
		isReady = false;
		Preload();
	}

	public static void NotifyLoaded()
	{
		isReady = true;
	}
	
}
