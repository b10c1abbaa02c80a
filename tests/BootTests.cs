/*
 * Boots the game without settling it and checks that the splash screen is still up after 1.9
 * seconds of engine time. After settling, it checks the main menu, the music, the banner request
 * and the default saved settings. It then changes two settings, quits and relaunches, and checks
 * that the saved file and the new session both carry the values.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void ShowsTheSplashThenTheMainMenuAndKeepsWhatItSavedForTheNextRun()
    {
        Host host = TestGame.Boot(settle: false);
        // Still short of the splash screen's end, so the main menu must not be up yet.
        StandInEngine.Run(1.9f);
        Assert.True(host.Game.splashScreenPanel.activeSelf);
        Assert.False(host.Game.mainMenuPanel.activeSelf);

        host.Settle();
        Assert.Equal(ScreenTypes.MainMenu, host.Game.activeScreen);
        Assert.False(host.Game.splashScreenPanel.activeSelf);
        Assert.True(host.scene.sound.musicTemp.isPlaying);
        Assert.Contains(TestGame.Log(), l => l.StartsWith("Ads: banner"));
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.True(PlayerPrefs.HasKey("Gold") && PlayerPrefs.HasKey("HighScore"));

        PlayerPrefs.SetInt("HighScore", 120);
        PlayerPrefs.SetInt("Gold", 75);
        host.Quit();
        // The saved-settings file keeps each entry as type, key and value separated by tabs.
        Assert.Contains("int\tHighScore\t120", File.ReadAllLines(TestGame.PrefsFile));

        // The first day's gift (50), still pending in the open gift panel, was credited at quit.
        host = TestGame.Relaunch();
        // The 125 cores are the 75 saved before quitting plus the 50 credited at quit.
        Assert.StartsWith("[MainMenu] high score 120 | cores 125 | level 1", host.Describe());
    }
}
