/*
 * A bird enemy that flies sideways, faces the way it moves and has its upward speed capped.
 * KillMonster turns it upside down, switches off its colliders and pops it upward. OnEnable
 * restores the live state, so a bird that is enabled again starts fresh.
 */
using UnityEngine;

public class Bird : MonoBehaviour {
	private bool isLive = true;
	void OnEnable () {
		// Taking the absolute y undoes the vertical flip that KillMonster applies.
		this.transform.localScale = new Vector3(this.transform.localScale.x, Mathf.Abs(this.transform.localScale.y));
		this.GetComponent<Rigidbody2D>().AddForce(new Vector2(100f,0f));
		this.GetComponent <BoxCollider2D> ().enabled = true;
		this.transform.GetChild (0).GetComponent <BoxCollider2D> ().enabled = true;
		isLive = true;
	}
	
	void Update () {
		if (!isLive)
			return;
		// Caps upward speed at 4 while leaving downward speed alone; for example, a velocity of
		// (2, 6) becomes (2, 4).
		if (GetComponent<Rigidbody2D> ().velocity.y > 4) {
			GetComponent<Rigidbody2D> ().velocity = new Vector2(GetComponent<Rigidbody2D> ().velocity.x,4);
		}
		if(GetComponent <Rigidbody2D>().velocity.x >0)
		{
			this.transform.localScale = new Vector3(1, 1,0f);
		}
		else
		{
			this.transform.localScale = new Vector3(-1f, 1, 0f);
		}
	}
	public void KillMonster()
	{
		// The isLive guard turns repeat calls into no-ops.
		if (isLive) {
			isLive = false;
			GetComponent <BoxCollider2D> ().enabled = false;
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			GetComponent<Rigidbody2D> ().AddForce (new Vector2 (0f, 200f));
			transform.GetChild (0).GetComponent <BoxCollider2D> ().enabled = false;
			this.transform.localScale = new Vector3 (this.transform.localScale.x,-this.transform.localScale.y);
		}
	}
}
