/*
 * Fires bullets from its first child while it overlaps an "Active" trigger, and stops when it
 * leaves or is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Boss : MonoBehaviour {

    public GameObject Bullet;
    
    void Awake() {
        this.gameObject.SetActive(false);
	}

    void OnEnable() {
        // Puts the fire point back on the boss's origin each time it is enabled.
        transform.GetChild(0).localPosition = Vector2.zero;
    }

    public void OnTriggerEnter2D(Collider2D coll) {
        if (coll.tag == "Active") {
            // First shot comes after 0.01–0.99 s, since the integer range excludes 100, then every
            // 2 s.
            InvokeRepeating("Attack", Random.Range(1, 100) / 100f, 2);
        }
    }

    public void OnTriggerExit2D(Collider2D coll) {
        if (coll.tag == "Active") {
            CancelInvoke("Attack");
        }
    }

    void OnDisable() {
        CancelInvoke("Attack");
    }

    public void Attack() {
        GameObject bullet = Bullet.Spawn(transform.GetChild(0).position);
        // Parenting to the controller keeps the bullet's movement independent of the boss.
        bullet.transform.SetParent(Singleton<GameController>.Instance.transform);
    }
}
