/*
 * Block that reacts to the first player header hit by spawning a mushroom (type 2 if NamMang is
 * set, else 1). It then switches to the used sprite and runs Box's hit logic.
 */
using UnityEngine;

public class NamAn : Box {
	public bool NamMang;

	public bool IsActive;
	public void OnEnable()
	{
		IsActive = false;
		GetComponentInChildren<SpriteRenderer> ().sprite = GameData.Instance.Stone1Sprite;
	}

	public override void PlayerHeaderHit ()
	{
		// OnEnable clears IsActive, so each enable allows exactly one hit.
		if (IsActive)
			return;
		IsActive = true;

		GameData.Instance.CreateCenterUp (transform.position);
		GameController.Instance.Player.HitDone ();

        if(NamMang)
            GameData.Instance.CreateMushroom(transform.position, 2);
        else
		    GameData.Instance.CreateMushroom (transform.position, 1);

		GetComponentInChildren<SpriteRenderer> ().sprite = GameData.Instance.Stone3Sprite;
		base.PlayerHeaderHit ();
	}
}
