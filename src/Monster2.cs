/*
 * A walking enemy whose PlayerFooterHit does nothing. It shows a Monster2Score popup only when
 * killed by BulletKillMonster, since MonsterDie is inherited with no score.
 */
using UnityEngine;

public class Monster2 : Monster
{
	public override void OnEnable()
	{
		GetComponentInChildren <CircleCollider2D> ().enabled = true;
		base.OnEnable();
	}
	public override void Start () {
		base.Start();
	}
	
	public override void Update () {
		base.Update ();
	}
	
	public override void PlayerFooterHit()
	{
	}
	public override void BulletKillMonster ()
	{
		Singleton<GameData>.Instance.CreateScoreUp (this.transform.position, Singleton<GameData>.Instance.Monster2Score, false);
		
		base.BulletKillMonster ();
	}
}
