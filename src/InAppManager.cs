/*
 * Tracks in-app purchase readiness, starts purchases through PluginScript, and turns confirmed
 * purchases into unlocked shop items and a persisted paid flag. Start derives readiness from the
 * plugin state and restores the flag through checkL; price lookups and purchase results arrive
 * later as callbacks. setL writes the flag to PlayerPrefs under "l" through PluginScript's getK,
 * and checkL reads it back through getDK to set the static paid and removeAdd fields. Encrypt,
 * Decrypt and getMagicKey are static string helpers alongside this flow.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using AndroidPlugin;

using UnityEngine;

public class InAppManager : MonoBehaviour
{

	// OBJET
	
	public UILabel coins;
	
	/// <summary>
	/// Set in Awake, which Unity runs before any Start, so other scripts can use Instance from
	/// their own Start.
	/// </summary>
	private static InAppManager instance = null;
	public int[] prices;
	public bool inAppReady;
	
	// Use this for initialization
	void Start ()
	{
		prices= new int[11];
		inAppReady=false;
		// Ready only when the plugin state is STATE_INITIALIZED and
		// AndroidPlugin.Core.IsGoogleTV() is false.
		inAppReady=Inapp.CurrentState==AndroidPlugin.Inapp.State.STATE_INITIALIZED;

		if(AndroidPlugin.Core.IsGoogleTV())
		{
			inAppReady=false;
		}
		 
		// Restores removeAdd from the stored value at startup.
		checkL();
	}
	
	void Awake ()
	{
		instance = this;
	}

	public static InAppManager Instance
	{
		get { return instance; }		
	}
	

	public void Refresh ()
	{
	}
	
	public void checkInAppPrice()
	{
		// An empty price for the first listed product triggers a fetch and leaves inAppReady
		// unchanged until OnInAppPrice arrives.
		if(string.IsNullOrEmpty(PluginScript.Instance.listInApp[0].price))
		{
			PluginScript.Instance.retrieveInfoInApp();
			return;
		}
		inAppReady=true;
	}
	
	public void OnInAppPrice(string identifier, string price)
	{
		// Any price callback marks the store ready; identifier and price are not used.
		inAppReady=true;
	}
	
	public void BuyInApp(ItemShop item)
	{
		// Purchases are silently ignored until readiness is set.
		if(!inAppReady)
		{
			return;
		}
		PluginScript.Instance.track("InApp/tryBuy/"+item.id);
		string desc= TextManager.GetText(item.desc);
		string title= TextManager.GetText(item.title);
		PluginScript.Instance.showBuyFeature(item.id_googleplay,title,desc);
		
	}
	
	public void OnInAppBuyRefunded(string identifier)
	{
		PluginScript.Instance.track("InApp/buyRefunded/"+identifier);
	}
	
	public void OnInAppBuyNOK(string identifier)
	{
		PluginScript.Instance.track("InApp/buyNOK/"+identifier);
	}
	
	public void OnInAppBuyOK(string identifier)
	{
		PluginScript.Instance.track("InApp/buyOK/"+identifier);

		PluginScript.Instance.hidePub();
		// Every confirmed purchase, whatever the product, marks the player as paid and persists it
		// before the product-specific unlock.
		PaidAndroidInApp();
		// Identifiers are compared lowercased; an unknown one unlocks nothing, but the shop UI
		// still refreshes and the sound plays.
		switch(identifier.ToLower())
		{
			case "com.renrivan.game.fireman.extralevel1":
				VarsManager.Instance.setObjetShopStep("extralevel1",1);
				break;
			case "com.renrivan.game.fireman.extralevel2":
				VarsManager.Instance.setObjetShopStep("extralevel2",1);
				break;
			case "com.renrivan.game.fireman.extralevel3":
				VarsManager.Instance.setObjetShopStep("extralevel3",1);
				break;

			case "com.renrivan.game.fireman.extraskin1":
				VarsManager.Instance.setObjetShopStep("custom_fireman_skin1",1);
				break;
			case "com.renrivan.game.fireman.extraskin2":
				VarsManager.Instance.setObjetShopStep("custom_fireman_skin2",1);
				break;
			case "com.renrivan.game.fireman.extraskin3":
				VarsManager.Instance.setObjetShopStep("custom_fireman_skin3",1);
				break;
			case "com.renrivan.game.fireman.extraskin4":
				VarsManager.Instance.setObjetShopStep("custom_fireman_skin4",1);
				break;
			case "com.renrivan.game.fireman.extraskin5":
				VarsManager.Instance.setObjetShopStep("custom_fireman_skin5",1);
				break;
			case "com.renrivan.game.fireman.extraskin6":
				VarsManager.Instance.setObjetShopStep("custom_fireman_skin6",1);
				break;
			case "com.renrivan.game.fireman.pet1":
				VarsManager.Instance.setObjetShopStep("custom_pet1",1);
				break;
			case "com.renrivan.game.fireman.pet2":
				VarsManager.Instance.setObjetShopStep("custom_pet2",1);
				break;
			case "com.renrivan.game.fireman.pet3":
				VarsManager.Instance.setObjetShopStep("custom_pet3",1);
				break;
			case "com.renrivan.game.fireman.pet4":
				VarsManager.Instance.setObjetShopStep("custom_pet4",1);
				break;
			case "com.renrivan.game.fireman.pet5":
				VarsManager.Instance.setObjetShopStep("custom_pet5",1);
				break;
			case "com.renrivan.game.fireman.pet6":
				VarsManager.Instance.setObjetShopStep("custom_pet6",1);
				break;
			case "com.renrivan.game.fireman.pet7":
				VarsManager.Instance.setObjetShopStep("custom_pet7",1);
				break;
			case "com.renrivan.game.fireman.pet8":
				VarsManager.Instance.setObjetShopStep("custom_pet8",1);
				break;
			case "com.renrivan.game.fireman.doublemoney":
				VarsManager.Instance.setObjetShopStep("upgrade_piecex2",1);
				// Buying one doubler sets the combined pack's step to -1, while the combined pack
				// sets all three steps to 1.
				VarsManager.Instance.setObjetShopStep("upgrade_piecesxp",-1);
				break;
			case "com.renrivan.game.fireman.doublexp":
				VarsManager.Instance.setObjetShopStep("upgrade_xpx2",1);
				VarsManager.Instance.setObjetShopStep("upgrade_piecesxp",-1);
				break;
			case "com.renrivan.game.fireman.doublexpmoney":
				VarsManager.Instance.setObjetShopStep("upgrade_piecesxp",1);
				VarsManager.Instance.setObjetShopStep("upgrade_piecex2",1);
				VarsManager.Instance.setObjetShopStep("upgrade_xpx2",1);				
				break;
			case "com.renrivan.game.fireman.all":
				ItemShop.unlockAll();
				break;
		}
		MenusManager.Instance.updateUIShop();
		Sounds.snd_ui_shop_ok.Play();
	}
	
	public void setL()
	{
		// Paid state is stored as the plugin's getK value for "removeads"; unpaid stores an empty
		// string.
		if(paid)
		{
			string sl=PluginScript.Instance.getK("removeads");
			PlayerPrefs.SetString("l",sl);
		}
		else
		{
			PlayerPrefs.SetString("l",string.Empty);
		}
		PlayerPrefs.Save();
	}

	public void checkL()
	{
		string sl=PlayerPrefs.GetString("l",string.Empty);
		// A non-empty value whose getDK result is not "removeads" leaves paid and removeAdd as
		// they were.
		if(sl!=string.Empty)
		{
			if(PluginScript.Instance.getDK(sl)=="removeads")
			{
				paid=true;
				removeAdd=true;
			}
		}
		else
		{
			removeAdd=false;
		}

	}
	
	public void PaidAndroidInApp()
	{
		paid=true;
		setL();
		// Order matters: paid is set, setL persists it, then checkL rereads the stored value to
		// update removeAdd.
		checkL();
	}
	
	public void PaidIOSInApp()
	{
		paid=true;
		setL();
		checkL();
	}
	
	public void RefundedAndroidInApp()
	{
		paid=false;
		setL();
		checkL();
	}
	
	/// <summary>
	/// Static, so the flags are shared by every instance and survive scene changes.
	/// </summary>
	private static bool paid;
	private static bool removeAdd;

	public bool shouldRemoveAdd(){return removeAdd;}

	
	public static string Encrypt(string strIn, string strKey)
	{
		string val=string.Empty;
		
		for(int i=0;i<strIn.Length;i++)
		{
			// Each character is XORed with the key character at the same index modulo key length
			// and written as four decimal digits.
			val+=string.Format("{0:0000}",strIn[i]^strKey[i%strKey.Length]);
		}
		return val;
	}
	
	public static string getMagicKey()
	{
		string name="sesame";
		string key=PlayerPrefs.GetString(name,string.Empty);
		
		// Generated once and stored under "sesame"; later calls return the stored value.
		if(key==string.Empty)
		{
			byte[] bytes=new byte[4];
			RandomNumberGenerator.Create().GetBytes(bytes);
			// Example: a UInt32 of 123456789 gives 123456789 % 1000000 = 456789, so the key is
			// "1456789"; keys always have seven digits, from 1000000 to 1999999.
			key = (1000000+(int)(BitConverter.ToUInt32(bytes,0)%1000000)).ToString();
			
			PlayerPrefs.SetString(name,key);
			PlayerPrefs.Save();
			
		}
		
		return key;
	}
	
	public static string Decrypt(string strIn, string strKey)
	{
		string val=string.Empty;
		
		// Reads four-digit groups as Encrypt writes them, so the input length must be a multiple
		// of four; each group is XORed with key character i/4 modulo key length.
		for(int i=0;i<strIn.Length;i+=4)
		{
			byte c=Convert.ToByte(strIn.Substring(i,4));
			val+=(char)(c^strKey[(i/4)%strKey.Length]);
		}
		return val;
	}
	
	private static Dictionary<string,int> bh;
}
