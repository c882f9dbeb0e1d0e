/*
 * Moves a bouncing pickup right and faces it toward its motion. KillMonster knocks it out by
 * flipping it upside down and stopping collisions. OnEnable undoes all of that, so a pooled
 * instance is usable again.
 */
using UnityEngine;

public class Sao : MonoBehaviour
{
    bool isLive=true;
    // Use this for initialization
    void OnEnable() {
        // Takes the absolute Y scale so an instance flipped by KillMonster is upright again.
        transform.localScale = new Vector3(transform.localScale.x, Mathf.Abs(transform.localScale.y));
        GetComponent<Rigidbody2D>().AddForce(new Vector2(100, 0));
        GetComponent<BoxCollider2D>().enabled = true;
        transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
        isLive = true;

    }

    void Update()
    {
        // After KillMonster, skip the speed cap and facing so the upward knock and the flip stay
        // as they are.
        if (!isLive)
            return;
        // Caps upward speed at 4 so bounces keep a fixed height.
        if (GetComponent<Rigidbody2D>().velocity.y > 4)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 4);
        }
        if (GetComponent<Rigidbody2D>().velocity.x > 0)
        {
            transform.localScale = new Vector3(1, 1, 0);
        }
        else
        {
            transform.localScale = new Vector3(-1, 1, 0);
        }
    }

    public void KillMonster()
    {
        isLive = false;
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 200));
        transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
        //Scale
        transform.localScale = new Vector3(transform.localScale.x, -transform.localScale.y);
    }
}
