/*
 * Shows the player's rank icon, title and XP bar. It refreshes on enable, and when the addXp flag
 * is set it grants xpToAdd once and clears the flag.
 */
using UnityEngine;


public class ItemRang : MonoBehaviour
{
	public UISprite spriteIcone;
	public UISprite spriteBarre;
	public UISprite spriteBarreBase;
	public UILabel labelRang;
	public UILabel labelXp;
	
	public int xpToAdd;
	
	public bool addXp;
	
	public void OnEnable()
	{
		updateUI();
	}
	
	public void Update()
	{
		if(addXp)
		{
			VarsManager.Instance.addXp(xpToAdd);
			updateUI();
			addXp = false;
		}
	}
	
	public void updateUI()
	{
		if(VarsManager.Instance == null)
		{
			return;
		}
		int xp = VarsManager.Instance.getXp();
		// Rank 0 has no icon, so the icon object is hidden.
		if(VarsManager.Instance.rang > 0)
		{
			spriteIcone.gameObject.SetActiveRecursively(true);
			spriteIcone.spriteName = "Rank"+VarsManager.Instance.rang;
		}
		else
		{
			spriteIcone.gameObject.SetActiveRecursively(false);
		}
		
		labelRang.text = VarsManager.Instance.tabRang[VarsManager.Instance.rang].titre;
		if(VarsManager.Instance.rang < VarsManager.Instance.tabRang.Length)
		{
			
			int val = VarsManager.Instance.getXpNeeded(xp);
			int maxXp;
			
			// At the last rank the bar's maximum is that rank's own threshold.
			if(VarsManager.Instance.rang+1 < VarsManager.Instance.tabRang.Length)
			{
				maxXp = VarsManager.Instance.tabRang[VarsManager.Instance.rang+1].xpRequired;
			}
			else
			{
				maxXp = VarsManager.Instance.tabRang[VarsManager.Instance.rang].xpRequired;
			}
			labelXp.text = val+"/"+maxXp;
			// Fill spans 0.1 to 0.9; e.g. 50 of 200 XP gives 0.1 + 0.25*0.8 = 0.3.
			spriteBarre.fillAmount = 0.1f + ((float)val/(float)maxXp)*0.8f;
		}
		else
		{
			labelXp.text ="yeah!";
		}
	}
}
