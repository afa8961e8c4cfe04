/*
 * Drives the game through its scenes and checks the rules behind speed, level progression, failure
 * easing, game-over flow, the tap streak, the level-end track, the ad sequence fallback and promo
 * loading. Each test calls Start (some with a callback that seeds Preferences) and advances a set
 * number of Frames. It then acts through direct method calls or Do commands and reads results from
 * Preferences.Instance, scene objects and Log. Preferences.Instance outlives a single test, so
 * each test sets every value its asserts depend on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static ConstantVariables;
using static Game;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void TheSpeedSeededAtFirstLaunchFollowsTheTargetFrameRate()
    {
        Start();
        var start = Find<SavingStartValues>();
        // Each pair is a target frame rate and the speed it should seed. The pair for -1 expects
        // the same 0.6 as 30 fps.
        foreach (var (fps, speed) in new[] { (45, 0.4f), (35, 0.5f), (30, 0.6f), (-1, 0.6f) })
        {
            Application.targetFrameRate = fps;
            start.CaculateFPS();
            Assert.Equal(speed, Preferences.Instance.Speed);
        }
    }

    [Fact]
    public void AboveLevelTenTheTrackGrowsBy15PercentAndSpeedStopsAtTwo()
    {
        Start(() =>
        {
            Preferences.Instance.SaveValues = 1;
            Preferences.Instance.Level = 11;
            Preferences.Instance.Speed = 2;
            Preferences.Instance.RotationSpeed = 100;
            Preferences.Instance.HurdleRotationSpeed = 0.05f;
            Preferences.Instance.LevelStartDistance = 200;
            Preferences.Instance.HurdleValue = 14;
        });
        Frames(1);
        // Two progress reports should give one level-up, from 11 to 12. The start distance should
        // become 230, which is 200 × 1.15. Speed stays at its cap of 2, and rotation, hurdle
        // rotation and spacing stay unchanged.
        Find<LevelManager>().LeveProgress(300);
        Find<LevelManager>().LeveProgress(400);
        Assert.Equal(12, Preferences.Instance.Level);
        Assert.Equal(300, Preferences.Instance.LevelEndDistance);
        Assert.Equal(230, Preferences.Instance.LevelStartDistance);
        Assert.Equal(2, Preferences.Instance.Speed);
        Assert.Equal(100, Preferences.Instance.RotationSpeed);
        Assert.Equal(0.05f, Preferences.Instance.HurdleRotationSpeed);
        Assert.Equal(14, Preferences.Instance.HurdleValue);
    }

    [Fact]
    public void EveryThirdLevelAddsOnePieceBetweenHurdles()
    {
        Start(() =>
        {
            Preferences.Instance.Level = 2;
            Preferences.Instance.HurdleValue = 5;
        });
        Frames(1);
        // Finishing level 2 reaches level 3, so the spacing between hurdles should grow from 5 to
        // 6.
        Find<LevelManager>().LeveProgress(100);
        Assert.Equal(6, Preferences.Instance.HurdleValue);
    }

    [Fact]
    public void AboveLevelFiveEveryThirdFailureEasesTheRunUntilSpeedIsDownTo07()
    {
        Start(() =>
        {
            Preferences.Instance.SaveValues = 1;
            Preferences.Instance.Level = 6;
            Preferences.Instance.Speed = 1;
            Preferences.Instance.RotationSpeed = 100;
            Preferences.Instance.HurdleRotationSpeed = 0.05f;
        });
        Frames(1);
        var gameManager = Find<GameManager>();
        gameManager.GameOver();
        gameManager.GameOver();
        // Two failures only advance the counter and leave the speed untouched.
        Assert.Equal(2, Preferences.Instance.GameOverValue);
        Assert.Equal(1, Preferences.Instance.Speed);
        // The third failure resets the counter and eases the run. Speed goes from 1 to 0.85 and
        // rotation from 100 to 85. Hurdle rotation goes from 0.05 up to 0.051, which is 2 percent
        // more.
        gameManager.GameOver();
        Assert.Equal(0, Preferences.Instance.GameOverValue);
        Assert.Equal(0.85f, Preferences.Instance.Speed, 4);
        Assert.Equal(85, Preferences.Instance.RotationSpeed, 3);
        Assert.Equal(0.051f, Preferences.Instance.HurdleRotationSpeed, 5);

        // At 0.7 the speed floor is reached, so ReduceComplexity should change nothing.
        Preferences.Instance.Speed = 0.7f;
        Find<LevelManager>().ReduceComplexity();
        Assert.Equal(0.7f, Preferences.Instance.Speed);

        // At level 5 the failure counter is not advanced, so it stays at the 0 left by the reset.
        Preferences.Instance.Level = 5;
        gameManager.GameOver();
        Assert.Equal(0, Preferences.Instance.GameOverValue);
    }

    [Fact]
    public void AWonLevelIgnoresALateCrashAndALostOneIgnoresTheFinish()
    {
        Start();
        Frames(1);
        var gameManager = Find<GameManager>();
        // Completing first and then crashing should not set over.
        gameManager.LevelComplet();
        gameManager.GameOver();
        Assert.False(gameManager.over);

        Start();
        Frames(1);
        gameManager = Find<GameManager>();
        // Crashing first makes the later LevelComplet a no-op, so complete stays false and
        // ZooningValue stays 0.
        gameManager.GameOver();
        gameManager.LevelComplet();
        Assert.False(gameManager.complete);
        Assert.Equal(0, Preferences.Instance.ZooningValue);
    }

    [Fact]
    public void SkipAddAndASecondCrashInARunGoStraightToGameOver()
    {
        Start();
        Frames(10);
        Do("click GameManager.TapToGo");
        Until(() => Find<GameManager>().over);
        // The 62-frame wait lets the crash sequence bring up the second-life offer before it is
        // skipped.
        Frames(62);
        Do("click GameManager.SkipAdd");
        Assert.Contains("panels: Background, GamePlayPanel, GameOverPanel, ModeButton", Do("show"));

        // After a second life is taken, the next crash in the same run shows GameOverPanel
        // directly and no longer offers SecondLife.
        Do("click GameManager.SecondLife");
        Assert.False(Obj("GameOverPanel"));
        Until(() => Find<GameManager>().over);
        Frames(62);
        Assert.False(Obj("SecondLife"));
        Assert.True(Obj("GameOverPanel"));
    }

    [Fact]
    public void WithoutAReadyVideoACrashShowsGameOverWithTheBestDistance()
    {
        try
        {
            // Replaces the GamePlay scene builder with one whose SDK has empty ad sequences, so no
            // rewarded video can be ready.
            Engine.RegisterScene("GamePlay", () =>
            {
                Scenes.GamePlay();
                var sdk = GameObject.Find("ZalrefenSdk").GetComponent<ZalrefenSdk>();
                sdk.adSequences = new AdSequence[0];
                sdk.RewPriority.adSequence = new AdNetwork[0];
            });
            Start(() => { Preferences.Instance.HighScore = 1000; });
            Frames(10);
            Do("click GameManager.TapToGo");
            Until(() => Find<GameManager>().over);
            Frames(62);
            Assert.False(Obj("SecondLife"));
            Assert.True(Obj("GameOverPanel"));
            Assert.False(Obj("WatchVideo"));
            Assert.Contains("text RecordText: BEST", Do("show"));
            Assert.Contains("text HighScore: 1000", Do("show"));
        }
        finally
        {
            // Restores the standard builder so later tests load the normal scene.
            Engine.RegisterScene("GamePlay", Scenes.GamePlay);
        }
    }

    [Fact]
    public void ATapOutsideThePerfectZoneEndsTheStreakAndTheLastHurdleWrapsToTheFirst()
    {
        Start();
        Frames(10);
        Do("click GameManager.TapToGo");
        // Plays until one perfect tap is counted, then waits for the align target to move to the
        // next hurdle before tapping.
        Play(() => Ball.perfectCount == 1);
        GameObject passed = Track.alignObject;
        Until(() => Track.alignObject != passed);
        Do("click InputController.AlignNow");
        Assert.Equal(0, Ball.perfectCount);

        int count = Track.listOfHurdles.Count;
        GameObject current = Track.alignObject;
        // Advancing count−1 times should land on the list's first hurdle. One more advance should
        // close the cycle back on the starting hurdle.
        for (int i = 0; i < count - 1; i++) Track.ChangeAlignPart();
        Assert.Same(Track.listOfHurdles[0], Track.alignObject);
        Track.ChangeAlignPart();
        Assert.Same(current, Track.alignObject);
    }

    [Fact]
    public void InLevelModeTheTrackEndsAtTheFlagWithoutHurdles()
    {
        Start();
        Frames(10);
        Do("click GameManager.TapToGo");
        float flag = Obj("FinishFlag").transform.position.z;
        Play(() => Ball.transform.position.z > flag - 15);
        // Collects the z of every live hurdle and plain piece once the ball is within 15 units of
        // the flag.
        var pieces = Track.listOfHurdles.Concat(Track.listOfSimple).Where(p => p).Select(p => p.transform.position.z).ToList();
        // The farthest piece should sit between the flag and 3 units past it. Some hurdle slots
        // should already be emptied, and no hurdle should lie within 5.5 units of the flag.
        Assert.InRange(pieces.Max(), flag, flag + 3);
        Assert.Contains(Track.listOfHurdles, h => !h);
        Assert.DoesNotContain(Track.listOfHurdles, h => h && System.Math.Abs(h.transform.position.z - flag) < 5.5f);
        Frames(120);
        // After 120 more frames the farthest z is unchanged, so no pieces were spawned beyond the
        // flag.
        Assert.Equal(pieces.Max(), Track.listOfHurdles.Concat(Track.listOfSimple).Where(p => p).Max(p => p.transform.position.z));
    }

    [Fact]
    public void ASequenceSkipsItsFirstCallThenFallsBackNetworkByNetwork()
    {
        Start();
        Frames(30);
        Log.Clear();
        // Four calls on sequence 0 should show three ads. The first call is skipped, and each
        // later call moves to the next network in order.
        for (int i = 0; i < 4; i++) Do("click ZalrefenSdk.ShowSequence 0");
        Assert.Equal(new[] { "AdMob: interstitial shown admob-interstitial", "Audience Network: interstitial shown fb-interstitial", "Unity Ads: showing video" },
            Log.Where(l => l.Contains(" shown ") || l.Contains("showing")));
        // Each of the three shows should log one break line.
        Assert.Equal(3, Log.Count(l => l == "Network Successful : Break"));
    }

    [Fact]
    public void AnUnreachablePromoListIsLoggedAndNothingShows()
    {
        Start();
        Frames(3);
        GameObject template = ZalrefenSdk.Instance.ZalrefenCrossPromo;
        CrossPromo templatePromo = template.transform.GetChild(0).GetComponent<CrossPromo>();
        // The template is edited before it is copied, so the new instance reads this unreachable
        // URL. The existing promo is deactivated so that Find and display involve only the new
        // copy.
        templatePromo.crossPromoXMLUrlWeb = "file://" + Data + "/missing.xml";
        Find<CrossPromo>().transform.parent.gameObject.SetActive(false);
        CrossPromo promo = Object.Instantiate(template, Vector3.zero, Quaternion.identity).transform.GetChild(0).GetComponent<CrossPromo>();
        Frames(3);
        // After 3 frames the failed load should be logged, and a show request should leave the
        // canvas disabled and fully transparent.
        Assert.True(Logged("Zalrefen Interstitial ERROR: "));
        promo.showZalrefenAds();
        Assert.False(promo.transform.parent.GetComponent<Canvas>().enabled);
        Assert.Equal(0, promo.GetComponent<CanvasGroup>().alpha);
    }
}
