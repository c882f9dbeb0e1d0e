/*
 * A question block that pays out once when the player hits it from below.
 */
using UnityEngine;

public class SecretBox : Box
{
    /// <summary>
    /// Chooses the payout: 1 gives score and a coin, 2 a mushroom, 3 a Sao. Any other value gives
    /// only the bump effect.
    /// </summary>
    public int Type;
    public bool IsActive;
    void OnEnable() {
        // Reset on each enable so a pooled block can pay out again.
        IsActive = false;
    }
    public override void PlayerHeaderHit(){
        // Later hits do nothing, not even the base hit behaviour.
        if (IsActive)
            return;
        Singleton<GameData>.Instance.CreateCenterUp(transform.position);
        Singleton<GameController>.Instance.Player.HitDone();
        IsActive = true;
        if (Type == 1)
        {
            Singleton<GameData>.Instance.CreateScoreUp(transform.position, Singleton<GameData>.Instance.TienBox, true);
            Singleton<GameData>.Instance.CreateCoinUp(transform.position);
            GetComponentInChildren<Animator>().Play("Up");
        }
        if (Type == 2)
        {
            Singleton<GameData>.Instance.CreateMushroom(transform.position, 1);
        }
        if (Type == 3)
        {
            Singleton<GameData>.Instance.CreateSao(transform.position, 3);
        }
        // Swaps in the used-block sprite whatever the Type.
        GetComponentInChildren<SpriteRenderer>().sprite = Singleton<GameData>.Instance.ImgBoxActived;
        base.PlayerHeaderHit();
    }
}
