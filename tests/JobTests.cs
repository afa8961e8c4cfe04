/*
 * Plays each job through the GamePlay scene, or through the Runner scene in the last test, using
 * host commands and counted frames, then checks what the scene shows. Each test begins with Start,
 * which clears the saved preferences, or Restart, which keeps them. Both reset the engine, clear
 * the log and seed Random with 7, so positions and frame counts come out the same on every run. Do
 * sends a host command such as a click on a named method, and Frames advances the engine. Until
 * runs frames until a condition holds, and Play does the same while tapping once at each hurdle.
 * All tests share the static Game state, and the assembly turns off parallel runs, so no test sees
 * another's engine.
 */
using System.IO;
using System.Linq;
using BayatGames.SaveGameFree.Examples;
using UnityEngine;
using UnityEngine.UI;
using VacuumShaders.CurvedWorld;
using Xunit;
using static Game;

/// <summary>One short test a job of ../shared/JOBS.md, each through the scene as the host builds it.</summary>
public class JobTests
{
    /// <summary>
    /// Start clears the preferences, yet the first show already lists the start values, with
    /// SaveValues still 0.
    /// </summary>
    [Fact]
    public void J1_FirstLaunchSeedsStartValuesThenASecondStartReadsThemBack()
    {
        Start();
        Assert.Contains("LevelStartDistance=100, HighScore=0, Speed=0.3, RotationSpeed=100, HurdleRotationSpeed=0.1, SaveValues=0", Do("show"));
        Assert.Contains("HurdleValue=5, UnlockScore=100", Do("show"));
        // For 119 frames SaveValues stays 0 and the ball keeps a speed of 10; within the next two
        // frames it turns 1 and the ball takes the saved Speed of 0.3.
        Frames(119);
        Assert.Equal(0, Preferences.Instance.SaveValues);
        Assert.Equal(10, Ball.playerSpeed);
        Frames(2);
        Assert.Equal(1, Preferences.Instance.SaveValues);
        Assert.Equal(0.3f, Ball.playerSpeed);

        // Restart keeps what Start would clear, so RotationSpeed, changed here from 100 to 140, is
        // what SavingStartValues reads on the next launch, while Speed stays 0.3.
        Preferences.Instance.RotationSpeed = 140;
        Restart();
        Assert.Equal(140, Find<SavingStartValues>().rotationSpeed);
        Assert.Equal(0.3f, Find<SavingStartValues>().playerSpeed);

        // The host's Reset zeroes RotationSpeed, HurdleRotationSpeed and the saved flag, unlike
        // the seeded values seen at the first launch.
        Do("click Preferences.Reset");
        Assert.Contains("RotationSpeed=0, HurdleRotationSpeed=0, SaveValues=0", Do("show"));
    }

    /// <summary>
    /// Twenty pieces, hurdles and plain ones, sit 3 apart from z 3 to z 60. Dividing a hurdle's z
    /// by 3 gives its piece index: the first hurdle is piece 6, at z 18, and each later hurdle
    /// comes 5 to 7 pieces after the one before.
    /// </summary>
    [Fact]
    public void J2_TrackOfTwentyPiecesRecyclesPassedPiecesAndBringsGems()
    {
        Start();
        Frames(25);
        var pieces = Track.listOfHurdles.Concat(Track.listOfSimple).Select(p => p.transform.position.z).OrderBy(z => z).ToList();
        Assert.Equal(Enumerable.Range(1, 20).Select(i => 3f * i), pieces);
        var hurdles = Track.listOfHurdles.Select(h => (int)h.transform.position.z / 3).ToList();
        Assert.Equal(6, hurdles[0]);
        Assert.All(hurdles.Zip(hurdles.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, 5, 7));

        Do("click GameManager.TapToGo");
        // Plays until a plain piece beyond z 60 shows its first child, which only a piece moved
        // past the original twenty can be; the first plain piece still below z 60 must then lie
        // less than 20 behind the ball.
        Play(() => Track.listOfSimple.Any(p => p.transform.position.z > 60 && p.transform.GetChild(0).gameObject.activeSelf));
        Assert.True(Track.listOfSimple.First(p => p.transform.position.z < 60).transform.position.z > Ball.transform.position.z - 20);
    }

