using UnityEngine;

namespace AndroidPlugin
{
/// <summary>
/// Static bridge to native up/GameServices for sign-in, achievements, leaderboards and cloud state;
/// results of the load calls come back through EventHandler rather than as return values.
/// </summary>
public class GameServices {
	/// <summary>
	/// Filled in on the native side and handed to GameServices_onAchievementsLoaded.
	/// </summary>
	public class Achievement {
		public enum Type {
			TYPE_STANDARD = 0,
			TYPE_INCREMENTAL = 1
		}
		public enum State {
			STATE_UNLOCKED = 0,
			STATE_REVEALED = 1,
			STATE_HIDDEN = 2
		}
		public string id;
		public string name;
		public string description;
		public Type type;
		public State state;
		/// <summary>
		/// The step counts only carry meaning for TYPE_INCREMENTAL achievements.
		/// </summary>
		public int totalSteps;
		public int currentSteps;
	}

	// expose android method to unity(monoo) code 
	public static bool isSignedIn() {
		AndroidJNI.AttachCurrentThread();		
		System.IntPtr class_p  = AndroidJNI.FindClass("up/GameServices");
		System.IntPtr method_p = AndroidJNI.GetStaticMethodID (class_p, "isSignedIn", "()Z");
		jvalue[] args = new jvalue[0];
		// call core jni
		return AndroidJNI.CallStaticBooleanMethod (class_p, method_p, args); 
	}

	/** Leave user to sign-in to goolge play game forum. */
	public static void signIn() {
		AndroidJNI.AttachCurrentThread();		
		System.IntPtr class_p  = AndroidJNI.FindClass("up/GameServices");
		System.IntPtr method_p = AndroidJNI.GetStaticMethodID (class_p, "signIn", "()V");
		jvalue[] args = new jvalue[0];
		// call core jni
		AndroidJNI.CallStaticVoidMethod (class_p, method_p, args); 
	}
	/** Leave user to logout from goolge play game forum. */
	public static void signOut() {
		AndroidJNI.AttachCurrentThread();		
		System.IntPtr class_p  = AndroidJNI.FindClass("up/GameServices");
		System.IntPtr method_p = AndroidJNI.GetStaticMethodID (class_p, "signOut", "()V");
		jvalue[] args = new jvalue[0];
		// call core jni
		AndroidJNI.CallStaticVoidMethod (class_p, method_p, args); 
	}

	/** Reports an achievement unlock to the Game Services API. */
	public static void unlockAchievement(string itemid) {
		AndroidJNI.AttachCurrentThread();		
		System.IntPtr class_p  = AndroidJNI.FindClass("up/GameServices");
		System.IntPtr method_p = AndroidJNI.GetStaticMethodID (class_p, "unlockAchievement", "(Ljava/lang/String;)V");
		jvalue[] args = new jvalue[1];
		args[0].l = AndroidJNI.NewStringUTF(itemid);
		// call core jni
		AndroidJNI.CallStaticVoidMethod (class_p, method_p, args); 
	}

	/** Reports a achievement steps progression to the Game Services API. */
	public static void incrementAchievement(string itemid, int numSteps) {
		AndroidJNI.AttachCurrentThread();		
		System.IntPtr class_p  = AndroidJNI.FindClass("up/GameServices");
		System.IntPtr method_p = AndroidJNI.GetStaticMethodID (class_p, "incrementAchievement", "(Ljava/lang/String;I)V");
		jvalue[] args = new jvalue[2];
		args[0].l = AndroidJNI.NewStringUTF(itemid);
		args[1].i =	numSteps;
		// call core jni
		AndroidJNI.CallStaticVoidMethod (class_p, method_p, args); 
	}

	/** Submits a game score to the Game Services API. */
	public static void submitScore(string itemid, long score) {
		AndroidJNI.AttachCurrentThread();		
		System.IntPtr class_p  = AndroidJNI.FindClass("up/GameServices");
		System.IntPtr method_p = AndroidJNI.GetStaticMethodID (class_p, "submitScore", "(Ljava/lang/String;J)V");
		jvalue[] args = new jvalue[2];
		args[0].l = AndroidJNI.NewStringUTF(itemid);
		args[1].j = score;
		// call core jni
		AndroidJNI.CallStaticVoidMethod (class_p, method_p, args);
	}

