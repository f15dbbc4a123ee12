/*
 * Drives the game's scenes frame by frame through the test base's helpers and text commands, then
 * asserts on what the scripts left behind: shown panels, label text and colour, PlayerPrefs
 * progress, logged analytics events, time scale and the loaded scene. Each fact starts its own
 * level, and several start the same level twice to compare two outcomes. The frame counts passed
 * to Frames mark when a delayed effect must have happened, and some tests check both sides of such
 * a delay.
 */
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game_Manager;

public class LevelTests : GameTest
{
    /// <summary>
    /// Reads the Text on the named object; the drift, timer and result checks compare its text or
    /// colour.
    /// </summary>
    static Text Label(string name) => Obj(name).GetComponent<Text>();

    [Fact]
    public void LoadingPanelsHideOrLoadTheNextScene()
    {
        OpenStore();
        Get<Menu_Manager>().play();
        Assert.True(Shown("LoadingPanel"));
        // The loading panel must be gone after 110 frames; the menu and next buttons below need
        // 115 and 20 frames before the new scene is current.
        Frames(110);
        Assert.False(Shown("LoadingPanel"));

        StartLevel("Level0").onMenuClick();
        Frames(115);
        Assert.Equal("Store", Scene);

        // Both progress keys are set to 10 before the next-button checks. Next from Level3 must
        // open Level4, but next from Level9 must go back to the Store instead of on to a Level10.
        PlayerPrefs.SetInt("ALLLEVELSSNOW", 10);
        PlayerPrefs.SetInt("ALLLEVELSHILL", 10);
        StartLevel("Level3").onNextClick();
        Frames(20);
        Assert.Equal("Level4", Scene);

        StartLevel("Level9").onNextClick();
        Frames(20);
        Assert.Equal("Store", Scene);
    }

    [Fact]
    public void LevelStartsWithModeGroundCarAndHandling()
    {
        Engine.Load(0);
        Frames(1);
        // Player 2 and drift setting 1 are saved before the level starts, so the spawned car must
        // be Car2(Clone) with 35 and 40 degree steering limits and ESP off.
        Data_Utility.Current_Player = 2;
        Data_Utility.PlayerCurrentDrift = 1;
        Data_Utility.instance.Save_Data();
        var gm = StartLevel("Level3", 2, false);
        Assert.Equal("SnowGround", gm.planeForTextureChange.material.mainTexture.name);
        Assert.Equal(200f, gm.planeForTextureChange.material.mainTextureScale.x);
        Assert.True(Shown("SnowEffect"));
        Assert.Null(RenderSettings.skybox);
        Assert.Equal(5000, gm.target_Skid_Points);
        Assert.Equal("Car2(Clone)", gm.current_car.name);
        var car = gm.current_car.GetComponent<RCC_CarControllerV3>();
        Assert.Equal(35f, car.min_SteerAngle);
        Assert.Equal(40f, car.max_SteerAngle);
        Assert.False(car.ESP);
        // After 20 frames the car is still frozen with its engine off; only Tap_ToContinue
        // releases it, starts both engines and swaps the objective panel for the gameplay dialog.
        Frames(20);
        Assert.Equal(RigidbodyConstraints.FreezeAll, gm.current_car.GetComponent<Rigidbody>().constraints);
        Assert.False(car.engineRunning);

        gm.Tap_ToContinue();
        Assert.Equal(RigidbodyConstraints.None, gm.current_car.GetComponent<Rigidbody>().constraints);
        Assert.True(car.engineRunning);
        Assert.True(gm.oppo_vehicles1.GetComponent<RCC_CarControllerV3>().engineRunning);
        Assert.True(Shown("GamePlayDialog"));
        Assert.False(Shown("ObjectivePanel"));
        Assert.Equal(GameStatus.Game_Play, gm.current_Status);

        // The same checks with mode 1 must give the hill ground and skybox and no snow effect, the
        // opposite of the snow setup above.
        StartLevel("Level0", 1, false);
        Assert.Equal("HillGround", Game_Manager.instance.planeForTextureChange.material.mainTexture.name);
        Assert.Equal("HillSkybox", RenderSettings.skybox.name);
        Assert.False(Shown("SnowEffect"));
    }

