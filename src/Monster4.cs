/*
 * A pooled enemy that stays frozen until it enters "Active", then loops: hidden for 1.6 s, shown
 * for 2.7 s, through chained Invoke calls. While a Player overlaps it, ShowMonster replays the
 * animation but does not turn the renderer and box back on. KillMonster cancels the loop before
 * recycling.
 */
using UnityEngine;

public class Monster4 : MonoBehaviour {
	public BoxCollider2D Box;
	public SpriteRenderer Render;
	public Animator Ani;
	public bool Active;
	public bool NoneActive;
	public void OnEnable()
	{
		NoneActive = true;
		// An animator speed of 0 freezes it, and NoneActive lets the loop start only once per
		// enable.
		Ani.speed = 0;
	}
	public void KillMonster()
	{
		CancelInvoke("ShowMonster");
		CancelInvoke("HideMonster");
		ObjectPoolExtensions.Recycle(this.gameObject);
	}

	public void HideMonster()
	{
		this.Render.enabled = false;
		this.Box.enabled = false;
		CancelInvoke("ShowMonster");
		Invoke("ShowMonster", 1.6f);
	}
	public void ShowMonster()
	{
		this.Ani.Play(0);
		if(!Active)
		{
			this.Box.enabled = true;
			this.Render.enabled = true;
		}
		// Each half of the loop cancels the other before scheduling, so only one pending call
		// exists at a time.
		CancelInvoke("HideMonster");
		Invoke("HideMonster", 2.7f);
	}
	public void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.tag == "Player") {
			Active = true;
		}
		else if(collision.tag == "Active" && NoneActive)
		{
			Ani.speed = 1;
			NoneActive = false;
			HideMonster();
		}
	}
	public void OnTriggerExit2D(Collider2D collision)
	{
		if (collision.tag == "Player") {
			Active = false;
		}
	}
}
