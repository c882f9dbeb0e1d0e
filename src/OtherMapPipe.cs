using UnityEngine;

public enum PipeType { enter, exit, fall, spawn }

/// <summary>
/// A modern-map pipe: entering an enter pipe moves the player to the spawn pipe, an exit pipe
/// to the fall pipe.
/// </summary>
public class OtherMapPipe : MonoBehaviour {
    public PipeType Type;

    public void Init(Vector2 pos, PipeType type) {
        transform.localPosition = pos;
        Type = type;
    }

    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.tag != "Player")
            return;
        Transform to = null;
        if (Type == PipeType.enter)
            to = GameData.Instance.SpawnTransform;
        else if (Type == PipeType.exit)
            to = GameData.Instance.FallTransform;
        if (to != null)
            GameController.Instance.Player.transform.position = to.position;
    }
}
