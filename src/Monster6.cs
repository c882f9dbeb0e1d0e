using UnityEngine;

/// <summary>
/// The vertical flyer of the modern maps: bobs 2 up and down around where it is placed.
/// </summary>
public class Monster6 : Bird2 {
    public void SetPosition() {
        Init(transform.position);
    }
}
