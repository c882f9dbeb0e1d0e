using UnityEngine;

/// <summary>
/// A classic-map pipe. An entry pipe (OngRa false) takes the player to Map; an exit pipe
/// (OngRa true) marks where the player comes out when coming back from Map.
/// </summary>
public class ChuiOng : MonoBehaviour {
    public string Map;
    public bool OngRa;
    public bool OngNgang;

    void OnTriggerEnter2D(Collider2D coll) {
        if (OngRa || coll.tag != "Player")
            return;
        GameController.Instance.ChuiVao = true;
        GameController.Instance.MapVao = Map;
        GameController.Instance.CreateMap();
    }
}
