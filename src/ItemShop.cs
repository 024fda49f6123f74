/*
 * Represents a shop entry with a per-step rank requirement and a purchase step read from saved
 * data when built. buy either hands off to in-app purchase or charges coins that scale with the
 * step. unlock then advances and saves the step. A step of -1 blocks both, and some ids change
 * other items' steps after a coin purchase.
 */
using System;

using UnityEngine;

using System.Collections.Generic;

public class ItemShop
{
	public string id;
	
	public string title;
	public string desc;
	
	public int categorie;
	
	public int step;
	public int stepMax;
	
	public int[] rangRequired;
	
	public int prixPiece;
	
	public string prixInApp = "";
	public string spriteName;
	
	public string id_googleplay;
	public string id_itunes;
	public string id_wp8store;
	
	
	public ItemShop(string id, int cat, int[] rangRequired, int prixPiece,string title, string desc, int stepMax, string spriteName, string ID_GooglePlay, string ID_iTunes, string ID_WP8Store)
	{
        this.id = id;
		categorie = cat;
		this.prixPiece = prixPiece;
		this.rangRequired = rangRequired;
		this.id_googleplay = ID_GooglePlay;
		this.id_itunes = ID_iTunes;
		this.id_wp8store = ID_WP8Store;
		
		this.stepMax = stepMax;
		
		this.spriteName = spriteName;
		
		this.title = title;
		// A null or empty description falls back to the title.
		this.desc = (desc==null || desc.Length==0)?title:desc;
		
		
		prixInApp = "";
		
		step = VarsManager.Instance.getObjetShopStep(id);

		
	}
    public bool IsInApp { get { return !string.IsNullOrEmpty(id_googleplay); } }
	
	public static void unlockAll()
	{
		List<ItemShop> listItemShop = MenusManager.Instance.listItemShop;
		for(int i=0;i<listItemShop.Count;i++)
		{
			// unlock is repeated until it returns false, taking each item to stepMax; items at -1
			// are left as they are.
			ItemShop itemShop = listItemShop[i];
			while(itemShop.unlock()==true);
		}
	}
	
	public bool unlock()
	{
		// Step -1 disables the item, and stepMax caps it, so unlock returns false in both cases.
		if(this.step<this.stepMax && this.step != -1)
		{
			this.step++;
			VarsManager.Instance.setObjetShopStep(id,this.step);
            return true;
		}
		
		return false;
	}
	
	public void buy(GameObject btn)
	{
		if(this.step<this.stepMax && this.step != -1)
		{
			// rangRequired holds one required rank per step, indexed by the current step.
			if(VarsManager.Instance.rang >= rangRequired[step])
			{
				/*buy with in app*/
				if(btn.name.Equals("ButtonInApp") && !this.prixInApp.Equals("-1"))
				{
					InAppManager.Instance.BuyInApp(this);
				}
				/*buy with coin*/
				if(btn.name.Equals("ButtonPiece") && this.prixPiece !=-1)
				{
					// Cost scales with the next step: prixPiece 100 costs 100 at step 0 and 300 at
					// step 2.
					if(VarsManager.Instance.getCoins() < this.prixPiece*(step+1))
					{
						MenusManager.Instance.mBando.GetComponent<Bando>().showBando("coin02",TextManager.GetText("res_not_enough_money"),true);
						Sounds.snd_ui_shop_nok.Play();
                        return;
					}
					VarsManager.Instance.removeCoins(this.prixPiece*(step+1));
					this.unlock();
					Sounds.snd_ui_shop_ok.Play();
					
					/*update if item have special rule*/
					/*double gain xp / double gain coin*/
					if(id.Equals("upgrade_xpx2") || id.Equals("upgrade_piecex2"))
					{
						// Buying either x2 upgrade sets the combined upgrade to -1, taking it off
						// sale.
						VarsManager.Instance.setObjetShopStep("upgrade_piecesxp",-1);
					}
					
					/*double gain xp piece*/
					if(id.Equals("upgrade_piecesxp"))
					{
						// Buying the combined upgrade sets both x2 upgrades to step 1.
						VarsManager.Instance.setObjetShopStep("upgrade_xpx2",1);
						VarsManager.Instance.setObjetShopStep("upgrade_piecex2",1);
					}
					if(id.Equals("upgrade_all"))
					{
						ItemShop.unlockAll();
					}
					MenusManager.Instance.updateUIShop();
				}
			}
			else
			{
				Sounds.snd_ui_shop_nok.Play();
				// The banner icon uses the required rank index plus one.
				MenusManager.Instance.mBando.GetComponent<Bando>().showBando("Rank"+(rangRequired[step]+1),"Rank "+VarsManager.Instance.tabRang[rangRequired[step]].titre+" "+ TextManager.GetText("res_required"),true);
			}
		}
	}
	
	/// <summary>
	/// Re-reads the saved step, e.g. after another item's purchase changed it.
	/// </summary>
	public void updateStep()
	{
		step = VarsManager.Instance.getObjetShopStep(id);
	}
}
