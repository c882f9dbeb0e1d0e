/*
 * Exercises the menu, page and board flow of the game through the Game, Engine and SceneBuilder
 * helpers, reading scene objects by their hierarchy path. Each test starts with Game.Start and
 * then drives scripted commands such as click, enter, send and frames through Game.Run, or
 * advances time with Engine.RunFrames. Assertions look at active flags, label texts, PlayerPrefs
 * keys, Time.timeScale and static singletons such as SoundController and ManagerAds. Rebuilding
 * the scene with SceneBuilder.Build checks which progress survives a restart. The static
 * GameController.IsTroll flag outlives a single test, so the test that sets it restores it in a
 * finally block.
 */
using System.Text.RegularExpressions;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoardTests
{
    /// <summary>
    /// Hierarchy path of the second level button in the modern level picker; both unlock checks
    /// read it.
    /// </summary>
    const string Level2 = "Canvas/ModernPage/ScrollView/Content/Page 1/Level 2";
    /// <summary>
    /// Address that the About button is expected to open and the Facebook button to share; the
    /// tests look for it after the command word in the text Game.Run returns.
    /// </summary>
    const string Url = "https://apps.example/developer/sample-studio";

    /// <summary>
    /// Reads the countdown label on the game page, which the assertions expect in mm:ss form such
    /// as 04:00.
    /// </summary>
    static string TimeText()
    {
        return Game.Find<Text>("Canvas/GamePage/Time").text;
    }

    /// <summary>
    /// Level 2 counts as open only when three views agree: LevelInfor.IsOpen is 1, the level name
    /// label is shown, and the saved maxOtherPlayed is 2. The default of 1 passed to GetInt makes a
    /// missing key fail the check.
    /// </summary>
    static void AssertLevel2Open()
    {
        Assert.Equal(1, Game.Find<ModernLevelItem>(Level2).LevelInfor.IsOpen);
        Assert.True(Game.Find(Level2 + "/LevelName").activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("maxOtherPlayed", 1));
    }

    [Fact]
    public void FinishOpensLevel2AndARestartKeepsIt()
    {
        Game.Start();
        Game.OpenModernLevel(1);
        // Level 2 is still closed before the finish, so the later checks prove that reaching
        // FinishTrans is what unlocks it.
        Assert.Equal(0, Game.Find<ModernLevelItem>(Level2).LevelInfor.IsOpen);
        // Entering the FinishTrans trigger with the player stands for reaching the end of level 1.
        Game.Run("enter Player GameController/FinishTrans");
        AssertLevel2Open();
        Assert.False(GameController.Instance.Player.isPlaying);

        // The scene is built afresh and given one frame to start up before Play opens the picker;
        // level 2 stays open only if the unlock was saved to PlayerPrefs rather than held in
        // memory.
        SceneBuilder.Build();
        Engine.RunFrames(1);
        Game.Run("click Canvas/HomePage/Play", "frames 1");
        AssertLevel2Open();
    }

    [Fact]
    public void CountdownTicksAndZeroCostsALifeOutsideTrollMode()
    {
        Game.Start();
        Game.OpenModernLevel(1);
        // The first 60 frames show 04:00 and the next 60 show 03:59, so the test treats 60 frames
        // as one countdown second.
        Engine.RunFrames(60);
        Assert.Equal("04:00", TimeText());
        Engine.RunFrames(60);
        Assert.Equal("03:59", TimeText());

        // Setting GameTime to 0 makes the next ticks take the timeout path.
        TimeCountDown.Instance.GameTime = 0;
        Engine.RunFrames(60);
        // The life label drops to 2, one below the 3 that the troll run keeps, and the game board
        // is shown while the player is still active.
        Assert.Equal("2", Game.Find<Text>("Canvas/GamePage/Life").text);
        Assert.True(Game.Find("Canvas/GamePage/GameBoard").activeSelf);
        Assert.True(Game.Find("Player").activeSelf);
        // The player stays visible for a while after the timeout and is hidden within the
        // following 125 frames.
        Engine.RunFrames(125);
        Assert.False(Game.Find("Player").activeSelf);

        // Game.Start resets the game before the static troll flag is switched on, so the level
        // opens in troll mode.
        Game.Start();
        GameController.IsTroll = true;
        try
        {
            Game.OpenModernLevel(1);
            TimeCountDown.Instance.GameTime = 0;
            // Four times the 60 frames used above, so no life is lost even after the longer wait
            // and the game board stays hidden.
            Engine.RunFrames(60 * 4);
            Assert.Equal(3, GameController.Instance.Life);
            Assert.False(Game.Find("Canvas/GamePage/GameBoard").activeSelf);
            Assert.True(Game.Find("Player").activeSelf);
        }
        finally
        {
            // IsTroll is static and would leak into later tests, so it is reset even when an
            // assertion throws.
            GameController.IsTroll = false;
        }
    }

    [Fact]
    public void PauseStopsTimeContinueRunsItHomeGoesToThePicker()
    {
        Game.Start();
        Game.OpenModernLevel(1);
        Engine.RunFrames(60);
        // Pausing shows the pause panel, sets timeScale to 0 and shows the banner; 180 frames
        // later the time text has not changed.
        Game.Run("click Canvas/GamePage/PauseButton");
        Assert.True(Game.Find("Canvas/GamePage/Pause").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(ManagerAds.IsBannerShown);
        var shown = TimeText();
        Engine.RunFrames(180);
        Assert.Equal(shown, TimeText());

        // Continue undoes each of those steps, and 60 frames later the time text has moved on.
        Game.Run("click Canvas/GamePage/Pause/Continue");
        Assert.False(Game.Find("Canvas/GamePage/Pause").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ManagerAds.IsBannerShown);
        Engine.RunFrames(60);
        Assert.NotEqual(shown, TimeText());

        // Home from the pause panel goes back to the modern picker. It removes every GameData
        // child, hides the player, puts timeScale back to 1 so the picker is not frozen, and plays
        // HomeSound.
        Game.Run("click Canvas/GamePage/PauseButton", "click Canvas/GamePage/Pause/Home");
        Assert.True(Game.Find("Canvas/ModernPage").activeSelf);
        Assert.False(Game.Find("Canvas/GamePage").activeSelf);
        Assert.Equal(0, Game.Find("GameController/GameData").transform.childCount);
        Assert.False(Game.Find("Player").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        var music = SoundController.Instance.MusicSource;
        Assert.True(music.isPlaying);
        Assert.Same(SoundController.Instance.HomeSound, music.clip);
    }

    [Fact]
    public void SettingShowsSettingPageAndCloseShowsHomePage()
    {
        Game.Start();
        // Setting and Close each swap which of the home and setting pages is active.
        Game.Run("click Canvas/HomePage/Setting");
        Assert.True(Game.Find("Canvas/SettingPage").activeSelf);
        Assert.False(Game.Find("Canvas/HomePage").activeSelf);
        Game.Run("click Canvas/SettingPage/SettingBoard/Close");
        Assert.True(Game.Find("Canvas/HomePage").activeSelf);
        Assert.False(Game.Find("Canvas/SettingPage").activeSelf);
    }

    [Fact]
    public void MusicAndSoundButtonsFlipTheSavedStateSpriteAndSound()
    {
        Game.Start();
        // One frame lets the setting page set its button sprites before they are read.
        Game.Run("click Canvas/HomePage/Setting", "frames 1");
        var sound = SoundController.Instance;
        var music = sound.MusicSource;
        var musicImage = Game.Find<Image>("Canvas/SettingPage/SettingBoard/Music");
        Assert.Equal("MusicOn", musicImage.sprite.name);

        // A saved Music value of 1 means off: the sprite turns to MusicOff and music stops. A
        // later PlayBackgroundSound call stays silent, so playback itself checks the switch.
        Game.Run("click Canvas/SettingPage/SettingBoard/Music");
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.Equal("MusicOff", musicImage.sprite.name);
        Assert.False(music.isPlaying);
        sound.PlayBackgroundSound(sound.HomeSound, true);
        Assert.False(music.isPlaying);

        // Switching back saves 0 and restarts music with BgSound, not the HomeSound that was
        // requested while muted.
        Game.Run("click Canvas/SettingPage/SettingBoard/Music");
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.Equal("MusicOn", musicImage.sprite.name);
        Assert.True(music.isPlaying);
        Assert.Same(sound.BgSound, music.clip);


        var soundImage = Game.Find<Image>("Canvas/SettingPage/SettingBoard/Sound");
        // A Sound value of 1 mutes effects, so PlayerSound leaves no recorded one-shot; after
        // switching back, BrickBreak is the last one-shot played.
        Game.Run("click Canvas/SettingPage/SettingBoard/Sound");
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Equal("SoundOff", soundImage.sprite.name);
        sound.PlayerSound(sound.BrickBreak);
        Assert.Null(sound.EffectSource.LastOneShot);

        Game.Run("click Canvas/SettingPage/SettingBoard/Sound");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal("SoundOn", soundImage.sprite.name);
        sound.PlayerSound(sound.BrickBreak);
        Assert.Same(sound.BrickBreak, sound.EffectSource.LastOneShot);
    }

    [Fact]
    public void AboutOpensTheDeveloperPage()
    {
        Game.Start();
        // Game.Run returns a text log of what the commands did, and the About click must log an
        // OpenURL of the developer address.
        Assert.Contains("OpenURL " + Url, Game.Run("click Canvas/HomePage/About"));
    }

    [Fact]
    public void FacebookSignsInFirstThenShares()
    {
        Game.Start();
        // The first click only signs in and logs no share; after that FB.IsLoggedIn is true and
        // the second click shares the address.
        Assert.DoesNotContain("ShareLink", Game.Run("click Canvas/HomePage/Facebook"));
        Assert.True(FB.IsLoggedIn);
        Assert.Contains("ShareLink " + Url, Game.Run("click Canvas/HomePage/Facebook"));
    }

    [Fact]
    public void TrollLevelsOpenOnlyUpwardARestartKeepsThemAndPageTitlesSlideIn()
    {
        Game.Start();
        // Path prefix of the troll level buttons; the level number is appended.
        const string Items = "Canvas/TrollPage/PannelContain/Level ";
        // The Stage and Troll page titles both start at y 100 and slide to -108 within 20 frames.
        // The Stage page is left with the back button so that Troll can be clicked from home, and
        // the loop ends with the troll page open.
        foreach (var page in new[] { "Stage", "Troll" })
        {
            Game.Run("click Canvas/HomePage/" + page);
            var title = (RectTransform)Game.Find("Canvas/" + page + "Page/Title").transform;
            Assert.Equal(100f, title.anchoredPosition.y);
            Engine.RunFrames(20);
            Assert.Equal(-108f, title.anchoredPosition.y, 3);
            if (page == "Stage")
                PageManager.Instance.ButtonBackClick();
        }
        // At first only troll level 1 is open and level 2 shows the locked sprite.
        Assert.Equal(1, Game.Find<TrollItem>(Items + "1").LevelInfor.IsOpen);
        Assert.Equal("LockLevelTrollImg", Game.Find<Image>(Items + "2").sprite.name);

        // Reporting 3 and then 2 keeps maxTrollPlayed at 3, so the saved maximum only rises. Level
        // 3 unlocks while level 2 keeps its locked sprite, so levels in between are not opened.
        Game.Run("send Canvas/TrollPage UpdateMaxLevelPlayed 3", "send Canvas/TrollPage UpdateMaxLevelPlayed 2");
        Assert.Equal(3, PlayerPrefs.GetInt("maxTrollPlayed", 1));
        var item = Game.Find<TrollItem>(Items + "3");
        Assert.Equal("UnLockLevelTrollImg", item.GetComponent<Image>().sprite.name);
        Assert.Equal(1, item.LevelInfor.IsOpen);
        Assert.Equal("LockLevelTrollImg", Game.Find<Image>(Items + "2").sprite.name);

        // After a rebuild, level 3 is still open and level 4 is still closed, both read back from
        // the saved maximum.
        SceneBuilder.Build();
        Game.Run("frames 1", "click Canvas/HomePage/Troll", "frames 1");
        Assert.Equal(1, Game.Find<TrollItem>(Items + "3").LevelInfor.IsOpen);
        Assert.Equal(0, Game.Find<TrollItem>(Items + "4").LevelInfor.IsOpen);
    }

    [Fact]
    public void AnimationEventsAndTouchPad()
    {
        Game.Start();
        // Builds the classic map and runs one frame so its objects exist.
        Game.Run("send GameController CreateMap", "frames 1");
        // CreateCoinUp adds its object as the last child of GameController, which is how the test
        // finds it. The EndAnimation message, as an animation event would send it, deactivates it.
        GameData.Instance.CreateCoinUp(Vector2.zero);
        var coinUp = GameController.Instance.transform.GetChild(GameController.Instance.transform.childCount - 1).gameObject;
        Assert.NotNull(coinUp.GetComponent<AutoSaveAnimation>());
        Assert.True(coinUp.activeSelf);
        coinUp.SendMessage("EndAnimation");
        Assert.False(coinUp.activeSelf);

        var bar = Game.Find("GameController/GameData/BarUpDown").transform.GetChild(0);
        // The E message flips the bar's first child to scale (-1, -1, 1) and S sets it back to (1,
        // 1, 1).
        Game.Run("send GameController/GameData/BarUpDown E");
        Assert.Equal(new Vector3(-1, -1, 1), bar.localScale);
        Game.Run("send GameController/GameData/BarUpDown S");
        Assert.Equal(new Vector3(1, 1, 1), bar.localScale);

        PageManager.Instance.ShowPage("GamePage", false);
        // With the game page shown, a left touch on the touch pad must log "Type = left-" followed
        // by a digit.
        Assert.Matches(new Regex(@"Type = left-\d"), Game.Run("send Canvas/GamePage/TouchPad Touch left"));
    }

    [Fact]
    public void PageManagerRefusesWithoutHistoryUnknownOrCurrentPage()
    {
        Game.Start();
        var pages = PageManager.Instance;
        // ShowPage returns true when the page changes and false when it refuses.
        Assert.True(pages.ShowPage("GamePage", false));
        Game.Run("send GameController CreateMap", "frames 1");
        var children = Game.Find("GameController/GameData").transform.childCount;
        Assert.True(children > 0);
        // Refused cases: an unknown page name, the page that is already shown, and going back.
        // After each one the game page is still active.
        Assert.False(pages.ShowPage("NoSuchPage", true));
        Assert.False(pages.ShowPage("GamePage", true));
        Assert.False(pages.ButtonBackClick());
        Assert.True(Game.Find("Canvas/GamePage").activeSelf);

        // ButtonHome here leaves the map's child count, the player and the game page as they were,
        // so no map teardown runs when the page was reached this way.
        Game.Find<BoardPause>("Canvas/GamePage/Pause").ButtonHome();
        Assert.Equal(children, Game.Find("GameController/GameData").transform.childCount);
        Assert.True(Game.Find("Player").activeSelf);
        Assert.True(Game.Find("Canvas/GamePage").activeSelf);
    }
}
