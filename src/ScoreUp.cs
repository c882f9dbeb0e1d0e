/*
 * Shows floating score text at a point, rises and settles back, then returns to the object pool.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class ScoreUp : MonoBehaviour
{
    void Start() { 
        GetComponent<MeshRenderer>().sortingOrder = 4;
    }
    public void Init(Vector2 pos, String text)
    {
        // Starts 0.28 above the given point; the text rises to +1, then drops back to +0.7 before
        // it is recycled.
        pos.y += 0.28f;
        GetComponent<TextMesh>().text = text;
        transform.position = pos;
        transform.DOMoveY(pos.y + 1, 0.3f).OnComplete(() =>
        {
            transform.DOMoveY(pos.y + 0.7f, 0.3f).OnComplete(() =>
            {
                ObjectPoolExtensions.Recycle(gameObject);
            });
        });
    }
}
