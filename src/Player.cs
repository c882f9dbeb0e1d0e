using UnityEngine;

/// <summary>
/// The player's state and contacts. Movement comes from outside (input and physics); the
/// contacts come from the physics host, one shared handler for collisions and triggers.
/// </summary>
public class Player : MonoBehaviour {
    public Transform Trans;
    public bool isPlaying;
    /// <summary>
    /// True while small.
    /// </summary>
    public bool IsChild = true;
    /// <summary>
    /// Invincible after eating a star.
    /// </summary>
    public bool BatTu;
    public bool CanAttack;

    private Rigidbody2D _rigd;
    private bool _protect;
    // How far apart in y two centres must be to count as a touch from above or below.
    private const float Side = 0.2f;

    void Awake() {
        Trans = transform;
        _rigd = GetComponent<Rigidbody2D>();
    }

    public void SetChild() {
        IsChild = true;
    }

    public void HitDone() {
        if (_rigd.velocity.y > 0)
            _rigd.velocity = new Vector2(_rigd.velocity.x, 0);
    }

    public void LoxoJump() {
        _rigd.velocity = new Vector2(_rigd.velocity.x, 15);
    }

    public void StompJump() {
        _rigd.velocity = new Vector2(_rigd.velocity.x, 6);
    }

    public void ShowProtect(float time) {
        _protect = true;
        CancelInvoke("EndProtect");
        Invoke("EndProtect", time);
    }

    void EndProtect() {
        _protect = false;
    }

    public void TimeOut() {
        isPlaying = false;
        gameObject.SetActive(false);
    }

    void OnCollisionEnter2D(Collision2D coll) {
        Touch(coll.collider);
    }

    void OnTriggerEnter2D(Collider2D coll) {
        Touch(coll);
    }

    void Touch(Collider2D other) {
        if (!isPlaying)
            return;
        float dy = Trans.position.y - other.transform.position.y;
        bool fromBelow = dy < -Side;
        bool fromAbove = dy > Side;

        Box box = Part<Box>(other);
        if (box != null) {
            if (fromBelow)
                box.PlayerHeaderHit();
            return;
        }
        Mushroom mushroom = Part<Mushroom>(other);
        if (mushroom != null) {
            // Only the pickup trigger eats it, never the solid body.
            if (!other.isTrigger)
                return;
            if (mushroom.Type == 3)
                Hurt();
            else
                IsChild = false;
            mushroom.gameObject.Recycle();
            return;
        }
        Sao sao = Part<Sao>(other);
        if (sao != null) {
            BatTu = true;
            sao.gameObject.Recycle();
            return;
        }
        if (other.tag == "Coin") {
            GameController.Instance.PlayerHitCoin();
            other.gameObject.Recycle();
            return;
        }
        if (other.tag == "Finish") {
            GameController.Instance.Finish();
            return;
        }
        if (other.tag == "Fire" || other.tag == "Bottom") {
            Hurt();
            return;
        }
        Monster monster = Part<Monster>(other);
        if (monster != null) {
            if (!monster.IsLife)
                return;
            if (fromAbove) {
                monster.MonsterDie();
                StompJump();
            }
            else if (!fromBelow && monster.CanAttack) {
                Hurt();
            }
            return;
        }
        if (!fromAbove)
            return;
        Bird bird = Part<Bird>(other);
        if (bird != null) {
            bird.KillMonster();
            return;
        }
        Bird2 bird2 = Part<Bird2>(other);
        if (bird2 != null) {
            bird2.KillMonsterByHit();
            return;
        }
        May may = Part<May>(other);
        if (may != null)
            may.KillMay();
    }

    /// <summary>
    /// Big becomes small and protected for 2 s; small dies. Nothing while BatTu or protected.
    /// </summary>
    void Hurt() {
        if (BatTu || _protect)
            return;
        if (!IsChild) {
            SetChild();
            ShowProtect(2);
        }
        else {
            GameController.Instance.PlayerDie();
        }
    }

    /// <summary>
    /// The T on the touched collider's object, else on its parent (colliders on a child).
    /// </summary>
    static T Part<T>(Collider2D coll) where T : Component {
        T part = coll.GetComponent<T>();
        if (part == null && coll.transform.parent != null)
            part = coll.transform.parent.GetComponent<T>();
        return part;
    }
}