    /// <summary>
    /// Before any tap the ball rolls on its own: after 170 frames it is between z 8 and 9, the
    /// first hurdle still reads 0 degrees and the play button is scaled away from 1; 20 frames
    /// later the hurdle has turned to 90 or 270.
    /// </summary>
    [Fact]
    public void J3_IdleRollsAndTurnsTheFirstHurdleThenTapToGoStartsTheRun()
    {
        Start();
        Frames(170);
        Assert.InRange(Ball.transform.position.z, 8f, 9f);
        Assert.Equal(0, Track.listOfHurdles[0].transform.eulerAngles.y);
        Assert.NotEqual(1f, Obj("PlayButton").transform.localScale.x);
        Frames(20);
        Assert.Contains(Track.listOfHurdles[0].transform.eulerAngles.y, new[] { 90f, 270f });

        // TapToGo places the finish flag at 100, the LevelStartDistance, plus the ball's
        // whole-number z. From then on the ball moves 0.3 a frame, so 10 frames give 3 to 3.01.
        Do("click GameManager.TapToGo");
        Assert.Contains("panels: Background, GamePlayPanel, ModeButton", Do("show"));
        Assert.Equal(100 + (int)Ball.transform.position.z, Obj("FinishFlag").transform.position.z);
        float z = Ball.transform.position.z;
        Frames(10);
        Assert.InRange(Ball.transform.position.z - z, 3f, 3.01f);
        // Once the run starts the curved-world bend is set, and the camera trails the ball by 9 to
        // 12.
        Assert.NotEqual(0, Shader.GetGlobalFloat("_CurveBendX"));
        Assert.InRange(Obj("Main Camera").transform.position.z, Ball.transform.position.z - 12, Ball.transform.position.z - 9);
    }

    /// <summary>
    /// Two taps 3 frames apart still leave the first hurdle at 90 or 270. After it is passed the
    /// second hurdle in the list becomes alignObject, and the game is not over.
    /// </summary>
    [Fact]
    public void J4_ATapTurnsTheHurdleOnceAndTheBallPassesIt()
    {
        Start();
        Frames(10);
        Do("click GameManager.TapToGo");
        GameObject first = Track.alignObject;
        Do("click InputController.AlignNow");
        Frames(3);
        Do("click InputController.AlignNow");
        Frames(10);
        Assert.Contains(first.transform.eulerAngles.y, new[] { 90f, 270f });
        Until(() => Track.alignObject != first);
        Assert.Same(Track.listOfHurdles[1], Track.alignObject);
        Assert.False(Find<GameManager>().over);

        // A saved gap of 8 puts the first hurdle past the sixth frame; it still becomes the first to turn.
        Start(() => { Preferences.Instance.SaveValues = 1; Preferences.Instance.HurdleValue = 8; });
        Frames(20);
        Assert.Same(Track.listOfHurdles[0], Track.alignObject);
    }

