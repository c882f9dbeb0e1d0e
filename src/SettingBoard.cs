/*
 * Button handlers that switch between the home page and the settings page.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SettingBoard : MonoBehaviour
{
    public void CloseBoard()
    {
        PageManager.Instance.ShowPage("HomePage", true);
    }

    public void ShowBoardSetting()
    {
        PageManager.Instance.ShowPage("SettingPage", true);
    }
}
