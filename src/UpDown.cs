/*
 * Overridable hooks that set the first child's orientation. S gives normal scale, and E flips it
 * on both axes.
 */
using UnityEngine;

public class UpDown : MonoBehaviour
{

    // Use this for initialization
    public virtual void Start()
    {

    }

    // Update is called once per frame
    public virtual void Update()
    {

    }
    public virtual void S()
    {
        transform.GetChild(0).localScale = new Vector3(1, 1, 1);
    }
    public virtual void E()
    {
        // Negating X and Y turns the child by 180 degrees.
        transform.GetChild(0).localScale = new Vector3(-1, -1, 1);
    }
}
