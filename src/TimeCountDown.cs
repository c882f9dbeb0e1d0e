/*
 * Counts down a 4-minute level timer shown as MM:SS. Once it reaches zero, outside troll mode, it
 * takes a life and triggers game over on the player.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TimeCountDown : MonoBehaviour
{
    public static TimeCountDown Instance;
    public Text TimeView;
    TimeSpan _timeSpan;
    public int GameTime = 10000;
    void Awake()
    {
        Instance = this;
    }
    public void StartCountDown()
    {
        gameObject.SetActive(true);
        // Cancelling before restarting keeps repeated calls from stacking two ticks per second.
        GameTime = 240;
        CancelInvoke("CountDown");
        InvokeRepeating("CountDown", 1, 1);
    }
    void CountDown()
    {
        // The value is shown before it is decremented, e.g. 75 shows "01:15". From 240 the display
        // runs 04:00 down to 00:00 over 241 ticks.
        _timeSpan = TimeSpan.FromSeconds(GameTime);
        TimeView.text = _timeSpan.Minutes.ToString("00") + ":" + _timeSpan.Seconds.ToString("00");
        if (GameTime > 0)
        {
            GameTime--;
        }
        else
        {
            CancelInvoke("CountDown");
            print("Gameover--------------------------------------------------------------------------");
            gameObject.SetActive(false);
            // In troll mode the timer just stops and hides, with no life lost.
            if (!GameController.IsTroll)
            {
                Singleton<GameController>.Instance.Life--;
                Singleton<GameController>.Instance.SetLife();
                Singleton<GameController>.Instance.GameBoard.SetGameover();
                Invoke("SetGameOver", 2);

            }
        }
    }
    public void SetGameOver()
    {
        Singleton<GameController>.Instance.Player.CanAttack = false;
        Singleton<GameController>.Instance.Player.IsChild = true;
        Singleton<GameController>.Instance.Player.TimeOut();
    }
}
