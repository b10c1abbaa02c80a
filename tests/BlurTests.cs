/*
 * Drives a booted game through text commands on a Host and checks the results against the host's
 * capture report, the log and the scene objects. The checks cover the blur panels, the board
 * captures and the merge and level-up effects. RenderProbe on a camera logs the state seen by each
 * render, and Watch logs each switch of an effect object, so that Seen can drain the log and keep
 * only the lines with the wanted prefixes. GameOver reaches the game-over screen by two swipes on
 * a board that cannot merge, and several tests start from it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BlurTests
{
    /// <summary>Latin rows: shifting one row never lines up three equal dice, so a swipe only fills the empty cell.</summary>
    static readonly string[] NoMerges = { "1234.", "34512", "51234", "23451", "45123" };

    /// <summary>Logs each render of the camera it sits on, as the render sees BlurBehind, the blur object and the viewport.</summary>
    class RenderProbe : MonoBehaviour
    {
        /// <summary>
        /// Camera.current is the camera now rendering, and its target texture's name says which
        /// capture this is. The line also records the BlurBehind on the same object, the shared
        /// blur object and BlurBehind's static viewport, so a test can compare a whole render
        /// against one string such as "render BlurCamera, blur on, blur object shown, viewport
        /// 360x640".
        /// </summary>
        void OnPreRender()
        {
            Debug.Log("render " + Camera.current.targetTexture.name + ", blur " + (GetComponent<BlurBehind>().enabled ? "on" : "off")
                + ", blur object " + (BlurEffect.instance.blurObj.activeSelf ? "shown" : "hidden") + ", viewport " + BlurBehind.viewport.width + "x" + BlurBehind.viewport.height);
        }
    }

    /// <summary>Logs when its object is switched on, and off with the texture or text it showed.</summary>
    class Watch : MonoBehaviour
    {
        void OnEnable() { Debug.Log("on " + name); }
        /// <summary>
        /// The null-conditionals fall back from the renderer's main texture name to the Text's
        /// text. An object with neither ends in a bare space, which is why the tests expect lines
        /// such as "off Explosion0 ".
        /// </summary>
        void OnDisable() { Debug.Log("off " + name + " " + (GetComponent<Renderer>()?.material.mainTexture?.name ?? GetComponent<Text>()?.text)); }
    }

    /// <summary>
    /// Gathers the background, combo, combo-record, level-up and gold-animation objects, every
    /// explosion-fusion object and each tile's child tile. It gives each of them a Watch and
    /// returns the list, so a test can later require all of them to be inactive.
    /// </summary>
    static List<GameObject> WatchEffects(Host host)
    {
        GameManager game = host.Game;
        var effects = new[] { game.bgEffect, game.comboEffect, game.comboRecordEffect, game.LevelUp, host.scene.ui.goldAnimation }
            .Concat(TileStyleHolder.instance.explosionFusion).Concat(game.AllTiles.Cast<Tile>().Select(t => t.childTile)).ToList();
        effects.ForEach(go => go.AddComponent<Watch>());
        return effects;
    }

    /// <summary>The log lines since the last call that start with one of the prefixes.</summary>
    static string Seen(params string[] prefixes) { return string.Join(" | ", TestGame.Log().Where(l => prefixes.Any(p => l.StartsWith(p)))); }

    /// <summary>Two swipes that merge nothing: the first fills the board, the second ends the game.</summary>
    static Host GameOver(params (string, object)[] values)
    {
        // The values become extra saved settings of the NoMerges game, as
        // GameOverHidesTheBoardFullEffectBeforeItsCaptureAndShowsTheLevelUp does with its
        // experience values.
        Host host = TestGame.Boot(TestGame.SavedGame(NoMerges, values));
        host.Execute("free close");
        host.Execute("play");
        WatchEffects(host);
        host.Execute("swipe 2 1 right");
        // The probe is added only between the two swipes, so the render lines in the log come from
        // the game-over captures alone.
        host.scene.camera.gameObject.AddComponent<RenderProbe>();
        host.Execute("swipe 2 1 right");
        // Fails here if a swipe ever merged, rather than later in the caller.
        Assert.Equal(ScreenTypes.GameOver, host.Game.activeScreen);
        return host;
    }

    [Fact]
    public void EachPanelOpensOverItsOwnCaptureAndTheCameraReturnsToTheScreen()
    {
        // The saved board holds a joker and the tutorial and login-day values are zero, so each
        // panel in the loop below can be reached by command.
        Host host = TestGame.Boot(TestGame.SavedGame(new[] { "1234J", "34512", "51234", "2345.", "45..." }, ("FusierTutorial", 0), ("PassiveTutorial", 0), ("LoginDay", 0)));
        // Boot has already opened the free gift panel, and its capture is in the report before any
        // command runs.
        Assert.Contains("free: 360x640 from BlurCamera", host.Captures());
        host.scene.camera.gameObject.AddComponent<RenderProbe>();
        // The joker on the board brings the passive tutorial up once the game is under way.
        foreach (var (command, panel) in new[] { ("free close", null), ("play", "passive"), ("passive close", null), ("fusion", "fusion"), ("fusion close", null),
            ("escape", "stop"), ("resume", null), ("swipe 2 1 right", null), ("back", "back"), ("no", null), ("stop", null), ("menu", null),
            ("settings", "settings"), ("languages", "languages"), ("languages close", null), ("tutorials", "tutorials"), ("tutorials close", null), ("shop", "shop") })
        {
            string[] before = host.Captures().Split('\n');
            // Every command answers with an empty string. Other tests show that a refused command
            // answers with a message instead.
            Assert.Equal("", host.Execute(command));
            string after = host.Captures();
            // Except keeps only capture lines that were not there before the command, so a command
            // passes only if it added exactly its own panel's line, or no line when its panel is
            // null.
            Assert.Equal(panel == null ? new string[0] : new[] { panel + ": 360x640 from BlurCamera" }, after.Split('\n').Except(before));
            Assert.EndsWith("camera: target screen, blur off, blur object hidden", after);
            // The command is paired with each render so that a failing render names the command
            // that caused it.
            foreach (string render in TestGame.Log().Where(l => l.StartsWith("render")))
                Assert.Equal((command, "render BlurCamera, blur on, blur object shown, viewport 360x640"), (command, render));
        }

        // A panel opened again replaces its capture: the one before is released with its texture.
        Sprite first = host.scene.blur.purchaseMenuImg.sprite;
        host.Execute("shop close");
        host.Execute("shop");
        // A destroyed engine object converts to false, so these two lines require the old sprite
        // and its texture to be gone, while the new sprite's texture still exists.
        Assert.False(first);
        Assert.False(first.texture);
        Assert.True(host.scene.blur.purchaseMenuImg.sprite.texture);
    }

    [Fact]
    public void GameOverSharesItsCaptureAndCropsTheBoardShotUntilItsPanelIsLeft()
    {
        Host host = GameOver();
        BlurEffect blur = host.scene.blur;
        // The game-over panel is captured through BlurCamera and the board through TileCamera.
        // Only the BlurCamera render has the blur on and the blur object shown.
        Assert.Equal("render BlurCamera, blur on, blur object shown, viewport 360x640 | render TileCamera, blur off, blur object hidden, viewport 360x640", Seen("render"));
        Assert.EndsWith("game over: 360x640 from BlurCamera\nfusion: no capture\npassive: no capture\ntutorials: no capture\nboard: 360x640 from TileCamera\n"
            + "board appear: 360x640 from TileCamera\ncrops: board (141.00, -63.40) x0.34, appear (182.00, 0.00) x0.5\ncamera: target screen, blur off, blur object hidden", host.Captures());
        // The appear background and the appear board image reuse the game-over sprites instead of
        // taking captures of their own.
        Assert.Same(blur.gameOverImg.sprite, host.Game.appearBG.sprite);
        Assert.Same(blur.tileRenderIMG.sprite, blur.appearTileRenderIMG.sprite);

        // Leaving the panel by "again" and, after a fresh game over, by "menu" both put the crops
        // back to no offset and scale 1.
        host.Execute("again");
        Assert.Contains("crops: board (0.00, 0.00) x1, appear (0.00, 0.00) x1", host.Captures());
        host = GameOver();
        host.Execute("menu");
        Assert.Contains("crops: board (0.00, 0.00) x1, appear (0.00, 0.00) x1", host.Captures());
    }

    [Fact]
    public void ShareReadsItsPartOfTheFrameAndTheEffectListensWhileEnabled()
    {
        int listeners = ScreenshotHandler.listeners;
        Host host = GameOver();
        // Enabling the blur effect adds exactly one screenshot listener, and disabling it at the
        // end removes that one again.
        Assert.Equal(listeners + 1, ScreenshotHandler.listeners);
        // Drains the log so that the next check sees only what "share" logged.
        TestGame.Log();

        host.Execute("share");
        Assert.Equal("render ShareCamera, blur off, blur object hidden, viewport 510x505", string.Join(" | ", TestGame.Log()));
        // The share render leaves its own texture as the active render texture for the frame read
        // that follows.
        Assert.Same(host.scene.blur.shareCameraTexture, RenderTexture.active);
        Assert.EndsWith("camera: target screen, blur off, blur object hidden", host.Captures());

        host.scene.blur.enabled = false;
        Assert.Equal(listeners, ScreenshotHandler.listeners);
    }

    [Fact]
    public void EachRenderSetsTheBlurViewportToTheCameraAndResetsItAfter()
    {
        Host host = TestGame.Boot();
        host.scene.camera.gameObject.AddComponent<RenderProbe>();
        host.Execute("free close");
        host.Execute("settings");
        // The viewport is the camera's 360x640 while the render runs, and it is back to the full
        // 720x1280 afterwards with its flag cleared.
        Assert.Equal("render BlurCamera, blur on, blur object shown, viewport 360x640", Seen("render"));
        Assert.False(BlurBehind.viewportSet);
        Assert.Equal(new Rect(0, 0, 720, 1280), BlurBehind.viewport);
    }

    [Fact]
    public void MergeEffectsComeAndGoAndTheBoardFullEffectLeavesOnceThereIsRoom()
    {
        // The saved best of 10 is active, so this game's score can pass it.
        Host host = TestGame.Boot(TestGame.SavedGame(new[] { "12345", "13452", "21534", "45123", "5421." }, ("HighScore", 10), ("HighScoreActive", 1), ("LoginDay", 0)));
        host.scene.ui.goldAnimation.AddComponent<Watch>();
        host.Execute("free coins");
        host.Execute("free close");
        host.Execute("play");
        // The free-coins gift runs the gold popup once, and the popup shows the amount when it
        // switches off.
        Assert.Equal("on GoldPopup | off GoldPopup +50 cores", Seen("on ", "off "));
        List<GameObject> effects = WatchEffects(host);
        host.Execute("swipe 4 1 right");
        // The swipe fills the last empty cell, which turns the board-full effect on.
        Assert.Equal("on BoardFullEffect", Seen("on ", "off "));
        // Row 3 lines up three 1s in column 1: a merge, a combo, and the score passes the best of 10.
        host.Execute("swipe 3 1 left");
        // Lets two seconds of engine time pass so that every effect can finish and switch off.
        StandInEngine.Run(2);
        string seen = Seen("on ", "off ");
        foreach (string effect in new[] { "on Explosion0", "off Explosion0 ", "on Points", "off Points x2", "on ComboEffect", "off ComboEffect effect0",
            "on ComboRecordEffect", "off ComboRecordEffect effect4", "off BoardFullEffect " })
            Assert.Contains(effect, seen);
        Assert.All(effects, go => Assert.False(go.activeSelf));
        // The board-full effect leaves once a merge frees a cell, and the game's flag for it is
        // cleared too.
        Assert.False(host.Game.bgEffectActive);
    }

    [Fact]
    public void GameOverHidesTheBoardFullEffectBeforeItsCaptureAndShowsTheLevelUp()
    {
        // Experience 9 of a maximum of 10 makes the game over raise the level, which brings the
        // level-up effect up after the captures.
        Host host = GameOver(("MaxExperience", 10), ("Experience", 9));
        StandInEngine.Run(3);
        // Cutting each line at its first comma keeps only the camera name of a render, so this
        // checks the order of events. The board-full effect is switched off before the BlurCamera
        // and TileCamera captures.
        Assert.Equal("on BoardFullEffect | on ComboRecordEffect | off ComboRecordEffect effect5 | off BoardFullEffect  | render BlurCamera | render TileCamera"
            + " | on LevelUp | off LevelUp ", string.Join(" | ", Seen("on ", "off ", "render").Split(" | ").Select(l => l.Split(',')[0])));
        Assert.Equal("200", host.Game.LevelUpTxt.text);
    }
}
