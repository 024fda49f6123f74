/*
 * Wraps static methods of the Java class up/Adskit so Unity code can add, show, hide, move and
 * requery ad views and add, preload and show interstitial ads over JNI. Each wrapper runs the same
 * steps: attach the thread to the JVM, look up the class and the static method by its JNI
 * descriptor, pack the arguments into a jvalue array in descriptor order, make the call, then
 * delete the local references it created. Views are added by string id, and every later call takes
 * an int index instead.
 */
using UnityEngine;

namespace AndroidPlugin
{
public class Adskit {

	/// <summary>
	/// Sent to Java as its int value, so BANNER arrives as 1; renumbering a member changes what the
	/// Java side receives.
	/// </summary>
	public enum AdType {
		BANNER		= 1,
		SQUARE		= 2,
		LEADERBOARD	= 3,
		LARGEBANNER	= 4,
	}

	/// <summary>
	/// Values are distinct bits, so members can be OR-ed into one int: LEFT | TOP gives 3 and
	/// BOTTOM | CENTER_HORIZONTAL gives 40, and the cast to int keeps every bit.
	/// </summary>
	public enum AdPos {
		LEFT = 1,
		TOP = 2,
		RIGHT = 4,
		BOTTOM = 8,
		CENTER_VERTICAL = 16,
		CENTER_HORIZONTAL = 32,
		CENTER = 64,
	}
	
	// expose android method to unity(monoo) code 
	public static void addAdView(string id, AdType type, AdPos align) {
		// JNI calls need a thread attached to the JVM; attaching first lets this wrapper be called
		// from any thread.
		AndroidJNI.AttachCurrentThread();
		
		System.IntPtr Adskit_class  = AndroidJNI.FindClass("up/Adskit");
		// The descriptor must match the Java method exactly, here one String and two ints
		// returning void; any mismatch yields no usable method ID.
		System.IntPtr Adskit_addadview = AndroidJNI.GetStaticMethodID(Adskit_class, "addAdView", "(Ljava/lang/String;II)V");
		
		jvalue[] args = new jvalue[3];
		// NewStringUTF creates a Java string as a local reference, which is deleted once the call
		// returns.
		args[0].l = AndroidJNI.NewStringUTF(id);
		args[1].i = (int)type;
		args[2].i = (int)align;
		AndroidJNI.CallStaticVoidMethod (Adskit_class, Adskit_addadview, args);
		// Deleting the references from NewStringUTF and FindClass keeps repeated calls from
		// filling the JNI local reference table; the method ID is not a reference and needs no
		// release.
		AndroidJNI.DeleteLocalRef(args[0].l);
		AndroidJNI.DeleteLocalRef(Adskit_class);
	}
	
	// expose android method to unity(monoo) code 
	public static void addAdView(string id, AdType type, int x, int y) {
		AndroidJNI.AttachCurrentThread();
		
		System.IntPtr Adskit_class  = AndroidJNI.FindClass("up/Adskit");
		// Absolute-position overload: the descriptor takes a third int, and x and y take the place
		// of the AdPos value in args[2] and args[3].
		System.IntPtr Adskit_addadview = AndroidJNI.GetStaticMethodID(Adskit_class, "addAdView", "(Ljava/lang/String;III)V");
		
		jvalue[] args = new jvalue[4];
		args[0].l = AndroidJNI.NewStringUTF(id);
		args[1].i = (int)type;
		args[2].i = x;
		args[3].i = y;
		AndroidJNI.CallStaticVoidMethod (Adskit_class, Adskit_addadview, args);
		AndroidJNI.DeleteLocalRef(args[0].l);
		AndroidJNI.DeleteLocalRef(Adskit_class);
	}
	
	// expose android method to unity(monoo) code 
	public static void showAds(int index) {
		AndroidJNI.AttachCurrentThread();
		
		System.IntPtr Adskit_class  = AndroidJNI.FindClass("up/Adskit");
		System.IntPtr Adskit_showAds = AndroidJNI.GetStaticMethodID(Adskit_class, "showAds", "(I)V");
		
		jvalue[] args = new jvalue[1];
		args[0].i = index;
		AndroidJNI.CallStaticVoidMethod (Adskit_class, Adskit_showAds, args);
		// Only an int was passed, so the class reference is the only local reference to delete.
		AndroidJNI.DeleteLocalRef(Adskit_class);
	}
	
