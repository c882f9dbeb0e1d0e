using UnityEngine;

/// <summary>
/// A short-lived trigger (tag CenterUp) over a block hit from below; a monster standing there dies.
/// </summary>
public class CenterUp : MonoBehaviour {
    public void Active() {
        GetComponent<BoxCollider2D>().enabled = true;
        Invoke("Done", 0.1f);
    }

    void Done() {
        GetComponent<BoxCollider2D>().enabled = false;
        gameObject.Recycle();
    }
}