    [Fact]
    public void DriftsAreBankedWithTheirComboAndLostOnesDropped()
    {
        var gm = StartLevel("Level0");
        Commands.Run("drift 100");
        Commands.Run("drift end");
        Frames(8);
        Commands.Run("drift 50");
        // The second drift starts 8 frames after the first one ended and still counts as a combo:
        // the running label shows 100 + 50 = 150.
        Assert.Equal("Combo", Label("ComboText").text);
        Assert.Equal("150", Label("SkidText").text);
        Commands.Run("drift end");
        // The bank lands on frame 16, not 15, and 300 is the combo's 150 doubled.
        Frames(15);
        Assert.Equal(string.Empty, Label("TotalSkidText").text);
        Frames(1);
        Assert.Equal("300", Label("TotalSkidText").text);

        Commands.Run("drift 250");
        Commands.Run("drift lost");
        // A lost drift turns the label red; 11 frames later the pending 250 points are dropped,
        // the colour is white again and the banked 300 is unchanged.
        Assert.Equal(Color.red, Label("SkidText").color);
        Frames(11);
        Assert.Equal(0, Game_Manager.skid_points);
        Assert.Equal(Color.white, Label("SkidText").color);
        Assert.Equal("300", Label("TotalSkidText").text);

        // 600 points complete Level0, logging its hill event, so the two laps after it must not
        // fail the level.
        Drift(600);
        Assert.Contains("drift_hill_lvl1com", FirebaseAnalytics.loggedEvents);
        Laps(2);
        Frames(1);
        Assert.False(Shown("FailedDialog"));
    }

    [Fact]
    public void ComboBandsMultiplyTheBankedDrift()
    {
        var gm = StartLevel("Level0");
        // Raised far above the five drifts' sum of 4956, so the level keeps running through the
        // loop.
        gm.target_Skid_Points = 100000;
        int[] drifts = { 60, 150, 250, 399, 450 };
        // Each total grows by the drift times 1, 2, 3, 4 and 5 in turn: 60, then 360 + (150 × 2 =
        // 300), 1110 = 360 + 750, 2706 = 1110 + 1596, 4956 = 2706 + 2250.
        string[] totals = { "60", "360", "1110", "2706", "4956" };
        for (int i = 0; i < drifts.Length; i++)
        {
            Drift(drifts[i]);
            Assert.Equal(totals[i], Label("TotalSkidText").text);
        }
    }

    [Fact]
    public void LapsCompleteADriftLevel()
    {
        var gm = StartLevel("Level0");
        Frames(60);
        Assert.False(Shown("finish"));
        Drift(600);
        // The 600-point drift is the one that completes Level0 in the drift test above; putting
        // the status back to Game_Play keeps the level running so the lap can be checked on its
        // own.
        gm.current_Status = GameStatus.Game_Play;
        // Checkpoints 1 to 67 show the finish marker, 68 to 70 still leave play running, and only
        // a whole lap completes the level.
        Commands.Run("drive Player 1 67");
        Assert.True(Shown("finish"));
        Commands.Run("drive Player 68 70");
        Assert.Equal(GameStatus.Game_Play, gm.current_Status);
        Laps(1);
        Assert.Equal(GameStatus.Game_Complete, gm.current_Status);
    }

    [Fact]
    public void CheckpointsCountInOrderAndGoingBackShowsWrongWay()
    {
        StartLevel("Level0");
        var wrongWay = Obj("wrongway").GetComponent<Image>();
        Commands.Run("drive Player 1 5");
        // Checkpoint 7 arrives out of order after 5 and must not move the position. Re-entering 4
        // moves it back and shows the wrong-way image and animator, and entering 5 hides the image
        // again.
        Commands.Run("enter Player LapCollider 7");
        Assert.Equal(5, Lap_System.player_Position);
        Assert.False(wrongWay.enabled);
        Commands.Run("enter Player LapCollider 4");
        Assert.Equal(4, Lap_System.player_Position);
        Assert.True(wrongWay.enabled);
        Assert.True(Obj("wrongway").GetComponent<Animator>().enabled);
        Commands.Run("enter Player LapCollider 5");
        Assert.False(wrongWay.enabled);

        // Backwards from the start: the tracker counts down from the last checkpoint.
        StartLevel("Level0");
        wrongWay = Obj("wrongway").GetComponent<Image>();
        Commands.Run("drive Player 70 68");
        Assert.True(wrongWay.enabled);
        Assert.Equal(0, Lap_System.player_Position);
        // The wrong-way image shown by that backwards start must have cleared itself after 181
        // frames.
        Frames(181);
        Assert.False(wrongWay.enabled);
    }

