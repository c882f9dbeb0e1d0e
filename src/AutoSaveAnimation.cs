/*
 * EndAnimation deactivates this GameObject, hiding it until something enables it again.
 */
using UnityEngine;

public class AutoSaveAnimation : MonoBehaviour {

	public void EndAnimation()
    {
        this.gameObject.SetActive(false);
    }
}