    /// <summary>
    /// Mode 1 is saved before the scene loads. A tap straight after TapToGo leaves perfectCount at
    /// 0, and Play then taps until two perfects are counted and the text reads PERFECT X2.
    /// </summary>
    [Fact]
    public void J5_PerfectTapsCountUpAndTheThirdStartsFever()
    {
        Start(() => { Preferences.Instance.Mode = 1; });
        Frames(10);
        Do("click GameManager.TapToGo");
        Do("click InputController.AlignNow");
        Frames(10);
        Assert.Equal(0, Ball.perfectCount);
        Play(() => Ball.perfectCount == 2);
        Assert.Contains("text PerfectText: PERFECT X2", Do("show"));
        float speed = Ball.playerSpeed;
        // The third perfect starts fever: speed grows 1.95 to 2.2 times, every plain piece shows
        // its first child, and within 12 frames the fever text is no longer white.
        Play(() => Ball.fever);
        float feverSpeed = Ball.playerSpeed;
        Assert.InRange(feverSpeed / speed, 1.95f, 2.2f);
        Assert.True(Obj("FeverText") != null);
        Assert.All(Track.listOfSimple, p => Assert.True(p.transform.GetChild(0).gameObject.activeSelf));
        Frames(12);
        Assert.NotEqual(Color.white, Obj("FeverText").GetComponent<Text>().color);
        GameObject next = Track.alignObject;
        // In fever the next hurdle reaches 90 or 270 within 10 frames of becoming alignObject,
        // with no tap given.
        Until(() => Track.alignObject != next);
        Frames(10);
        Assert.Contains(Track.alignObject.transform.eulerAngles.y, new[] { 90f, 270f });
        // After 180 more frames fever is still on, but speed is back between the speed before
        // fever and the fever speed divided by 1.9, about 1.03 to 1.16 times the old speed; within
        // 60 more frames fever ends.
        Frames(180);
        Assert.InRange(Ball.playerSpeed, speed, feverSpeed / 1.9f);
        Assert.True(Ball.fever);
        Frames(60);
        Assert.False(Ball.fever);
    }

    /// <summary>
    /// ZooningValue 3 selects entry 3 of each colour array. The base material has its colour after
    /// one frame, while the fog differs then and matches 20 frames later.
    /// </summary>
    [Fact]
    public void J6_GemsScoreAndColourPickupsMoveToTheNextTheme()
    {
        Start(() => { Preferences.Instance.ZooningValue = 3; Preferences.Instance.Mode = 1; });
        ZooningManager zooning = Find<ZooningManager>();
        Frames(1);
        Assert.Equal(zooning.baseColors[3], zooning.baseMaterial.color);
        Assert.NotEqual(zooning.fogColors[3], RenderSettings.fogColor);
        Frames(20);
        Assert.Equal(zooning.fogColors[3], RenderSettings.fogColor);

        Do("click GameManager.TapToGo");
        // Exactly one plain piece shows its second child. Playing until it is hidden moves the
        // saved theme from 3 to 0, and the material, fog, background image and perfect ring all
        // take entry 0.
        GameObject pickup = Track.listOfSimple.Single(p => p.transform.GetChild(1).gameObject.activeSelf).transform.GetChild(1).gameObject;
        Play(() => !pickup.activeSelf);
        Assert.Equal(0, Preferences.Instance.ZooningValue);
        Assert.Equal(zooning.baseColors[0], zooning.baseMaterial.color);
        Assert.Equal(zooning.fogColors[0], RenderSettings.fogColor);
        Assert.Equal(zooning.baseColors[0], Obj("Background").GetComponent<Image>().color);
        Assert.Equal(zooning.perfectColors[0], Obj("PerfectRing").GetComponent<MeshRenderer>().material.color);
        // Play keeps tapping, for at most 601 frames, until that same pickup object shows again.
        Play(() => pickup.activeSelf, 601);

        // Early taps make no perfect, so no fever shows the gems: only the gem runs placed on
        // recycled pieces score, more than one a piece.
        int score = int.Parse(Ball.txtScore.text);
        // The loop ends once the score has grown by more than the number of plain pieces since
        // that point.
        Play(() => int.Parse(Ball.txtScore.text) - score > Track.listOfSimple.Count, early: true);
        Assert.False(Find<GameManager>().over);
    }

