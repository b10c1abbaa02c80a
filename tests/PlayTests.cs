/*
 * These xUnit tests play the board through host commands and check cells, score, cores and screens
 * after each step. Swipes take a row and column, a direction and a distance in cells, and move the
 * whole line around a ring that wraps at the edges. Three equal dice merge into the next value,
 * chains count as combos, sixes become jokers, and a full board with no merge ends the game.
 * FullBoard is shared with the session tests.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayTests
{
    static readonly string[] Empty = { ".....", ".....", ".....", ".....", "....." };

    /// <summary>
    /// Row and col are 1-based and index into the space-separated rows that TestGame.Board returns.
    /// </summary>
    static string Cell(Host host, int row, int col) { return TestGame.Board(host)[row - 1].Split(' ')[col - 1]; }

    [Fact]
    public void FirstPlayRunsBothTutorialsThenTheGame()
    {
        // With no saved game the tutorial flag is unset, so play enters the first tutorial; the
        // login days set to today keep the gift panel shut.
        Host host = TestGame.Boot(new Dictionary<string, object> { ["LoginDay"] = TestGame.Today, ["Day"] = TestGame.Today });
        host.Execute("play");
        Assert.Equal(ScreenTypes.TutorialLevelFirst, host.Game.activeScreen);
        Assert.Equal(new[] { ". . . . .", ". . . . .", ". . . 1 1", ". . . . .", ". . 1 . ." }, TestGame.Board(host));

        // Moves the 1 at (5,3) up two cells to (3,3), lining it up with the 1s at (3,4) and (3,5).
        host.Execute("swipe 5 3 up 2");
        Assert.Equal(ScreenTypes.TutorialLevelSecond, host.Game.activeScreen);
        Assert.Equal(new[] { ". . . . .", "2 . . . .", ". . 2 3 3", "2 . . . .", ". . . . ." }, TestGame.Board(host));

        host.Execute("swipe 3 3 left 2");
        Assert.Equal(ScreenTypes.StartGame, host.Game.activeScreen);
        // The second tutorial's swipe leaves a merged 4 at (3,1) once the game starts.
        Assert.Equal("4", Cell(host, 3, 1));
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        Assert.Equal(1, PlayerPrefs.GetInt("Save"));
    }

    [Fact]
    public void ASwipeMovesItsWholeLineByWholeCellsAroundTheRing()
    {
        Host host = TestGame.Boot(TestGame.SavedGame(new[] { "1.2..", ".....", "3....", ".....", "4...." }));
        host.Execute("play");
        // Row 1 shifts left by one: the 2 at column 3 lands at column 2, and the 1 at column 1
        // wraps round to column 5.
        host.Execute("swipe 1 3 left 1");
        Assert.Equal("2", Cell(host, 1, 2));
        Assert.Equal("1", Cell(host, 1, 5));

        // Column 1 shifts down by two: the 3 at row 3 lands at row 5, and the 4 at row 5 wraps to
        // row 2 (5 + 2 = 7, then 7 - 5 = 2).
        host.Execute("swipe 3 1 down 2");
        Assert.Equal("3", Cell(host, 5, 1));
        Assert.Equal("4", Cell(host, 2, 1));
    }

    [Fact]
    public void ShortSwipesAndSwipesWhileTheBoardIsBusyMoveNothing()
    {
        Host host = TestGame.Boot(TestGame.SavedGame(new[] { "1.2..", ".....", ".....", ".....", "....." }));
        host.Execute("play");
        string[] before = TestGame.Board(host);
        // A fifth of a cell is too short a drag to move anything.
        host.Execute("swipe 1 1 right 0.2");
        Assert.Equal(before, TestGame.Board(host));

        // With draggingActive cleared the board counts as busy, and even a full-cell swipe is
        // ignored.
        host.Game.draggingActive = false;
        host.Execute("swipe 1 1 right 1");
        Assert.Equal(before, TestGame.Board(host));
    }

    [Fact]
    public void ThreeEqualDiceMergeIntoTheNextValueForScoreAndCores()
    {
        Host host = TestGame.Boot(TestGame.SavedGame(new[] { "11...", "..1..", ".....", ".....", "....." }));
        host.Execute("play");
        // The 1 at (2,3) moves up to (1,3), making three 1s in row 1, which merge into a 2 at
        // (1,3): score 1 × 3 = 3, 1.5 cores and one turn.
        host.Execute("swipe 2 3 up 1");
        Assert.Equal("2", Cell(host, 1, 3));
        Assert.Equal(3, host.Game.Score);
        Assert.Equal(1.5f, host.Game.GameGold);
        Assert.Equal(1, PlayerPrefs.GetInt("TurnCount"));
    }

    [Fact]
    public void ChainsCountAsCombosAndLongLinesScoreExtra()
    {
        Host host = TestGame.Boot(TestGame.SavedGame(new[] { "11.22", "..1..", ".....", ".....", "....." }));
        host.Execute("play");
        // The new 2 lines up with the 2s at (1,4) and (1,5) and merges again into a 3. That chain
        // doubles the score: (3 + 6) × 2 = 18, and the tile shows "x2".
        host.Execute("swipe 2 3 up 1");
        Assert.Equal("3", Cell(host, 1, 3));
        Assert.Equal((1 * 3 + 2 * 3) * 2, host.Game.Score);
        Assert.Equal("x2", host.Game.AllTiles[1, 3].childText.text);

        // Four 1s in one line: 1 × 4 for the dice plus 5 extra gives 9.
        host = TestGame.Boot(TestGame.SavedGame(new[] { "11.1.", "..1..", ".....", ".....", "....." }));
        host.Execute("play");
        host.Execute("swipe 2 3 up 1");
        Assert.Equal("2", Cell(host, 1, 3));
        Assert.Equal(1 * 4 + 5, host.Game.Score);
    }

    [Fact]
    public void SixesMergeIntoAJokerThatCountsDownEachTurnAndTurnsPassive()
    {
        // Joker counts are keyed by r × 7 + c, so 4 × 7 + 5 = 33 is the joker at (4,5). A count of
        // 1 makes it go passive at the end of this turn.
        var saved = TestGame.SavedGame(new[] { "66...", "..6..", ".....", "....J", "....." }, ("JokerCount" + (4 * 7 + 5), 1));
        Host host = TestGame.Boot(saved);
        host.Execute("play");
        host.Execute("swipe 2 3 up 1");
        // A fresh joker starts at 7.
        Assert.Equal("J7", Cell(host, 1, 3));
        Assert.Equal("P", Cell(host, 4, 5));

        host.Execute("swipe 1 3 down 1");
        // The next turn counts it down to 6.
        Assert.Equal("J6", Cell(host, 2, 3));
    }

    [Fact]
    public void NewDiceAppearAfterEveryTurn()
    {
        Host host = TestGame.Boot(TestGame.SavedGame(new[] { "1....", ".....", ".....", ".....", "....." }));
        host.Execute("play");
        host.Execute("swipe 1 1 right 1");
        // The board held one die before the swipe, so whatever is above one was added this turn.
        int added = TestGame.Dice(host) - 1;
        Assert.InRange(added, 1, 2);
    }

    /// <summary>
    /// Only (5,5) is empty, and no swipe lines up three, so two turns fill the board and end the
    /// game.
    /// </summary>
    public static Dictionary<string, object> FullBoard()
    {
        return TestGame.SavedGame(new[] { "12345", "23451", "34512", "45123", "5123." },
            ("Gold", 1000), ("HighScore", 10), ("PreviousScore", 40), ("GameGold", 7f), ("Experience", 99));
    }

    [Fact]
    public void AFullBoardEndsTheGameAndTheMainMenuCreditsItsCores()
    {
        Host host = TestGame.Boot(FullBoard());
        host.Execute("play");
        // The new dice fill the board: 25 pieces.
        host.Execute("swipe 5 4 right 1");
        Assert.Equal(25, TestGame.Dice(host));
        host.Execute("swipe 1 1 down 1");
        Assert.Equal(ScreenTypes.GameOver, host.Game.activeScreen);
        // 207 cores are the 7 from this game plus the 200 level-up bonus that LevelUpTxt shows; 99
        // experience plus the turns reaches level 2.
        Assert.Contains("game over: score 40, cores 207, level 2", host.Describe());
        Assert.Equal(40, PlayerPrefs.GetInt("HighScore"));
        Assert.Equal("200", host.Game.LevelUpTxt.text);

        host.Execute("menu");
        // The main menu credits those cores: 1000 + 207 = 1207.
        Assert.StartsWith("[MainMenu] high score 40 | cores 1207 | level 2", host.Describe());
        host.Execute("play");
        Assert.Equal(ScreenTypes.StartGame, host.Game.activeScreen);
        // A new game starts with three dice.
        Assert.Equal(3, TestGame.Dice(host));
    }

    [Fact]
    public void PlayAgainFromGameOverStartsANewGame()
    {
        Host host = TestGame.Boot(FullBoard());
        host.Execute("play");
        host.Execute("swipe 5 4 right 1");
        host.Execute("swipe 1 1 down 1");
        host.Execute("again");
        Assert.Equal(ScreenTypes.StartGame, host.Game.activeScreen);
        Assert.StartsWith("[StartGame] score 0 | best 40 | cores 1207", host.Describe());
        Assert.Equal(3, TestGame.Dice(host));
    }
}
