// The game's scene, built in code as the Unity player would load it (no scene file is written):
// the camera, the canvas with every panel, the 7x7 board, the managers with their fields wired
// and blank placeholder art. Objects are created in the order in which their Awake calls need each
// other (UIManager before SoundManager, GameServiceController before GameManager). The buttons
// call the game's public methods, as their onClick lists do in the editor.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scene as plain C# objects. Load is the only way to make one, since the constructor is
/// private, and Build fills the fields below that Host reads afterwards. Buttons and panels are
/// filed under the command names Host parses, so changing a command string here changes which typed
/// command reaches that button. A name used twice, such as menu, shop or sound on, becomes a list
/// that Host walks in creation order.
/// </summary>
public sealed class Scene
{
    /// <summary>GameManager's grid size: one board cell in canvas units.</summary>
    public const float CellSize = 121.28575f;
    /// <summary>Cell centres from the board's top-left corner, as GameManager's code places them.</summary>
    public static readonly float[] CellCenters = { 62.64285f, 183.9286f, 305.2143f, 426.5f, 547.7856f, 669.0714f, 790.3571f };
    /// <summary>World units per canvas unit: a cell is as wide as BgTiles' 0.95 spacing.</summary>
    public const float CanvasScale = 0.95f / CellSize;
    /// <summary>The board's top-left corner on the canvas, so the 5x5 board lies over the BgTiles grid.</summary>
    public static readonly Vector2 BoardOrigin = new Vector2(-426f, 360.5f);
    /// <summary>
    /// The screen's size in canvas units: pixels become world units at 128 a unit, then world units
    /// become canvas units by dividing by CanvasScale. On a 720x1280 screen that is 5.625 by 10
    /// world units, about 718 by 1277 canvas units. A node of this size on the scaled canvas
    /// therefore covers the whole screen.
    /// </summary>
    static readonly Vector2 FullScreen = new Vector2(Screen.width / 128f / CanvasScale, Screen.height / 128f / CanvasScale);
    /// <summary>
    /// Every button gets this size, whether it is placed by slot or at a given position.
    /// </summary>
    static readonly Vector2 ButtonSize = new Vector2(150, 70);

    /// <summary>
    /// The components Host reads and drives. Build sets each one once, while the engine is loading.
    /// </summary>
    public GameManager game;
    public UIManager ui;
    public SoundManager sound;
    public GameServiceController services;
    public WebTextFileChecker gifts;
    public BlurEffect blur;
    public Joker joker;
    public Camera camera;
    /// <summary>Buttons by the start's command that taps them; the first one that can be reached is tapped.</summary>
    public readonly Dictionary<string, List<Button>> buttons = new Dictionary<string, List<Button>>();
    /// <summary>The panels the start reports as open.</summary>
    public readonly Dictionary<string, GameObject> panels = new Dictionary<string, GameObject>();

    /// <summary>
    /// The folder of .controller files that Animate loads from, next to the program's base
    /// directory, as Load passes it.
    /// </summary>
    readonly string controllers;
    /// <summary>
    /// The next free button place on the current panel. Panel resets it to 0 and the game-over
    /// panel sets it to 8. Nothing else resets it, so buttons made without a new Panel call keep
    /// counting on from the last Btn that took a slot.
    /// </summary>
    int slot;

    Scene(string controllersFolder) { controllers = controllersFolder; }

    public static Scene Load()
    {
        // Everything Build creates happens between BeginLoad and EndLoad, as one scene load. Host
        // then runs the first frame itself.
        StandInEngine.BeginLoad();
        var scene = new Scene(Path.Combine(AppContext.BaseDirectory, "Animations"));
        scene.Build();
        StandInEngine.EndLoad();
        return scene;
    }