    /// <summary>
    /// With no tap the run ends in a crash.
    /// </summary>
    [Fact]
    public void J7_ACrashShowsTheDistanceAndOffersASecondLifeThenGameOver()
    {
        Start();
        Frames(10);
        Do("click GameManager.TapToGo");
        Until(() => Find<GameManager>().over);
        float z = Ball.transform.position.z;
        // After the crash the ball stays where it stopped. SecondLife is hidden 58 frames on and
        // shown 3 frames later, with NEW RECORD and the HighScore as the distance, for example 12m
        // for a HighScore of 12.
        Frames(58);
        Assert.Equal(z, Ball.transform.position.z);
        Assert.False(Obj("SecondLife"));
        Frames(3);
        Assert.True(Obj("SecondLife"));
        Assert.Equal("NEW RECORD", Find<LevelManager>().txtHighDistance.text);
        Assert.Equal(Preferences.Instance.HighScore + "m", Find<LevelManager>().txtCurrentDistance.text);
        // About half the countdown fill is gone 120 frames later, and after 115 more the game-over
        // panel has joined the open panels.
        Frames(120);
        Assert.InRange(Obj("Countdown").GetComponent<Image>().fillAmount, 0.4f, 0.6f);
        Frames(115);
        Assert.Contains("panels: Background, GamePlayPanel, GameOverPanel, ModeButton", Do("show"));
    }

    /// <summary>
    /// The hurdle that ends the run is the alignObject at that moment. By 62 frames after the
    /// crash, WatchVideo is interactable.
    /// </summary>
    [Fact]
    public void J8_TheRewardedVideoGivesASecondLifeThatRunsOn()
    {
        Start();
        Frames(10);
        Do("click GameManager.TapToGo");
        Until(() => Find<GameManager>().over);
        GameObject hit = Track.alignObject;
        Frames(62);
        Assert.True(Obj("WatchVideo").GetComponent<Button>().interactable);
        // Clicking WatchVideo logs an AdMob rewarded video as watched, clears over and closes
        // every panel opened by the crash, PERFECT text included.
        Do("click GameManager.ShowRewardedVideo WatchVideo");
        Assert.True(Logged("AdMob: rewarded video watched admob-rewarded"));
        Assert.False(Find<GameManager>().over);
        Assert.Contains("panels: Background, GamePlayPanel, ModeButton", Do("show"));
        Assert.DoesNotContain("PERFECT", Do("show"));
        // On revive the collider of the hurdle that was hit is off, the ball's first child keeps
        // rolling and the hurdle turns to 90 or 270. Thirty frames later the collider is back,
        // speed is the start value of 0.3, the next hurdle is alignObject and a new rewarded video
        // has been loaded.
        Assert.False(hit.GetComponent<BoxCollider>().enabled);
        float roll = Ball.transform.GetChild(0).eulerAngles.x;
        Frames(10);
        Assert.NotEqual(roll, Ball.transform.GetChild(0).eulerAngles.x);
        Assert.Contains(hit.transform.eulerAngles.y, new[] { 90f, 270f });
        Frames(20);
        Assert.True(hit.GetComponent<BoxCollider>().enabled);
        Assert.Equal(0.3f, Ball.playerSpeed, 2);
        Assert.Same(Track.listOfHurdles[1], Track.alignObject);
        Assert.True(Logged("AdMob: rewarded video loaded admob-rewarded"));
    }

