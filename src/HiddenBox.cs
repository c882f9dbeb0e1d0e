using UnityEngine;

/// <summary>
/// An invisible trigger block until the first hit from below, which makes it solid and visible
/// and gives its item: Type 1 a mushroom, 2 a coin, 3 a star.
/// </summary>
public class HiddenBox : Box {
    public int Type;
    public bool IsActive;

    /// <summary>
    /// A pooled copy comes back hidden and passable, as a new one is.
    /// </summary>
    void OnEnable() {
        IsActive = false;
        GetComponent<BoxCollider2D>().isTrigger = true;
        GetComponentInChildren<SpriteRenderer>().sprite = null;
    }

    public override void PlayerHeaderHit() {
        if (IsActive)
            return;
        IsActive = true;
        GetComponent<BoxCollider2D>().isTrigger = false;
        GetComponentInChildren<SpriteRenderer>().sprite = GameData.Instance.ImgBoxActived;
        GameData.Instance.CreateCenterUp(transform.position);
        GameController.Instance.Player.HitDone();
        if (Type == 1) {
            GameData.Instance.CreateMushroom(transform.position, 1);
        }
        if (Type == 2) {
            GameData.Instance.CreateScoreUp(transform.position, GameData.Instance.TienBox, true);
            GameData.Instance.CreateCoinUp(transform.position);
        }
        if (Type == 3) {
            GameData.Instance.CreateSao(transform.position, 3);
        }
        base.PlayerHeaderHit();
    }
}
