/*
 * Throws a fish from this spot on a repeating timer while the object is enabled.
 */
using UnityEngine;

public class SpawnFish : MonoBehaviour
{
	// Use this for initialization

    void OnEnable()
    {
        // Delay and interval are each picked once per enable, from 5.00 to 9.99 seconds, since the
        // integer range excludes 1000.
        InvokeRepeating("Spawn", Random.Range(500, 1000) / 100f, Random.Range(500, 1000) / 100f);

    }
    void OnDisable()
    {
        CancelInvoke("Spawn");
    }

    public void Spawn()
    {
        GameObject go = ObjectPoolExtensions.Spawn(Singleton<GameData>.Instance.Fish, transform.position);
        // Pushes right with 200 and up with 200 to 299.
        go.GetComponent<Rigidbody2D>().AddForce(new Vector2(200, Random.Range(200, 300)));
        go.transform.SetParent(Singleton<GameData>.Instance.transform);
    }
}