    /// <summary>
    /// The ball idles past z 50 before TapToGo, so the finish flag lies past z 150. Play then taps
    /// every hurdle until the level is complete.
    /// </summary>
    [Fact]
    public void J9_PassingTheFinishRaisesTheLevelAndShowsLevelComplete()
    {
        Start();
        Until(() => Ball.transform.position.z > 50);
        Do("click GameManager.TapToGo");
        Play(() => Find<GameManager>().complete);
        Assert.True(Obj("LevelCompleteText"));
        // The covered distance is 100 to 101. Going from level 1 to 2 raises Speed from 0.3 to
        // 0.375 and RotationSpeed from 100 to 125, both by a quarter, lowers HurdleRotationSpeed
        // from 0.1 to 0.098, sets LevelStartDistance to 125 and the theme to 1.
        Assert.InRange(Preferences.Instance.LevelEndDistance, 100, 101);
        Assert.Equal(2, Preferences.Instance.Level);
        Assert.Equal(0.375f, Preferences.Instance.Speed, 4);
        Assert.Equal(125, Preferences.Instance.RotationSpeed, 3);
        Assert.Equal(0.098f, Preferences.Instance.HurdleRotationSpeed, 4);
        Assert.Equal(125, Preferences.Instance.LevelStartDistance);
        Assert.Equal(1, Preferences.Instance.ZooningValue);
        // At the finish the camera stops following. The level-complete panel is still hidden 59
        // frames later and open after 61 more, by which time the camera has reached CameraTarget's
        // z and both analytics lines are logged.
        Assert.False(Find<CameraFollow>().enabled);
        Frames(59);
        Assert.False(Obj("LevelCompletePanel"));
        Frames(61);
        Assert.Equal(Obj("CameraTarget").transform.position.z, Obj("Main Camera").transform.position.z, 2);
        Assert.True(Obj("LevelCompletePanel"));
        Assert.Equal("2", Obj("Level").GetComponent<Text>().text);
        Assert.Equal(Preferences.Instance.LevelEndDistance + "m", Obj("LevelDistance").GetComponent<Text>().text);
        Assert.True(Logged("GameAnalytics: Complete Level Completed 1"));
        Assert.True(Logged("Answers: level start 2"));
    }

    /// <summary>
    /// Endless mode, chosen after 60 idle frames, is saved as Mode 1, hides the progress slider and
    /// shows the endless icon. After 25 frames one plain piece shows a pickup, and TapToGo places
    /// no finish flag.
    /// </summary>
    [Fact]
    public void J10_EndlessModeRunsWithoutFlagAndReplayKeepsOneSdk()
    {
        Start();
        Frames(60);
        Do("click LevelManager.EndlesLevelMode");
        Frames(1);
        Assert.Equal(1, Preferences.Instance.Mode);
        Assert.False(Obj("ProgressSlider"));
        Assert.True(Obj("EndlessModeIcon"));
        Frames(25);
        Assert.Single(Track.listOfSimple, p => p.transform.GetChild(1).gameObject.activeSelf);
        Do("click GameManager.TapToGo");
        Assert.False(Obj("FinishFlag"));
        // After ActivaAllGems the untapped run still ends with a score other than 0, saved as
        // Score and equal to the score text.
        Track.ActivaAllGems();
        Until(() => Find<GameManager>().over);
        Assert.Equal(Ball.txtScore.text, Preferences.Instance.Score.ToString());
        Assert.NotEqual(0, Preferences.Instance.Score);

        // Two frames after ReplayGame there is one ZalrefenSdk and one StayAwake, not two, and
        // TapToPlay is shown again.
        Do("click GameManager.ReplayGame");
        Frames(2);
        Assert.Single(Object.FindObjectsOfType<ZalrefenSdk>());
        Assert.Single(Object.FindObjectsOfType<StayAwake>());
        Assert.True(Obj("TapToPlay"));
    }