    /// <summary>
    /// Placeholder art: a blank 4x4 texture with a centred pivot. The name is what Host prints, for
    /// example the language flag's sprite name on the settings line.
    /// </summary>
    static Sprite Art(string name)
    {
        Sprite s = Sprite.Create(new Texture2D(4, 4, TextureFormat.RGBA32, false), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    static GameObject Node(string name, Transform parent, Vector2 position, Vector2 size, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        var rect = (RectTransform)go.transform;
        rect.sizeDelta = size;
        // Parenting with false keeps the local values, so the node takes on its parent's scale and
        // frame rather than keeping its world size. The anchored position set next is measured in
        // the parent.
        rect.SetParent(parent, false);
        rect.anchoredPosition = position;
        // Set last, once the node is placed. A false here leaves the node in the hierarchy but
        // inactive, and Host counts inactive objects as not on screen.
        go.SetActive(active);
        return go;
    }

    static Image Img(string name, Transform parent, Vector2 position, Vector2 size, bool raycast = false, bool active = true)
    {
        Image image = Node(name, parent, position, size, active).AddComponent<Image>();
        image.sprite = Art(name);
        // Images take no raycasts unless asked, so decoration never hides a button from Host.Tap's
        // EventSystem.Raycast. Only buttons, panel backdrops, tiles, the joker and the tutorial
        // obstacles pass true.
        image.raycastTarget = raycast;
        return image;
    }

    static Text Txt(string name, Transform parent, Vector2 position, string text = "")
    {
        Text t = Node(name, parent, position, new Vector2(200, 50)).AddComponent<Text>();
        t.text = text;
        // Texts never take taps, for the same reason: a label over a button must not cover it.
        t.raycastTarget = false;
        return t;
    }

    Animator Animate(GameObject go, string controller)
    {
        Animator animator = go.AddComponent<Animator>();
        // The controller is looked up by name in the Animations folder; for example, "Tile" loads
        // Tile.controller.
        animator.runtimeAnimatorController = RuntimeAnimatorController.Load(Path.Combine(controllers, controller + ".controller"));
        return animator;
    }

    /// <summary>A panel: a full-screen backdrop image that takes the taps meant for what lies below.</summary>
    GameObject Panel(string name, Transform parent, string controller, bool active, out Image backdrop)
    {
        // The backdrop is full-screen and takes raycasts. While the panel is active, a tap
        // anywhere hits it or one of its buttons and never what lies beneath, and Tap then reports
        // a button below as covered.
        backdrop = Img(name, parent, Vector2.zero, FullScreen, true, active);
        if (controller != null) Animate(backdrop.gameObject, controller);
        // Registered by name for Host's list of open panels; a later panel with the same name
        // would replace this entry.
        panels[name] = backdrop.gameObject;
        // A new panel places its buttons from the first place on.
        slot = 0;
        return backdrop.gameObject;
    }

    /// <summary>A button in the next free place of its panel, or at the given place.</summary>
    Button Btn(string command, Transform parent, params UnityAction[] calls) { return Btn(command, parent, NextSlot(), calls); }

    Vector2 NextSlot()
    {
        int i = slot++;
        // Places run four to a row, 160 apart from x -240, with rows 100 apart going down from y
        // 480, measured from the parent's centre. For example, place 5 is the second row, second
        // column, at (-80, 380), and place 8 starts the third row at (-240, 280).
        return new Vector2(-240 + (i % 4) * 160, 480 - (i / 4) * 100);
    }

    Button Btn(string command, Transform parent, Vector2 position, params UnityAction[] calls)
    {
        Image image = Img(command, parent, position, ButtonSize, true);
        Button button = image.gameObject.AddComponent<Button>();
        // Listeners run in the order they were added. So on the menu buttons, BlurActive and
        // BlurSaveScreen run before the call that opens the panel.
        foreach (UnityAction call in calls) button.onClick.AddListener(call);
        // Buttons with the same command name share one list in creation order. Host.Tap tries them
        // in that order and taps the first one that is active and not covered.
        if (!buttons.TryGetValue(command, out List<Button> list)) buttons[command] = list = new List<Button>();
        list.Add(button);
        return button;
    }

    /// <summary>
    /// Canvas y grows upwards, so the row's centre is negated. For example, row 2, column 4 lies at
    /// (547.7856, -305.2143) from the board's top-left corner.
    /// </summary>
    static Vector2 Cell(int row, int col) { return new Vector2(CellCenters[col], -CellCenters[row]); }

    /// <summary>
    /// Creates objects in the order their components need each other, keeping each part's local
    /// nodes in variables. Only at the end does it hand those nodes to BlurEffect,
    /// WebTextFileChecker, GameManager and UIManager, once every one of them exists.
    /// </summary>
    void Build()
    {
        // Camera: orthographic, 128 pixels a world unit on a 720x1280 screen, with the blur image effect.
        var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        // Ten units in front of the canvas, which lies at z 0.
        cameraObject.transform.position = new Vector3(0, 0, -10);
        camera = cameraObject.AddComponent<Camera>();
        // The blur effect starts off. Captures reports whether it is on.
        cameraObject.AddComponent<BlurBehind>().enabled = false;
        cameraObject.AddComponent<BlurBehindViewport>();

        // The managers without canvas nodes come first. UIManager's many fields are only filled at
        // the end of Build.
        ui = new GameObject("UIManager").AddComponent<UIManager>();
        services = new GameObject("GameServices").AddComponent<GameServiceController>();
        new GameObject("GoogleAnalytics").AddComponent<GoogleAnalyticsV3>();
        var ads = new GameObject("Ads");
        ads.AddComponent<ReklamScript>();
        ads.AddComponent<ApplovinManager>();

        var bgTiles = new GameObject("BgTiles");
        // The 25 tagged children are in place before BgTiles is added, so they already exist when
        // that component is attached.
        for (int i = 0; i < 25; i++)
            new GameObject("BgTile" + i) { tag = "BgTile" }.transform.SetParent(bgTiles.transform);
        bgTiles.AddComponent<BgTiles>();

        var canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        // The canvas stays at the world origin and is scaled by CanvasScale alone. A canvas point
        // is then a world point times CanvasScale, which CellOnScreen relies on.
        canvas.localScale = new Vector3(CanvasScale, CanvasScale, 1);
        ((RectTransform)canvas).sizeDelta = FullScreen;

        // The first child of the canvas, so every later sibling lies above it. It takes no taps.
        Image background = Img("Background", canvas, Vector2.zero, FullScreen);
        // The main menu is made early, so the panels created later on the canvas lie above it. It
        // has no animator, so Host shows it as open whenever it is active.
        GameObject mainMenu = Panel("main menu", canvas, null, false, out _);

        // GameManager's object: the ScrollRect that moves a dragged row or column, over the board.
        GameObject root = Node("Game", canvas, Vector2.zero, FullScreen);
        // GameManager shares its object with the ScrollRect that carries the board's scroll
        // content.
        game = root.AddComponent<GameManager>();
        ScrollRect scroll = root.AddComponent<ScrollRect>();
        // With both directions off, a drag does not make the ScrollRect move its content by
        // itself.
        scroll.horizontal = scroll.vertical = false;
        // The game panel and its UI start hidden.
        GameObject gamePanel = Node("GamePanel", root.transform, Vector2.zero, FullScreen, false);
        gamePanel.AddComponent<CanvasGroup>();
        GameObject gameUI = Node("GameUIPanel", root.transform, Vector2.zero, FullScreen, false);
        GameObject stopPanel = Panel("stop", root.transform, "StopPanel", false, out Image stopBackdrop);
        stopPanel.AddComponent<StopPanel>();
        // The stop panel's buttons sit directly on its backdrop, above it and inside its raycast
        // block.
        GameObject stopButtons = stopPanel;
        Btn("resume", stopButtons.transform, () => game.StopGameExit());
        Btn("restart", stopButtons.transform, () => game.Restart());
        Btn("menu", stopButtons.transform, () => game.BackToMainMenu());
        // Each sound or music button both switches the setting and swaps the icon pair, with
        // opposite arguments. For example, "sound off" calls SoundOnOff(1) and ChangeSoundIMG(0).
        GameObject stopSoundOn = Btn("sound on", stopButtons.transform, () => sound.SoundOnOff(0), () => ui.ChangeSoundIMG(1)).gameObject;
        GameObject stopSoundOff = Btn("sound off", stopButtons.transform, () => sound.SoundOnOff(1), () => ui.ChangeSoundIMG(0)).gameObject;
        GameObject stopMusicOn = Btn("music on", stopButtons.transform, () => sound.MusicOnOff(0), () => ui.ChangeMusicIMG(1)).gameObject;
        GameObject stopMusicOff = Btn("music off", stopButtons.transform, () => sound.MusicOnOff(1), () => ui.ChangeMusicIMG(0)).gameObject;
        // The "on" switches start hidden, so only the "off" switches show, which matches sound and
        // music being on. Host reads which switch is shown to report the state.
        stopSoundOn.SetActive(false);
        stopMusicOn.SetActive(false);
        GameObject backPanel = Panel("back", root.transform, "Panel", false, out Image backBackdrop);
        Btn("yes", backPanel.transform, () => game.PreviousTurn());
        Btn("no", backPanel.transform, () => game.BackGameNoExit());

        // The board: 49 tiles on the grid, rows and columns 1..5 the base tiles, 0 and 6 the ring.
        // Everything on the board shares one frame whose origin is the board's top-left corner, so
        // the scroll content rests at (0, 0) as GameManager expects.
        Vector2 boardSize = new Vector2(7 * CellSize, 7 * CellSize);
        // The board sits at BoardOrigin inside the game panel. The field, scroll content, effects
        // and tutorial nodes all sit at (0, 0) in it with the board's size, so they share the
        // board's frame.
        Transform board = Node("Board", gamePanel.transform, BoardOrigin, boardSize).transform;
        Transform field = Node("GameField", board, Vector2.zero, boardSize).transform;
        for (int r = 0; r < 7; r++)
            for (int c = 0; c < 7; c++)
            {
                // Each tile takes raycasts, so a swipe that Host starts at a cell's centre lands
                // on that tile.
                Image tileImage = Img("Tile " + r + "," + c, field, Cell(r, c), new Vector2(CellSize, CellSize), true);
                // Fully transparent until the game gives the tile a look; Host prints such a tile
                // as a dot.
                tileImage.color = new Color(1, 1, 1, 0);
                Img("Dice", tileImage.transform, Vector2.zero, new Vector2(80, 80)).color = new Color(1, 1, 1, 0);
                Text points = Txt("Points", tileImage.transform, new Vector2(0, 40));
                // The points text starts hidden, with its own animator.
                points.gameObject.SetActive(false);
                Animate(points.gameObject, "Points");
                Node("TileEffects", tileImage.transform, Vector2.zero, new Vector2(CellSize, CellSize), false);
                Animate(tileImage.gameObject, "Tile");
                Tile tile = tileImage.gameObject.AddComponent<Tile>();
                tile.indRow = r;
                tile.indCol = c;
                // Only rows and columns 1 to 5 are base tiles. For example, (1, 1) and (5, 5) are
                // base tiles, while (0, 3) and (6, 6) belong to the ring.
                tile.baseTile = r >= 1 && r <= 5 && c >= 1 && c <= 5;
                tile.mergeSpeed = 1200;
                tile.cropAmount = 0.5f;
            }
        GameObject scrollObject = Node("ScrollContent", board, Vector2.zero, boardSize);
        // The ScrollRect carries the scroll content node, which rests at the board's origin.
        scroll.content = (RectTransform)scrollObject.transform;
        Transform effects = Node("Effects", board, Vector2.zero, boardSize).transform;
        // Six hidden explosion nodes, each with a particle system that disables its object when it
        // stops. They are handed to TileStyleHolder below.
        var explosions = new GameObject[6];
        for (int i = 0; i < explosions.Length; i++)
        {
            explosions[i] = Node("Explosion" + i, effects, Vector2.zero, new Vector2(CellSize, CellSize), false);
            explosions[i].AddComponent<ParticleSystem>().disableWhenStopped = true;
        }
        GameObject comboEffect = Effect("ComboEffect", effects), comboRecordEffect = Effect("ComboRecordEffect", effects);
        // Covers the whole board, starts hidden, and carries BgEffect with the BoardFull animator.
        GameObject bgEffect = Node("BoardFullEffect", board, Vector2.zero, boardSize, false);
        bgEffect.AddComponent<BgEffect>();
        Animate(bgEffect, "BoardFull");

        // The tutorials' obstacles take the swipes off every line but the one the tutorial asks for:
        // column 3 in the first, row 3 in the second.
        GameObject tutorial = Node("TutorialObjects", board, Vector2.zero, boardSize, false);
        GameObject obstacle1 = Node("TutorialObstacle1", tutorial.transform, Vector2.zero, Vector2.zero, false);
        // Left is centred at x 244.57 and is two cells wide, so it spans x 123.29 to 365.86, which
        // is columns 1 and 2. Right spans 487.14 to 729.72, which is columns 4 and 5. Both are
        // five cells tall around row 3.
        Img("Left", obstacle1.transform, new Vector2(CellCenters[1] + CellSize / 2, -CellCenters[3]), new Vector2(2 * CellSize, 5 * CellSize), true);
        Img("Right", obstacle1.transform, new Vector2(CellCenters[4] + CellSize / 2, -CellCenters[3]), new Vector2(2 * CellSize, 5 * CellSize), true);
        GameObject obstacle2 = Node("TutorialObstacle2", tutorial.transform, Vector2.zero, Vector2.zero, false);
        // Top covers rows 1 and 2, and Bottom covers rows 4 and 5. Both are five cells wide around
        // column 3, which leaves only row 3 open.
        Img("Top", obstacle2.transform, new Vector2(CellCenters[3], -CellCenters[1] - CellSize / 2), new Vector2(5 * CellSize, 2 * CellSize), true);
        Img("Bottom", obstacle2.transform, new Vector2(CellCenters[3], -CellCenters[4] - CellSize / 2), new Vector2(5 * CellSize, 2 * CellSize), true);
        // Placed at row 4, column 3, and hidden. It takes no raycasts, so it never blocks the
        // swipe it points at.
        Image hand = Img("TutorialHand", tutorial.transform, Cell(4, 3), new Vector2(80, 80), false, false);
        Animate(hand.gameObject, "Hand");

        // The game's own UI over the board: score, gold, prices, the stop, back and shop buttons, the joker.
        Text scoreText = Txt("Score", gameUI.transform, new Vector2(-200, 600));
        Text highscoreText = Txt("HighScore", gameUI.transform, new Vector2(0, 600));
        Text goldText = Txt("Gold", gameUI.transform, new Vector2(200, 600));
        Text needGoldText = Txt("JokerPrice", gameUI.transform, new Vector2(242, 440));
        Text needBackText = Txt("BackPrice", gameUI.transform, new Vector2(-110, 440));
        // The number given to BlurSaveScreen matches the backdrops array filled below: 1 settings,
        // 2 languages, 5 free, 7 fusion, 9 tutorials. Numbers 0 and 3 belong to the stop and back
        // backdrops, which are kept in their own variables.
        Button stopButton = Btn("stop", gameUI.transform, new Vector2(-270, 520), () => blur.BlurActive(), () => blur.BlurSaveScreen(0), () => game.StopGame());
        Button backButton = Btn("back", gameUI.transform, new Vector2(-110, 520), () => blur.BlurActive(), () => blur.BlurSaveScreen(3), () => game.BackGame());
        Button fusionButton = Btn("fusion", gameUI.transform, new Vector2(50, 520), () => blur.BlurActive(), () => blur.BlurSaveScreen(7), () => ui.FusionTutorialActive());
        // The game UI and the main menu each get a "shop" button. Host taps whichever is active
        // and not covered.
        Btn("shop", gameUI.transform, new Vector2(50, 440), () => game.PurchaseBlurActive());
        Image fusierMark = Img("FusionMark", gameUI.transform, new Vector2(100, 550), new Vector2(30, 30));
        Image backQuestionMark = Img("BackMark", gameUI.transform, new Vector2(-60, 550), new Vector2(30, 30));
        Image doubleCoreX = Img("DoubleCores", gameUI.transform, new Vector2(280, 600), new Vector2(40, 40), false, false);
        Text bottomText = Txt("Bottom", gameUI.transform, new Vector2(0, -560));
        Text possibility = Txt("Possibility", gameUI.transform, new Vector2(0, -600));
        // The joker's frame copies the board's origin and size, so positions in it match the tile
        // cells.
        Transform jokerFrame = Node("JokerFrame", gameUI.transform, BoardOrigin, boardSize).transform;
        GameObject jokerField = Node("JokerField", jokerFrame, Vector2.zero, boardSize);
        for (int r = 1; r <= 5; r++)
            for (int c = 1; c <= 5; c++)
                Node("Spawn " + r + "," + c, jokerField.transform, Cell(r, c), new Vector2(10, 10)).tag = "Spawn";
        Image jokerSlide = Img("JokerSlide", jokerFrame, Vector2.zero, new Vector2(CellSize, CellSize), false, false);
        Image passiveMark = Img("PassiveMark", jokerFrame, Vector2.zero, new Vector2(60, 60), false, false);
        // The joker starts at x 668, next to the ring column's centre at 669.07, on the board's
        // top edge. It takes raycasts so a drag can start on it; Host drags from its centre.
        Image jokerImage = Img("Joker", jokerFrame, new Vector2(668f, 0f), new Vector2(100, 100), true);
        Animate(jokerImage.gameObject, "Joker");
        joker = jokerImage.gameObject.AddComponent<Joker>();
        joker.jokerField = jokerField;
        joker.jokerSlide = jokerSlide.gameObject;

        // Slots are indexed as BlurSaveScreen numbers the panels. Slots 0 and 3 stay null, because
        // the stop and back backdrops are kept elsewhere.
        Image[] backdrops = new Image[10];
        GameObject gameOver = Panel("game over", canvas, "Panel", false, out backdrops[6]);
        Text gameOverScore = Txt("GameOverScore", gameOver.transform, new Vector2(-100, 300));
        Text gameOverCores = Txt("GameOverCores", gameOver.transform, new Vector2(100, 300));
        Text levelGO = Txt("LevelGO", gameOver.transform, new Vector2(0, 250));
        Image experienceGO = Img("ExperienceGO", gameOver.transform, new Vector2(0, 220), new Vector2(400, 20));
        Text appearScore = Txt("AppearScore", gameOver.transform, new Vector2(0, 180));
        Image appearImage = Img("AppearImage", gameOver.transform, new Vector2(-200, 0), new Vector2(100, 100));
        Image appearBG = Img("AppearBackground", gameOver.transform, new Vector2(0, 0), new Vector2(300, 300));
        Image shareImage = Img("ShareImage", gameOver.transform, new Vector2(200, 0), new Vector2(100, 100));
        // The crops rest at the origin and unit scale, where BlurEffect.ResetTileScreen puts them back.
        GameObject tileCrop = Node("TileRenderCrop", gameOver.transform, Vector2.zero, new Vector2(300, 300));
        Image tileRender = Img("TileRender", tileCrop.transform, Vector2.zero, new Vector2(300, 300));
        GameObject appearCrop = Node("AppearTileRenderCrop", gameOver.transform, Vector2.zero, new Vector2(300, 300));
        Image appearTileRender = Img("AppearTileRender", appearCrop.transform, Vector2.zero, new Vector2(300, 300));
        // The game-over buttons start on the third row: menu at (-240, 280), again at (-80, 280),
        // share at (80, 280).
        slot = 8;
        // Both leaving buttons also put the crops back after the game call.
        Btn("menu", gameOver.transform, () => game.GameOverToMainMenu(), () => blur.ResetTileScreen());
        Btn("again", gameOver.transform, () => game.GameOverToGameMenu(), () => blur.ResetTileScreen());
        Btn("share", gameOver.transform, () => blur.ShareSaveScreen());

        GameObject levelUp = Node("LevelUp", canvas, new Vector2(0, 100), new Vector2(400, 100), false);
        Animate(levelUp, "LevelUp");
        Text levelUpText = Txt("LevelUpCores", levelUp.transform, Vector2.zero);

        // Main menu: play, the settings, gifts, tutorials, Play Games and the links.
        Text mainMenuHighScore = Txt("MainMenuHighScore", mainMenu.transform, new Vector2(-150, 600));
        Text mainMenuCores = Txt("MainMenuCores", mainMenu.transform, new Vector2(150, 600));
        Text levelMM = Txt("LevelMM", mainMenu.transform, new Vector2(0, 560));
        Image experienceMM = Img("ExperienceMM", mainMenu.transform, new Vector2(0, 530), new Vector2(400, 20));
        Text startButtonText = Txt("StartText", mainMenu.transform, new Vector2(0, -500), "PLAY");
        // The main menu got its place count from its Panel call long before. Its buttons therefore
        // carry on after the game-over buttons: play takes place 11, at (240, 280).
        Btn("play", mainMenu.transform, () => game.Play());
        Btn("settings", mainMenu.transform, () => blur.BlurActive(), () => blur.BlurSaveScreen(1), () => ui.Settings());
        // Five listeners in order: blur, capture into slot 5, the panel animation, then the two
        // gift calls.
        Btn("free", mainMenu.transform, () => blur.BlurActive(), () => blur.BlurSaveScreen(5), () => ui.FreePanelAnim(), () => gifts.ButtonGift(), () => gifts.LoadImage());
        Btn("tutorials", mainMenu.transform, () => blur.BlurActive(), () => blur.BlurSaveScreen(9), () => ui.AllTutorialsActive());
        Btn("shop", mainMenu.transform, () => game.PurchaseBlurActive());
        Btn("achievements", mainMenu.transform, () => services.OpenAchievements());
        Btn("leaderboard", mainMenu.transform, () => services.OpenLeaderboardsScore());
        Btn("facebook", mainMenu.transform, () => ui.OpenFacebookPage());
        Btn("twitter", mainMenu.transform, () => ui.OpenTwitterPage());
        Btn("website", mainMenu.transform, () => ui.OpenWebSite());
        Btn("rate", mainMenu.transform, () => ui.OpenMarket());

        GameObject settings = Panel("settings", canvas, "Panel", false, out backdrops[1]);
        GameObject soundOn = Btn("sound on", settings.transform, () => sound.SoundOnOff(0), () => ui.ChangeSoundIMG(1)).gameObject;
        GameObject soundOff = Btn("sound off", settings.transform, () => sound.SoundOnOff(1), () => ui.ChangeSoundIMG(0)).gameObject;
        GameObject musicOn = Btn("music on", settings.transform, () => sound.MusicOnOff(0), () => ui.ChangeMusicIMG(1)).gameObject;
        GameObject musicOff = Btn("music off", settings.transform, () => sound.MusicOnOff(1), () => ui.ChangeMusicIMG(0)).gameObject;
        soundOn.SetActive(false);
        musicOn.SetActive(false);
        // The command names the state a tap switches to, while the variable names the state now
        // shown. While it is day, the button under the command "night" is visible.
        GameObject day = Btn("night", settings.transform, () => ui.ChangeDayNightIMG(1)).gameObject;
        GameObject night = Btn("day", settings.transform, () => ui.ChangeDayNightIMG(0)).gameObject;
        night.SetActive(false);
        Btn("languages", settings.transform, () => blur.BlurActive(), () => blur.BlurSaveScreen(2), () => ui.Languages());
        Btn("palette", settings.transform, () => ui.ColorPallet());
        Btn("settings close", settings.transform, () => ui.SettingsExit());
        Image languageFlag = Img("LanguageFlag", settings.transform, new Vector2(0, -300), new Vector2(60, 40));

        // The languages, palette, advert and splash panels start active; the other panels start
        // inactive.
        GameObject languages = Panel("languages", canvas, "Panel", true, out backdrops[2]);
        foreach (SystemLanguage language in Enum.GetValues(typeof(SystemLanguage)))
            Btn("language " + language.ToString().ToLowerInvariant(), languages.transform, () => ui.LanguageSystem(language));
        Btn("languages close", languages.transform, () => ui.LanguagesExit());

        GameObject palette = Panel("palette", canvas, "Panel", true, out _);
        Btn("palette close", palette.transform, () => ui.ColorPalletExit());

        // Daily gifts: seven boxes (day 7 first, as WebTextFileChecker counts them), the free cores,
        // the Facebook-share and video gifts, the ad picture.
        GameObject free = Panel("free", canvas, "Panel", false, out backdrops[5]);
        var giftAnimators = new Animator[7];
        var giftChecks = new GameObject[7];
        var giftValues = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            // Seven boxes from x -300 to 300, 100 apart. The check mark sits 60 below each box and
            // the value 100 below, both hidden at first.
            Image box = Img("GiftBox" + i, free.transform, new Vector2(-300 + i * 100, 100), new Vector2(90, 90));
            box.gameObject.AddComponent<Gift>();
            giftAnimators[i] = Animate(box.gameObject, "GiftBox");
            giftChecks[i] = Img("GiftCheck" + i, free.transform, new Vector2(-300 + i * 100, 40), new Vector2(40, 40), false, false).gameObject;
            giftValues[i] = Node("GiftValue" + i, free.transform, new Vector2(-300 + i * 100, 0), new Vector2(90, 40), false);
            // The Value text is the first child of each value node, which is where Host reads the
            // gift amount.
            Txt("Value", giftValues[i].transform, Vector2.zero);
        }
        Text timeCounter = Txt("TimeCounter", free.transform, new Vector2(0, -100));
        Image advert = Img("Advert", free.transform, new Vector2(0, -400), new Vector2(240, 200));
        // Takes the free coins first, then plays a gold popup of 50.
        Button freeCoins = Btn("free coins", free.transform, () => gifts.TakeFreeCoins(), () => ui.GoldAnimation(50));
        Button fbShare = Btn("fb", free.transform, () => gifts.FbGift());
        Button video = Btn("video", free.transform, () => gifts.VideoGift());
        Btn("free close", free.transform, () => ui.FreePanelExitAnim());

        GameObject purchase = Panel("shop", canvas, "Panel", false, out backdrops[4]);
        Btn("shop close", purchase.transform, () => game.PurchaseExit());
        GameObject allTutorials = Panel("tutorials", canvas, "Tutorial", false, out backdrops[9]);
        Btn("tutorials close", allTutorials.transform, () => ui.AllTutorialsPassive());
        GameObject fusionTutorial = Panel("fusion tutorial", canvas, "Tutorial", false, out backdrops[7]);
        Btn("fusion close", fusionTutorial.transform, () => ui.FusionTutorialPassive());
        GameObject passiveTutorial = Panel("passive tutorial", canvas, "Tutorial", false, out backdrops[8]);
        Btn("passive close", passiveTutorial.transform, () => ui.PassiveTutorialDisable());
        GameObject advertBackground = Panel("advert", canvas, "Panel", true, out _);

        Text goldAnimation = Txt("GoldPopup", canvas, new Vector2(0, 400));
        goldAnimation.gameObject.SetActive(false);
        Animate(goldAnimation.gameObject, "GoldPopup");
        // A full-screen blur overlay that takes no taps and starts hidden. Captures reports
        // whether it is shown.
        Image blurObj = Img("Blur", canvas, Vector2.zero, FullScreen, false, false);
        // The splash is the last canvas child, so while active it lies above everything else and
        // takes every tap.
        GameObject splash = Panel("splash", canvas, null, true, out _);

        // Sound: 16 clips, the music is clip 12.
        var soundObject = new GameObject("SoundManager");
        sound = soundObject.AddComponent<SoundManager>();
        // Sixteen named clips. Effects and music each get their own AudioSource on a child object.
        sound.Clips = Enumerable.Range(0, 16).Select(i => new AudioClip { name = "clip" + i }).ToArray();
        sound.audioTemp = Child(soundObject, "Effects").AddComponent<AudioSource>();
        sound.musicTemp = Child(soundObject, "Music").AddComponent<AudioSource>();

        TileStyleHolder styles = new GameObject("TileStyleHolder").AddComponent<TileStyleHolder>();
        // Fourteen tile sprites (tile0 to tile13) and six dice sprites (dice1 to dice6). The flags
        // follow the same order as Host's list of languages.
        styles.TileStyles = Enumerable.Range(0, 14).Select(i => new TileStyle { tileSprite = Art("tile" + i) }).ToArray();
        styles.DiceStyles = Enumerable.Range(0, 6).Select(i => new DiceStyle { diceSprite = Art("dice" + (i + 1)) }).ToArray();
        styles.Flags = new[] { "English", "Turkish", "French", "Italian", "Russian", "Portuguese", "Spanish", "German" }
            .Select(n => new Flag { flagSprite = Art("flag " + n) }).ToArray();
        styles.explosionFusion = explosions;

        blur = new GameObject("BlurEffect").AddComponent<BlurEffect>();
        // Each panel's backdrop image goes to the matching BlurEffect field. These are the images
        // Captures reads back.
        blur.blurStopMenuImg = stopBackdrop;
        blur.blurBackMenuImg = backBackdrop;
        blur.blurSettingMenuImg = backdrops[1];
        blur.languagesMenuImg = backdrops[2];
        blur.purchaseMenuImg = backdrops[4];
        blur.freeMenuImg = backdrops[5];
        blur.gameOverImg = backdrops[6];
        blur.fusierTutorialImg = backdrops[7];
        blur.passiveTutorialImg = backdrops[8];
        blur.allTutorialsImg = backdrops[9];
        blur.tileRenderIMG = tileRender;
        blur.appearTileRenderIMG = appearTileRender;
        blur.tileRenderCrop = (RectTransform)tileCrop.transform;
        blur.appearTileRenderCrop = (RectTransform)appearCrop.transform;
        blur.blurObj = blurObj.gameObject;
        // The blur and tile textures are half the 720x1280 screen in each direction. Their names
        // are what Captures prints as a camera target.
        blur.blurCameraTexture = new RenderTexture(360, 640, 24) { name = "BlurCamera" };
        blur.tileCameraTexture = new RenderTexture(360, 640, 24) { name = "TileCamera" };
        blur.shareCameraTexture = new RenderTexture(510, 505, 24) { name = "ShareCamera" };

        gifts = new GameObject("WebTextFileChecker").AddComponent<WebTextFileChecker>();
        gifts.inviteBTN = fbShare;
        gifts.dailyGiftBTN = freeCoins;
        gifts.timeCounterText = timeCounter;
        gifts.advertIMG = advert;
        gifts.giftAnimator = giftAnimators;
        gifts.giftCheck = giftChecks;
        gifts.giftValue = giftValues;
        // The game services controller reaches the gift checker through this field.
        services.webTextFileChecker = gifts;

        // GameManager is wired only now, once every node it is given exists.
        game.tutorialObjects = tutorial;
        game.tutorialObstacle1 = obstacle1;
        game.tutorialObstacle2 = obstacle2;
        game.tutorialHand = hand.gameObject;
        game.gameField = field.gameObject;
        game.scrollObject = scrollObject;
        game.previousButton = backButton.gameObject;
        game.gamePanel = gamePanel;
        game.gameUIPanel = gameUI;
        game.splashScreenPanel = splash;
        game.mainMenuPanel = mainMenu;
        game.stopPanel = stopPanel;
        game.backPanel = backPanel;
        game.purchasePanel = purchase;
        game.bottomTXT = bottomText.gameObject;
        game.comboEffect = comboEffect;
        game.comboRecordEffect = comboRecordEffect;
        game.posibility = possibility;
        game.background = background;
        game.backgrounds = new[] { Art("menu background"), Art("game background") };
        game.comboEffectTex = Enumerable.Range(0, 6).Select(i => (Texture)new Texture2D(4, 4, TextureFormat.RGBA32, false) { name = "effect" + i }).ToArray();
        game.blurEffect = blur;
        game.AdvertBckgrnd = advertBackground;
        game.bgEffect = bgEffect;
        game.backButton = backButton.GetComponent<Image>();
        game.stopButton = stopButton.GetComponent<Image>();
        game.jokerButton = jokerImage;
        game.jokerTutButton = fusionButton.GetComponent<Image>();
        game.shareImages = Enumerable.Range(0, 5).Select(i => Art("share" + i)).ToArray();
        game.shareImage = shareImage;
        game.appearImages = Enumerable.Range(0, 5).Select(i => Art("appear" + i)).ToArray();
        game.appearImage = appearImage;
        game.appearBG = appearBG;
        game.appearScore = appearScore;
        game.experienceMMBar = experienceMM;
        game.levelMMText = levelMM;
        game.experienceGOBar = experienceGO;
        game.levelGOText = levelGO;
        game.LevelUp = levelUp;
        game.LevelUpTxt = levelUpText;

        ui.scoreText = scoreText;
        ui.highscoreText = highscoreText;
        ui.goldText = goldText;
        ui.needGoldText = needGoldText;
        ui.needBackText = needBackText;
        ui.mainMenuHighScore = mainMenuHighScore;
        ui.mainMenuCores = mainMenuCores;
        ui.gameOverMenuScore = gameOverScore;
        ui.gameOverMenuCores = gameOverCores;
        ui.Joker = jokerImage.gameObject;
        // soundImgOn is the hidden "sound on" switch and soundImgOff the visible "sound off"
        // switch. Host reports sound as on while soundImgOff is shown.
        ui.soundImgOn = soundOn;
        ui.soundImgOff = soundOff;
        ui.stopSoundImgOn = stopSoundOn;
        ui.stopSoundImgOff = stopSoundOff;
        ui.settingMusicOn = musicOn;
        ui.settingMusicOff = musicOff;
        ui.stopMusicOn = stopMusicOn;
        ui.stopMusicOff = stopMusicOff;
        // nightImg holds the button under the command "day", and dayImg holds the one under
        // "night".
        ui.nightImg = night;
        ui.dayImg = day;
        ui.colorPaletMenu = palette;
        ui.settingsMenu = settings;
        ui.freeMenu = free;
        ui.languagesMenu = languages;
        ui.gameOverPanel = gameOver;
        ui.goldAnimation = goldAnimation.gameObject;
        ui.allTutorials = allTutorials;
        ui.fusionTutorial = fusionTutorial;
        ui.fusierTutorialBtn = fusionButton.gameObject;
        ui.fusierMark = fusierMark.gameObject;
        ui.passiveTutorial = passiveTutorial;
        ui.backQuestionMark = backQuestionMark.gameObject;
        ui.doubleCoreX = doubleCoreX.gameObject;
        ui.passiveMark = passiveMark.rectTransform;
        ui.LanguageSmallImg = languageFlag;
        ui.startButtonText = startButtonText;
        ui.fbShareButtons = new[] { fbShare };
        ui.videoButtons = new[] { video };
    }

    /// <summary>
    /// A plain child object without a RectTransform, used for the audio sources.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    static GameObject Effect(string name, Transform parent)
    {
        // Placed at the board's centre cell, (426.5, -426.5), and hidden until the game activates
        // it. The particles play on awake for 1.5 and disable the object when they stop.
        GameObject go = Node(name, parent, new Vector2(CellCenters[3], -CellCenters[3]), new Vector2(300, 300), false);
        go.AddComponent<Renderer>();
        ParticleSystem particles = go.AddComponent<ParticleSystem>();
        particles.playOnAwake = true;
        particles.duration = 1.5f;
        particles.disableWhenStopped = true;
        return go;
    }

    /// <summary>Where a board cell's centre lies on the screen, in pixels.</summary>
    public Vector2 CellOnScreen(int row, int col)
    {
        Vector2 canvasPoint = BoardOrigin + Cell(row, col);
        // For row 3, column 3: the canvas point is (-426, 360.5) + (426.5, -426.5) = (0.5, -66),
        // or (0.0039, -0.517) in world units. At 128 pixels a unit on a 720x1280 screen, that is
        // about (360.5, 573.8) pixels.
        return camera.WorldToScreenPoint(new Vector3(canvasPoint.x * CanvasScale, canvasPoint.y * CanvasScale, 0));
    }

    /// <summary>Where an object's centre lies on the screen, in pixels.</summary>
    public Vector2 OnScreen(GameObject go)
    {
        // Uses the object's world position, its pivot, which is the centre for the nodes Build
        // makes.
        return camera.WorldToScreenPoint(go.transform.position);
    }
}
