using UnityEngine;

namespace AndroidPlugin
{
/// <summary>
/// Static bridge to native up/Core; every method attaches the thread, looks up the static method by
/// name and signature, then calls it.
/// </summary>
public static class Core {
	public static bool DEBUG = false;
	
	/**
	 * Call this method when game starting for be ready to receive er events.
	 */
	public static void Initialize(EventHandler handler) {
		// Fetched from native code, overwriting whatever DEBUG held before.
		DEBUG = getDebug();

		// Set before the receiving object exists, so the first event routed through it already has
		// a handler.
		PrivateHandler.handler = handler;
		CreateEventHandler();
	}
	
	/// <summary>
	/// Returns the single receiver object, creating it only when none with this name is found, so
	/// repeated calls never add a second one.
	/// </summary>
	public static GameObject CreateEventHandler() {
		GameObject obj = GameObject.Find ("AndroidEventHandler");
		if(obj == null) {
			obj = new GameObject ("AndroidEventHandler");
			obj.AddComponent<PrivateHandler>();
			// Keeps the receiver alive across scene loads so events still arrive after a scene
			// change.
			Object.DontDestroyOnLoad (obj);
		}
		return obj;
	}
	// Check if the Facebook application is installed on the phone
	public static bool HasFacebookApp() {
		// fetch all the required information for jni callback
		AndroidJNI.AttachCurrentThread();
		System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
		System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID (android_plugin_class, "HasFacebookApp", "()Z");
		// Methods with no parameters still pass an empty argument array.
		jvalue[] args = new jvalue[0];
		// call core jni
		return AndroidJNI.CallStaticBooleanMethod (android_plugin_class, android_plugin_method, args); 
	}
	public static string getPackageName() {
		// fetch all the required information for jni callback
		AndroidJNI.AttachCurrentThread();
		System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
		System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID (android_plugin_class, "getPackageName", "()Ljava/lang/String;");
		jvalue[] args = new jvalue[0];
		// call core jni
		return AndroidJNI.CallStaticStringMethod (android_plugin_class, android_plugin_method, args); 
	}
	public static string getLibVersion() {
		// fetch all the required information for jni callback
		AndroidJNI.AttachCurrentThread();
		System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
		System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID (android_plugin_class, "getLibVersion", "()Ljava/lang/String;");
		jvalue[] args = new jvalue[0];
		// call core jni
		return AndroidJNI.CallStaticStringMethod (android_plugin_class, android_plugin_method, args); 
	}
	public static float getScreenDensity() {
		// fetch all the required information for jni callback
		AndroidJNI.AttachCurrentThread();
		System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
		System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID (android_plugin_class, "getScreenDensity", "()F");
		jvalue[] args = new jvalue[0];
		// call core jni
		return AndroidJNI.CallStaticFloatMethod (android_plugin_class, android_plugin_method, args); 
	}
	public static bool getDebug() {
		// fetch all the required information for jni callback
		AndroidJNI.AttachCurrentThread();
		System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
		System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID (android_plugin_class, "getDebug", "()Z");
		jvalue[] args = new jvalue[0];
		// call core jni
		return AndroidJNI.CallStaticBooleanMethod (android_plugin_class, android_plugin_method, args); 
	}
    public static bool getThrowError()
    {
        // fetch all the required information for jni callback
        AndroidJNI.AttachCurrentThread();
        System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
        System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID (android_plugin_class, "getThrowError", "()Z");
        jvalue[] args = new jvalue[0];
        // call core jni
        return AndroidJNI.CallStaticBooleanMethod (android_plugin_class, android_plugin_method, args); 
    }
	/// <summary>
	/// Converts value through the native getDPI method; the C# name differs from the Java name it
	/// calls.
	/// </summary>
	public static float dpi(float value) {
		// fetch all the required information for jni callback
		AndroidJNI.AttachCurrentThread();
		System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
		System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID(android_plugin_class, "getDPI", "(F)F");
		jvalue[] args = new jvalue[1];
		args[0].f = value;
		// call core jni
		return AndroidJNI.CallStaticFloatMethod(android_plugin_class, android_plugin_method, args);
	}
	/// <summary>
	/// Opens native UI; returns nothing and reports no result.
	/// </summary>
	public static void showGooglePlayGamePage() {
		// fetch all the required information for jni callback
		AndroidJNI.AttachCurrentThread();
		System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
		System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID(android_plugin_class, "showGooglePlayGamePage", "()V");
		jvalue[] args = new jvalue[0];
		// call core jni
		AndroidJNI.CallStaticVoidMethod (android_plugin_class, android_plugin_method, args); 
	}
	public static void showBrowser(string url) {
		// fetch all the required information for jni callback
		AndroidJNI.AttachCurrentThread();
		System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
		System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID(android_plugin_class, "showBrowser", "(Ljava/lang/String;)V");
		jvalue[] args = new jvalue[1];
		args[0].l = AndroidJNI.NewStringUTF(url);
		// call core jni
		AndroidJNI.CallStaticVoidMethod (android_plugin_class, android_plugin_method, args);
	}
	/// <summary>
	/// Argument order is message, subject, title, matching the three strings in the signature.
	/// </summary>
	public static void share(string msg,string subject, string title) {
		// fetch all the required information for jni callback
		AndroidJNI.AttachCurrentThread();
		System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
		System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID(android_plugin_class, "share", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
		jvalue[] args = new jvalue[3];
		args[0].l = AndroidJNI.NewStringUTF(msg);
		args[1].l = AndroidJNI.NewStringUTF(subject);
		args[2].l = AndroidJNI.NewStringUTF(title);
		// call core jni
		AndroidJNI.CallStaticVoidMethod(android_plugin_class, android_plugin_method, args);
	}

	/// <summary>
	/// Returned as a single int from native code.
	/// </summary>
	public static int getLibBuildDate() {
		// fetch all the required information for jni callback
		AndroidJNI.AttachCurrentThread();
		System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
		System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID(android_plugin_class, "getLibBuildDate", "()I");
		jvalue[] args = new jvalue[0];
		// call core jni
		return AndroidJNI.CallStaticIntMethod(android_plugin_class, android_plugin_method, args);
	}
	public static bool getVerbose() {
		// fetch all the required information for jni callback
		AndroidJNI.AttachCurrentThread();
		System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
		System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID(android_plugin_class, "getVerbose", "()Z");
		jvalue[] args = new jvalue[0];
		// call core jni
		return AndroidJNI.CallStaticBooleanMethod (android_plugin_class, android_plugin_method, args); 
	}
	public static int getAndroidSDKVersion() {
		// fetch all the required information for jni callback
		AndroidJNI.AttachCurrentThread();
		System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
		System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID(android_plugin_class, "getAndroidSDKVersion", "()I");
		jvalue[] args = new jvalue[0];
		// call core jni
		return AndroidJNI.CallStaticIntMethod(android_plugin_class, android_plugin_method, args);
	}
	public static string getAppVersionName() {
		// fetch all the required information for jni callback
		AndroidJNI.AttachCurrentThread();
		System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
		System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID (android_plugin_class, "getAppVersionName", "()Ljava/lang/String;");
		jvalue[] args = new jvalue[0];
		// call core jni
		return AndroidJNI.CallStaticStringMethod (android_plugin_class, android_plugin_method, args); 
	}
	public static int getAppVersionCode() {
		// fetch all the required information for jni callback
		AndroidJNI.AttachCurrentThread();
		System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
		System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID (android_plugin_class, "getAppVersionCode", "()I");
		jvalue[] args = new jvalue[0];
		// call core jni
		return AndroidJNI.CallStaticIntMethod (android_plugin_class, android_plugin_method, args); 
	}
	public static string getUniqueID() {
		// fetch all the required information for jni callback
		AndroidJNI.AttachCurrentThread();
		System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
		System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID (android_plugin_class, "getUniqueID", "()Ljava/lang/String;");
		jvalue[] args = new jvalue[0];
		// call core jni
		return AndroidJNI.CallStaticStringMethod (android_plugin_class, android_plugin_method, args); 
	}
	/// <summary>
	/// kryp and dkryp each pass one string through the native methods of the same names and return
	/// the native result.
	/// </summary>
	public static string kryp(string text) {
		// fetch all the required information for jni callback
		AndroidJNI.AttachCurrentThread();
		System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
		System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID (android_plugin_class, "kryp", "(Ljava/lang/String;)Ljava/lang/String;");
		jvalue[] args = new jvalue[1];
		args[0].l = AndroidJNI.NewStringUTF(text);
		// call core jni
		return AndroidJNI.CallStaticStringMethod (android_plugin_class, android_plugin_method, args); 
	}
	public static string dkryp(string text) {
		// fetch all the required information for jni callback
		AndroidJNI.AttachCurrentThread();
		System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
		System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID (android_plugin_class, "dkryp", "(Ljava/lang/String;)Ljava/lang/String;");
		jvalue[] args = new jvalue[1];
		args[0].l = AndroidJNI.NewStringUTF(text);
		// call core jni
		return AndroidJNI.CallStaticStringMethod (android_plugin_class, android_plugin_method, args); 
	}
     /// <summary>
     /// Marketplace is kept on the native side as an int; setMarketPlace stores it there.
     /// </summary>
     public static int getMarketPlace()
    {
        // fetch all the required information for jni callback
        AndroidJNI.AttachCurrentThread();
        System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
        System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID (android_plugin_class, "getMarketPlace", "()I");
        jvalue[] args = new jvalue[0];
        // call core jni
        return AndroidJNI.CallStaticIntMethod(android_plugin_class, android_plugin_method, args); 
    }
    public static void setMarketPlace(int value)
    {
        // fetch all the required information for jni callback
        AndroidJNI.AttachCurrentThread();
        System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
        System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID (android_plugin_class, "setMarketPlace", "(I)V");
        jvalue[] args = new jvalue[1];
		args[0].i = value;
        // call core jni
        AndroidJNI.CallStaticVoidMethod(android_plugin_class, android_plugin_method, args); 
    }
	public static bool IsGoogleTV() {
		// fetch all the required information for jni callback
		AndroidJNI.AttachCurrentThread();
		System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
		System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID (android_plugin_class, "IsGoogleTV", "()Z");
		jvalue[] args = new jvalue[0];
		// call core jni
		return AndroidJNI.CallStaticBooleanMethod (android_plugin_class, android_plugin_method, args); 
	}
	public static bool IsLexibox() {
		// fetch all the required information for jni callback
		AndroidJNI.AttachCurrentThread();
		System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
		System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID (android_plugin_class, "IsLexibox", "()Z");
		jvalue[] args = new jvalue[0];
		// call core jni
		return AndroidJNI.CallStaticBooleanMethod (android_plugin_class, android_plugin_method, args); 
	}
	public static bool IsAmazon() {
		// fetch all the required information for jni callback
		AndroidJNI.AttachCurrentThread();
		System.IntPtr android_plugin_class  = AndroidJNI.FindClass("up/Core");
		System.IntPtr android_plugin_method = AndroidJNI.GetStaticMethodID (android_plugin_class, "IsAmazon", "()Z");
		jvalue[] args = new jvalue[0];
		// call core jni
		return AndroidJNI.CallStaticBooleanMethod (android_plugin_class, android_plugin_method, args); 
	}
	/// <summary>
	/// Property names for getAppVersionName() and getUniqueID().
	/// </summary>
	public static string AppVersionName {
		get { return getAppVersionName(); }
	}
	public static string deviceUniqueIdentifier {
		get { return getUniqueID(); }
	}
}


/// <summary>
/// Receives native events; an implementation must override every member, and Initialize passes it
/// to the receiver object.
/// </summary>
public abstract class EventHandler {
	public abstract void Zalrivia_onAsk4RateClickYes();
	public abstract void Zalrivia_onAsk4RateClickNeverAgain();
	public abstract void Zalrivia_onAsk4RateClickLater();
	public abstract void Zalrivia_AppOfTheDayReady(string key);
	public abstract void GameServices_onSignInFailed();
	public abstract void GameServices_onSignInSucceeded();
	/// <summary>
	/// Gives both local and server data for a conflicting key; pass a merged result to
	/// GameServices.resolveState.
	/// </summary>
	public abstract void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData);
	public abstract void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data);
	public abstract void GameServices_onAchievementsLoaded(int statusCode, System.Collections.Generic.List<GameServices.Achievement> data);
	/// <summary>
	/// Billing support arrives as a string, not a bool.
	/// </summary>
	public abstract void Inapp_onBillingSupported(string yesNo);
	public abstract void Inapp_onEmptyOrder();
	public abstract void Inapp_onPurchaseOK(string itemId);
	public abstract void Inapp_onPurchaseNOK(string itemId);
	public abstract void Inapp_onPurchaseRefunded(string itemId);
}
}
