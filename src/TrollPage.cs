/*
 * Sets up troll-mode level items, one for each PannelContain child in order, opening every level
 * up to the highest stored under MaxTrollPlayed (default 1). UpdateMaxLevelPlayed raises that
 * maximum and opens the matching item.
 */
using UnityEngine;

public class TrollPage : BasePage {
	public const string MaxTrollPlayed = "maxTrollPlayed";

	public RectTransform Title;
	public Transform PannelContain;
    public override void ShowPage()
    {
		// Resetting to y 100 makes the 0.3 s slide to -108 replay on every show.
		Title.anchoredPosition = new Vector2(Title.anchoredPosition.x, 100);
		LeanTween.moveY (Title, -108, 0.3f);
        base.ShowPage();
    }

	void Start()
	{
		int maxPlayed = PlayerPrefs.GetInt (MaxTrollPlayed, 1);
		for (int i = 0, iMax = PannelContain.childCount; i < iMax; i++) {
			PannelContain.GetChild (i).GetComponent<TrollItem> ().Init (i + 1, i < maxPlayed);
		}
	}

	public void UpdateMaxLevelPlayed(int level)
	{

		if (level > PlayerPrefs.GetInt (MaxTrollPlayed, 1)) {
			PlayerPrefs.SetInt (MaxTrollPlayed, level);
			// Child index is level - 1, and that child needs a TrollItem.
			PannelContain.GetChild (level - 1).GetComponent<TrollItem>().Init(level, true);
		}
	}
}
