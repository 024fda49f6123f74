/*
 * Keeps downloaded icons on disk in an imgcache folder under persistent data, one file per URL.
 * getImageCache starts a coroutine that either reads the cached file or downloads the image,
 * re-encodes it as PNG and stores it. It then optionally notifies a target object by SendMessage
 * and fills the given button with the bytes. A single instance is kept through Awake and exposed
 * as Instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using System.IO;

public class IntroScreenImageCacheManager : MonoBehaviour {

	private static IntroScreenImageCacheManager instance = null;

	public static IntroScreenImageCacheManager Instance {
		get {
			return instance;	
		}
	}
	
	void Awake(){

		// A second copy destroys itself and its GameObject, leaving the first one as Instance.
		if (instance != null && instance != this){
			 
			Destroy(this);
			Destroy(this.gameObject);
			Debug.Log("Destroy ImageCacheManager instance !");
			
		}else{
			instance = this;	
		}

		
		
	}
	
	public string getFilename(string url){
		return Txt2Alphanumeric(url);
	}
	
	public bool isUrlInCache(string url){
		string fname = getFilename(url);
		
		// A null URL yields an empty name, so it never counts as cached.
		if (fname == string.Empty)
			return false;
			
		return File.Exists(Application.persistentDataPath+"/imgcache/"+fname);
	}
	
	public void saveImageCache(string url, byte[] b){
		// Empty data is logged and not written; the folder is created on first save, and an
		// existing file of the same name is overwritten.
		if (b.Length == 0){
			Debug.LogError("Photo vide");
			return;
		}
		
		if (!Directory.Exists(Application.persistentDataPath+"/imgcache/")){
			Directory.CreateDirectory(Application.persistentDataPath+"/imgcache/");	
		}
		
		WriteFully(Application.persistentDataPath+"/imgcache/"+getFilename(url), b);
	}
	
	public void getImageCache(IntroScreenButton button, string url, GameObject targetNotify, string callbackFunction, string appName, string urlMarket){
		StartCoroutine(getImageCacheCoroutine(button, url, targetNotify, callbackFunction, appName, urlMarket));	
	}
	
	private IEnumerator getImageCacheCoroutine(IntroScreenButton button, string url, GameObject targetNotify, string callbackFunction, string appName, string urlMarket){
		
		byte[] b = null;
		
		if (string.IsNullOrEmpty(url)){
			b = new byte[0];
		}
		
		
		if (isUrlInCache(url)){
		
			string fname = getFilename(url);
			
			if (fname == string.Empty)
				b = new byte[0];
						
			using (FileStream fs = File.OpenRead(Application.persistentDataPath+"/imgcache/"+fname)) {
				b = ReadFully(fs);
			}
			
			if (targetNotify != null) {
				targetNotify.SendMessage(callbackFunction, SendMessageOptions.DontRequireReceiver);
			}
			
			
		}else{
			
			// On a miss the image is decoded to a texture and re-encoded as PNG before saving; on
			// a network error b becomes empty and nothing is saved.
			WWW www = new WWW(url);
			yield return www;

			if (string.IsNullOrEmpty(www.error))
			{
				Texture2D tex = www.texture;
				b = tex.EncodeToPNG();
				Destroy(tex);
				
				saveImageCache(url, b);
			}else{
				Debug.LogError("Erreur réseau, pas d'image !");
				b = new byte[0];
			}
			www.Dispose();
			
			if (targetNotify != null) {
				targetNotify.SendMessage(callbackFunction, SendMessageOptions.DontRequireReceiver);
			}
		}
			
		// Ten bytes or fewer, including the empty arrays from errors, count as no image, so the
		// button gets only its label and link.
		if (b.Length > 10){
			button.setImageAndLabelInList (b, appName, urlMarket);
		}
		else{
			button.setImageAndLabelInList (null, appName, urlMarket);
		}	
		

		
	}

	public static byte[] ReadFully(Stream input) {
	    byte[] buffer = new byte[16 * 1024];
	    using (MemoryStream ms = new MemoryStream()) {
	        int read;
	        while ((read = input.Read(buffer, 0, buffer.Length)) > 0) {
	            ms.Write(buffer, 0, read);
	        }
	        return ms.ToArray();
	    }
	}
		
	public static void WriteFully (string path, byte[] bytes)
	{
	    using (var f = new FileStream (path, FileMode.Create, FileAccess.Write, FileShare.Read))
	        f.Write (bytes, 0, bytes.Length);
	}
	
	
	
	public static string Txt2Alphanumeric(string Text)
	{
		if (Text == null)
		{
			return string.Empty;
		}
		System.Text.StringBuilder buff = new System.Text.StringBuilder();
		string t = null;
			t = Text.Trim().ToLower();
		char c = default(char);
		for (int i = 0; i <= t.Length - 1; i++)
		{
			c = t[i];
			if (@"abcdefghijklmnopqrstuvwxyz1234567890".Contains(c.ToString()))
			{
				buff.Append(c);
			}
		}
		return buff.ToString();
	}
	
}
