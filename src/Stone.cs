/*
 * A brick hit from below: a small player only bumps it, a big player breaks it for points.
 */
using UnityEngine;

public class Stone : Box
{
    public override void PlayerHeaderHit()
    {
        Singleton<GameController>.Instance.Player.HitDone();
        // A small player leaves the brick in place and plays the bump animation.
        if (Singleton<GameController>.Instance.Player.IsChild == true)
        {
            GetComponentInChildren<Animator>().Play("Up");
            Singleton<GameData>.Instance.CreateCenterUp(transform.position);
        }
        else
        {

            Singleton<GameData>.Instance.CongDiem(Singleton<GameData>.Instance.GachVo);
            Singleton<GameData>.Instance.CreateBreak(transform.position);
            Singleton<GameData>.Instance.CreateCenterUp(transform.position);
            // Sends the brick back to the pool after the score, the debris and the hit effect are
            // spawned.
            transform.Recycle();
        }
        base.PlayerHeaderHit();
    }
}