    /// <summary>
    /// With a Score of 100, after one frame only Player1 is in the scene, and 10 frames later the
    /// new-character icon is scaled away from 1.
    /// </summary>
    [Fact]
    public void J11_TheShopSellsAndSelectsCharacters()
    {
        Start(() => { Preferences.Instance.Score = 100; });
        Frames(1);
        Assert.True(Obj("Player1"));
        Assert.False(Obj("Player2"));
        Frames(10);
        Assert.NotEqual(1f, Obj("NewIcon").transform.localScale.x);

        Do("click PlayersManagment.ShowPlayerWindow");
        Assert.Contains("panels: Background, ModeButton, PlayerWindow, NewIcon", Do("show"));
        // Buying Player12 with a score of 100 fails: a message shows and PlayerButton3 stays
        // disabled. After Player3 is chosen its price reads 80 and UnlockScore 120.
        Do("click PlayersManagment.UnlockPlayer Player12");
        Do("click PlayersManagment.BuyCharacter");
        Assert.True(Obj("Message"));
        Assert.False(Obj("PlayerButton3").GetComponent<Button>().enabled);
        Do("click PlayersManagment.UnlockPlayer Player3");
        Assert.Equal("80", Obj("Price").GetComponent<Text>().text);
        Assert.Equal(120, Preferences.Instance.UnlockScore);
        // The purchase leaves 100 − 80 = 20, writes 1 to a file named Player3 in the data folder,
        // closes the purchase window and enables PlayerButton3, while PlayerButton4 stays
        // disabled.
        Do("click PlayersManagment.BuyCharacter");
        Assert.Equal(20, Preferences.Instance.Score);
        Assert.Equal("1", File.ReadAllText(Path.Combine(Data, "Player3")));
        Assert.False(Obj("PurchaseWindow"));
        Assert.Contains("Button: interactable=True, enabled=True\n  PlayerButton: playerName=Player3, enabled=True\n  children: Icon on, Lock off", Do("look PlayerButton3"));
        Assert.Contains("Button: interactable=True, enabled=False", Do("look PlayerButton4"));

        // SelectPlayer 2 replaces Player1 with Player3 as the ball within 2 frames, and the camera
        // then trails Player3 by 9 to 12.
        Do("click PlayersManagment.SelectPlayer 2");
        Frames(2);
        Assert.Equal("Player3", Ball.gameObject.name);
        Assert.False(Obj("Player1"));
        Do("click GameManager.TapToGo");
        Frames(30);
        Assert.InRange(Obj("Main Camera").transform.position.z, Obj("Player3").transform.position.z - 12, Obj("Player3").transform.position.z - 9);
    }

    /// <summary>
    /// Loading the scene already logs the start of every listed ad network and the first loads of
    /// its banner, interstitials and rewarded videos.
    /// </summary>
    [Fact]
    public void J12_TheSdkStartsEveryNetworkAndShowsSequencesInOrder()
    {
        Start();
        foreach (string line in new[] { "AdMob: initialized admob-app", "AdMob: banner admob-banner SmartBanner at Bottom loaded", "AdMob: interstitial loaded admob-interstitial",
            "Audience Network: interstitial loaded fb-interstitial", "Unity Ads: initialized unity-game", "Audience Network: rewarded video loaded fb-rewarded",
            "AdMob: rewarded video loaded admob-rewarded", "initializing RwPriority: UnityRewardedVideo" })
            Assert.True(Logged(line), line);
        Frames(30);
        Log.Clear();
        // Sequence 1 looks for an Audience Network rewarded video first. The first call shows it,
        // pays the reward and stops, and the second finds none and tries AdMob. Only the first
        // seven lines that do not start with Calling are compared.
        Do("click ZalrefenSdk.ShowSequence 1");
        Do("click ZalrefenSdk.ShowSequence 1");
        Do("click ZalrefenSdk.ShowSequence 7");
        Assert.Equal(new[] { "Looking for FB Rewarded", "Audience Network: rewarded video watched fb-rewarded", "any network Completed! give me reward: ",
            "Network Successful : Break", "Looking for FB Rewarded", "NO Network : trying next", "Looking for Admob Rewarded" },
            Log.Where(l => !l.StartsWith("Calling")).Take(7));

        Do("click ZalrefenSdk.HideBanner");
        Do("click ZalrefenSdk.ShowBanner");
        // Each URL method prints its link through the host. SetGenderAge Female 30 logs a birth
        // year 30 before the current one.
        Assert.Equal("https://store.example/developer?id=Example\n", Do("click ZalrefenSdk.MoreFunURL"));
        Assert.Equal("https://play.google.com/store/apps/details?id=com.example.ballrunner\n", Do("click ZalrefenSdk.RateUsURL"));
        Do("click ZalrefenSdk.LogScreen Shop");
        Do("click ZalrefenSdk.LogLevelFail 3");
        Do("click ZalrefenSdk.SetGenderAge Female 30");
        foreach (string line in new[] { "AdMob: banner hidden admob-banner", "AdMob: banner shown admob-banner", "GameAnalytics: design Shop", "Facebook: Shop",
            "Answers: Shop", "GameAnalytics: Fail Level Fail3", "Facebook: Level Fail 3", "Unity Analytics: gender Female", "Unity Analytics: birth year " + (System.DateTime.Now.Year - 30) })
            Assert.True(Logged(line), line);

        // A network that throws, here an unassigned one, is passed over like one with no ad.
        ZalrefenSdk.Instance.fbInterstitialAd = null;
        // Three calls of sequence 0 with that interstitial unset end up showing a Unity Ads video.
        for (int i = 0; i < 3; i++) Do("click ZalrefenSdk.ShowSequence 0");
        Assert.True(Logged("Unity Ads: showing video"));
    }

