/*
 * Scatters brick debris: each child piece returns to its starting spot and is pushed outward, then
 * the whole object is recycled.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoneBreak : MonoBehaviour
{
    public List<Vector2> itemsPos;
    public List<Vector2> BreakForce;
    int index;
    // Use this for initialization
    void Awake()
    {
        // Records each piece's start position once, in child order, so every reuse restarts from
        // the same layout.
        foreach (Transform t in transform)
        {
            itemsPos.Add(t.localPosition);
        }
        // Forces are matched to children by index: up-left, up-right, then lower pushes. There
        // must be no more than four pieces.
        BreakForce.Add(new Vector2(-50, 200));
        BreakForce.Add(new Vector2(50, 200));
        BreakForce.Add(new Vector2(50, 100));
        BreakForce.Add(new Vector2(-50, 100));
    }
    void OnEnable()
    {
        SoundController.Instance.PlayerSound(SoundController.Instance.BrickBreak);
        index = 0;
        foreach (Transform t in transform)
        {
            t.transform.localPosition = itemsPos[index];
            t.GetComponent<Rigidbody2D>().AddForce(BreakForce[index]);
            index++;
        }
        // After 5 seconds the debris goes back to the pool, whether or not the pieces have left
        // the screen.
        Invoke("DisableObject", 5);
    }

    void DisableObject()
    {
        ObjectPoolExtensions.Recycle(gameObject);
    }
}
