/*
 * Touch handlers that only print a test line with a random number from 0 to 9.
 */
using UnityEngine;

public class TouchPadEvent : MonoBehaviour
{



    // Use this for initialization  
    void Start()
    {

    }

    // Update is called once per frame  
    void Update()
    {

    }
    public void Touch2()
    {
        print("Type = " + Random.Range(0, 10));
    }
    public void Touch(string type)
    {
        print("Type = " + type + "-" + Random.Range(0, 10));
    }
}
