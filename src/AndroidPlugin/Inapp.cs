using UnityEngine;

namespace AndroidPlugin
{
/// <summary>
/// Static calls into the native class up/Inapp (billing). Purchases answer later through the
/// Inapp_* events of EventHandler.
/// </summary>
public class Inapp {

	/// <summary>
	/// Values are the ints the native getState returns.
	/// </summary>
	public enum State {
		STATE_NOT_INITIALIZED,
		STATE_INITIALIZING,
		STATE_INITIALIZED,
	}

	public static State CurrentState {
		get {
			AndroidJNI.AttachCurrentThread();
			System.IntPtr class_p  = AndroidJNI.FindClass("up/Inapp");
			System.IntPtr method_p = AndroidJNI.GetStaticMethodID (class_p, "getState", "()I");
			jvalue[] args = new jvalue[0];
			// call core jni
			return (State)AndroidJNI.CallStaticIntMethod (class_p, method_p, args);
		}
	}

	// expose android method to unity(monoo) code 
	public static void purchase(string itemId) {
		AndroidJNI.AttachCurrentThread();
		System.IntPtr class_p  = AndroidJNI.FindClass("up/Inapp");
		System.IntPtr method_p = AndroidJNI.GetStaticMethodID (class_p, "purchase", "(Ljava/lang/String;)V");
		jvalue[] args = new jvalue[1];
		args[0].l = AndroidJNI.NewStringUTF(itemId);
		// call core jni
		AndroidJNI.CallStaticVoidMethod (class_p, method_p, args);
	}

	// expose android method to unity(monoo) code 
	public static void restorePurchases() {
		AndroidJNI.AttachCurrentThread();
		System.IntPtr class_p  = AndroidJNI.FindClass("up/Inapp");
		System.IntPtr method_p = AndroidJNI.GetStaticMethodID (class_p, "restorePurchases", "()V");
		jvalue[] args = new jvalue[0];
		// call core jni
		AndroidJNI.CallStaticVoidMethod (class_p, method_p, args);
	}

	// expose android method to unity(monoo) code 
	public static void retrieveInfo() {
		AndroidJNI.AttachCurrentThread();
		System.IntPtr class_p  = AndroidJNI.FindClass("up/Inapp");
		System.IntPtr method_p = AndroidJNI.GetStaticMethodID (class_p, "retrieveInfo", "()V");
		jvalue[] args = new jvalue[0];
		// call core jni
		AndroidJNI.CallStaticVoidMethod (class_p, method_p, args);
	}

	/// <summary>
	/// The store's price text for the item, as known after retrieveInfo.
	/// </summary>
	public static string getPrice(string itemId) {
		AndroidJNI.AttachCurrentThread();
		System.IntPtr class_p  = AndroidJNI.FindClass("up/Inapp");
		System.IntPtr method_p = AndroidJNI.GetStaticMethodID (class_p, "getPrice", "(Ljava/lang/String;)Ljava/lang/String;");
		jvalue[] args = new jvalue[1];
		args[0].l = AndroidJNI.NewStringUTF(itemId);
		// call core jni
		return AndroidJNI.CallStaticStringMethod (class_p, method_p, args);
	}
}
}
