using UnityEngine;

public class StagePage : BasePage {
	public RectTransform Title;
	/// <summary>
	/// Each time the page shows, the title is reset to y 100 and eased down to -108 over 0.3 s.
	/// </summary>
	public override void ShowPage()
	{
		Title.anchoredPosition = new Vector2(Title.anchoredPosition.x, 100);
		LeanTween.moveY (Title, -108, 0.3f).setEase (LeanTweenType.easeInOutQuad);
		base.ShowPage ();
	}
}
