/*
 * When a Player collider touches this object from above, the player gets a LoxoJump. The object is
 * then toggled off and on, which reruns its components' OnDisable and OnEnable.
 */
using UnityEngine;

public class Loxo : MonoBehaviour {

	public void OnCollisionEnter2D(Collision2D collision) {
		if (collision.collider.tag == "Player") {
			if (Singleton<GameController>.Instance.Player.transform.position.y > this.transform.position.y) {
				Singleton<GameController>.Instance.Player.LoxoJump();
				this.gameObject.SetActive(false);
				this.gameObject.SetActive(true);
			}
		}
	}
}
