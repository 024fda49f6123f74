/*
 * On Awake, sets each reference font's replacement for TextManager.Lang, pairing listFontRef with
 * an entry's listFont by index. The last entry is used when no earlier entry matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class ManagerFont : MonoBehaviour 
{
	
	public List<UIFont> listFontRef;
	public List<FontReplace> listFontReplacement;
	
	void Awake()
	{
		for(int i = 0; i < listFontReplacement.Count; i++)
		{
			if(i == listFontReplacement.Count-1)
			{
				for(int j = 0; j < listFontRef.Count; j++)
				{
					listFontRef[j].replacement = listFontReplacement[i].listFont[j];
				}
			}
			else
			{
				if(listFontReplacement[i].lng == TextManager.Lang)
				{
					for(int j = 0; j < listFontRef.Count; j++)
					{
						listFontRef[j].replacement = listFontReplacement[i].listFont[j];
					}
				
					break;
				}
			}
		}
	}
}
