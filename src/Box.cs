using UnityEngine;

/// <summary>
/// Empty virtual hooks for subclasses to override. By default they do nothing.
/// </summary>
public class Box : MonoBehaviour
{
    // Use this for initialization
    public virtual void Start()
    {

    }

    // Update is called once per frame
    public virtual void Update()
    {

    }

    public virtual void PlayerHeaderHit()
    {

    }
}
