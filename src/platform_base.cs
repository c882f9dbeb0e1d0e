using UnityEngine;

/// <summary>
/// A moving platform: goes back and forth between start + Range() and start - Range() at 1 unit
/// a second. By itself it moves up and down by 1.
/// </summary>
public class platform_base : MonoBehaviour {
    private Vector2 _start;
    private float _dir = 1;

    public void Init(Vector2 pos) {
        transform.localPosition = pos;
        _start = pos;
        _dir = 1;
    }

    public void InitBig(Vector2 pos) {
        Init(pos);
    }

    void Update() {
        Move();
    }

    protected virtual Vector2 Range() {
        return Vector2.up;
    }

    protected virtual void Move() {
        Vector2 target = _start + Range() * _dir;
        transform.localPosition = Vector2.MoveTowards(transform.localPosition, target, Time.deltaTime);
        if (Vector2.Distance(transform.localPosition, target) <= 0.01f)
            _dir = -_dir;
    }
}
