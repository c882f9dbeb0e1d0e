using UnityEngine;
using UnityEngine.UI;

public class GameController : Singleton<GameController> {
    public Player Player;
    public Camera GameCamera;
    public Text LifeView;
    public Text ScoreView;
    public Text CoinView;
    public GameBoard GameBoard;
    public GameObject SelectStateModern;
    public GameObject Pause;
    public ModernPage ModernPage;
    public TrollPage TrollPage;

    public static bool IsTroll;
    public int CurLevel = 1;
    public int CurState = 1;
    /// <summary>
    /// Set by a pipe for the next CreateMap, which loads MapVao and clears it.
    /// </summary>
    public bool ChuiVao;
    public string MapVao;
    public float LengMove;
    public float MinX;
    public float MaxX;
    public float MinY;
    public float MaxY;
    public float MaxLeng;
    public int Score;
    public int Life = 3;
    public int Coin;
    public Vector3 CheckPoint;

    // The classic map loaded last, so a pipe back to it puts the player at the right pipe.
    private string _curMap;

    void Start() {
        PageManager.Instance.ShowPage("HomePage", false);
        SoundController.Instance.PlayBackgroundSound(SoundController.Instance.HomeSound, true);
    }

    /// <summary>
    /// The camera follows the player, kept inside the map's bounds.
    /// </summary>
    void LateUpdate() {
        if (!Player.gameObject.activeInHierarchy)
            return;
        Vector3 pos = GameCamera.transform.position;
        pos.x = Mathf.Clamp(Player.transform.position.x, MinX, MaxX);
        pos.y = Mathf.Clamp(Player.transform.position.y, MinY, MaxY);
        GameCamera.transform.position = pos;
    }

    public void SetScore() {
        ScoreView.text = Score.ToString();
    }

    public void SetLife() {
        LifeView.text = Life.ToString();
    }

    public void PlayerHitCoin() {
        Coin++;
        if (CoinView != null)
            CoinView.text = Coin.ToString();
    }

    public void CreateModernMap() {
        GameData.Instance.Mode = 3;
        GameData.Instance.LoadModernMap(CurLevel);
        GameBoard.gameObject.SetActive(false);
        TimeCountDown.Instance.StartCountDown();
    }

    /// <summary>
    /// Loads the classic map level{CurState}_{CurLevel}, or MapVao when coming through a pipe;
    /// coming back through a pipe, the player stands at the exit pipe of the map just left.
    /// </summary>
    public void CreateMap() {
        PageManager.Instance.ShowPage("GamePage", true);
        string mapLeft = _curMap;
        _curMap = ChuiVao ? MapVao : string.Format("level{0}_{1}", CurState, CurLevel);
        GameData.Instance.Mode = 1;
        GameData.Instance.LoadTiles(CurState);
        GameData.Instance.LoadLevel(CurState, CurLevel);
        if (ChuiVao) {
            foreach (ChuiOng ong in GameData.Instance.OngRas) {
                if (ong.Map == mapLeft) {
                    Player.transform.position = ong.transform.position;
                    break;
                }
            }
            ChuiVao = false;
        }
        Player.gameObject.SetActive(true);
        Player.isPlaying = true;
        Player.SetChild();
        GameBoard.gameObject.SetActive(false);
        TimeCountDown.Instance.StartCountDown();
    }

    public void ButtonPause() {
        Pause.SetActive(true);
        Time.timeScale = 0;
        ManagerAds.ShowBanner();
    }

    /// <summary>
    /// The next level opens (where there is one) and the player stops.
    /// </summary>
    public void Finish() {
        if (GameData.Instance.Mode == 3 && CurLevel < ModernPage.Levels.Count)
            ModernPage.UpdateMaxLevelPlayed(CurLevel + 1);
        if (IsTroll && CurLevel < TrollPage.PannelContain.childCount)
            TrollPage.UpdateMaxLevelPlayed(CurLevel + 1);
        Player.isPlaying = false;
        Player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    /// <summary>
    /// A deadly touch ends the try as the countdown's zero does.
    /// </summary>
    public void PlayerDie() {
        Player.isPlaying = false;
        TimeCountDown.Instance.CancelInvoke("CountDown");
        Life--;
        SetLife();
        GameBoard.SetGameover();
        TimeCountDown.Instance.Invoke("SetGameOver", 2);
    }
}
