/*
 * A walking enemy that shows a Monster1Score popup at its position before either base death path
 * runs.
 */
using UnityEngine;

public class Monster1 : Monster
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
	public override void MonsterDie ()
	{
		// The popup is created on every call, before the base method checks CanKill.
		Singleton<GameData>.Instance.CreateScoreUp(this.transform.position, Singleton<GameData>.Instance.Monster1Score, false);

		base.MonsterDie ();
	}
	public override void BulletKillMonster ()
	{
		Singleton<GameData>.Instance.CreateScoreUp (this.transform.position, Singleton<GameData>.Instance.Monster1Score, false);

		base.BulletKillMonster ();
	}

}