	// expose android method to unity(monoo) code 
	public static void hideAds(int index) {
		AndroidJNI.AttachCurrentThread();
		
		System.IntPtr Adskit_class  = AndroidJNI.FindClass("up/Adskit");
		System.IntPtr Adskit_hideAds = AndroidJNI.GetStaticMethodID(Adskit_class, "hideAds", "(I)V");
		
		jvalue[] args = new jvalue[1];
		args[0].i = index;
		AndroidJNI.CallStaticVoidMethod (Adskit_class, Adskit_hideAds, args);
		AndroidJNI.DeleteLocalRef(Adskit_class);
	}
	
	// expose android method to unity(monoo) code 
	public static void moveAds(int index, AdPos align) {
		AndroidJNI.AttachCurrentThread();
		
		System.IntPtr Adskit_class  = AndroidJNI.FindClass("up/Adskit");
		System.IntPtr Adskit_moveAds = AndroidJNI.GetStaticMethodID(Adskit_class, "moveAds", "(II)V");
		
		jvalue[] args = new jvalue[2];
		args[0].i = index;
		// align goes over as its raw bits, so a combined value such as RIGHT | BOTTOM (12) reaches
		// Java unchanged.
		args[1].i = (int)align;
		AndroidJNI.CallStaticVoidMethod (Adskit_class, Adskit_moveAds, args);
		AndroidJNI.DeleteLocalRef(Adskit_class);
	}

	// expose android method to unity(monoo) code 
	public static void requeryAds(int index) {
		AndroidJNI.AttachCurrentThread();
		
		System.IntPtr Adskit_class  = AndroidJNI.FindClass("up/Adskit");
		System.IntPtr Adskit_requeryAds = AndroidJNI.GetStaticMethodID(Adskit_class, "requeryAds", "(I)V");
		
		jvalue[] args = new jvalue[1];
		args[0].i = index;
		AndroidJNI.CallStaticVoidMethod (Adskit_class, Adskit_requeryAds, args);
		AndroidJNI.DeleteLocalRef(Adskit_class);
	}

	// expose android method to unity(monoo) code 
	public static void addInterstitialAd(string adUnitId) {
		AndroidJNI.AttachCurrentThread();
		
		System.IntPtr Adskit_class  = AndroidJNI.FindClass("up/Adskit");
		System.IntPtr Adskit_addInterstitialAd = AndroidJNI.GetStaticMethodID(Adskit_class, "addInterstitialAd", "(Ljava/lang/String;)V");
		
		jvalue[] args = new jvalue[1];
		// The ad unit id goes over as a Java string; preloadInterstitialAd and showInterstitialAd
		// then address the ad by int index.
		args[0].l = AndroidJNI.NewStringUTF(adUnitId);
		AndroidJNI.CallStaticVoidMethod (Adskit_class, Adskit_addInterstitialAd, args);
		AndroidJNI.DeleteLocalRef(args[0].l);
		AndroidJNI.DeleteLocalRef(Adskit_class);
	}

	// expose android method to unity(monoo) code 
	public static void preloadInterstitialAd(int index) {
		AndroidJNI.AttachCurrentThread();
		
		System.IntPtr Adskit_class  = AndroidJNI.FindClass("up/Adskit");
		System.IntPtr Adskit_preloadInterstitialAd = AndroidJNI.GetStaticMethodID(Adskit_class, "preloadInterstitialAd", "(I)V");
		
		jvalue[] args = new jvalue[1];
		args[0].i = index;
		AndroidJNI.CallStaticVoidMethod (Adskit_class, Adskit_preloadInterstitialAd, args);
		AndroidJNI.DeleteLocalRef(Adskit_class);
	}

	// expose android method to unity(monoo) code 
	public static void showInterstitialAd(int index) {
		AndroidJNI.AttachCurrentThread();
		
		System.IntPtr Adskit_class  = AndroidJNI.FindClass("up/Adskit");
		System.IntPtr Adskit_showInterstitialAd = AndroidJNI.GetStaticMethodID(Adskit_class, "showInterstitialAd", "(I)V");
		
		jvalue[] args = new jvalue[1];
		args[0].i = index;
		AndroidJNI.CallStaticVoidMethod (Adskit_class, Adskit_showInterstitialAd, args);
		AndroidJNI.DeleteLocalRef(Adskit_class);
	}
}
}
