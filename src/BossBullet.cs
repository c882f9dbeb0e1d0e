/*
 * Moves left at 3 units per second and is recycled when it leaves an "Active" collider.
 */
using UnityEngine;

public class BossBullet : MonoBehaviour {

    private Vector3 _speed = new Vector2(-3, 0);

    void Update() {
        transform.position += _speed * Time.deltaTime;
    }

    void OnTriggerExit2D(Collider2D coll) {
        if (coll.tag == "Active") {
            this.gameObject.Recycle();
        }
    }
}