    [Fact]
    public void FlagsAndSnowballs()
    {
        var gm = StartLevel("Level10");
        Commands.Run("enter Player flag");
        Commands.Run("enter Player flag");
        Assert.Equal(2, gm.flagCollected);
        Assert.Equal("2", Label("Totalflagtext").text);
        // 31 objects tagged flag are still in Level10 after two have been collected.
        Assert.Equal(31, Engine.objects.Count(o => o.tag == "flag"));

        Commands.Run("enter Player snowballsInstan");
        Frames(60);
        // Sixty frames after the trigger, seven snowball clones exist; one hit by a snowball fails
        // the level on the next frame.
        Assert.Equal(7, Engine.objects.Count(o => o.name == "Snowball(Clone)"));
        Commands.Run("hit Player snowball");
        Frames(1);
        Assert.True(Shown("FailedDialog"));
    }

    [Fact]
    public void DriftLevelFailsBelowItsTarget()
    {
        StartLevel("Level1");
        Drift(500);
        Laps(2);
        Frames(1);
        Assert.True(Shown("FailedDialog"));
    }

    [Fact]
    public void RaceIsWonOnlyAheadOfTheOpponentWithTheDriftTarget()
    {
        var gm = StartLevel("Level3");
        Drift(1000);
        Laps(2);
        // Finishing first with the drift target gives win number 1, and the opponent's later laps
        // must not change it.
        Assert.Equal(1, gm.winNumber);
        Assert.Equal(GameStatus.Game_Complete, gm.current_Status);
        Commands.Run("drive Opponent 1 70");
        Commands.Run("drive Opponent 1 70");
        Assert.Equal(1, gm.winNumber);

        gm = StartLevel("Level3");
        Drift(1000);
        Commands.Run("drive Opponent 1 70");
        Commands.Run("drive Opponent 1 70");
        // Here the opponent finishes first: the win number becomes 2 and its engine stops. The
        // player's later finish fails the level with a position cross, while the drift tick shows
        // the points target was still met.
        Assert.Equal(2, gm.winNumber);
        Assert.False(gm.oppo_vehicles1.GetComponent<RCC_CarControllerV3>().engineRunning);
        Laps(2);
        Assert.Equal(GameStatus.Game_Failed, gm.current_Status);
        Assert.True(Shown("PositionCross"));
        Assert.True(Shown("DriftPointsTick"));
    }

    [Fact]
    public void FlagLevelNeedsPointsAndFlags()
    {
        var gm = StartLevel("Level6");
        Drift(1600);
        for (int i = 0; i < 5; i++)
            Commands.Run("enter Player flag");
        // Level6 needs both the drift points and five flags: with one flag the same laps fail with
        // a flag cross and a drift tick.
        Laps(1);
        Assert.True(Shown("PositionTick"));
        Assert.Equal(GameStatus.Game_Complete, gm.current_Status);

        gm = StartLevel("Level6");
        Drift(1600);
        Commands.Run("enter Player flag");
        Laps(1);
        Assert.Equal(GameStatus.Game_Failed, gm.current_Status);
        Assert.True(Shown("FlagCross"));
        Assert.True(Shown("DriftPointsTick"));
    }

