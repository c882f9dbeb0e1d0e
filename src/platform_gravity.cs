using UnityEngine;

/// <summary>
/// Stays where it is placed until the player lands on it, then falls.
/// </summary>
public class platform_gravity : platform_base {
    void OnEnable() {
        GetComponent<Rigidbody2D>().gravityScale = 0;
    }

    protected override void Move() {
    }

    void OnCollisionEnter2D(Collision2D coll) {
        if (coll.collider.tag == "Player" && GameController.Instance.Player.transform.position.y > transform.position.y)
            GetComponent<Rigidbody2D>().gravityScale = 1;
    }
}
