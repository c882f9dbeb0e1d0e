/*
 * Starts the game, then checks that only the home page is active and the music source is playing
 * the home sound.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void HomePageShowsAndHomeSoundPlays()
    {
        Game.Start();
        Assert.True(Game.Find("Canvas/HomePage").activeSelf);
        // Each page name doubles as the failure message, naming which page stayed active.
        foreach (var page in new[] { "SettingPage", "ModernPage", "TrollPage", "StagePage", "GamePage", "ContinuePage" })
            Assert.False(Game.Find("Canvas/" + page).activeSelf, page);
        var music = SoundController.Instance.MusicSource;
        Assert.True(music.isPlaying);
        Assert.Same(SoundController.Instance.HomeSound, music.clip);
    }
}