    [Fact]
    public void LevelCompletePaysSavesAndShowsTheResult()
    {
        var gm = StartLevel("Level2", 2);
        for (int i = 0; i < 9; i++)
            Commands.Run("enter Player flag");
        Drift(800);
        Frames(1);
        // The snow progress key becomes 3 for Level2, one above its index, matching the lvl3
        // analytics event.
        Assert.Equal(3, PlayerPrefs.GetInt("ALLLEVELSSNOW"));
        Assert.Contains("drift_snow_lvl3com", FirebaseAnalytics.loggedEvents);
        Assert.InRange(Camera_Manager.camera_NO, 1, 2);
        Assert.True(gm.current_car.GetComponent<Camera_Manager>().player_Cameras[Camera_Manager.camera_NO].activeSelf);
        Assert.False(gm.current_car.GetComponent<Camera_Manager>().player_Cameras[0].activeSelf);

        Frames(90);
        Assert.True(Shown("CompleteDialog"));
        Assert.Equal("9/ 9", Label("FlagsCollected").text);
        // The result screen appears only after 90 more frames, and time stops 45 frames later. The
        // 4000 in cash must still be there after a new run reloads scene 0, so it is kept beyond
        // the level.
        Assert.Equal("4000", Label("LevelPoints").text);
        Assert.Equal("4000", Label("TotalCash").text);
        Assert.True(Game_Manager.isLoadingADShow);
        Frames(45);
        Assert.Equal(0f, Time.timeScale);

        NewRun();
        Engine.Load(0);
        Frames(1);
        Assert.Equal(4000, Data_Utility.Total_Cash);
    }

    [Fact]
    public void LevelFailedSlowsThenStops()
    {
        var gm = StartLevel("Level0");
        // The log is cleared so that only the banner and interstitial lines written by the failure
        // are matched.
        log.GetStringBuilder().Clear();
        gm.current_Status = GameStatus.Game_Failed;
        Frames(1);
        Assert.True(Shown("FailedDialog"));
        Assert.False(Shown("GamePlayDialog"));
        // A failure first slows time to 0.2, then stops it at 0 and halts the level 45 frames
        // later.
        Assert.Equal(0.2f, Time.timeScale);
        Assert.Contains("drift_hill_lvl1fail", FirebaseAnalytics.loggedEvents);
        Assert.Contains("banner banner_top shown", log.ToString());
        Assert.Contains("interstitial interstitial shown", log.ToString());
        Frames(45);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(GameStatus.Halt, gm.current_Status);
    }

    [Fact]
    public void PauseResumeRestartAndNext()
    {
        var gm = StartLevel("Level0");
        gm.onPauseClick();
        Assert.True(Shown("PauseDialog"));
        Assert.Equal(0f, Time.timeScale);
        gm.onResumeClick();
        Assert.False(Shown("PauseDialog"));
        Assert.True(Shown("GamePlayDialog"));
        Assert.Equal(1f, Time.timeScale);

        Drift(300);
        gm.current_car.transform.position = new Vector3(50f, 0f, 9f);
        gm.onRestartClick();
        // The in-level restart clears the banked drift and moves the car back to x = 0 without
        // reloading; onRestartLevel reloads the scene, so a new Game_Manager instance takes over.
        Assert.Equal(string.Empty, Label("TotalSkidText").text);
        Assert.Equal(0f, gm.current_car.transform.position.x);
        Assert.Equal(GameStatus.Game_Play, gm.current_Status);

        gm.onRestartLevel();
        Frames(1);
        Assert.Equal("Level0", Scene);
        Assert.NotSame(gm, Game_Manager.instance);

        Frames(14);
        Game_Manager.instance.onNextClick();
        Assert.True(Shown("LoadingPanel"));
        Frames(115);
        Assert.Equal("Level1", Scene);
    }

    [Fact]
    public void FreeRespawnThenVideoReviveThenFailure()
    {
        var gm = StartLevel("Level0");
        gm.respawn_vehicle();
        Assert.True(Shown("RespawnButton"));
        Assert.Equal("Respawn", Label("RespawnText").text);
        // Revive_chance must level a car tipped 80 degrees about x: its rotation's x part must be
        // 0 to three decimal places.
        gm.current_car.transform.rotation = Quaternion.Euler(80f, 30f, 0f);
        gm.Revive_chance();
        Frames(1);
        Assert.False(Shown("RespawnDialog"));
        Assert.Equal(0f, gm.current_car.transform.rotation.x, 3);
        Drift(700);
        // Drift(700) completes Level0 and sets the hill progress key to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("ALLLEVELSHILL"));

        Frames(50);
        // The second respawn offers only the video revive, and watching it resumes play; the third
        // respawn fails the level on the next frame.
        gm.respawn_vehicle();
        Assert.True(Shown("WatchVideoButton"));
        Assert.False(Shown("RespawnButton"));
        gm.watch_videoTo_Revice();
        Assert.Contains("rewarded video rewarded_video shown", log.ToString());
        Assert.False(Shown("RespawnDialog"));
        Assert.True(Shown("GamePlayDialog"));
        Assert.Equal(GameStatus.Game_Play, gm.current_Status);

        Frames(51);
        gm.respawn_vehicle();
        Frames(1);
        Assert.False(Shown("RespawnDialog"));
        Assert.True(Shown("FailedDialog"));
    }

