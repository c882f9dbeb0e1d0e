/*
 * Builds the modern-mode level list, opening every level up to the highest stored under
 * MaxOtherPlayed (default 1), and pans the background texture as the snap scroll moves. Init, run
 * from the context menu, fills Levels from the grandchildren of ScrollView/Content and numbers
 * them from 1. UpdateMaxLevelPlayed raises the stored maximum and opens the item for that level.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;
using System.Collections.Generic;
using UnityEngine.UI;


public class ModernPage : BasePage {
	public const string MaxOtherPlayed = "maxOtherPlayed";


	public List<ModernLevelItem> Levels; 
	public Image ImgBackground;
	public HorizontalScrollSnap Scroll;
	public void Start()
	{
		Scroll.OnScrollDelta += (float delta)=> {
				// The texture offset follows each scroll delta, so the background slides with the
				// pages.
				ImgBackground.material.mainTextureOffset += Vector2.right * delta;//Transition
			};
	
		int maxPlayed = PlayerPrefs.GetInt(MaxOtherPlayed,1);
		for (int i = 0, iMax= Levels.Count; i < iMax ;i++ ) {
			
			// With maxPlayed 3, indices 0 to 2 (levels 1 to 3) are open.
			Levels[i].GetComponent<ModernLevelItem>().Init(i+1, i < maxPlayed);

		}
	}

	public void UpdateMaxLevelPlayed(int level)
	{
		
		if (level > PlayerPrefs.GetInt (MaxOtherPlayed, 1)) {
			PlayerPrefs.SetInt (MaxOtherPlayed, level);
			// level is 1-based, so it must lie within 1 to Levels.Count.
			Levels[level-1].Init(level, true);
		}
	}

	[ContextMenu("InitLevel")]

    void Init()
    {

        Levels = new List<ModernLevelItem>();

		Transform Root = transform.FindChild ("ScrollView").FindChild ("Content");
		foreach (Transform root in Root) {
			foreach (Transform child in root) {
				Levels.Add (child.GetComponent<ModernLevelItem> ());
			}
		}
		for (int i = 0, iMax= Levels.Count; i < iMax ;i++ ) {
			Levels[i].LevelInfor.Level = i+1;
			Levels[i].name = "Level " + (i+1);
			Levels[i].transform.FindChild ("LevelName").GetComponent<Text> ().text = (i+1).ToString();
		}
    }
}


[System.Serializable]
public class ModernInfor {
	public int Level;
	public int IsOpen;
}
