/*
 * Fills an achievement row from the shared achievement list, showing progress as a capped
 * percentage and greying out anything not fully complete.
 */
using UnityEngine;


public class ItemAchiev : MonoBehaviour
{
	public UISprite spriteIcone;
	public UILabel labelTitre;
	public UILabel labelDescription;
	public UILabel labelPourcentage;

	public int id;
	
	public void setItemAchiev(int i)
	{
		// Passing -1 keeps the stored id, so the same row is simply refreshed.
		if(i != -1)
		{
			id = i;
		}
		spriteIcone.spriteName = VarsManager.Instance.listAchievs[id].sprite_name;
		labelTitre.text = TextManager.GetText("res_achiev"+VarsManager.Instance.listAchievs[id].id_title+"_title");
		labelDescription.text = TextManager.GetText("res_achiev"+VarsManager.Instance.listAchievs[id].id_description+"_desc");
		// Progress is current over max steps, capped at 1; e.g. 2 of 3 gives 0.666, and the int
		// cast shows 66%.
		float pourcentage = (float)VarsManager.Instance.listAchievs[id].current_step/(float)VarsManager.Instance.listAchievs[id].max_steps;
		if(pourcentage>1)
			pourcentage = 1;
		labelPourcentage.text = (int)(pourcentage*100)+"%";
		if(pourcentage == 0)
			labelPourcentage.alpha = 0;
		else
			labelPourcentage.alpha = 1;
		
		// Below 100% the icon chosen above is replaced by the grey sprite and both texts are
		// dimmed.
		if(pourcentage != 1)
		{
			spriteIcone.spriteName = "AchievementGris";
			labelTitre.color = new Color(0.85f,0.85f,0.85f,1);
			labelDescription.color = new Color(0.8f,0.8f,0.8f,1);
		}
		else
		{
			labelTitre.color = new Color(1,1,1,1);
			labelDescription.color = new Color(1,1,1,1);
		}
	}
}
