/*
 * These xUnit tests exercise how a game survives leaving and coming back. They cover the stop
 * panel's resume, menu and restart; tutorials carried across the main menu; saving on pause, where
 * pending gift cores are credited once; and a relaunch that reads the same PlayerPrefs file and
 * plays on from the saved board.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SessionTests
{
    static readonly string[] Board = { "12...", "2....", ".3...", ".....", "....." };

    [Fact]
    public void TheStopPanelResumesRestartsOrLeavesForTheMainMenuAndPlayComesBack()
    {
        Host host = TestGame.Boot(TestGame.SavedGame(Board, ("PreviousScore", 25)));
        host.Execute("play");
        host.Execute("stop");
        Assert.Contains("panels: stop", host.Describe());
        host.Execute("resume");
        Assert.Contains("panels: none", host.Describe());

        // A snapshot of the running game, used to show that going to the main menu and back
        // changes nothing.
        string game = host.Describe();
        host.Execute("stop");
        host.Execute("menu");
        Assert.Equal(ScreenTypes.MainMenu, host.Game.activeScreen);
        host.Execute("play");
        Assert.Equal(game, host.Describe());

        host.Execute("stop");
        // Restart begins a fresh game: score 0, three dice and no panel.
        host.Execute("restart");
        Assert.Equal(ScreenTypes.StartGame, host.Game.activeScreen);
        Assert.Equal(0, host.Game.Score);
        Assert.Equal(3, TestGame.Dice(host));
        Assert.Contains("panels: none", host.Describe());
    }

    [Fact]
    public void TheTutorialsSurviveTheMainMenuAndRestartFromTheFirst()
    {
        Host host = TestGame.Boot(new Dictionary<string, object> { ["LoginDay"] = TestGame.Today, ["Day"] = TestGame.Today });
        host.Execute("play");
        host.Execute("stop");
        host.Execute("menu");
        host.Execute("play");
        Assert.Equal(ScreenTypes.TutorialLevelFirst, host.Game.activeScreen);
        host.Execute("swipe 5 3 up 2");
        // The second tutorial's board, to be compared after the round trip through the menu.
        string[] second = TestGame.Board(host);

        host.Execute("stop");
        host.Execute("menu");
        host.Execute("play");
        Assert.Equal(ScreenTypes.TutorialLevelSecond, host.Game.activeScreen);
        Assert.Equal(second, TestGame.Board(host));

        host.Execute("stop");
        host.Execute("restart");
        // Restart from a tutorial goes back to the first tutorial and its board.
        Assert.Equal(ScreenTypes.TutorialLevelFirst, host.Game.activeScreen);
        Assert.Equal(new[] { ". . . . .", ". . . . .", ". . . 1 1", ". . . . .", ". . 1 . ." }, TestGame.Board(host));
    }

    [Fact]
    public void GoingToTheBackgroundSavesTheGameAndCreditsPendingCoresUntilItComesBack()
    {
        Host host = TestGame.Boot(TestGame.SavedGame(Board, ("Gold", 300), ("PreviousScore", 25), ("PreviousNeedJoker", 1000)));
        host.Execute("play");
        // 50 cores are pending as a gift when the pause saves.
        host.Game.giftGoldValue = 50;
        host.Execute("pause");
        string saved = File.ReadAllText(TestGame.PrefsFile);
        // Tiles are keyed by r × 7 + c: 8 is (1,1), which holds a 1, and 9 is (1,2), which holds a
        // 2.
        Assert.Contains("int\tAllTiles8\t1", saved);
        Assert.Contains("int\tAllTiles9\t2", saved);
        Assert.Contains("int\tPreviousScore\t25", saved);
        Assert.Contains("int\tPreviousNeedJoker\t1000", saved);
        // Gold is saved with the gift added: 300 + 50 = 350.
        Assert.Contains("int\tGold\t350", saved);

        // The gift is credited once: crediting it clears what was pending.
        host.Execute("unpause");
        Assert.Equal(350, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(0, host.Game.giftGoldValue);
    }

    [Fact]
    public void PausingOrQuittingAtTheMainMenuCreditsPendingCoresWithoutWalkingTheUnloadedBoard()
    {
        Host host = TestGame.Boot(TestGame.SavedGame(Board, ("Gold", 300)));
        // No game has been entered, so no board is loaded when the pause and the quit save.
        host.Game.giftGoldValue = 50;
        host.Execute("pause");
        host.Quit();
        // Walking the unloaded board would log an exception line.
        Assert.DoesNotContain(TestGame.Log(), line => line.StartsWith("Exception:"));
        Assert.Contains("int\tGold\t350", File.ReadAllText(TestGame.PrefsFile));
    }

    [Fact]
    public void AFinishedGamesCoresCountWhileTheAppIsAwayAndAreTakenBackOnItsReturn()
    {
        Host host = TestGame.Boot(PlayTests.FullBoard());
        host.Execute("play");
        host.Execute("swipe 5 4 right 1");
        host.Execute("swipe 1 1 down 1");
        host.Execute("pause");
        // While away, the saved gold includes the finished game's cores: 1000 + 207 = 1207.
        Assert.Contains("int\tGold\t1207", File.ReadAllText(TestGame.PrefsFile));
        host.Execute("unpause");
        // On return those cores are taken back out of Gold.
        Assert.Equal(1000, PlayerPrefs.GetInt("Gold"));
    }

    [Fact]
    public void TheNextRunPlaysOnFromTheSavedBoard()
    {
        Host host = TestGame.Boot(TestGame.SavedGame(new[] { "11...", "..1..", ".....", ".....", "....." }, ("Gold", 1000)));
        host.Execute("play");
        host.Execute("swipe 2 3 up 1");
        host.Execute("joker 5 5");
        string game = host.Describe();
        host.Quit();

        host = TestGame.Relaunch();
        host.Execute("play");
        // Apart from "(on)" shown as "(off)", the relaunched game must describe exactly as it was
        // before the quit.
        Assert.Equal(game.Replace("(on)", "(off)"), host.Describe());
        host.Execute("swipe 1 3 down 1");
        // The 2 merged at (1,3) moves down one cell to (2,3), so play goes on from the saved
        // board.
        Assert.Equal("2", TestGame.Board(host)[1].Split(' ')[2]);
    }
}
