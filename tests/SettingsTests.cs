/*
 * These xUnit tests drive the menus and panels: sound and music switches that persist across a
 * relaunch, languages and flags, day and night and the palette, the tutorial panels, escape on
 * each screen, and the external links. Do fails the test as soon as a command returns anything but
 * an empty string, since a refused command returns a message instead. Panels reads the second line
 * of the host's description, which names the open panels.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
    // Three 6s in row 3: swiping the last one left merges them into a joker.
    static readonly string[] JokerBoard = { "1 2 3 4 5", "2 3 4 5 1", "6 6 . 6 2", "4 5 1 2 3", "5 1 2 3 4" };

    static void Do(Host host, params string[] commands)
    {
        foreach (string command in commands) Assert.Equal("", host.Execute(command));
    }

    /// <summary>
    /// The second line of Describe lists the open panels.
    /// </summary>
    static string Panels(Host host) { return host.Describe().Split('\n')[1]; }

    [Fact]
    public void SoundAndMusicSwitchIconsMusicAndEffectsAndSurviveARestart()
    {
        Host host = TestGame.Boot();
        Do(host, "free close", "settings", "sound off", "music off");
        Assert.Contains("icons: sound off, music off", host.Describe());
        Assert.False(host.scene.sound.musicTemp.isPlaying);
        // Drops the earlier lines so the check below covers only the escape.
        TestGame.Log();
        Do(host, "escape");
        Assert.Equal("panels: main menu", Panels(host));
        // With sound off, the escape plays no clip.
        Assert.DoesNotContain(TestGame.Log(), l => l.StartsWith("Audio: clip"));
        host.Quit();

        // Relaunch reuses the same PlayerPrefs file, so both switches load as off and the music
        // stays silent.
        host = TestGame.Relaunch();
        Assert.False(host.scene.sound.musicTemp.isPlaying);
        Do(host, "settings");
        Assert.Contains("icons: sound off, music off", host.Describe());
        Do(host, "sound on", "music on");
        Assert.Contains("icons: sound on, music on", host.Describe());
        Assert.True(host.scene.sound.musicTemp.isPlaying);
        // Both stored values are 0 when sound and music are on.
        Assert.Equal(0, PlayerPrefs.GetInt("Sound") + PlayerPrefs.GetInt("Music"));
        Do(host, "settings close", "escape");
        // Escape on the bare main menu quits; with sound on, it plays clip10.
        Assert.True(host.quit);
        Assert.Contains("Audio: clip10", TestGame.Log());
    }

    [Fact]
    public void ChoosingALanguageShowsItsFlag()
    {
        Host host = TestGame.Boot();
        Do(host, "free close", "settings", "languages");
        Assert.Equal("panels: main menu, languages", Panels(host));
        Do(host, "language german");
        // The third line of Describe ends with the chosen flag.
        Assert.EndsWith(", flag German", host.Describe().Split('\n')[2]);
        Do(host, "languages close");
        Assert.Equal("panels: main menu", Panels(host));
    }

    [Fact]
    public void DayNightAndThePaletteSwitch()
    {
        Host host = TestGame.Boot();
        Do(host, "free close", "settings", "night");
        Assert.Contains(", night,", host.Describe());
        Do(host, "day", "palette");
        Assert.Contains(", day,", host.Describe());
        Assert.Equal("panels: main menu, settings, palette", Panels(host));
        Do(host, "palette close");
        Assert.Equal("panels: main menu, settings", Panels(host));
    }

    [Fact]
    public void TutorialsOpenAndCloseFusionOnlyOnceAndTheFirstJokerPausesDragging()
    {
        // The unseen fusion and passive tutorials open when play reaches them; LoginDay 0 leaves a
        // gift due, so the gift panel has to be closed first.
        Host host = TestGame.Boot(TestGame.SavedGame(JokerBoard, ("PassiveTutorial", 0), ("FusierTutorial", 0), ("LoginDay", 0)));
        Do(host, "free close", "tutorials");
        Assert.Equal("panels: main menu, tutorials", Panels(host));
        Do(host, "tutorials close", "play", "fusion");
        Assert.Equal("panels: fusion tutorial", Panels(host));
        // The flag is set when the tutorial first opens, so asking for it again is refused.
        Assert.Equal(1, PlayerPrefs.GetInt("FusierTutorial"));
        Do(host, "fusion close");
        Assert.Equal("panels: none", Panels(host));
        Assert.Equal("fusion is not on screen", host.Execute("fusion"));

        // Moving the 6 at (3,4) left to (3,3) lines up three 6s, and the first joker opens the
        // passive tutorial.
        Do(host, "swipe 3 4 left");
        Assert.Equal("panels: passive tutorial", Panels(host));
        Assert.Equal(1, PlayerPrefs.GetInt("PassiveTutorial"));
        Assert.Contains("passive: 360x640 from BlurCamera", host.Captures());
        // While the passive tutorial is open, dragging is off and a swipe leaves the board
        // unchanged.
        Assert.False(host.Game.draggingActive);
        string[] board = TestGame.Board(host);
        Do(host, "swipe 1 1 right");
        Assert.Equal(board, TestGame.Board(host));
        Do(host, "passive close");
        Assert.Equal("panels: none", Panels(host));
        Assert.True(host.Game.draggingActive);
    }

    [Fact]
    public void EscapeClosesOrAnswersWhatIsOpenAndLeavesEachScreen()
    {
        // A full board but for (3,1) after the merge: the next two plain swipes fill it and end the game.
        Host host = TestGame.Boot(TestGame.SavedGame(JokerBoard, ("FusierTutorial", 0), ("LoginDay", 0)));
        // Commands alternate with the panel line expected after them; entries starting with
        // "panels" are checked, and the rest are run through Do.
        string[] steps =
        {
            "escape", "panels: main menu",                 // the daily gifts panel
            "settings", "escape", "panels: main menu",
            "shop", "escape", "panels: main menu",
            "play", "fusion", "escape", "panels: none",    // the fusion tutorial
            "swipe 3 4 left", "back", "escape", "panels: none",
            "escape", "panels: stop",
            "escape", "panels: none",
            "swipe 1 1 right", "swipe 1 1 right", "panels: game over",
            "escape", "panels: main menu",
        };
        foreach (string step in steps)
            if (step.StartsWith("panels")) Assert.Equal(step, Panels(host));
            else Do(host, step);
        // The escape after "back" answered its prompt, and the analytics event records that
        // answer.
        Assert.Contains("Analytics: event GamePlay/BackTurn/No/0", TestGame.Log());
        Assert.Equal(ScreenTypes.MainMenu, host.Game.activeScreen);
        Do(host, "escape");
        // With nothing open, escape at the main menu quits.
        Assert.True(host.quit);
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        Host host = TestGame.Boot();
        Do(host, "free close");
        TestGame.Log();
        Do(host, "facebook", "twitter", "website", "rate");
        // Each link command logs one OpenURL line, in the order the commands ran.
        Assert.Equal(new[] { "OpenURL fb://page/000000000000000", "OpenURL twitter://user?screen_name=examplestudio",
            "OpenURL http://www.studio.example/", "OpenURL market://details?id=com.example.game" }, TestGame.Log());
    }
}
