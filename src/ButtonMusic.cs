/*
 * Toggles an on/off flag stored in PlayerPrefs under ButtonName, where 0 means on, and shows the
 * matching sprite. A missing key reads as 0, so the default is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonMusic : MonoBehaviour {
    public Sprite MusicOn;
    public Sprite MusicOff;
    public string ButtonName = "Music";

    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(ButtonMusicClick);
    }

    void ButtonMusicClick()
    {
        // Only the "Music" button also stops or restarts BgSound; other names only flip the stored
        // flag.
        if (ButtonName == "Music")
        {
            if (PlayerPrefs.GetInt(ButtonName) == 0)
            {
                PlayerPrefs.SetInt(ButtonName, 1);
                SoundController.Instance.StopBackgroundSound();
            }
            else
            {
                PlayerPrefs.SetInt(ButtonName, 0);
                SoundController.Instance.PlayBackgroundSound(SoundController.Instance.BgSound, true);
            }
        }
        else
        {
            if (PlayerPrefs.GetInt(ButtonName) == 0)
            {
                PlayerPrefs.SetInt(ButtonName, 1);
                
            }
            else
            {
                PlayerPrefs.SetInt(ButtonName, 0);
            }
        }
        ChangeSprite();
        
    }

    void OnEnable()
    {
        // Syncs the sprite with the saved flag whenever the button is shown, since another button
        // may have changed it.
        GetComponent<Image>().sprite = PlayerPrefs.GetInt(ButtonName) == 0 ? MusicOn : MusicOff;
    }

    private void ChangeSprite()
    {
        GetComponent<Image>().sprite = PlayerPrefs.GetInt(ButtonName) == 0 ? MusicOn : MusicOff;
    }
}
