/*
 * Opens the developer's store page in the browser when the button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAbout : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GetComponent<Button>().onClick.AddListener(ButtonAboutClicked);
	}

    void ButtonAboutClicked()
    {
        Application.OpenURL("https://apps.example/developer/sample-studio");
    }
}
