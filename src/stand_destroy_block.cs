/*
 * Init places the block relative to its parent. A player whose position is above the block
 * schedules a break, which spawns a break effect and then recycles the block.
 */
using UnityEngine;

/// <summary>
/// Breaks 0.3 s after the player lands on it.
/// </summary>
public class stand_destroy_block : MonoBehaviour {
    public void Init(Vector2 pos) {
        transform.localPosition = pos;
    }

    void OnCollisionEnter2D(Collision2D coll) {
        if (coll.collider.tag == "Player" && GameController.Instance.Player.transform.position.y > transform.position.y) {
            // Restarting the timer keeps repeated landings down to a single break.
            CancelInvoke("Break");
            Invoke("Break", 0.3f);
        }
    }

    void Break() {
        GameData.Instance.CreateBreak(transform.position);
        gameObject.Recycle();
    }

    void OnDisable() {
        CancelInvoke("Break");
    }
}
