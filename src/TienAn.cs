/*
 * A multi-coin block. The first hit starts a 5-second window, and each hit during it pays 200
 * points and a coin. After the window closes, one last hit pays once more and turns the block into
 * its spent sprite. Later hits do nothing. OnEnable and OnDisable reset the state and the timer so
 * a pooled block starts fresh.
 */
using UnityEngine;

public class TienAn : Box
{
    public bool IsActive;
    public bool IsDone;
    /// <summary>
    /// Set once the final payout after the window has been given.
    /// </summary>
    public bool cuoi;
    public void OnEnable()
    {
        cuoi = false;
        IsDone = false;
        IsActive = false;
        GetComponentInChildren<SpriteRenderer>().sprite = Singleton<GameData>.Instance.Stone1Sprite;
    }

    public void LimitTime()
    {
        IsDone = true;
    }
    public override void PlayerHeaderHit()
    {
        
        // Once the window ends, only one more hit pays, guarded by cuoi. This branch never calls
        // the base hit.
        if (IsDone)
        {
            GetComponentInChildren<SpriteRenderer>().sprite = Singleton<GameData>.Instance.Stone3Sprite;
            if (!cuoi)
            {
                Singleton<GameData>.Instance.CreateScoreUp(transform.position, 200, true);
                GetComponentInChildren<Animator>().Play("Up");
                Singleton<GameData>.Instance.CreateCenterUp(transform.position);

                Singleton<GameData>.Instance.CreateCoinUp(transform.position);
                Singleton<GameController>.Instance.Player.HitDone();
                cuoi = true;
            }

        }
        else
        {

            // Only the first hit starts the timer; later hits in the window do not extend it.
            if (!IsActive)
            {
                IsActive = true;
                Invoke("LimitTime", 5f);
            }
            Singleton<GameData>.Instance.CreateScoreUp(transform.position, 200, true);
            GetComponentInChildren<Animator>().Play("Up");
            Singleton<GameData>.Instance.CreateCenterUp(transform.position);
            Singleton<GameData>.Instance.CreateCoinUp(transform.position);
            Singleton<GameController>.Instance.Player.HitDone();
            base.PlayerHeaderHit();
        }
        
    }

    void OnDisable()
    {
        // Cancels a pending window end so it cannot fire on a reused block.
        CancelInvoke("LimitTime");
    }
}
