/*
 * Checks how levels are chosen and how maps are built from JSON data. Expected tile counts and
 * positions come from the same map files that the game reads from the Resources folder under the
 * test output directory, so the assertions follow the data rather than fixed numbers. Helpers list
 * GameData's children by name, compare positions within 0.001, pick a layer out of a map, and turn
 * an item cell of a classic map into world coordinates. The tests cover the modern picker, modern
 * and classic map building, pipes between maps, background choice, reset, and a ReadWriteFile
 * round trip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests
{
    /// <summary>
    /// M is the modern picker's path prefix; Levels needs a level number appended.
    /// </summary>
    const string M = "Canvas/ModernPage/", Levels = M + "ScrollView/Content/Page 1/Level ";
    /// <summary>
    /// Map builders put spawned objects under this transform, so child names and childCount
    /// describe the built map.
    /// </summary>
    static Transform Data => GameData.Instance.transform;

    static Vector3 PlayerAt => GameController.Instance.Player.transform.position;

    static List<string> Names() => Data.Cast<Transform>().Select(t => t.name).ToList();

    /// <summary>
    /// Vector2.Distance turns the Vector3 into a Vector2, so z is ignored; the failure message
    /// shows both x values.
    /// </summary>
    static void Near(Vector2 expected, Vector3 actual) =>
        Assert.True(Vector2.Distance(expected, actual) < 0.001f, expected.x + " " + actual.x);

    /// <summary>
    /// Reads a map file from the Resources folder next to the test binaries and returns its parsed
    /// root.
    /// </summary>
    static JsonElement Map(string file) =>
        JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", file))).RootElement;

    /// <summary>
    /// Returns the first layer with this name; First throws when no layer matches.
    /// </summary>
    static JsonElement Layer(JsonElement map, string name) =>
        map.GetProperty("layers").EnumerateArray().First(l => l.GetProperty("name").GetString() == name);

    // The classic place of the first cell holding id in the items layer.
    static Vector2 Cell(JsonElement map, int id)
    {
        // Flat index into the items layer's data, read row by row.
        var i = Layer(map, "items").GetProperty("data").EnumerateArray().Select(e => e.GetInt32()).ToList().IndexOf(id);
        var w = map.GetProperty("width").GetInt32();
        // Column and row come from the index and map width, at 0.56 units per cell, with y negated
        // so that rows go down. For example, index 23 in a map 10 wide is column 3, row 2, which
        // gives (1.68, -1.12).
        return new Vector2(i % w * 0.56f, -(i / w) * 0.56f);
    }

    static string PipePath(PipeType type)
    {
        // All modern pipes share one name, so the pipe of a given type is found by its position
        // among them. The index is made one-based for the # suffix of the path.
        var pipes = Data.Cast<Transform>().Where(t => t.name == "OtherMapPipe").ToList();
        return "GameController/GameData/OtherMapPipe#" + (pipes.FindIndex(t => t.GetComponent<OtherMapPipe>().Type == type) + 1);
    }

    [Fact]
    public void PickerOpensSavedLevelsAndScrollMovesDots()
    {
        Game.Start();
        // Saving maxOtherPlayed as 2 before Play opens the picker unlocks levels 1 and 2.
        Game.Run("set maxOtherPlayed 2", "click Canvas/HomePage/Play", "frames 1");
        for (var k = 1; k <= 4; k++)
        {
            Assert.Equal(k <= 2, Game.Find(Levels + k + "/LevelName").activeSelf);
            Assert.Same(k <= 2 ? GameData.Instance.UnLockLevelImg : GameData.Instance.LockLevelImg, Game.Find<Image>(Levels + k).sprite);
        }
        // Scrolling the picker to page 1 over three frames dims Dot 2 to alpha 0.3 and enlarges
        // it, leaves Dot 1 white and moves the background's texture offset.
        var offset = Game.Find<Image>(M + "Background").material.mainTextureOffset;
        Game.Run("scroll " + M + "ScrollView 1", "frames 3");
        Assert.Equal(0.3f, Game.Find<Image>(M + "Dots/Dot 2").color.a, 3);
        Assert.True(Game.Find(M + "Dots/Dot 2").transform.localScale.x > 1);
        Assert.Equal(Color.white, Game.Find<Image>(M + "Dots/Dot 1").color);
        Assert.NotEqual(offset, Game.Find<Image>(M + "Background").material.mainTextureOffset);

        // Clicking locked level 3 neither opens the game page nor builds any map.
        Game.Run("click " + Levels + "3", "frames 1");
        Assert.False(Game.Find("Canvas/GamePage").activeSelf);
        Assert.Equal(0, Data.childCount);
        // Level 2 opens the game page, sets CurLevel to 2 and builds a map 20 cells wide.
        Game.Run("click " + Levels + "2", "frames 1");
        Assert.True(Game.Find("Canvas/GamePage").activeSelf);
        Assert.False(Game.Find("Canvas/ModernPage").activeSelf);
        Assert.Equal(2, GameController.Instance.CurLevel);
        Assert.Equal(20, GameData.Instance.Width);
    }

    [Fact]
    public void ModernLevel1BuildsEveryKindAndPlacesPlayer()
    {
        Game.Start();
        // The banner is shown first so that the last assertion proves opening a level hides it.
        ManagerAds.ShowBanner();
        Game.OpenModernLevel(1);
        var names = Names();
        foreach (var n in new[] { "BoxCollider2D", "Coin", "Monster1", "Monster2", "Monster3", "Monster4", "Monster6", "Saw", "fireball",
            "fireRotate", "Boss1", "Boss2", "Brick", "CoinSecret", "HiddenBox_Coin", "PlatformHorizontal", "PlatformVertical",
            "PlatformVerticalMultiple", "PlatformZigzag", "Platformgravity", "Motor", "MotorBig", "Trap", "Loxo", "OtherMapPipe",
            "StandDestroyBlock", "LimitMonster" })
            Assert.Contains(n, names);
        var map = Map("OtherMaps/level1.json");
        // Every non-zero entry of every tile layer should produce one MapTile(Clone).
        var tiles = map.GetProperty("layers").EnumerateArray().Where(l => l.GetProperty("type").GetString() == "tilelayer")
            .Sum(l => l.GetProperty("data").EnumerateArray().Count(e => e.GetInt32() > 0));
        Assert.Equal(tiles, names.Count(n => n == "MapTile(Clone)"));
        var p = Layer(map, "player").GetProperty("objects")[0];
        // The player object's pixel position is divided by 100, y is flipped and 0.16 is taken off
        // each axis toward the cell. For example, x 116 and y 300 give (1.0, -2.84).
        Near(new Vector2(p.GetProperty("x").GetSingle() / 100f - 0.16f, -p.GetProperty("y").GetSingle() / 100f + 0.16f), PlayerAt);
        Assert.True(SoundController.Instance.MusicSource.isPlaying);
        // Modern levels play BgSound2 as their music.
        Assert.Same(SoundController.Instance.BgSound2, SoundController.Instance.MusicSource.clip);
        Assert.False(ManagerAds.IsBannerShown);
    }

    [Fact]
    public void ModernLevel2BuildsItsOwnMapAndMissingLevelNothing()
    {
        Game.Start();
        // Setting CurLevel and calling CreateModernMap directly builds level 2: three coins, no
        // Boss1, width 20.
        GameController.Instance.CurLevel = 2;
        GameController.Instance.CreateModernMap();
        var names = Names();
        Assert.Equal(3, names.Count(n => n == "Coin"));
        Assert.DoesNotContain("Boss1", names);
        Assert.Equal(20, GameData.Instance.Width);

        Game.Start();
        // Level 9 builds nothing, so GameData is left without children.
        GameController.Instance.CurLevel = 9;
        GameController.Instance.CreateModernMap();
        Assert.Equal(0, Data.childCount);
    }

    [Fact]
    public void ClassicMapBuildsItemsMonstersPipesAndPlaces()
    {
        Game.Start();
        // CreateMap logs nothing, swaps the home page for the game page and shows 3 lives.
        Assert.Equal("", Game.Run("send GameController CreateMap", "frames 1"));
        Assert.False(Game.Find("Canvas/HomePage").activeSelf);
        Assert.True(Game.Find("Canvas/GamePage").activeSelf);
        Assert.Equal("3", GameController.Instance.LifeView.text);
        var names = Names();
        foreach (var n in new[] { "GroundImg", "Coin", "Brick", "CoinSecret", "Mushroom", "Sao", "TienAn", "NamMangAnGach", "NamToAnGach",
            "HiddenBox_Mushroom", "HiddenBox_Coin", "HiddenBox_Sao", "Loxo", "Gun", "MLimit", "BarUpDown", "Fire1", "EnemyBullet2",
            "Monster1", "Monster2", "Monster3", "Monster4", "Bird", "Bird2", "Spawn", "polygon" })
            Assert.Contains(n, names);
        // The built polygon collider has four points.
        Assert.Equal(4, Game.Find<PolygonCollider2D>("GameController/GameData/polygon").points.Length);
        // The classic map has two ChuiOng pipes, and the first shows the label 1.
        Assert.Equal(2, names.Count(n => n == "ChuiOng"));
        var label = Game.Find("GameController/GameData/ChuiOng#1/Label");
        Assert.True(label.activeSelf);
        Assert.Equal("1", label.GetComponent<TextMesh>().text);
        var map = Map("Maps/level1_1.json");
        // The player stands at the cell of id 45. The finish sits at the cell of id 31 shifted
        // down by 0.84, which is one and a half cells.
        Near(Cell(map, 45), PlayerAt);
        Near(Cell(map, 31) - new Vector2(0, 0.84f), GameData.Instance.FinishTrans.position);
        // These objects under GameController are switched on for a classic map.
        foreach (var t in new[] { "FinishTrans", "Key", "Boss", "May" })
            Assert.True(Game.Find("GameController/" + t).activeSelf, t);
    }

    [Fact]
    public void ClassicPipeLeadsThereAndBack()
    {
        Game.Start();
        // Entering the first pipe builds a map 10 wide and records a single OnVao entry whose Map
        // is level1_1; the pipe there shows no label.
        Game.Run("send GameController CreateMap", "enter Player GameController/GameData/ChuiOng#1", "frames 1");
        Assert.Equal(10, GameData.Instance.Width);
        Assert.Equal("level1_1", GameData.Instance.OnVaos.Single().Map);
        Assert.False(Game.Find("GameController/GameData/ChuiOng/Label").activeSelf);

        // Entering that map's pipe builds a map 24 wide and puts the player on the OngRa whose Map
        // is level1_1_1.
        Game.Run("enter Player GameController/GameData/ChuiOng", "frames 1");
        Assert.Equal(24, GameData.Instance.Width);
        Near(GameData.Instance.OngRas.Single(o => o.Map == "level1_1_1").transform.position, PlayerAt);

        // After going home and building again, the width is still 24 and the first pipe's label is
        // shown again.
        Game.Run("click Canvas/GamePage/PauseButton", "click Canvas/GamePage/Pause/Home", "send GameController CreateMap", "frames 1");
        Assert.Equal(24, GameData.Instance.Width);
        Assert.True(Game.Find("GameController/GameData/ChuiOng#1/Label").activeSelf);
    }

    [Fact]
    public void ModernPipesMovePlayerToSpawnAndFall()
    {
        Game.Start();
        Game.OpenModernLevel(1);
        // A modern enter pipe moves the player to the spawn pipe, and an exit pipe moves the
        // player to the fall pipe.
        Game.Run("enter Player " + PipePath(PipeType.enter));
        Near(Game.Find(PipePath(PipeType.spawn)).transform.position, PlayerAt);
        Game.Run("enter Player " + PipePath(PipeType.exit));
        Near(Game.Find(PipePath(PipeType.fall)).transform.position, PlayerAt);
    }

    [Fact]
    public void LoadBackgroundChoosesByModeStateAndLevel()
    {
        Game.Start();
        var data = GameData.Instance;
        var gc = GameController.Instance;
        // Each case is (IsTroll, Mode, CurState, CurLevel, expected tiledMap, expected
        // background). An expected tiledMap of 0 marks a random choice, which is checked only
        // against the ranges 1 to 4 and 0 to 3. For example, (false, 3, 1, 20, 5, 1) must give
        // tiledMap 5 and background 1.
        foreach (var c in new[] { (true, 1, 1, 3, 3, 2), (true, 1, 1, 7, 0, 0), (false, 3, 1, 3, 1, 0), (false, 3, 1, 20, 5, 1),
            (false, 3, 1, 15, 2, 3), (false, 1, 1, 2, 2, 1), (false, 1, 1, 3, 3, 2), (false, 1, 1, 4, 4, 3), (false, 1, 4, 1, 1, 0) })
        {
            GameController.IsTroll = c.Item1;
            data.Mode = c.Item2;
            gc.CurState = c.Item3;
            gc.CurLevel = c.Item4;
            data.LoadBackground();
            if (c.Item5 == 0)
            {
                Assert.InRange(data.tiledMap, 1, 4);
                Assert.InRange(data.background, 0, 3);
            }
            else
            {
                Assert.Equal((c.Item5, c.Item6), (data.tiledMap, data.background));
            }
            // Whichever background was chosen, both background images must use the materials at
            // that index.
            Assert.Same(data.BgLayer1[data.background], data.Background1.material);
            Assert.Same(data.BgLayer2[data.background], data.Background2.material);
        }
        // Clears the static troll flag that the first two cases set.
        GameController.IsTroll = false;
    }

    [Fact]
    public void ClassicMapWithoutPipeLayerBuildsNoPipes()
    {
        Game.Start();
        var file = Path.Combine(AppContext.BaseDirectory, "Resources/Maps/maptests_nopipes.json");
        // Builds a 2 by 2 map with a full ground layer, an items layer holding 26 and 45, an empty
        // layer, and an object layer with no objects. It has no pipe layer, and single quotes are
        // turned into JSON double quotes.
        var t = "{'type':'tilelayer','data':[";
        File.WriteAllText(file, ("{'width':2,'height':2,'layers':[" + t + "1,1,1,1]}," + t + "26,45,0,0]}," + t + "0,0,0,0]},{'objects':[]}]}").Replace('\'', '"'));
        try
        {
            // ChuiVao with MapVao makes CreateMap load this named map; the finally block deletes
            // the file even if building throws.
            GameController.Instance.ChuiVao = true;
            GameController.Instance.MapVao = "maptests_nopipes";
            GameController.Instance.CreateMap();
        }
        finally
        {
            File.Delete(file);
        }
        var names = Names();
        Assert.DoesNotContain("ChuiOng", names);
        Assert.Equal(4, names.Count(n => n == "GroundImg"));
        Assert.Contains("Coin", names);
        Assert.Empty(GameData.Instance.OngRas);
        // Id 45 is at index 1, so the player ends up at column 1, row 0, which is (0.56, 0).
        Near(new Vector2(0.56f, 0), PlayerAt);
    }

    [Fact]
    public void ResetAllEmptiesTheMap()
    {
        Game.Start();
        Game.Run("send GameController CreateMap", "frames 1");
        // ResetAll removes every spawned child and hides the finish, the player and May.
        GameData.Instance.ResetAll();
        Assert.Equal(0, Data.childCount);
        foreach (var t in new[] { "GameController/FinishTrans", "Player", "GameController/May" })
            Assert.False(Game.Find(t).activeSelf, t);
    }

    /// <summary>
    /// Marked Serializable so that ReadWriteFile can store and restore it.
    /// </summary>
    [Serializable]
    class Saved
    {
        public string Name;
        public List<int> Values;
    }

    [Fact]
    public void ReadWriteFileSavesAndReadsBack()
    {
        Game.Start();
        ReadWriteFile.Save(new Saved { Name = "a", Values = new List<int> { 1, 2, 3 } }, "maptests");
        // Save writes the object to the persistent data path with the .sk extension added.
        Assert.True(File.Exists(Application.persistentDataPath + "/maptests.sk"));
        var back = ReadWriteFile.Read<Saved>("maptests");
        Assert.Equal("a", back.Name);
        Assert.Equal(new[] { 1, 2, 3 }, back.Values);
        // Reading a name that was never saved returns null instead of throwing.
        Assert.Null(ReadWriteFile.Read<Saved>("never_saved"));
    }
}
