/*
 * Plays saved boards with enough or too few cores and checks the joker, the shop and the back
 * turn. For the joker it checks price, score, fusion with other jokers and drops that must change
 * nothing. For the back turn it checks the restored board, score and cores, its price and its
 * button state. Each test reads the outcome from the host's description, the board rows and the
 * saved settings.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class JokerShopUndoTests
{
    /// <summary>
    /// The two jokers in row 2 sit on either side of cell 2 2, where the tests drop the new joker.
    /// </summary>
    static readonly string[] JokersAround = { "12...", "J.J..", ".3...", ".....", "....." };

    static RectTransform Joker(Host host) { return (RectTransform)host.scene.joker.transform; }

    [Fact]
    public void ADroppedJokerTakesItsPriceAndFusesWithTheJokersInItsLine()
    {
        Host host = TestGame.Boot(TestGame.SavedGame(JokersAround, ("Gold", 1000)));
        host.Execute("play");
        host.Execute("joker 2 2");
        Assert.Equal(3 + 3 * 100, host.Game.Score);
        Assert.Equal(4.5f + 4.5f, host.Game.GameGold);
        // The joker cost 500 of the 1000 cores, and the price shown afterwards is 1000. The 9
        // cores from this game are the two 4.5 amounts above.
        Assert.Contains("cores 500 (this game 9) | joker 1000", host.Describe());
        Assert.Equal(1, PlayerPrefs.GetInt("AddedJokerCount"));
        // The dropped joker and the jokers in its line fused, so no joker is left and one die
        // remains.
        Assert.DoesNotContain("J", string.Join(" ", TestGame.Board(host)));
        Assert.Equal(1, TestGame.Dice(host));
    }

    [Fact]
    public void AJokerLetGoOutsideTheBoardOrOverNoCellOrBeforeItsTutorialChangesNothing()
    {
        Host host = TestGame.Boot(TestGame.SavedGame(JokersAround, ("Gold", 1000)));
        host.Execute("play");
        string before = host.Describe();
        host.Execute("joker out");
        // A joker let go outside the board goes back to its bar.
        Assert.Equal(new Vector2(668, 0), Joker(host).anchoredPosition);

        // A flick that lands between four cells at once selects no spawn point.
        Vector2 corner = host.scene.CellOnScreen(2, 2) + (host.scene.CellOnScreen(3, 3) - host.scene.CellOnScreen(2, 2)) / 2 - new Vector2(0, 150);
        Vector2 rest = host.scene.OnScreen(host.scene.joker.gameObject);
        // Press at the joker's rest point, drag 20 px right, then move to and release at a point
        // halfway between cells 2 2 and 3 3, shifted 150 px down.
        foreach (var (point, pressed) in new[] { (rest, true), (rest + new Vector2(20, 0), true), (corner, true), (corner, false) })
        {
            Input.SetPointer(point, pressed);
            StandInEngine.Step();
        }
        host.Settle();
        Assert.Equal(new Vector2(664, 0), Joker(host).anchoredPosition);
        // Neither failed drop changed anything the description reports.
        Assert.Equal(before, host.Describe());

        // With the fusion tutorial marked not done, a drop on a cell is refused and logged as an
        // analytics event instead.
        PlayerPrefs.SetInt("FusierTutorial", 0);
        host.Execute("joker 2 2");
        Assert.Equal(before, host.Describe());
        Assert.Contains("Analytics: event GamePlay/Joker/No/0", TestGame.Log());
    }

    [Fact]
    public void WithoutEnoughGoldTheJokerOpensTheShopWhichSellsNothing()
    {
        Host host = TestGame.Boot(TestGame.SavedGame(JokersAround, ("Gold", 100)));
        host.Execute("play");
        string[] board = TestGame.Board(host);
        host.Execute("joker 2 2");
        // Too few cores for the 500 joker opens the shop and leaves the board as it was.
        Assert.Contains("panels: shop", host.Describe());
        Assert.Equal(board, TestGame.Board(host));
        Assert.Contains("cores 100 (this game 0) | joker 500", host.Describe());

        // The gift value is credited when the shop closes, so the gold goes from 100 to 150.
        host.Game.giftGoldValue = 50;
        host.Execute("shop close");
        Assert.Contains("panels: none", host.Describe());
        Assert.Equal(150, PlayerPrefs.GetInt("Gold"));
    }

    [Fact]
    public void BackTurnRestoresTheBoardScoreAndCoresOfBeforeTheTurnForItsPrice()
    {
        // With BackTutorial at 0, the first "back" opens the back panel and then marks the
        // tutorial as shown.
        Host host = TestGame.Boot(TestGame.SavedGame(new[] { "11...", "..1..", ".....", ".....", "....." }, ("Gold", 1000), ("BackTutorial", 0)));
        host.Execute("play");
        host.Execute("swipe 2 3 up 1");
        Assert.Equal(3, host.Game.Score);
        Assert.True(host.Game.previousButton.GetComponent<UnityEngine.UI.Button>().interactable);
        host.Execute("back");
        Assert.Contains("panels: back", host.Describe());
        Assert.Equal(1, PlayerPrefs.GetInt("BackTutorial"));
        host.Execute("no");
        Assert.Contains("panels: none", host.Describe());

        host.Execute("back");
        host.Execute("yes");
        Assert.Equal(new[] { "1 1 . . .", ". . 1 . .", ". . . . .", ". . . . .", ". . . . ." }, TestGame.Board(host));
        Assert.Equal(0, host.Game.Score);
        Assert.Equal(0f, host.Game.GameGold);
        // Accepting costs 200 of the 1000 cores, and the price shown next is 400 with the button
        // off.
        Assert.Contains("cores 800 (this game 0) | joker 500 | back 400 (off)", host.Describe());

        host.Execute("swipe 2 3 up 1");
        // Repeating the swipe merges again into a 2 in column 3 of row 1.
        Assert.Equal("2", TestGame.Board(host)[0].Split(' ')[2]);
    }

    [Fact]
    public void TheFirstBackTurnAfterResumingASavedGameRestoresTheBoardOfBeforeIt()
    {
        // A saved turn count makes this a resumed game. Its first back turn must still restore the
        // board, score and cores from before that turn.
        Host host = TestGame.Boot(TestGame.SavedGame(new[] { "11...", "..1..", ".....", ".....", "....." }, ("Gold", 1000), ("TurnCount", 4)));
        host.Execute("play");
        host.Execute("swipe 2 3 up 1");
        host.Execute("back");
        host.Execute("yes");
        Assert.Equal(new[] { "1 1 . . .", ". . 1 . .", ". . . . .", ". . . . .", ". . . . ." }, TestGame.Board(host));
        Assert.Contains("score 0 | best 0 | cores 800 (this game 0)", host.Describe());
        host.Execute("swipe 2 3 up 1");
        Assert.Equal("2", TestGame.Board(host)[0].Split(' ')[2]);
    }

    [Fact]
    public void BackTurnOfATurnThatBroughtOneDieRunsNoMergeCheckAgainAndLeavesTheButtonOff()
    {
        Host host = TestGame.Boot(TestGame.SavedGame(new[] { ".....", ".....", ".....", ".....", "....." }, ("Gold", 5000)));
        // Restarts with an empty board and fills it turn by turn before the tested swipe.
        foreach (string command in new[] { "play", "stop", "restart", "swipe 1 1 right 1", "swipe 2 1 right 1", "swipe 3 1 right 1", "swipe 4 1 right 1", "swipe 5 1 right 1" })
            host.Execute(command);
        string[] before = TestGame.Board(host);
        int dice = TestGame.Dice(host);
        host.Execute("swipe 1 2 down 1");
        Assert.Equal(dice + 1, TestGame.Dice(host));
        TestGame.Log();
        host.Execute("back");
        host.Execute("yes");
        // Waits so that any delayed check after the undo has run, then requires the log to hold no
        // exception.
        host.Execute("wait 3");
        Assert.Equal(before, TestGame.Board(host));
        Assert.DoesNotContain(TestGame.Log(), line => line.StartsWith("Exception:"));
        Assert.Contains("back 400 (off)", host.Describe());
        host.Execute("swipe 1 2 down 1");
        // The button comes back on only after a new turn.
        Assert.Contains("back 400 (on)", host.Describe());
    }

    [Fact]
    public void BackTurnWithoutEnoughGoldOpensTheShopAndANewGameDisablesIt()
    {
        Host host = TestGame.Boot(TestGame.SavedGame(new[] { "11...", "..1..", ".....", ".....", "....." }, ("Gold", 100)));
        host.Execute("play");
        host.Execute("swipe 2 3 up 1");
        host.Execute("back");
        host.Execute("yes");
        // The second description line lists the open panels, and accepting without enough cores
        // leaves the score as it was.
        Assert.Contains("shop", host.Describe().Split('\n')[1]);
        Assert.Equal(3, host.Game.Score);

        host.Execute("shop close");
        host.Execute("no");
        host.Execute("stop");
        host.Execute("restart");
        // A restarted game starts with the back button off.
        Assert.False(host.Game.previousButton.GetComponent<UnityEngine.UI.Button>().interactable);
    }
}
