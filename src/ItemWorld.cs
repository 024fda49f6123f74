/*
 * Fills one world's level page. It builds 24 level cards under the grid on first use and wires key
 * navigation on TV devices. It then turns the saved progression into a per-world level bound,
 * configures each card and repositions the grid.
 */
using UnityEngine;


public class ItemWorld : MonoBehaviour
{
	public UIGrid uiGridLevel;
	
	public GameObject prefabItemLevel;

	private ItemLevel[] itemLevel;
	
	public int idWorld;
	
	public void setItemWorld2(int idWorld)
	{
		// The 24 cards are built once; their key navigation is set again on every call, as it
		// depends on the world and on which bonus cards are hidden.
		if(itemLevel == null)
		{
			collider.enabled = false;
			itemLevel = new ItemLevel[24];
			for(int i=0;i<24;i++)
			{
				GameObject g =(GameObject) GameObject.Instantiate(this.prefabItemLevel);
				Transform t = g.transform;
				t.parent = this.uiGridLevel.transform;
				t.localScale = Vector3.one;
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
				
				g.name = idWorld+" - "+i;
				
				itemLevel[i] = g.GetComponent<ItemLevel>();
			}
		}
		// Key navigation exists only on TV devices; elsewhere the cards drop their UIButtonKeysExt.
		if(AndroidPlugin.Core.IsGoogleTV() || AndroidPlugin.Core.IsLexibox())
		{
			for(int i=0;i<24;i++)
			{
				UIButtonKeysExt button =  this.uiGridLevel.transform.GetChild(i).GetComponent<UIButtonKeysExt>();
				// The grid is 6 cards wide and 4 rows high. Down and up move by 6. A row's right
				// end links to the next-world button for worlds below 3, and a row start links
				// left to the previous-world button above world 1.
				if(i == 0)
				{
					button.startsSelected = true;
				}
				if(i<18)
				{
					button.selectOnDown = this.uiGridLevel.transform.GetChild(i+6).GetComponent<UIButtonKeysExt>();
				}
				if(i>5)
				{
					button.selectOnUp = this.uiGridLevel.transform.GetChild(i-6).GetComponent<UIButtonKeysExt>();
				}
				if(i<23)
				{
					if((i+1)%6 == 0)
					{
						button.selectOnRight = idWorld<3 ? MenusManager.Instance.buttonWorldRight.GetComponent<UIButtonKeysExt>() : null;
					}
					else
					{
						button.selectOnRight = this.uiGridLevel.transform.GetChild(i+1).GetComponent<UIButtonKeysExt>();
					}
					
					if(i%6 == 0)
					{
						button.selectOnLeft = idWorld>1 ? MenusManager.Instance.buttonWorldLeft.GetComponent<UIButtonKeysExt>() : null;
						button.selectOnRight = this.uiGridLevel.transform.GetChild(i+1).GetComponent<UIButtonKeysExt>();
					}
				}
				// For i above 0 this overwrites the row-start link, so only card 0 keeps the
				// previous-world button on its left.
				if(i>0)
				{
					button.selectOnLeft = this.uiGridLevel.transform.GetChild(i-1).GetComponent<UIButtonKeysExt>();
				}
				
				// A hidden bonus card (same rule as ItemLevel, with i-18 as object index) clears
				// the down link of the card above it.
				if(i>17)
				{
					if((i<23 && VarsManager.Instance.getObjetCache( idWorld,i-18) == false && VarsManager.Instance.getObjetShopStep("extralevel"+idWorld) !=1)|| (i==23 && VarsManager.Instance.getObjetShopStep("extralevel"+idWorld) !=1))
					{
						button.selectOnUp.GetComponent<UIButtonKeysExt>().selectOnDown = null;
					}
				}
			}
		}
		this.idWorld = idWorld;
		
		// Progression packs world*1000+level; e.g. 2007 is world 2, level 7. Unreached worlds get
		// -1 (all locked), and passed worlds get 0.
		int progression = VarsManager.Instance.getProgression();
		int wProgression = progression/1000;
		int lProgression = progression-(wProgression)*1000;
		if(wProgression < idWorld)
		{
			lProgression = -1;
		}
		else if(wProgression > idWorld)
		{
			lProgression = 0;
		}
		
		for(int i=0;i<24;i++)
		{
			itemLevel[i].setItemLevel(idWorld, (i+1), lProgression);
		}
		
		
	
		uiGridLevel.Reposition();
		
	}
}