    [Fact]
    public void TimedLevelCountsDownAndFails()
    {
        var gm = StartLevel("Level11");
        Frames(1);
        Assert.Equal("00:59", Label("TimerText").text);
        // Level11's timer starts at 00:59 and must still be running after 3501 frames but have
        // failed the level by 3601; RaceComplete before that point prevents the failure.
        Frames(3500);
        Assert.Equal(GameStatus.Game_Play, gm.current_Status);
        Frames(100);
        Assert.True(Shown("FailedDialog"));
        gm.onRestartClick();
        Frames(1);
        Assert.Equal("00:59", Label("TimerText").text);

        Frames(3500);
        gm.RaceComplete();
        Frames(100);
        Assert.False(Shown("FailedDialog"));

        StartLevel("Level12");
        Frames(1);
        // Level12's timer starts at 01:29.
        Assert.Equal("01:29", Label("TimerText").text);
    }

    [Fact]
    public void CameraViewsAndRaceComplete()
    {
        PlayerPrefs.SetInt("ALLLEVELSSNOW", 7);
        var gm = StartLevel("Level4");
        Camera_Manager.camera_NO = 2;
        gm.switch_Camera();
        // Camera number 2 must leave only the third camera active after switch_Camera.
        Assert.Equal(new[] { false, false, true }, gm.current_car.GetComponent<Camera_Manager>().player_Cameras.Select(c => c.activeSelf).ToArray());

        gm.RaceComplete();
        Frames(1);
        // Completing Level4 sets the hill key to 5 and leaves the snow key's 7 alone; a later
        // Level2 completion, worth only 3, must not lower the hill key.
        Assert.Equal(5, PlayerPrefs.GetInt("ALLLEVELSHILL"));
        Assert.Equal(7, PlayerPrefs.GetInt("ALLLEVELSSNOW"));
        Assert.Contains("drift_hill_lvl5com", FirebaseAnalytics.loggedEvents);

        StartLevel("Level2").RaceComplete();
        Frames(1);
        Assert.Equal(5, PlayerPrefs.GetInt("ALLLEVELSHILL"));
    }

    [Fact]
    public void TapEffectAppearsAfterAPause()
    {
        OpenStore();
        Commands.Run("tap TapButton");
        // The tap effect must not exist after 22 frames and must be present by frame 26, one unit
        // above the ground.
        Frames(22);
        Assert.DoesNotContain(Engine.objects, o => o.name == "TapEffect(Clone)");
        Frames(4);
        var effect = Obj("TapEffect(Clone)");
        Assert.Equal(1f, effect.transform.position.y);
    }

    [Fact]
    public void AdsGoThroughTheStandIns()
    {
        Engine.Load(0);
        Frames(1);
        var ads = AdsManager.Instance;
        ads.showBanner();
        ads.hideBanner();
        ads.showBanner1();
        ads.hideBanner1();
        ads.showBanner2();
        ads.hideBanner2();
        ads.ShowInterstitail();
        ads.InterstitialYaunity();
        ads.unityYaInterstitialOnQuit();
        // Each of the nine calls writes exactly one ads line, in call order; ShowInterstitail and
        // InterstitialYaunity both log the same interstitial line.
        Assert.Equal(new[]
        {
            "[ads] banner banner_top shown", "[ads] banner banner_top hidden",
            "[ads] banner banner_bottom shown", "[ads] banner banner_bottom hidden",
            "[ads] banner banner_mode shown", "[ads] banner banner_mode hidden",
            "[ads] interstitial interstitial shown", "[ads] interstitial interstitial shown",
            "[ads] unity video video shown",
        }, log.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("[ads]")).ToArray());
    }
}
