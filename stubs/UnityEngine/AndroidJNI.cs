// Stand-in for UnityEngine.AndroidJNI and jvalue (Unity 4): stands in for the phone and the game's Java plugin
// (up/Core, up/Adskit, up/Analytics, up/Font, up/GameServices, up/Inapp). Each static method is answered by its
// name: platform checks false (but IsGoogleTV as DeviceSettings.TV says), no ads, never signed in, billing initialized
// but no purchase succeeds, kryp/dkryp always "". Events go back, as UnitySendMessage would, to the
// "AndroidEventHandler" object.
using System;
using System.Collections.Generic;

#pragma warning disable CS8981 // jvalue is Unity's name
namespace UnityEngine
{
	public struct jvalue
	{
		public int i;
		public long j;
		public float f;
		public IntPtr l;
	}

	public static class AndroidJNI
	{
		// "Class.method" of every static call that reached the phone, oldest first (e.g. "Analytics.track").
		public static readonly List<string> Calls = new List<string>();

		class Method
		{
			public string cls, name;
		}

		// Handles: classes (their name), methods, strings and byte arrays. All but the methods are local
		// references, each held until DeleteLocalRef, as the phone's table holds them.
		static readonly Dictionary<IntPtr, object> objects = new Dictionary<IntPtr, object>();
		static long lastHandle;

		// The local references held now.
		public static int LocalRefs { get { int n = 0; foreach (object o in objects.Values) if (!(o is Method)) n++; return n; } }

		public static void DeleteLocalRef(IntPtr obj) { objects.Remove(obj); }

		static IntPtr Handle(object o)
		{
			IntPtr h = new IntPtr(++lastHandle);
			objects[h] = o;
			return h;
		}

		static object Get(IntPtr h)
		{
			object o;
			return objects.TryGetValue(h, out o) ? o : null;
		}

		public static int AttachCurrentThread() { return 0; }

		public static IntPtr FindClass(string name) { return Handle(name); }

		public static IntPtr GetStaticMethodID(IntPtr clazz, string name, string sig)
		{
			string cls = Get(clazz) as string ?? "";
			Method m = new Method();
			m.cls = cls.Substring(cls.LastIndexOf('/') + 1);
			m.name = name;
			return Handle(m);
		}

		public static IntPtr NewStringUTF(string bytes) { return Handle(bytes); }
		public static IntPtr ToByteArray(byte[] array) { return Handle(array); }
		public static byte[] FromByteArray(IntPtr array) { return Get(array) as byte[]; }

		public static bool CallStaticBooleanMethod(IntPtr clazz, IntPtr methodID, jvalue[] args)
		{
			object r = Call(methodID, args);
			return r is bool && (bool)r;
		}

		public static void CallStaticVoidMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { Call(methodID, args); }

		public static IntPtr CallStaticObjectMethod(IntPtr clazz, IntPtr methodID, jvalue[] args)
		{
			object r = Call(methodID, args);
			return r is IntPtr ? (IntPtr)r : IntPtr.Zero;
		}

		public static int CallStaticIntMethod(IntPtr clazz, IntPtr methodID, jvalue[] args)
		{
			object r = Call(methodID, args);
			return r is int ? (int)r : 0;
		}

		public static float CallStaticFloatMethod(IntPtr clazz, IntPtr methodID, jvalue[] args)
		{
			object r = Call(methodID, args);
			return r is float ? (float)r : 0f;
		}

		public static string CallStaticStringMethod(IntPtr clazz, IntPtr methodID, jvalue[] args)
		{
			return Call(methodID, args) as string ?? "";
		}

		// The Java side: the answer of each method by name; null when it has nothing to give.
		static object Call(IntPtr methodID, jvalue[] args)
		{
			Method m = Get(methodID) as Method;
			if (m == null) return null;
			string call = m.cls + "." + m.name;
			Calls.Add(call);
			switch (call) {
			case "Core.getAppVersionName": return DeviceSettings.AppVersionName;
			case "Core.getUniqueID": return DeviceSettings.UniqueID;
			case "Core.getPackageName": return DeviceSettings.PackageName;
			case "Core.getAndroidSDKVersion": return DeviceSettings.AndroidSDKVersion;
			case "Core.getScreenDensity": return DeviceSettings.ScreenDensity;
			case "Core.getDPI": return args[0].f * DeviceSettings.ScreenDensity;
			case "Core.IsGoogleTV": return DeviceSettings.TV;
			// No key is ever made or read.
			case "Core.kryp":
			case "Core.dkryp": return "";
			case "Analytics.track":
			case "Analytics.trackAndDispatch":
				Debug.Log("[Analytics] " + (Get(args[0].l) as string));
				return true;
			case "GameServices.signIn":
				Send("GameServices_onSignInFailed", "");
				return null;
			// Billing is initialized (getState 2, Inapp.State.STATE_INITIALIZED) and no purchase goes through.
			case "Inapp.getState": return 2;
			case "Inapp.purchase":
				Send("Inapp_onPurchaseNOK", Get(args[0].l) as string ?? "");
				return null;
			case "Font.makeTexture": return ToByteArray(new byte[0]);
			}
			// Platform checks, getDebug, isSignedIn, ads, getPrice...: the defaults (false, 0, "", nothing).
			return null;
		}

		// What UnitySendMessage does: one string to a method of the receiver object.
		static void Send(string eventName, string arg)
		{
			GameObject go = GameObject.Find("AndroidEventHandler");
			if (go != null) go.SendMessage(eventName, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
