// The start's part of the Unity player: it boots the scene, turns a user's commands into the
// touches, swipes, button taps, key presses and app events of a phone, runs frames until the game
// has nothing under way, and describes what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public sealed class Host
{
    public Scene scene;
    public bool quit;
    /// <summary>Pixels the pointer moves in one frame during a swipe or a drag.</summary>
    const float PointerStep = 8;
    static readonly float CellPixels = Scene.CellSize * Scene.CanvasScale * Screen.height / 10f;

    /// <summary>A fresh engine with the scene loaded: the first frame is still to come.</summary>
    public static Host Load()
    {
        StandInEngine.Reset();
        return new Host { scene = Scene.Load() };
    }

    public static Host Boot()
    {
        Host host = Load();
        host.Settle();
        return host;
    }

    public GameManager Game { get { return scene.game; } }

    /// <summary>Runs frames until nothing is under way (at most a minute).</summary>
    public void Settle()
    {
        int frames = 0;
        do
        {
            StandInEngine.Step();
            frames++;
        } while (frames < 3600 && !StandInEngine.quitRequested && (frames < 2 || Busy));
        quit = StandInEngine.quitRequested;
    }

    bool Busy
    {
        get
        {
            if (StandInEngine.Busy) return true;
            GameManager game = scene.game;
            return game.mergeStart || UnityEngine.Object.FindObjectsOfType<Tile>().Any(t => t.jokerMergeActive);
        }
    }

    void Frame(Vector2 pointer, bool pressed)
    {
        Input.SetPointer(pointer, pressed);
        StandInEngine.Step();
    }

    void Stroke(Vector2 from, Vector2 to)
    {
        Frame(from, true);
        int steps = Math.Max(1, (int)Math.Ceiling((to - from).magnitude / PointerStep));
        for (int i = 1; i <= steps; i++) Frame(from + (to - from) * ((float)i / steps), true);
        Frame(to, false);
        Settle();
    }

    /// <summary>Taps the first button of that name that is on screen; the answer says why none was.</summary>
    public string Tap(string name)
    {
        if (!scene.buttons.TryGetValue(name, out List<Button> candidates)) return null;
        string reason = name + " is not on screen";
        foreach (Button button in candidates.Where(b => b.gameObject.activeInHierarchy))
        {
            Vector2 point = scene.OnScreen(button.gameObject);
            GameObject hit = EventSystem.Raycast(point);
            if (hit != button.gameObject)
            {
                if (hit != null) reason = name + " is covered by " + hit.name;
                continue;
            }
            Frame(point, true);
            Frame(point, false);
            Settle();
            return button.interactable ? "" : name + " is disabled";
        }
        return reason;
    }

    public void Swipe(int row, int col, Vector2 direction, float cells)
    {
        // The board follows the finger from the moment the drag begins (past the event system's
        // threshold, two steps in), so the finger travels those two steps further.
        Vector2 from = scene.CellOnScreen(row, col);
        Stroke(from, from + direction * (cells * CellPixels + 2 * PointerStep));
    }

    /// <summary>Drags the joker so that it lies over the cell (it rides 150 pixels above the finger).</summary>
    public void DragJoker(int row, int col)
    {
        Stroke(scene.OnScreen(scene.joker.gameObject), scene.CellOnScreen(row, col) - new Vector2(0, 150));
    }

    /// <summary>Drags the joker above the board, outside its drop box, and lets go.</summary>
    public void DragJokerAway()
    {
        Stroke(scene.OnScreen(scene.joker.gameObject), scene.camera.WorldToScreenPoint(new Vector3(0, 3f, 0)));
    }

    public void Key(KeyCode key)
    {
        Input.PressKey(key);
        Settle();
    }

    /// <summary>The phone sends the app to the background (true) or brings it back; going away writes PlayerPrefs.</summary>
    public void Pause(bool paused)
    {
        StandInEngine.Broadcast("OnApplicationPause", paused);
        if (paused) PlayerPrefs.Save();
        Settle();
    }

    public void Quit()
    {
        Application.Quit();
        StandInEngine.Step();
        quit = true;
    }

    public static readonly string Help = string.Join("\n", new[]
    {
        "swipe ROW COL up|down|left|right [CELLS]   swipe a board cell (rows and columns 1..5) by CELLS (default 1)",
        "joker ROW COL | joker out                  drag the joker onto a cell, or let it go above the board",
        "play stop resume restart menu again back yes no shop | shop close",
        "settings | settings close   sound on|off   music on|off   day   night   palette | palette close",
        "languages | languages close   language english|turkish|french|italian|russian|portuguese|spanish|german",
        "tutorials | tutorials close   fusion | fusion close   passive close",
        "free | free close   free coins   fb   video   achievements   leaderboard   share",
        "facebook twitter website rate   escape   pause   unpause   wait SECONDS   show   captures   help   quit",
    });

    static readonly Dictionary<string, Vector2> Directions = new Dictionary<string, Vector2>
    {
        ["up"] = new Vector2(0, 1), ["down"] = new Vector2(0, -1), ["left"] = new Vector2(-1, 0), ["right"] = new Vector2(1, 0),
    };

    /// <summary>Carries out one command line; returns a one-line answer where there is one.</summary>
    public string Execute(string line)
    {
        string command = line.Trim().ToLowerInvariant();
        string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return null;
        switch (w[0])
        {
            case "swipe":
                if (w.Length < 4 || w.Length > 5 || !Cell(w[1], w[2], out int row, out int col) || !Directions.TryGetValue(w[3], out Vector2 direction))
                    return "usage: swipe ROW COL up|down|left|right [CELLS]";
                float cells = 1;
                if (w.Length == 5 && (!float.TryParse(w[4], NumberStyles.Float, CultureInfo.InvariantCulture, out cells) || cells <= 0 || cells > 7))
                    return "CELLS is a number from 0 to 7";
                Swipe(row, col, direction, cells);
                return "";
            case "joker":
                if (w.Length == 2 && w[1] == "out") { DragJokerAway(); return ""; }
                if (w.Length != 3 || !Cell(w[1], w[2], out row, out col)) return "usage: joker ROW COL | joker out";
                DragJoker(row, col);
                return "";
            case "wait":
                if (w.Length != 2 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0 || seconds > 3600)
                    return "usage: wait SECONDS";
                StandInEngine.Run(seconds);
                quit = StandInEngine.quitRequested;
                return "";
            case "escape": Key(KeyCode.Escape); return "";
            case "pause": Pause(true); return "";
            case "unpause": Pause(false); return "";
            case "quit": Quit(); return "";
            case "show": return "";
            case "help": return Help;
            case "captures": return Captures();
        }
        return Tap(command) ?? "unknown command: " + command + " (help lists the commands)";
    }

    static bool Cell(string r, string c, out int row, out int col)
    {
        bool ok = int.TryParse(r, out row) & int.TryParse(c, out col);
        return ok && row >= 1 && row <= 5 && col >= 1 && col <= 5;
    }

    static string Panels(Scene scene)
    {
        var open = scene.panels.Where(p => Shown(p.Value)).Select(p => p.Key).ToList();
        return open.Count == 0 ? "none" : string.Join(", ", open);
    }

    static bool Shown(GameObject go) { return go.activeInHierarchy && !Offscreen(go); }

    static bool Offscreen(GameObject go)
    {
        Animator animator = go.GetComponent<Animator>();
        return animator != null && animator.offscreen;
    }

    /// <summary>What the screen shows: the screen, the texts, the open panels and the board.</summary>
    public string Describe()
    {
        GameManager game = scene.game;
        UIManager ui = scene.ui;
        var s = new StringBuilder();
        s.Append("[" + game.activeScreen + "] ");
        if (game.mainMenuPanel.activeInHierarchy)
            s.Append("high score " + ui.mainMenuHighScore.text + " | cores " + ui.mainMenuCores.text + " | level " + game.levelMMText.text);
        else if (game.gamePanel.activeInHierarchy)
            s.Append("score " + ui.scoreText.text + " | best " + ui.highscoreText.text + " | cores " + ui.goldText.text
                + " (this game " + game.GameGold.ToString(CultureInfo.InvariantCulture) + ") | joker " + ui.needGoldText.text
                + " | back " + ui.needBackText.text + (game.previousButton.GetComponent<Button>().interactable ? " (on)" : " (off)"));
        if (Shown(ui.gameOverPanel))
            s.Append(" | game over: score " + ui.gameOverMenuScore.text + ", cores " + ui.gameOverMenuCores.text + ", level " + game.levelGOText.text);
        s.Append("\npanels: " + Panels(scene));
        // The settings icons: each on/off pair shows the button that switches to the other state
        // (SoundManager shows soundImgOff while sound is on), the day or night image, the flag.
        if (Shown(ui.settingsMenu) || Shown(ui.languagesMenu))
            s.Append("\nicons: sound " + (ui.soundImgOff.activeSelf ? "on" : "off") + ", music " + (ui.settingMusicOff.activeSelf ? "on" : "off")
                + ", " + (ui.dayImg.activeSelf ? "day" : "night") + ", " + ui.LanguageSmallImg.sprite.name);
        else if (Shown(game.stopPanel))
            s.Append("\nicons: sound " + (ui.stopSoundImgOff.activeSelf ? "on" : "off") + ", music " + (ui.stopMusicOff.activeSelf ? "on" : "off"));
        WebTextFileChecker gifts = scene.gifts;
        if (Shown(ui.freeMenu))
            s.Append("\ngifts: " + string.Join(" ", Enumerable.Range(0, 7).Select(box => "day" + (box + 1) + "="
                + (gifts.giftValue[box].activeSelf ? gifts.giftValue[box].transform.GetChild(0).GetComponent<Text>().text : "-")
                + (gifts.giftCheck[box].activeSelf ? "(taken)" : "")))
                + (gifts.advertIMG.sprite != null ? " | ad picture " + gifts.advertIMG.sprite.texture.width + "x" + gifts.advertIMG.sprite.texture.height : ""));
        if (game.gamePanel.activeInHierarchy && game.AllTiles[1, 1] != null)
            for (int r = 1; r <= 5; r++)
            {
                s.Append("\n ");
                for (int c = 1; c <= 5; c++) s.Append(" " + Show(game.AllTiles[r, c]).PadLeft(2));
            }
        return s.ToString();
    }

    static string Show(Tile tile)
    {
        if (tile.tileImage == null || tile.tileImage.color.a == 0) return ".";
        if (tile.Number == 7) return "J" + tile.jokerCount;
        if (tile.Number == 8) return "P";
        return tile.Number.ToString();
    }

    /// <summary>The blur captures: each backdrop's sprite, the crops and the camera.</summary>
    public string Captures()
    {
        BlurEffect blur = scene.blur;
        var images = new (string, Image)[]
        {
            ("stop", blur.blurStopMenuImg), ("settings", blur.blurSettingMenuImg), ("languages", blur.languagesMenuImg), ("back", blur.blurBackMenuImg),
            ("shop", blur.purchaseMenuImg), ("free", blur.freeMenuImg), ("game over", blur.gameOverImg), ("fusion", blur.fusierTutorialImg),
            ("passive", blur.passiveTutorialImg), ("tutorials", blur.allTutorialsImg), ("board", blur.tileRenderIMG), ("board appear", blur.appearTileRenderIMG),
        };
        var s = new StringBuilder();
        foreach (var (name, image) in images)
        {
            Sprite sprite = image.sprite;
            s.Append(name + ": " + (sprite != null && sprite.texture != null && sprite.texture.source != null
                ? sprite.texture.width + "x" + sprite.texture.height + " from " + sprite.texture.source.name : "no capture") + "\n");
        }
        s.Append("crops: board " + blur.tileRenderCrop.anchoredPosition + " x" + blur.tileRenderCrop.localScale.x.ToString(CultureInfo.InvariantCulture)
            + ", appear " + blur.appearTileRenderCrop.anchoredPosition + " x" + blur.appearTileRenderCrop.localScale.x.ToString(CultureInfo.InvariantCulture) + "\n");
        s.Append("camera: target " + (scene.camera.targetTexture?.name ?? "screen") + ", blur " + (scene.camera.GetComponent<BlurBehind>().enabled ? "on" : "off")
            + ", blur object " + (blur.blurObj.activeSelf ? "shown" : "hidden"));
        return s.ToString();
    }

    /// <summary>The log lines since the last call.</summary>
    public static List<string> TakeLog()
    {
        var lines = StandInEngine.log.ToList();
        StandInEngine.log.Clear();
        return lines;
    }
}
