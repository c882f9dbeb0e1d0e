/*
 * Plays through collisions and timers on a freshly built classic or modern level. The helpers
 * shorten lookups: GC and P are the controller and its player, F finds an object by path, R runs
 * Game.Run commands, Fr advances frames and Pos reads a position. Touch first places the player
 * above, below or beside the target and then sends the collision command, so that handlers which
 * depend on side see the intended geometry. Assertions read score, coins, life, velocities,
 * animation state and how many frames something takes to happen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// D prefixes spawned map objects. Act is the camera's Active child, quoted because the path
    /// has a space; entering it is what starts enemies moving in these tests.
    /// </summary>
    const string D = "GameController/GameData/", Act = " \"Main Camera/Active\"";
    static GameController GC => GameController.Instance;
    static Player P => GC.Player;
    static GameObject F(string p) => Game.Find(p);
    static void R(params string[] c) => Game.Run(c);
    static void Fr(int n) => Engine.RunFrames(n);
    static Vector3 Pos(string p) => F(p).transform.position;

    /// <summary>
    /// Fresh start plus a classic map, with one frame for its objects to set up.
    /// </summary>
    static void Classic()
    {
        Game.Start();
        R("send GameController CreateMap", "frames 1");
    }

    // The player touches the object at path from below (dy < 0), beside (dy 0) or above (dy > 0).
    static void Touch(string cmd, string path, float dy, float dx = 0)
    {
        // The position is set before the command, so the handler measures the contact against it.
        P.transform.position = Pos(path) + new Vector3(dx, dy);
        R(cmd + " Player " + path);
    }

    /// <summary>
    /// Touches from half a unit below, as when bumping a block from underneath.
    /// </summary>
    static void Hit(string path) => Touch("hit", path, -0.5f);

    /// <summary>
    /// Only active direct children that carry T are returned, in sibling order, so objects already
    /// deactivated are not counted.
    /// </summary>
    static T[] Under<T>(string path) where T : Component =>
        F(path).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<T>()).Where(c => c != null).ToArray();

    [Fact]
    public void StoneBumpsForSmallBreaksForBigAndCenterUpKills()
    {
        // The small player only bumps the brick: its Up animation plays and it stays.
        Classic();
        var brick = F(D + "Brick");
        Hit(D + "Brick");
        Assert.Equal("Up", brick.GetComponentInChildren<Animator>().PlayedState);
        Assert.True(brick.activeInHierarchy);
        var mons = F(D + "Monster1").GetComponent<Monster>();
        // A CenterUp object entering the walker kills it.
        R("enter CenterUp(Clone) " + D + "Monster1");
        Assert.False(mons.IsLife);
        // A big player breaks the brick for 50 points, and four break pieces fly upward.
        P.IsChild = false;
        int score = GC.Score;
        Hit(D + "Brick");
        Assert.Equal(score + 50, GC.Score);
        Assert.False(brick.activeSelf);
        var pieces = Under<Rigidbody2D>("GameController/Break(Clone)");
        Assert.Equal(4, pieces.Length);
        Assert.All(pieces, r => Assert.True(r.velocity.y > 0));
    }

    [Fact]
    public void BoxesGiveTheirItemOnce()
    {
        Classic();
        int score = GC.Score, coins = GC.Coin;
        var box = F(D + "CoinSecret");
        // A coin box pays 200 points and one coin on the first hit only, spawns one coin animation
        // and shows the used-box sprite.
        Hit(D + "CoinSecret");
        Hit(D + "CoinSecret");
        Assert.Equal(score + 200, GC.Score);
        Assert.Equal(coins + 1, GC.Coin);
        Assert.Single(Under<AutoSaveAnimation>("GameController"));
        Assert.Same(GameData.Instance.ImgBoxActived, box.GetComponentInChildren<SpriteRenderer>().sprite);

        // The mushroom box releases a type 1 mushroom; after two hits on the other box, the second
        // active mushroom is type 2.
        Hit(D + "Mushroom");
        Assert.Equal(1, Under<Mushroom>("GameController").Single().Type);
        Hit(D + "NamMangAnGach");
        Hit(D + "NamMangAnGach");
        var mush = Under<Mushroom>("GameController");
        Assert.Equal(2, mush.Length);
        Assert.Equal(2, mush[1].Type);

        var hidden = F(D + "HiddenBox_Coin");
        // A hidden box starts as a trigger and turns solid when entered from below, showing the
        // used sprite and paying one coin.
        Assert.True(hidden.GetComponent<BoxCollider2D>().isTrigger);
        Touch("enter", D + "HiddenBox_Coin", -0.5f);
        Assert.False(hidden.GetComponent<BoxCollider2D>().isTrigger);
        Assert.Same(GameData.Instance.ImgBoxActived, hidden.GetComponentInChildren<SpriteRenderer>().sprite);
        Assert.Equal(coins + 2, GC.Coin);
    }

    [Fact]
    public void MushroomRisesMovesAndIsEatenCoinAndStarArePicked()
    {
        Classic();
        Hit(D + "Mushroom");
        const string m = "GameController/Mushroom";
        // Over 15 frames the new mushroom rises more than 0.2 units without moving sideways, and
        // its trigger reports disabled while it rises.
        Fr(1);
        float y = Pos(m).y;
        var body = F(m).GetComponent<Rigidbody2D>();
        Fr(15);
        Assert.True(Pos(m).y > y + 0.2f);
        Assert.Equal(0, body.velocity.x);
        Assert.Contains("disabled", Game.Run("enter Player " + m + "/Trigger"));
        R("hit Player " + m);
        Assert.True(P.IsChild);
        // Once risen it walks at 2 under gravity 1 and turns to -2 on hitting the polygon. Eating
        // it makes the player big and deactivates it.
        Fr(16);
        Assert.Equal(2, body.velocity.x);
        Assert.Equal(1, body.gravityScale);
        R("enter " + m + " " + D + "polygon", "frames 1");
        Assert.Equal(-2, body.velocity.x);
        R("enter Player " + m + "/Trigger");
        Assert.False(P.IsChild);
        Assert.False(body.gameObject.activeSelf);

        // The other box's mushroom is type 3, and eating it makes the player small again.
        Hit(D + "NamToAnGach");
        Fr(31);
        Assert.Equal(3, F(m).GetComponent<Mushroom>().Type);
        R("enter Player " + m + "/Trigger");
        Assert.True(P.IsChild);

        // A coin adds one to the count and the label and is deactivated; the star from the Sao box
        // sets BatTu.
        var coin = F(D + "Coin");
        R("enter Player " + D + "Coin");
        Assert.Equal(1, GC.Coin);
        Assert.Equal("1", GC.CoinView.text);
        Assert.False(coin.activeSelf);

        Hit(D + "Sao");
        R("enter Player " + D + "Sao(Clone)");
        Assert.True(P.BatTu);
    }

    [Fact]
    public void WalkersActivateTurnDieAndFall()
    {
        Classic();
        const string m = D + "Monster1";
        var mon = F(m).GetComponent<Monster1>();
        var body = mon.GetComponent<Rigidbody2D>();
        // The walker stays still until it enters the camera's Active area, then moves at -2, and
        // both MLimit and the polygon reverse it.
        Fr(2);
        Assert.Equal(0, body.velocity.x);
        R("enter " + m + Act, "frames 1");
        Assert.Equal(-2, body.velocity.x);
        R("enter " + m + " " + D + "MLimit", "frames 1");
        Assert.Equal(2, body.velocity.x);
        R("enter " + m + " " + D + "polygon", "frames 1");
        Assert.Equal(-2, body.velocity.x);

        int score = GC.Score;
        // A stomp from above scores 100 and squashes the walker to 0.3 height. Its score popup
        // rises more than 0.9 in 18 frames, and both are gone 24 frames later.
        Touch("enter", m, 0.5f);
        Assert.Equal(score + 100, GC.Score);
        Assert.Equal(0.3f, mon.Animation.localScale.y);
        var up = F("ScoreUp(Clone)");
        float y = up.transform.position.y;
        Fr(18);
        Assert.True(up.transform.position.y > y + 0.9f);
        Assert.True(mon.gameObject.activeSelf);
        Fr(24);
        Assert.False(mon.gameObject.activeSelf);
        Assert.False(up.activeSelf);

        var snail = F(D + "Monster2");
        // Entering the camera's Bottom area deactivates the snail.
        R("enter " + D + "Monster2 \"Main Camera/Bottom\"");
        Assert.False(snail.activeSelf);

        // A stomped bird and a star sent KillMonster both end flipped upside down with their own
        // and first child's colliders disabled.
        var bird = F(D + "Bird");
        Touch("enter", D + "Bird", 0.5f);
        Hit(D + "Sao");
        var sao = F(D + "Sao(Clone)");
        R("send " + D + "Sao(Clone) KillMonster");
        foreach (var f in new[] { bird, sao })
        {
            Assert.True(f.transform.localScale.y < 0, f.name);
            Assert.False(f.GetComponent<BoxCollider2D>().enabled || f.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled);
        }
    }

    [Fact]
    public void TimedEnemiesCactusBirdBossAndFish()
    {
        Classic();
        var cactus = F(D + "Monster4").GetComponent<SpriteRenderer>();
        var bird = F(D + "Bird2").transform;
        float y = bird.position.y;
        R("enter " + D + "Monster4" + Act, "enter " + D + "Bird2" + Act);
        // The cactus hides by frame 60 and shows by frame 102. The bird is 2 above its start at
        // frame 60 and 2 below at frame 180, and the cactus shows again at 252 and hides by 262.
        Fr(60);
        Assert.False(cactus.enabled);
        Assert.Equal(y + 2, bird.position.y, 1);
        Fr(42);
        Assert.True(cactus.enabled);
        Fr(78);
        Assert.Equal(y - 2, bird.position.y, 1);
        Fr(72);
        Assert.True(cactus.enabled);
        Fr(10);
        Assert.False(cactus.enabled);

        // After 180 active frames the boss has fired two bullets, both more than a unit to its
        // left.
        R("enter GameController/Boss" + Act, "frames 180");

        var bullets = Under<BossBullet>("GameController");
        Assert.Equal(2, bullets.Length);
        Assert.True(bullets[0].transform.position.x < Pos("GameController/Boss").x - 1);
        // The exit message deactivates the bullet, and 300 frames later a single bullet is active
        // and a fish is rising.
        R("exit GameController/BossBullet(Clone)" + Act, "exit GameController/Boss" + Act);
        Assert.False(bullets[0].gameObject.activeSelf);
        Fr(300);
        Assert.Single(Under<BossBullet>("GameController"));
        var fish = F(D + "Fish(Clone)");
        Assert.True(fish.GetComponent<Rigidbody2D>().velocity.y > 0);
    }

    [Fact]
    public void ModernMovingThingsAndBlocks()
    {
        Game.Start();
        Game.OpenModernLevel(1);
        string h = D + "PlatformHorizontal#1", v = D + "PlatformVertical", z = D + "PlatformZigzag", b = D + "Monster6";
        Vector3 ph = Pos(h), pv = Pos(v), pz = Pos(z), pb = Pos(b);
        // After 30 frames the horizontal platform has moved only in x, the vertical one only in y
        // and the zigzag one in both; Monster6 has risen about one unit.
        R("enter " + b + Act, "frames 30");
        Assert.True(Pos(h).x != ph.x && Pos(h).y == ph.y);
        Assert.True(Pos(v).x == pv.x && Pos(v).y != pv.y);
        Assert.True(Pos(z).x != pz.x && Pos(z).y != pz.y);
        Assert.Equal(pb.y + 1, Pos(b).y, 1);

        // Standing on the gravity platform gives it gravity 1, the Loxo launches the player faster
        // than 10 upward, and the stand-destroy block is gone within 20 frames, leaving a break
        // effect.
        Touch("hit", D + "Platformgravity", 0.4f);
        Assert.Equal(1, F(D + "Platformgravity").GetComponent<Rigidbody2D>().gravityScale);
        Touch("hit", D + "Loxo", 0.4f);
        Assert.True(P.GetComponent<Rigidbody2D>().velocity.y > 10);
        var block = F(D + "StandDestroyBlock");
        Touch("hit", D + "StandDestroyBlock", 0.4f);
        Fr(20);
        Assert.False(block.activeSelf);
        Assert.True(F("GameController/Break(Clone)").activeSelf);
    }

    [Fact]
    public void SideTouchShrinksThenKills()
    {
        Classic();
        const string m = D + "Monster1";
        P.IsChild = false;
        int life = GC.Life;
        // A side hit makes a big player small. A second hit 100 frames later costs nothing, and
        // one 30 frames after that costs a life.
        Touch("enter", m, 0, -0.4f);
        Assert.True(P.IsChild);
        Fr(100);
        Touch("enter", m, 0, -0.4f);
        Assert.True(P.isPlaying);
        Assert.Equal(life, GC.Life);
        Fr(30);
        Touch("enter", m, 0, -0.4f);
        Assert.Equal((life - 1).ToString(), GC.LifeView.text);
        Assert.True(GC.GameBoard.gameObject.activeSelf);
        // The player stays visible 110 frames after dying and is hidden within 15 more.
        Fr(110);
        Assert.True(P.gameObject.activeSelf);
        Fr(15);
        Assert.False(P.gameObject.activeSelf);
    }

    [Fact]
    public void ShellCurlsRollsAwayFromPlayerAndStops()
    {
        Classic();
        const string m = D + "Monster3";
        var shell = F(m).GetComponent<Monster3>();
        var body = shell.GetComponent<Rigidbody2D>();
        R("enter " + m + Act, "frames 1");
        // A stomp curls the shell, stops it and leaves it unable to attack.
        Touch("enter", m, 0.5f);
        Fr(1);
        Assert.True(shell.IsCicle);
        Assert.Equal(Vector2.zero, body.velocity);
        Assert.False(shell.CanAttack);

        // Kicking from its right sends it left. It can attack only from the second frame after the
        // kick, which keeps the kick from hitting the player.
        Touch("enter", m, 0.5f, 0.3f);
        Assert.True(shell.Faster.x < 0);
        Fr(1);
        Assert.False(shell.CanAttack);
        Fr(1);
        Assert.True(shell.CanAttack);
        Assert.True(body.velocity.x < 0);

        // Another stomp stops the rolling shell, and a kick from its left sends it right.
        Touch("enter", m, 0.5f);
        Fr(1);
        Assert.False(shell.IsCicleMove);
        Assert.Equal(0, body.velocity.x);
        Touch("enter", m, 0.5f, -0.3f);
        Assert.True(shell.Faster.x > 0);
    }

    [Fact]
    public void TienAnGivesCoinsForFiveSecondsThenOneLast()
    {
        Classic();
        const string t = D + "TienAn";
        // Hits 60 frames apart each pay a coin. After 310 frames in all, two hits pay only one
        // more coin.
        Hit(t);
        Fr(60);
        Hit(t);
        Assert.Equal(2, GC.Coin);
        Fr(250);
        Hit(t);
        Hit(t);
        Assert.Equal(3, GC.Coin);
    }

    [Fact]
    public void MayDropsAtMostThree()
    {
        Classic();
        var may = GameData.Instance.MonsterMay;
        // One May has dropped after 305 frames, and after 1800 more there are three but no more.
        Fr(305);
        Assert.Single(may);
        Fr(1800);
        Assert.Equal(3, may.Count);
        var first = may[0];
        P.transform.position = first.transform.position + Vector3.up;
        // The trigger message is sent to the player directly. It removes the touched May, and one
        // frame later a new one brings the count back to three.
        P.gameObject.SendMessage("OnTriggerEnter2D", first.GetComponent<Collider2D>());
        Assert.Equal(2, may.Count);
        Fr(1);
        Assert.Equal(3, may.Count);
        Assert.DoesNotContain(first, may);
    }
}
