/*
 * Showing the game-over board only activates its GameObject; nothing here hides it again.
 */
using UnityEngine;

public class GameBoard : MonoBehaviour {
    public void SetGameover() {
        gameObject.SetActive(true);
    }
}
