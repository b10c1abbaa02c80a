/*
 * These xUnit tests boot the game from a saved board, drive it with host commands and compare the
 * log lines that start with "Play Games" against the sign-in, achievement increments, one-shot
 * reports, leaderboard scores and service screens they expect. Environment settings shape the
 * service for a test: a failing sign-in, a changed step count for one achievement, or a file that
 * carries the service's state from one boot to the next. Each test calls TestGame.Log() and drops
 * the result just before the step under test, so the later assertion sees only the lines that step
 * adds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayGamesTests
{
    // A full board but for (5,5) on which no swipe lines up three: the first swipe fills it, the second ends the game.
    static readonly string[] FullBoard = { "1 3 5 2 4", "2 4 1 3 5", "3 5 2 4 1", "4 1 3 5 2", "5 2 4 1 ." };

    /// <summary>
    /// Keeps only the service's lines, so audio, analytics and other log output never disturbs the
    /// expected lists.
    /// </summary>
    static List<string> PlayGames(List<string> log) { return log.Where(l => l.StartsWith("Play Games")).ToList(); }

    /// <summary>
    /// Sets a process-wide environment variable for one test and restores the earlier value in
    /// finally, even when an assertion throws; restoring null removes the variable. Tests run one
    /// at a time, so a leftover value would otherwise change every later boot.
    /// </summary>
    static void WithSetting(string name, string value, Action test)
    {
        string before = Environment.GetEnvironmentVariable(name);
        Environment.SetEnvironmentVariable(name, value);
        try { test(); }
        finally { Environment.SetEnvironmentVariable(name, before); }
    }

    [Fact]
    public void SignInMarksTheCompletedAchievementsAndMergesCountTowardsTheOthers()
    {
        // The service already holds the first merge-three achievement complete: asked before the first
        // frame, its answer comes after the sign-in's and before the achievement list the game loads.
        Host host = TestGame.Boot(TestGame.SavedGame(new[] { ". . 3 . .", ". . 3 . .", ". 3 . . .", ". . 4 1 .", ". . 4 . ." },
            ("MergeThree", 9), ("DoubleCombos", 1)), settle: false);
        // A progress of 100 completes the achievement. Settle is held back so that this report
        // reaches the service before the game's first frame.
        Social.ReportProgress(GPGSIds.achievement_level_4, 100, done => { });
        // Runs the frames the boot skipped, so the sign-in and the achievement load complete here.
        host.Settle();
        Assert.True(host.Game.achActive);
        // The completion the service already held is copied into the game's achCompleted slots at
        // sign-in.
        Assert.True(host.scene.services.achCompleted[10]);
        // Empties the log of the boot's lines.
        TestGame.Log();

        // Three 3s merge (the tenth merge of threes), then the 4 made joins two 4s: a double combo.
        host.Execute("free close");
        host.Execute("play");
        host.Execute("swipe 3 2 right 1");
        // The count rises by three, from 9 to 12, for the three 3s merged.
        Assert.Equal(12, PlayerPrefs.GetInt("MergeThree"));
        // One increment is expected: the merge-three achievement, already marked complete, sends
        // nothing.
        Assert.Equal(new[] { "Play Games: ACHIEVEMENT_ID_52 1/5" }, PlayGames(TestGame.Log()));
    }

    [Fact]
    public void AFailedSignInSendsNothingAndOpensNoScreen()
    {
        // With sign-in set to fail, achActive stays false and nothing else may be sent or opened.
        WithSetting("PLAYGAMES_SIGNIN", "fail", () =>
        {
            Host host = TestGame.Boot(TestGame.SavedGame(FullBoard, ("PreviousScore", 600), ("GameGold", 150f), ("Experience", 99)));
            Assert.False(host.Game.achActive);
            // Plays the full board to game over, then asks for both service screens, which must
            // stay shut.
            foreach (string command in new[] { "free close", "play", "swipe 1 1 right 1", "swipe 1 1 right 1", "menu", "achievements", "leaderboard" })
                host.Execute(command);
            Assert.Equal(ScreenTypes.MainMenu, host.Game.activeScreen);
            // The level still rises locally even though nothing is reported.
            Assert.Equal(2, PlayerPrefs.GetInt("Level"));
            Assert.Equal(new[] { "Play Games: sign-in failed" }, PlayGames(TestGame.Log()));
        });
    }

    [Fact]
    public void FusedJokersAndTheDiceTheyBlowSendTheirOwnIncrements()
    {
        // Swiping the joker at (3,2) right by one puts it at (3,3), lining three jokers up column
        // 3 for a fusion.
        Host host = TestGame.Boot(TestGame.SavedGame(new[] { ". . J 4 .", ". . J . .", ". J . . .", ". . . 1 .", ". . . . ." },
            ("FuseUp", 4), ("MergeFour", 9)));
        host.Execute("free close");
        host.Execute("play");
        TestGame.Log();
        host.Execute("swipe 3 2 right 1");
        // MergeFour rises from 9 to 10.
        Assert.Equal(10, PlayerPrefs.GetInt("MergeFour"));
        // Two increments, in the order the game sends them.
        Assert.Equal(new[] { "Play Games: ACHIEVEMENT_ID_30 1/5", "Play Games: ACHIEVEMENT_ID_15 1/5" }, PlayGames(TestGame.Log()));
    }

    [Fact]
    public void JokerUsesStopIncrementingOnceTheServiceReportsTheAchievementComplete()
    {
        // Gives joker_2 a total of one step, so its first increment completes it.
        WithSetting("PLAYGAMES_STEPS", GPGSIds.achievement_joker_2 + "=1", () =>
        {
            Host host = TestGame.Boot(TestGame.SavedGame(new[] { "1 . 3 . .", ". . . . .", ". 2 . . 5", ". . . 1 .", ". 4 . . ." },
                ("AddedJokerCount", 1), ("Gold", 3500)));
            host.Execute("free close");
            host.Execute("play");
            TestGame.Log();
            // Uses 2 and 4 are joker_2's milestones; the first completes it.
            foreach (string cell in new[] { "1 1", "3 5", "5 2" }) host.Execute("joker " + cell);
            // Three joker uses take the count from 1 to 4.
            Assert.Equal(4, PlayerPrefs.GetInt("AddedJokerCount"));
            Assert.True(host.scene.services.achCompleted[41]);
            // Use 4 is also a milestone, yet sends nothing, because slot 41 was marked complete by
            // use 2.
            Assert.Equal(new[] { "Play Games: ACHIEVEMENT_ID_41 1/1 completed" }, PlayGames(TestGame.Log()));
        });
    }

    [Fact]
    public void GameOverReportsTheHighScoreTheLevelAndTheOneShotsAndTheScreensShowThem()
    {
        Host host = TestGame.Boot(TestGame.SavedGame(FullBoard, ("PreviousScore", 600), ("GameGold", 150f), ("Experience", 99)));
        foreach (string command in new[] { "free close", "play", "swipe 1 1 right 1" }) host.Execute(command);
        TestGame.Log();
        // A new best of 600, 150 cores this game (the 500-score and 100-core one-shots), 99 experience plus the turns: level 2.
        host.Execute("swipe 1 1 right 1");
        Assert.Equal(ScreenTypes.GameOver, host.Game.activeScreen);
        host.Execute("menu");
        host.Execute("achievements");
        host.Execute("leaderboard");
        // Expected order: the best score, the two one-shots, the level board, then the achievement
        // screen's list and the leaderboard screen's best.
        Assert.Equal(new[]
        {
            "Play Games: LEADERBOARD_ID_00 score 600",
            "Play Games: YOUR_ACHIEVEMENT_ID_46 progress 100 completed",
            "Play Games: YOUR_ACHIEVEMENT_ID_35 progress 100 completed",
            "Play Games: LEADERBOARD_ID_01 score 2",
            "Play Games achievements: YOUR_ACHIEVEMENT_ID_35 5/5 completed, YOUR_ACHIEVEMENT_ID_46 5/5 completed",
            "Play Games leaderboard LEADERBOARD_ID_00: 600",
        }, PlayGames(TestGame.Log()));
    }

    [Fact]
    public void TheNextRunsSignInMarksTheAchievementsTheServiceKeptAndTheLeaderboardShowsTheLastRunsBest()
    {
        string[] jokerBoard = { ". . 3 . .", ". . . . .", ". 2 . . 5", ". . . 1 .", ". 4 . . ." };
        // A fresh temp file keeps the service's state across the three boots below.
        WithSetting("PLAYGAMES_FILE", Path.GetTempFileName(), () =>
        {
            // Run 1: a game over reports the best of 600; run 2: the second joker use completes joker_2 (one step).
            Host host = TestGame.Boot(TestGame.SavedGame(FullBoard, ("PreviousScore", 600)));
            foreach (string command in new[] { "free close", "play", "swipe 1 1 right 1", "swipe 1 1 right 1" }) host.Execute(command);
            // Ends run 1 so that the next Boot starts a new run over the same service file.
            host.Quit();
            WithSetting("PLAYGAMES_STEPS", GPGSIds.achievement_joker_2 + "=1", () =>
            {
                host = TestGame.Boot(TestGame.SavedGame(jokerBoard, ("AddedJokerCount", 1), ("Gold", 1000)));
                foreach (string command in new[] { "play", "joker 1 1" }) host.Execute(command);
                host.Quit();
            });
            // Drops the lines from runs 1 and 2.
            TestGame.Log();

            // Run 3: the sign-in marks slot 41, so the next milestone use sends nothing.
            host = TestGame.Boot(TestGame.SavedGame(jokerBoard, ("AddedJokerCount", 3), ("Gold", 1000)));
            Assert.True(host.scene.services.achCompleted[41]);
            foreach (string command in new[] { "achievements", "leaderboard", "play", "joker 1 1" }) host.Execute(command);
            // Use 4 is a milestone, yet it sends nothing, because slot 41 is already marked.
            Assert.Equal(4, PlayerPrefs.GetInt("AddedJokerCount"));
            // The achievement and leaderboard screens still show what runs 1 and 2 reported.
            Assert.Equal(new[]
            {
                "Play Games: sign-in succeeded",
                "Play Games achievements: ACHIEVEMENT_ID_41 1/1 completed, YOUR_ACHIEVEMENT_ID_35 5/5 completed",
                "Play Games leaderboard LEADERBOARD_ID_00: 600",
            }, PlayGames(TestGame.Log()));
        });
    }
}