    /// <summary>
    /// A show before the promo is ready logs that no ads are available. Three frames later the
    /// title is Sky Hop and its canvas is still off.
    /// </summary>
    [Fact]
    public void J13_CrossPromoShowsTheNextGameAboveEveryCanvas()
    {
        Start();
        Until(() => Logged("name matched intersitial"));
        Do("click TestPromo.btnZalrefenShowAds");
        Assert.True(Logged("Zalrefen Int: no ads available"));
        Frames(3);
        CrossPromo promo = Find<CrossPromo>();
        Assert.Equal("Sky Hop", Obj("_t8t_title").GetComponent<Text>().text);
        Assert.False(promo.transform.parent.GetComponent<Canvas>().enabled);
        // The next show turns that canvas on at full alpha and sorts it above the game's Canvas.
        // The raw image holds the bytes of promo512.png unchanged.
        Do("click TestPromo.btnZalrefenShowAds");
        Assert.True(promo.transform.parent.GetComponent<Canvas>().enabled);
        Assert.Equal(1, promo.GetComponent<CanvasGroup>().alpha);
        Assert.True(promo.transform.parent.GetComponent<Canvas>().sortingOrder > Obj("Canvas").GetComponent<Canvas>().sortingOrder);
        Assert.Equal(File.ReadAllBytes(Path.Combine(System.AppContext.BaseDirectory, "promo512.png")), ((Texture2D)Obj("_promo512").GetComponent<RawImage>().texture).bytes);
        // Opening the promoted game logs its store URL and drops alpha to 0, and 2 frames later
        // the title has moved on to Block Stack.
        Do("click CrossPromo.goPromoGame");
        Assert.True(Logged("OpenURL: https://store.example/app?id=com.example.skyhop"));
        Assert.Equal(0, promo.GetComponent<CanvasGroup>().alpha);
        Frames(2);
        Assert.Equal("Block Stack", Obj("_t8t_title").GetComponent<Text>().text);
    }

    /// <summary>
    /// DataisPresent prints True, and FetchJson prints the ad sequences and bundle ids as one JSON
    /// line. With the bundle id array emptied, FetchJson prints abc and logs the failure.
    /// </summary>
    [Fact]
    public void J14_TheAdListJsonHoldsTheSequencesAndBundleIds()
    {
        Start();
        Assert.Equal("True\n", Do("click JsonGenerator.DataisPresent"));
        Assert.Equal("{\"Adsequence\":[{\"adSequence\":[0,3],\"skipFirst\":true}],\"AllBundleIds\":[\"com.example.skyhop\",\"com.example.blockstack\"]}\n",
            Do("click JsonGenerator.FetchJson"));
        Do("click JsonGenerator.GenerateJson");
        Assert.StartsWith("{\"Adsequence\"", Find<JsonGenerator>().JsonString);

        Find<JsonGenerator>().GamesList.AllBundleIds = new string[0];
        Assert.Equal("abc\n", Do("click JsonGenerator.FetchJson"));
        Assert.True(Logged("NO Data in the Inspector window, Failed to Fetch"));
    }

