/*
 * Moves an enemy up and down between two points while it overlaps a collider tagged "Active", and
 * lets it be killed once so it falls under gravity. OnEnable resets the flags, and Start calls
 * Init to fix the path around the starting position. Update only moves it while both _life and
 * _active are true.
 */
using UnityEngine;
using DG.Tweening;

public class Bird2 : MonoBehaviour {

    private Vector2 _upPos;
    private Vector2 _downPos;
    private bool _isUp;
    private bool _active;
    private bool _life;

    /// <summary>
    /// Units per second: a full swing of 4 units takes about 2 seconds.
    /// </summary>
    private float _speed = 2;

	void OnEnable () {
        _isUp = true;
        _active = false;
        GetComponent<Rigidbody2D>().gravityScale = 0;
        _life = true;
	}

    void Start() {
        Init(transform.position);
    }

	void Update () {
        if (!_life)
            return;

        if (!_active)
            return;
        if (_isUp) {
            transform.position = Vector2.MoveTowards(transform.position, _upPos, Time.deltaTime * _speed);
            // The 0.01 threshold flips direction once the target is reached, since MoveTowards
            // lands exactly on it.
            if (Vector2.Distance(transform.position, _upPos) <= 0.01f) {
                _isUp = false;
            }
        }
        else {
            transform.position = Vector2.MoveTowards(transform.position, _downPos, Time.deltaTime * _speed);
            if (Vector2.Distance(transform.position, _downPos) <= 0.01f) {
                _isUp = true;
            }
        }
	}

    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.tag == "Active") {
            _active = true;
        }
    }

    void OnTriggerExit2D(Collider2D coll) {
        if (coll.tag == "Active") {
            _active = false;
        }
    }

    /// <summary>
    /// For pos (5,3), the path runs from (5,1) up to (5,5).
    /// </summary>
    public void Init(Vector2 pos) {
        transform.position = pos;
        _upPos = pos + new Vector2(0, 2);
        _downPos = pos + new Vector2(0, -2);
    }

    public void KillMonsterByHit() {
        if (_active && _life) {
            KillMonster();
        }
    }

    public void KillMonsterByBullet() {
        if (_active && _life) {
            KillMonster();

            // The torque is applied only after KillMonster has switched gravity on, so the body
            // spins as it falls.
            GetComponent<Rigidbody2D>().AddTorque(100);
        }
    }

    /// <summary>
    /// Clearing _life makes later calls do nothing, so the push and the gravity change happen only
    /// once.
    /// </summary>
    private void KillMonster() {
        if (_life) {
            

            GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 100));
            GetComponent<Rigidbody2D>().gravityScale = 1;
            _life = false;
        }
    }
}
