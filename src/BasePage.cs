/*
 * Pages are shown and hidden by switching their whole GameObject on or off; both methods can be
 * overridden.
 */
using UnityEngine;

public class BasePage : MonoBehaviour {
    public virtual void ShowPage() {
        gameObject.SetActive(true);
    }

    public virtual void HidePage() {
        gameObject.SetActive(false);
    }
}
