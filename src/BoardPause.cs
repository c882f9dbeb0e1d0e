/*
 * Pause panel buttons: resume play, or go back home and reset player and game state.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoardPause : MonoBehaviour {
    public Text TxtButtonHome;

    public void ButtonContinue() {
        ManagerAds.HideBanner();
        this.gameObject.SetActive(false);
        // Restores the normal time scale so Update and physics run at full speed again.
        Time.timeScale = 1f;
    }

    public void ButtonHome() {
        // Home is left only if the page manager accepts the back action; otherwise nothing
        // changes.
        if (!PageManager.Instance.ButtonBackClick())
            return;
        ManagerAds.ShowBanner();
        this.gameObject.SetActive(false);
        Time.timeScale = 1f;
        Singleton<GameController>.Instance.Player.gameObject.SetActive(false);
		Singleton<GameController>.Instance.Player.BatTu = false;
 		Singleton<GameController>.Instance.Player.CanAttack = false;
        Singleton<GameController>.Instance.Player.IsChild = true;
        // Player flags are reset before the data reset and the switch to home music.
        Singleton<GameData>.Instance.ResetAll();
        SoundController.Instance.PlayBackgroundSound(SoundController.Instance.HomeSound, true);
    }
}