    /// <summary>
    /// After 2 frames the on-screen text shows frame time and fps and a log line, and the screen is
    /// set never to sleep.
    /// </summary>
    [Fact]
    public void J15_HudDrawsFpsAndLogsAndTheKeysSetTheTimeScale()
    {
        Start();
        Frames(2);
        Assert.Matches(@"gui: \d+\.\d ms \(\d+ fps\)", Do("show"));
        Assert.Contains("gui: Log: Finding rewarded buttons", Do("show"));
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

        // Holding Space sets the time scale to 0.3, A to 0.5 and LeftShift back to 1, each seen
        // one frame after the key.
        Do("key Space");
        Frames(1);
        Assert.Equal(0.3f, Time.timeScale);
        Do("release Space");
        Do("key A");
        Frames(1);
        Assert.Equal(0.5f, Time.timeScale);
        Do("release A");
        Do("key LeftShift");
        Frames(1);
        Assert.Equal(1f, Time.timeScale);

        // typeText shows the first letter at once and one more letter within each 14 frames, so
        // Hey is complete after 28.
        Do("click ZalrefenAutoType.typeText TypedText Hey");
        Assert.Equal("H", Obj("TypedText").GetComponent<Text>().text);
        Frames(14);
        Assert.Equal("He", Obj("TypedText").GetComponent<Text>().text);
        Frames(14);
        Assert.Equal("Hey", Obj("TypedText").GetComponent<Text>().text);

        // The wheel turns 10 degrees about z each frame, wrapping at 360, so 355 becomes 5. A
        // pickup shown on the last plain piece is at 50 degrees about y 30 frames later.
        float wheel = Obj("Wheel").transform.eulerAngles.z;
        Frames(1);
        Assert.Equal((wheel + 10) % 360, Obj("Wheel").transform.eulerAngles.z, 2);
        Transform pickup = Track.listOfSimple.Last().transform.GetChild(1);
        pickup.gameObject.SetActive(true);
        Frames(30);
        Assert.Equal(50, pickup.eulerAngles.y, 1);
    }

    /// <summary>
    /// Loads the Runner scene on a reset engine, without Game's preference setup. After one frame
    /// Car0 lies within 3.5 of x 0 and between z 139 and 240.
    /// </summary>
    [Fact]
    public void J16_RunnerChunksAndCarsMoveAlongTheManagersVector()
    {
        Engine.Reset();
        Engine.LoadScene("Runner");
        Frames(1);
        Transform chunk = Obj("Chunk2").transform, car = Obj("Car0").transform;
        Assert.InRange(car.position.x, -3.5f, 3.5f);
        Assert.InRange(car.position.z, 139f, 240f);
        float carStart = car.position.z, chunkStart = chunk.position.z;
        // Over 60 frames Chunk2 moves back exactly 10, while Car0 moves back ten times its own
        // speed, a speed between 2 and 6.
        Frames(60);
        Assert.Equal(chunkStart - 10, chunk.position.z, 2);
        Assert.InRange((carStart - car.position.z) / 10, 2f, 6f);
        Assert.Equal(car.GetComponent<Runner_Car>().speed * 10, carStart - car.position.z, 1);

        // A car moved down to y −11 is gone after the next frame. After 660 more frames Chunk0 is
        // gone while Chunk1 remains.
        car.position = new Vector3(0, -11, 0);
        Frames(1);
        Assert.False(Obj("Car0"));
        Frames(60 * 11);
        Assert.False(Obj("Chunk0"));
        Assert.True(Obj("Chunk1"));
    }
}
