/*
 * Forwards page-tracking requests to static methods of the Java class up/Analytics over JNI and
 * returns the boolean each Java method gives back.
 */
using UnityEngine;

namespace AndroidPlugin
{
public class Analytics {
	// expose android method to unity(monoo) code 
	public static bool track(string page) { 
		AndroidJNI.AttachCurrentThread();
		
		System.IntPtr analytics_class  = AndroidJNI.FindClass("up/Analytics");
		System.IntPtr analytics_track = AndroidJNI.GetStaticMethodID (analytics_class, "track", "(Ljava/lang/String;)Z");
		
		jvalue[] args = new jvalue[1];
		args[0].l = AndroidJNI.NewStringUTF(page);
		// The Z in the descriptor means a Java boolean result; it is copied into a C# bool before
		// the references are deleted, so returning it afterwards does not depend on them.
		bool tracked = AndroidJNI.CallStaticBooleanMethod (analytics_class, analytics_track, args);
		AndroidJNI.DeleteLocalRef(args[0].l);
		AndroidJNI.DeleteLocalRef(analytics_class);
		return tracked;
	}
	
	// expose android method to unity(monoo) code 
	public static bool trackAndDispatch(string page) { 
		AndroidJNI.AttachCurrentThread();
		
		System.IntPtr analytics_class  = AndroidJNI.FindClass("up/Analytics");
		// Same call shape as track; only the Java method name differs.
		System.IntPtr analytics_trackAndDispatch = AndroidJNI.GetStaticMethodID (analytics_class, "trackAndDispatch", "(Ljava/lang/String;)Z");
		
		jvalue[] args = new jvalue[1];
		args[0].l = AndroidJNI.NewStringUTF(page);
		bool tracked = AndroidJNI.CallStaticBooleanMethod (analytics_class, analytics_trackAndDispatch, args);
		AndroidJNI.DeleteLocalRef(args[0].l);
		AndroidJNI.DeleteLocalRef(analytics_class);
		return tracked;
	}
}
}
