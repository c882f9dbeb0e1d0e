/*
 * When a controller exists, the button logs in if the user is logged out, and otherwise shares a
 * link.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class ButtonFacebook : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GetComponent<Button>().onClick.AddListener(ButtonFacebookClicked);
	}

    void ButtonFacebookClicked()
    {
        // Without a controller instance the click is ignored.
        if (FacebookController.Ins == null)
            return;
        if (!FB.IsLoggedIn)
        {
            FacebookController.Ins.LoginFacebook();
        }
        else
        {
            FacebookController.Ins.ShareLink();
        }
    }

    
}
