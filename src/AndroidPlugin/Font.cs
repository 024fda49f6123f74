/*
 * Asks the Java class up/Font to render a string into a texture and returns the bytes it produces
 * as a managed array. The array carries no size, so callers read the dimensions through
 * getLastTextureWidth and getLastTextureHeight, which are separate JNI calls.
 */
using UnityEngine;

namespace AndroidPlugin
{
public class Font {

public static byte[] makeTexture(string text, float size, int color, int borders) {
	// fetch all the required information for jni callback
	AndroidJNI.AttachCurrentThread();
		
	System.IntPtr class_p  = AndroidJNI.FindClass("up/Font");
	System.IntPtr method_p = AndroidJNI.GetStaticMethodID (class_p, "makeTexture", "(Ljava/lang/String;FII)[B");
	
	jvalue[] args = new jvalue[4];
	args[0].l = AndroidJNI.NewStringUTF(text);
	args[1].f = size;
	args[2].i = color;
	args[3].i = borders;
	// [B in the descriptor is a Java byte array that comes back as an object reference;
	// FromByteArray copies it into a managed byte[], so the Java reference can be deleted right
	// after.
	System.IntPtr data_p = AndroidJNI.CallStaticObjectMethod (class_p, method_p, args);
	byte[] data = AndroidJNI.FromByteArray(data_p);
	AndroidJNI.DeleteLocalRef(data_p);
	AndroidJNI.DeleteLocalRef(args[0].l);
	AndroidJNI.DeleteLocalRef(class_p);
	return data;
}

public static int getLastTextureWidth() {
	// fetch all the required information for jni callback
	AndroidJNI.AttachCurrentThread();
	System.IntPtr class_p  = AndroidJNI.FindClass("up/Font");
	System.IntPtr method_p = AndroidJNI.GetStaticMethodID (class_p, "getLastTextureWidth", "()I");
	
	jvalue[] args = new jvalue[0];
	// call core jni
	int width = AndroidJNI.CallStaticIntMethod (class_p, method_p, args);
	// The int result needs no release, so only the class reference is deleted.
	AndroidJNI.DeleteLocalRef(class_p);
	return width;
	
}
public static int getLastTextureHeight() {
	// fetch all the required information for jni callback
	AndroidJNI.AttachCurrentThread();
	System.IntPtr class_p  = AndroidJNI.FindClass("up/Font");
	System.IntPtr method_p = AndroidJNI.GetStaticMethodID (class_p, "getLastTextureHeight", "()I");
	
	jvalue[] args = new jvalue[0];
	// call core jni
	int height = AndroidJNI.CallStaticIntMethod (class_p, method_p, args);
	AndroidJNI.DeleteLocalRef(class_p);
	return height;
}
}
}
