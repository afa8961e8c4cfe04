/*
 * Builds the game's two scenes in code and prepares the process before the first load. Setup fixes
 * the data folder, identity, platform and screen size, seeds the random generator, copies the
 * promo list into the data folder, and pairs the names GamePlay and Runner with their builder
 * methods for Engine.LoadScene. Small helpers make a named, tagged object under a parent and add
 * one collider, text or button to it. GamePlay first creates the templates, interface, managers
 * and characters, and then hands references between them, so every inspector field points at an
 * object made in the same call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BayatGames.SaveGameFree.Examples;
using UnityEngine;
using UnityEngine.UI;
using VacuumShaders.CurvedWorld;
using static ConstantVariables;

/// <summary>
/// The scenes the game's code names, built in code as the editor would wire them: every object,
/// component and inspector field.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Sets the player's identity and data folder, seeds Random so a typed session replays the same
    /// track, and registers the scenes.
    /// </summary>
    public static void Setup(string dataPath)
    {
        // The data path is set first, because PromoList and the folder created below are both
        // derived from it.
        Application.persistentDataPath = dataPath;
        Application.identifier = "com.example.ballrunner";
        Application.platform = RuntimePlatform.LinuxPlayer;
        Screen.width = 1080;
        Screen.height = 1920;
        UnityEngine.Random.InitState(7);
        // CreateDirectory does nothing when the folder already exists, so a later start keeps the
        // saves already in it.
        Directory.CreateDirectory(dataPath);
        // The folder is kept without a trailing slash, both for Path.Combine and for the text that
        // replaces {here}.
        string here = AppContext.BaseDirectory.TrimEnd('/');
        // The promo template next to the program has each {here} replaced with the program's
        // folder and is written to PromoList. If the template is missing, ReadAllText throws, so
        // Setup fails before either scene is registered.
        File.WriteAllText(PromoList, File.ReadAllText(Path.Combine(here, "promo.xml")).Replace("{here}", here));
        // Program loads GamePlay by this exact name right after Setup.
        Engine.RegisterScene("GamePlay", GamePlay);
        Engine.RegisterScene("Runner", Runner);
    }

    /// <summary>
    /// PromoList is computed from persistentDataPath on every read, so it names the file in the
    /// data folder only once Setup has set that path.
    /// </summary>
    public static string PromoList => Path.Combine(Application.persistentDataPath, "promo.xml");

    /// <summary>
    /// The parent is set before localPosition, so position is relative to the parent, or a world
    /// position when there is none. An inactive object is switched off only after it is parented.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, Vector3 position = default, bool active = true, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent;
        g.transform.localPosition = position;
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Each call adds another collider. Example: Plain's box, 3 by 1 by 3 and centred at y -1,
    /// spans y -1.5 to -0.5, which is below the object's origin.
    /// </summary>
    static BoxCollider Box(GameObject g, Vector3 size, Vector3 center = default)
    {
        var box = g.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        return box;
    }

    /// <summary>
    /// Host.Show lists only texts that are non-empty on active objects, so a label built with empty
    /// text stays out of that list until code writes to it.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        var t = Make(name, parent, active: active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// No OnClick listener is attached here, so a typed session reaches a button's method through
    /// Host's click command instead.
    /// </summary>
    static GameObject Button(string name, Transform parent, bool active = true)
    {
        GameObject b = Make(name, parent, active: active);
        b.AddComponent<Button>();
        return b;
    }

    /// <summary>
    /// The floats are read three at a time as red, green and blue, and integer division drops one
    /// or two leftover values. Example: Colors(1, 0.8f, 0.6f, 0.7f, 0.85f, 1) gives (1, 0.8, 0.6)
    /// and (0.7, 0.85, 1), each with alpha 1.
    /// </summary>
    static Color[] Colors(params float[] rgb) =>
        Enumerable.Range(0, rgb.Length / 3).Select(i => new Color(rgb[3 * i], rgb[3 * i + 1], rgb[3 * i + 2])).ToArray();

    public static void GamePlay()
    {
        Make("StartValues").AddComponent<SavingStartValues>();

        // Templates that Instantiate copies sit under an inactive object, so only their copies live.
        Transform templates = Make("Templates", active: false).transform;
        // Renderers below get these through sharedMaterial, and the same two objects are later
        // handed to ZooningManager.
        var baseMaterial = new Material { name = "Base" };
        var hurdleMaterial = new Material { name = "Hurdle" };

        // A hurdle lies tilted 90 degrees on z, so its local x is up and its local y is across the
        // track. Its blocker stands 3 ahead of its centre and its perfect zone just before that;
        // turned 90 degrees around y, both swing off the track.
        GameObject hurdle = Make("Hurdle", templates, tag: "ChangeObject");
        // The hurdle's own 8-unit box spans -4 to 4 on each local axis around its centre.
        Box(hurdle, new Vector3(8, 8, 8));
        // The blocker sits at local z 3, and its 0.5-deep box spans z 2.75 to 3.25.
        Box(Make("Blocker", hurdle.transform, new Vector3(0, 0, 3), tag: "GameOver"), new Vector3(2, 2, 0.5f));
        // The perfect zone, 1.5 deep at z 1.5, spans z 0.75 to 2.25, which leaves a gap of 0.5
        // before the blocker's front at 2.75.
        Box(Make("PerfectZone", hurdle.transform, new Vector3(0, 0, 1.5f), tag: "Perfect"), new Vector3(2, 2, 1.5f));
        // The bar starts off, in the same place as the blocker.
        Make("Bar", hurdle.transform, new Vector3(0, 0, 3), active: false).AddComponent<MeshRenderer>().sharedMaterial = hurdleMaterial;

        GameObject plain = Make("Plain", templates, tag: "Base");
        Box(plain, new Vector3(3, 1, 3), new Vector3(0, -1, 0));
        // The gem sits at z -0.75 and the colour pickup at z 0.75, half a segment apart on either
        // side of the centre. Both start inactive, so a plain piece shows neither until something
        // turns it on.
        GameObject gem = Make("Gem", plain.transform, new Vector3(0, 0, -0.75f), active: false, tag: "Gem");
        Box(gem, Vector3.one);
        Make("GemMesh", gem.transform);
        GameObject colorPickup = Make("ColorPickup", plain.transform, new Vector3(0, 0, 0.75f), active: false, tag: "Color");
        Box(colorPickup, Vector3.one);
        // Only the colour pickup turns on its own.
        colorPickup.AddComponent<Rotate>();
        plain.AddComponent<MeshRenderer>().sharedMaterial = baseMaterial;

        GameObject gameOverParticles = Make("GameOverParticles", templates);
        GameObject perfectParticles = Make("PerfectParticles", templates);
        GameObject colorParticles = Make("ColorParticles", templates);
        GameObject gemParticles = Make("GemParticles", templates);

        // Because it sits under the inactive Templates object, the promo canvas stays off.
        // ZalrefenSdk receives this template itself at the end of the block.
        GameObject promoCanvas = Make("CrossPromoCanvas", templates);
        promoCanvas.AddComponent<Canvas>();
        GameObject promo = Make("CrossPromo", promoCanvas.transform);
        promo.AddComponent<CanvasGroup>();
        var crossPromo = promo.AddComponent<CrossPromo>();
        // All three addresses point at the same local file, so whichever one is read leads to the
        // PromoList written by Setup.
        crossPromo.crossPromoXMLUrlAndroid = crossPromo.crossPromoXMLUrlIOS = crossPromo.crossPromoXMLUrlWeb = "file://" + PromoList;
        Label("_t8t_title", promo.transform);
        Make("_promo512", promo.transform).AddComponent<RawImage>();

        GameObject sdkObject = Make("ZalrefenSdk");
        var sdk = sdkObject.AddComponent<ZalrefenSdk>();
        // Both Audience Network components share the SDK's object and are assigned directly, not
        // looked up.
        sdk.fbInterstitialAd = sdkObject.AddComponent<FBInterstitialAd>();
        sdk.fbRewardedVideoAd = sdkObject.AddComponent<FBRewardedVideoAd>();
        sdkObject.AddComponent<StayAwake>();
        sdk.adSequences = new[]
        {
            new AdSequence { adSequence = new[] { AdNetwork.ADMOBINTERSTITIAL, AdNetwork.FBInterstitial, AdNetwork.UnityVideo, AdNetwork.SABLOINTERSTITIAL } },
            new AdSequence { adSequence = new[] { AdNetwork.FBRewardedVideo, AdNetwork.ADMOBREWARDEDVIDEO, AdNetwork.UnityRewardedVideo }, skipFirst = false },
        };
        // RewPriority is a separate sequence from the two in adSequences.
        sdk.RewPriority = new AdSequence { adSequence = new[] { AdNetwork.ADMOBREWARDEDVIDEO, AdNetwork.UnityRewardedVideo } };
        sdk.admobBanner = true;
        sdk.admobBannerPosition = GoogleMobileAds.Api.AdPosition.Bottom;
        sdk.gpMoreFunURL = "https://store.example/developer?id=Example";
        sdk.gpAdmobAppID = "admob-app";
        sdk.gpAdmobBannerID = "admob-banner";
        sdk.gpAdmobInterstitialID = "admob-interstitial";
        sdk.gpAdmobRewardedID = "admob-rewarded";
        sdk.gpUnityAdsID = "unity-game";
        sdk.gpFbInterstitialID = "fb-interstitial";
        sdk.gpFbRewardedID = "fb-rewarded";
        // The SDK is given the inactive template, not a live copy.
        sdk.ZalrefenCrossPromo = promoCanvas;

        Make("Analytics").AddComponent<MyGameAnalytis>();
        Make("TestPromo").AddComponent<TestPromo>();
        Make("JsonGenerator").AddComponent<JsonGenerator>().GamesList = new AllGamesData
        {
            Adsequence = new[] { new AdSequence { adSequence = new[] { AdNetwork.ADMOBINTERSTITIAL, AdNetwork.UnityVideo } } },
            AllBundleIds = new[] { "com.example.skyhop", "com.example.blockstack" },
        };

        // The user interface.
        Transform canvas = Make("Canvas").transform;
        // Host.Show lists, as panels, the active children of the object named Canvas that have no
        // Text. As built, before any script runs, that list is Background, TapToPlay, ModeButton
        // and NewIcon, in child order.
        canvas.gameObject.AddComponent<Canvas>();
        Image background = Make("Background", canvas).AddComponent<Image>();
        GameObject tapToPlay = Make("TapToPlay", canvas);
        GameObject playButton = Button("PlayButton", tapToPlay.transform);
        // The gameplay, game over, level complete and second life panels, and the shop windows
        // below, start hidden.
        GameObject gamePlayPanel = Make("GamePlayPanel", canvas, active: false);
        // Distance and Score start at 0, so they show in Host.Show from the first frame.
        Text txtDistance = Label("Distance", gamePlayPanel.transform, "0");
        Text txtScore = Label("Score", gamePlayPanel.transform, "0");
        GameObject progressSlider = Make("ProgressSlider", gamePlayPanel.transform);
        var slider = progressSlider.AddComponent<Slider>();
        Text txtLevelInitial = Label("LevelNow", progressSlider.transform);
        Text txtLevelFinal = Label("LevelNext", progressSlider.transform);
        GameObject perfectText = Label("PerfectText", canvas, active: false).gameObject;
        GameObject feverText = Label("FeverText", canvas, "FEVER", false).gameObject;
        GameObject txtLevelComplete = Label("LevelCompleteText", canvas, "LEVEL COMPLETE", false).gameObject;
        GameObject gameOverPanel = Make("GameOverPanel", canvas, active: false);
        Text txtCurrentDistance = Label("RunDistance", gameOverPanel.transform);
        Text txtHighDistance = Label("RecordText", gameOverPanel.transform);
        Text txtOverDistance = Label("HighScore", gameOverPanel.transform);
        GameObject levelCompletePanel = Make("LevelCompletePanel", canvas, active: false);
        Text txtLevel = Label("Level", levelCompletePanel.transform);
        Text txtLevelDistance = Label("LevelDistance", levelCompletePanel.transform);
        GameObject secondLife = Make("SecondLife", canvas, active: false);
        Image fillImage = Make("Countdown", secondLife.transform).AddComponent<Image>();
        GameObject watchVideo = Button("WatchVideo", secondLife.transform);
        // The video button starts unusable; RewardButton.enableMe is what turns it on. It lies
        // under the hidden SecondLife, so its Start and its request to ZalrefenSdk wait until
        // SecondLife is shown.
        watchVideo.GetComponent<Button>().interactable = false;
        watchVideo.AddComponent<RewardButton>();
        GameObject modeButton = Button("ModeButton", canvas);
        Make("LevelModeIcon", modeButton.transform);
        Make("EndlessModeIcon", modeButton.transform);
        Label("TypedText", canvas);

        // Created before the characters, so that it hides all but the selected one before they start.
        var shop = Make("PlayersManagment").AddComponent<PlayersManagment>();
        shop.playerWindow = Make("PlayerWindow", canvas, active: false);
        // The twelve buttons are named PlayerButton1 to PlayerButton12, and each gets the children
        // Icon, Lock and Selected in that order. Child 1, which PlayerButton hides for a bought
        // character, is therefore Lock. The playerName values Player1 to Player12 match the
        // character objects made further down.
        shop.playerButtons = Enumerable.Range(1, 12).Select(i =>
        {
            GameObject b = Button("PlayerButton" + i, shop.playerWindow.transform);
            Make("Icon", b.transform);
            Make("Lock", b.transform);
            Make("Selected", b.transform);
            b.AddComponent<PlayerButton>().playerName = "Player" + i;
            return b;
        }).ToArray();
        // The field name purchaseWindwo is used as it stands.
        shop.purchaseWindwo = Make("PurchaseWindow", canvas, active: false);
        shop.txtPrice = Label("Price", shop.purchaseWindwo.transform);
        shop.txtPlayerName = Label("PlayerName", shop.purchaseWindwo.transform);
        // The message has its text from the start but stays hidden.
        shop.message = Label("Message", shop.purchaseWindwo.transform, "NOT ENOUGH GEMS", false).gameObject;
        shop.txtScore = Label("ShopScore", canvas);
        shop.newIcon = Make("NewIcon", canvas);
        // The shop gets the same two objects that GameManager receives as btnTapToPlay and
        // panelGamePlaye.
        shop.tapToGo = tapToPlay;
        shop.gamePlay = gamePlayPanel;

        // PerfectRing is the only entry in allPerfects.
        GameObject perfectRing = Make("PerfectRing");
        perfectRing.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "Perfect" };
        var zooning = Make("ZooningManager").AddComponent<ZooningManager>();
        zooning.baseMaterial = baseMaterial;
        zooning.hurdleMaterial = hurdleMaterial;
        zooning.allPerfects = new List<GameObject> { perfectRing };
        zooning.uiElements = new[] { background };
        // Each colour table has twelve floats, so it holds four colours. The base colours, for
        // example, are (0.9, 0.5, 0.2), (0.2, 0.6, 0.9), (0.3, 0.8, 0.4) and (0.8, 0.3, 0.7).
        zooning.baseColors = Colors(0.9f, 0.5f, 0.2f, 0.2f, 0.6f, 0.9f, 0.3f, 0.8f, 0.4f, 0.8f, 0.3f, 0.7f);
        zooning.fogColors = Colors(1, 0.8f, 0.6f, 0.7f, 0.85f, 1, 0.75f, 1, 0.8f, 1, 0.75f, 0.95f);
        zooning.perfectColors = Colors(1, 1, 0, 0, 1, 1, 1, 0, 1, 1, 1, 1);

        var input = Make("InputController").AddComponent<InputController>();
        var generator = Make("EnvironmentGenerator").AddComponent<EnvironmentGenerator>();
        // The input controller and the generator refer to each other, so both links are set only
        // after both exist.
        input.environmenGenerator = generator;
        generator.inputController = input;
        generator.zooningManager = zooning;
        generator.hurdle = hurdle;
        generator.simplePart = plain;
        generator.parent = Make("Track");
        // Both lists start empty rather than null.
        generator.listOfHurdles = new List<GameObject>();
        generator.listOfSimple = new List<GameObject>();
        var curve = Make("CurveController").AddComponent<CurveController>();

        // Far ahead until TapToGo places it, so the idle track keeps recycling.
        GameObject flag = Make("FinishFlag", position: new Vector3(0, 0, 1000), active: false);
        // The flag is given the same Plain template as the generator.
        flag.AddComponent<Flag>().simplePart = plain;
        flag.AddComponent<Rigidbody>();
        Box(flag, new Vector3(4, 4, 3));
        Make("Pole", flag.transform);
        Make("FlagCloth", flag.transform);
        Make("Celebration", flag.transform, active: false);
        // The camera target is a child of the flag, 8 above it and 12 behind it and tilted 30
        // degrees down, so it moves with the flag.
        GameObject cameraTarget = Make("CameraTarget", flag.transform, new Vector3(0, 8, -12));
        cameraTarget.transform.eulerAngles = new Vector3(30, 0, 0);
        generator.flag = flag;

        // Host.Show finds the camera by the name Main Camera, so renaming it would break the show
        // command.
        GameObject cameraObject = Make("Main Camera", position: new Vector3(0, 5, -10));
        var follow = cameraObject.AddComponent<CameraFollow>();
        cameraObject.AddComponent<FPSDisplay>();
        cameraObject.AddComponent<Reporter>();
        cameraObject.AddComponent<ReporterGUI>();
        // The reposition box is a child of the camera, 5 below and 5 behind it, which puts it at
        // world (0, 0, -15) as built. Its box is 20 wide, 10 high and 1 deep, and it moves with
        // the camera.
        GameObject reposition = Make("RepositionBox", cameraObject.transform, new Vector3(0, -5, -5));
        reposition.AddComponent<Rigidbody>();
        Box(reposition, new Vector3(20, 10, 1));
        reposition.AddComponent<RepositionCollision>().environmentGenerator = generator;
        shop.cameraObject = cameraObject;
        // Three speed effects, named SpeedParticles1 to SpeedParticles3, start hidden under the
        // camera.
        GameObject[] speedParticles = Enumerable.Range(1, 3).Select(i => Make("SpeedParticles" + i, cameraObject.transform, active: false)).ToArray();

        var levelManager = Make("LevelManager").AddComponent<LevelManager>();
        levelManager.followCamera = cameraObject;
        levelManager.target = cameraTarget;
        levelManager.txtLevelInitial = txtLevelInitial;
        levelManager.txtLevelFinal = txtLevelFinal;
        levelManager.txtLevel = txtLevel;
        levelManager.txtDistance = txtLevelDistance;
        levelManager.txtCurrentDistance = txtCurrentDistance;
        levelManager.txtHighDistance = txtHighDistance;
        levelManager.txtOverDistance = txtOverDistance;
        levelManager.progressSlider = progressSlider;
        levelManager.btnMode = modeButton;

        var gameManager = Make("GameManager").AddComponent<GameManager>();
        gameManager.levelManager = levelManager;
        gameManager.zooningManager = zooning;
        gameManager.panelGameOver = gameOverPanel;
        gameManager.panelLevelComplete = levelCompletePanel;
        gameManager.panelGamePlaye = gamePlayPanel;
        gameManager.btnTapToPlay = tapToPlay;
        gameManager.animatedButton = playButton;
        gameManager.secondLifeSection = secondLife;
        gameManager.fillImage = fillImage;

        // One character per name that PlayersManagment.UnlockPlayer knows.
        PlyerController[] players = Enumerable.Range(1, 12).Select(i =>
        {
            // Each ball's name, Player1 to Player12, matches the playerName of the shop button
            // with the same number.
            GameObject ball = Make("Player" + i);
            ball.AddComponent<Rigidbody>();
            Box(ball, Vector3.one);
            Make("Mesh", ball.transform);
            Make("Trail", ball.transform);
            // All twelve characters share every manager, text, effect and the flag; only their own
            // objects differ.
            var player = ball.AddComponent<PlyerController>();
            player.environmentGenerator = generator;
            player.GM = gameManager;
            player.levelManager = levelManager;
            player.zooningManager = zooning;
            player.inputController = input;
            player.curveController = curve;
            player.txtDistance = txtDistance;
            player.txtScore = txtScore;
            player.slider = slider;
            player.levelCompleteFlag = flag;
            player.txtLevelComplete = txtLevelComplete;
            player.gameOverParticles = gameOverParticles;
            player.perfectParticles = perfectParticles;
            player.colorParticles = colorParticles;
            player.gemCollectParticles = gemParticles;
            player.speedParticles = speedParticles;
            player.perfectText = perfectText;
            player.feverText = feverText;
            return player;
        }).ToArray();
        // The same array, in order from Player1 to Player12, goes to GameManager, the shop and the
        // camera follower.
        gameManager.playerControllers = players;
        shop.players = players.Select(p => p.gameObject).ToArray();
        follow.players = players.Select(p => p.transform).ToArray();

        Make("SlowMotion").AddComponent<SlowMotion>();
        Make("AutoType").AddComponent<ZalrefenAutoType>();
        // The wheel's Z flag is set here, since no inspector exists.
        Make("Wheel").AddComponent<WheelMover>().Z = true;
    }

    static void Runner()
    {
        // The scene manager is made before any chunk or car.
        Make("SceneManager").AddComponent<Runner_SceneManager>();
        for (int i = 0; i < 3; i++)
        {
            // For i = 0, 1 and 2 the chunks stand at z 0, 50 and 100. The cars are left at the
            // origin.
            Make("Chunk" + i, position: new Vector3(0, 0, 50 * i)).AddComponent<Runner_Chunk>();
            GameObject car = Make("Car" + i);
            car.AddComponent<Rigidbody>();
            car.AddComponent<Runner_Car>();
        }
    }
}