	/** Loads current user state, resulting in a call to onStateLoaded or onStateConflict. */
	public static void loadFromCloud(int stateid) {
		AndroidJNI.AttachCurrentThread();		
		System.IntPtr class_p  = AndroidJNI.FindClass("up/GameServices");
		System.IntPtr method_p = AndroidJNI.GetStaticMethodID (class_p, "loadFromCloud", "(I)V");
		jvalue[] args = new jvalue[1];
		args[0].i = stateid;
		// call core jni
		AndroidJNI.CallStaticVoidMethod (class_p, method_p, args);
	}
	
	/** Saves state to AppState, the state will be synced on load. */
	public static void saveToCloud(int stateid, byte[] data) {
		AndroidJNI.AttachCurrentThread();		
		System.IntPtr class_p  = AndroidJNI.FindClass("up/GameServices");
		System.IntPtr method_p = AndroidJNI.GetStaticMethodID(class_p, "saveToCloud", "(I[B)V");
		jvalue[] args = new jvalue[2];
		args[0].i = stateid;
		args[1].l = AndroidJNI.ToByteArray(data);
		// call core jni
		AndroidJNI.CallStaticVoidMethod (class_p, method_p, args);
	}

	/** Show all leaderboards. */
	public static void showLeaderboards() {
		AndroidJNI.AttachCurrentThread();		
		System.IntPtr class_p  = AndroidJNI.FindClass("up/GameServices");
		System.IntPtr method_p = AndroidJNI.GetStaticMethodID (class_p, "showLeaderboards", "()V");
		jvalue[] args = new jvalue[0];
		// call core jni
		AndroidJNI.CallStaticVoidMethod (class_p, method_p, args);		
	}

	/** Show leaderboard. */
	public static void showLeaderboard(string leaderboardId) {
		AndroidJNI.AttachCurrentThread();		
		System.IntPtr class_p  = AndroidJNI.FindClass("up/GameServices");
		System.IntPtr method_p = AndroidJNI.GetStaticMethodID (class_p, "showLeaderboard", "(Ljava/lang/String;)V");
		jvalue[] args = new jvalue[1];
		args[0].l = AndroidJNI.NewStringUTF(leaderboardId);
		// call core jni
		AndroidJNI.CallStaticVoidMethod (class_p, method_p, args);		
	}

	/** Show the achievements UI. */
	public static void showAchievements() {
		AndroidJNI.AttachCurrentThread();		
		System.IntPtr class_p  = AndroidJNI.FindClass("up/GameServices");
		System.IntPtr method_p = AndroidJNI.GetStaticMethodID (class_p, "showAchievements", "()V");
		jvalue[] args = new jvalue[0];
		// call core jni
		AndroidJNI.CallStaticVoidMethod (class_p, method_p, args);		
	}

	/**
	 * Resolve a conflict between states.
	 *
	 * @param resolvedVersion Must be the MAX of the two conflicting versions. And higher than the server's version.
	 * @param mergedData Must be the result of a state merge operation.
	 */
	public static void resolveState(int stateKey, string resolvedVersion, byte[] mergedData) {
		AndroidJNI.AttachCurrentThread();		
		System.IntPtr class_p  = AndroidJNI.FindClass("up/GameServices");
		System.IntPtr method_p = AndroidJNI.GetStaticMethodID (class_p, "resolveState", "(ILjava/lang/String;[B)V");
		jvalue[] args = new jvalue[3];
		args[0].i = stateKey;
		args[1].l = AndroidJNI.NewStringUTF(resolvedVersion);
		args[2].l = AndroidJNI.ToByteArray(mergedData);
		// call core jni
		AndroidJNI.CallStaticVoidMethod (class_p, method_p, args);		
	}

	/** Load all sucessfully unlocked and merged achievements. */
	public static void loadAchievements() {
		AndroidJNI.AttachCurrentThread();		
		System.IntPtr class_p  = AndroidJNI.FindClass("up/GameServices");
		System.IntPtr method_p = AndroidJNI.GetStaticMethodID (class_p, "loadAchievements", "()V");
		jvalue[] args = new jvalue[0];
		// call core jni
		AndroidJNI.CallStaticVoidMethod (class_p, method_p, args);		
	}
}
}
