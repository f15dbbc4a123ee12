/*
 * Runs one drift-driving level scene from spawn to result. Start applies the hill or snow
 * environment and picks the scene's drift target. Through timed Invokes it then spawns the
 * selected car and configures it, so anything that touches current_car must wait for those calls.
 * Other scripts report drifts, flags, laps and respawns through the public methods and static
 * fields, which write current_Status; Update turns Game_Complete or Game_Failed into the one-time
 * complete or fail flow, which saves progress, pays out cash, logs analytics events and shows ads.
 * Most delays are counter loops that yield a zero-second wait each pass, so they count frames
 * rather than seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Firebase.Analytics;
/// <summary>
/// OnEnable points the static instance at this component. The static flags and skid_points keep
/// their values across scene loads, which is why OnEnable and Start reset them for every new level.
/// </summary>
public class Game_Manager : MonoBehaviour
{
    // --------> Public Variables

    public UnityEngine.UI.Text showTimerforLastLevels;

    /// <summary>
    /// Seconds left on a timed level. Start sets 60 for Level11 and 90 for Level12, and reset_all
    /// restores the same values. Update counts it down with scaled frame time, so a pause with a
    /// time scale of zero stops it.
    /// </summary>
    public float timer_newf;
    /// <summary>
    /// Gate for the countdown. Tap_ToContinue and reset_all set it on the timed levels; it is
    /// cleared when time runs out or the level completes.
    /// </summary>
    bool isTimerRunning;

    /// <summary>
    /// Static flags set by onNextClick and onMenuClick before the shared scene load, left for other
    /// scripts to read; Start clears both when the next level begins.
    /// </summary>
    public static bool nextbool;
    public static bool homebool;
    /// <summary>
    /// Scene loaded by both onMenuClick and onNextClick through start_loading; the default applies
    /// unless the Inspector sets another name.
    /// </summary>
    public string LevelSceneName = "Store";

    /// <summary>
    /// planeMatChange turns these on in mode 2 and off in mode 1.
    /// </summary>
    public GameObject snowParticles;
    public GameObject skyboxSnow;

    public Material ForNewEnv;

    public Texture[] forsnowAll;
    public Texture[] forHillAll;

    public Material[] forAllEnv;

    /// <summary>
    /// Prefab spawned by the snowball coroutines. startSnowBallRoll uses only position1Level10, and
    /// startSnowBallRoll2 places one ball at each of positions 2 through 8.
    /// </summary>
    public GameObject snowBallsLevel10;
    public GameObject position1Level10;
    public GameObject position2Level10;
    public GameObject position3Level10;
    public GameObject position4Level10;
    public GameObject position5Level10;
    public GameObject position6Level10;
    public GameObject position7Level10;
    public GameObject position8Level10;

    /// <summary>
    /// Set in OnEnable, so the last enabled Game_Manager wins; as a public static it gives other
    /// scripts access to this level's manager.
    /// </summary>
    public static Game_Manager instance;
    public static bool hidebannerrect;

    /// <summary>
    /// Toggled by onPauseClick and cleared by onResumeClick, Start and reset_all; it is static so
    /// other scripts can test it.
    /// </summary>
    public static bool isPause;
    /// <summary>
    /// Central state of the level. Setters across the class move it between values, and Update's
    /// result handling reacts only to Game_Complete and Game_Failed, switching each to Halt so its
    /// flow runs once per entry.
    /// </summary>
    public GameStatus current_Status;
    public static string next_level = string.Empty;
    /// <summary>
    /// Update ignores Game_Play, Game_Pause, Game_Revive and Halt. Halt marks that a complete or
    /// fail flow has already begun, and respawn_vehicle sets it briefly before Respawn_dialogue
    /// picks the next state.
    /// </summary>
    public enum GameStatus
    {
        Game_Play,
        Game_Pause,
        Game_Failed,
        Game_Complete,
        Game_Revive,
        Halt
    }
    /// <summary>
    /// Static flags cleared in Start and reset_all. isLevelShow is raised when the player leaves
    /// through menu or next, and isLoadingADShow when the complete panel opens.
    /// </summary>
    public static bool isLevelShow;
    public static bool isLoadingADShow;
    /// <summary>
    /// Panels switched by the state flows. The pause, complete, failed and gameplay panels are used
    /// without null checks in several places, so they must be assigned.
    /// </summary>
    public GameObject gamePlayDialogue;
    public GameObject pauseDialogue;
    public GameObject completeDialogue;
    public GameObject failedDialogue;
    /// <summary>
    /// Revive UI. respawn_vehicle shows respawn_Button for the free respawn and watchVideo_Button
    /// for the next one, and loading_panel covers the three-second wait before a scene load.
    /// </summary>
    public GameObject respawnDialogue, respawn_Button, watchVideo_Button, loading_panel;
    public GameObject map, game_Objective_obj, driftBg;
    public Text watch_video_text;
    /// <summary>
    /// Static score that countScore writes to the scores preference after half a second.
    /// </summary>
    public static int score;
    /// <summary>
    /// Player car, spawned by enable_car 0.1 s into Start and null until then; Tap_ToContinue,
    /// reset_all and the camera methods dereference it.
    /// </summary>
    [HideInInspector]
    public GameObject current_car;
    /// <summary>
    /// Controller of the player car, cached by find_player_car. reset_all and delay_rig use it, so
    /// both need that call to have run.
    /// </summary>
    private RCC_CarControllerV3 rcc_car_S;
    /// <summary>
    /// Car prefabs indexed by Data_Utility.Current_Player; that index must fall inside the array.
    /// </summary>
    public GameObject[] all_vehicles;
    /// <summary>
    /// Spawn point for the player car; reset_all uses it again to put the car back.
    /// </summary>
    public GameObject instantiate_point;
    /// <summary>
    /// Opponent cars are optional: every use is null-checked, so unassigned slots are skipped. On a
    /// reset all three are placed at instantiateOpp_point.
    /// </summary>
    public GameObject instantiateOpp_point, oppo_vehicles1, oppo_vehicles2, oppo_vehicles3;
    /// <summary>
    /// Points of the current drift, raised from outside. skid_counter reacts when it rises, and
    /// skid_CountDelay banks it and sets it back to zero.
    /// </summary>
    public static int skid_points;
    /// <summary>
    /// Last skid_points value that skid_counter saw; a rise above it means the drift is still
    /// going.
    /// </summary>
    int temp_skid;
    public Text skid_text, Totalskid_text;
    /// <summary>
    /// Points banked in this run after combo multipliers. They are compared with target_Skid_Points
    /// and paid out as cash by level_reward.
    /// </summary>
    int Totalskid_points;
    /// <summary>
    /// True from the first rise of a drift until skid_zero starts the banking delay, so banking
    /// starts only once per drift.
    /// </summary>
    bool isSkid;
    public Text comboText;
    public Text loading_text;
    public int total_Positions;

    /// <summary>
    /// Progress of the banking delay in skid_CountDelay. skid_counter sets it back to zero when a
    /// drift resumes, so the full delay starts over.
    /// </summary>
    float delay_counter;
    [HideInInspector]
    public int reset_chance = 1;
    public Text Current_Skid_Points, Total_Skid_Points, Game_Objective_Text;
    /// <summary>
    /// Banked points needed. setTargetSkidPoints overwrites it for the listed scenes, and other
    /// scenes keep the Inspector value.
    /// </summary>
    public int target_Skid_Points;
    [HideInInspector]
    public bool isRespawn = true;
    /// <summary>
    /// Multiplier for the current drift. skid_counter raises it by band, and skid_CountDelay forces
    /// it to 1 when the drift ends under 100 points.
    /// </summary>
    int combo_Multiply_Value = 1;
    /// <summary>
    /// Selects the scoring rules. SimpleDrift levels can complete from total_skid_points and show
    /// flag totals, and Opponent_AndDrift levels set their ticks and crosses in
    /// Check_Target_Skid_Points.
    /// </summary>
    public LevelType current_Level_Type;
    /// <summary>
    /// Result markers on the end panels, set by the Check_ methods. They are used there without
    /// null checks, so they must exist in any level that calls those methods.
    /// </summary>
    public GameObject drift_points_tick, drift_points_cross, position_tick, position_cross, flag_tick, flag_cross;
    public int total_Laps = 2;
    /// <summary>
    /// Race result written from outside. A value of 1 shows the position tick in
    /// Check_Target_Skid_Points, and a value of 2 counts in Check_Target_Skid_Points_Lap; OnEnable
    /// and reset_all set it back to 0.
    /// </summary>
    [HideInInspector]
    public int winNumber = 0;
    /// <summary>
    /// Flags picked up this run, counted from outside; the completion checks compare it with each
    /// scene's required count.
    /// </summary>
    [HideInInspector]
    public int flagCollected = 0;
    /// <summary>
    /// For SimpleDrift levels, level_completed writes the flags collected over the scene's total
    /// into the second label.
    /// </summary>
    public Text flagCollected_text, flagCollected_text_Completed;
    /// <summary>
    /// Ground renderer and its textures: index 0 is used in mode 1 and index 1 in mode 2.
    /// </summary>
    public MeshRenderer planeForTextureChange;
    public Texture[] plane_mat;
    /// <summary>
    /// total_skid_points and level_completed read SimpleDrift, and Check_Target_Skid_Points reads
    /// Opponent_AndDrift.
    /// </summary>
    public enum LevelType
    {
        SimpleDrift,
        Opponent_AndDrift,
        flagCollection
    }
    /// <summary>
    /// OnEnable runs before any Start in the loaded scene, so the static instance is ready when
    /// other components start. It also keeps the screen awake and clears per-run counters left over
    /// from a previous level, because static values survive scene loads.
    /// </summary>
    void OnEnable()
    {
        instance = this;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        skid_points = 0;
        combo_Multiply_Value = 0;
        winNumber = 0;
        flagCollected = 0;
    }
    void Awake()
    {
    }

    /// <summary>
    /// Sets the ground, snow and skybox from Menu_Manager.modeSelectionInt; any mode other than 1
    /// or 2 leaves the scene as built. Reading Renderer.material gives the plane its own material
    /// copy, so the texture change does not alter the shared asset.
    /// </summary>
    void planeMatChange()
    {
        if (Menu_Manager.modeSelectionInt == 1)
        {
            planeForTextureChange.material.mainTexture = plane_mat[0];
            snowParticles.SetActive(false);
            skyboxSnow.SetActive(false);
            RenderSettings.skybox = ForNewEnv;
        }
        else if (Menu_Manager.modeSelectionInt == 2)
        {
            planeForTextureChange.material.mainTexture = plane_mat[1];
            // Tiles the snow texture 200 times in each direction across the plane.
            planeForTextureChange.material.SetTextureScale("_MainTex", new Vector2(200f, 200f));
            snowParticles.SetActive(true);
            skyboxSnow.SetActive(true);
            RenderSettings.skybox = null;
        }
    }

    /// <summary>
    /// Prepares the scene before play: the timed-level clock, the environment, the ad banners,
    /// cleared statics and hidden panels. enable_car spawns the car at 0.1 s and find_player_car
    /// sets it up at 0.15 s. Both Invokes count scaled time, which is reset to 1 just before them,
    /// so the setup always runs after the spawn.
    /// </summary>
    void Start()
    {
        // Only Level11 and Level12 are timed. Other scenes keep the Inspector value, and Update
        // never counts it down there.
        if (SceneManager.GetActiveScene().name == "Level11")
        {
            timer_newf = 60;
        }
        else if (SceneManager.GetActiveScene().name == "Level12")
        {
            timer_newf = 90;
        }


        planeMatChange();

        hidebannerrect = true;
        nextbool = false;
        homebool = false;

        // While ads are not removed (a preference of 0, which is also the default when the key was
        // never set), both banners are hidden for play; the pause, fail and complete flows show
        // them again.
        if (PlayerPrefs.GetInt("Removeads") == 0)
        {
            AdsManager.Instance.hideBanner1();
            AdsManager.Instance.hideBanner();
        }

        // Time.timeScale is global and survives a scene load, so a level entered from a paused or
        // slowed state still starts at normal speed.
        Time.timeScale = 1;
        isPause = false;
        isLevelShow = false;
        isLoadingADShow = false;
        next_level = string.Empty;
        pauseDialogue.SetActive(false);
        completeDialogue.SetActive(false);
        failedDialogue.SetActive(false);
        // The objective panel stays up, with the car frozen by count_down, until Tap_ToContinue
        // hides it.
        object_status(game_Objective_obj, true);
        Invoke("enable_car", 0.1f);
        Invoke("find_player_car", 0.15f);
        setTargetSkidPoints();
    }

    /// <summary>
    /// Maps the scene name to the banked points needed. For example, Level3 needs 5000 and Level10
    /// and Level14 share 15000. Any unlisted scene, such as Level15, keeps the Inspector value.
    /// </summary>
    void setTargetSkidPoints()
    {
        if (SceneManager.GetActiveScene().name == "Level0")
        {
            target_Skid_Points = 3000;
        }
        else if (SceneManager.GetActiveScene().name == "Level1")
        {
            target_Skid_Points = 3500;
        }
        else if (SceneManager.GetActiveScene().name == "Level2")
        {
            target_Skid_Points = 4000;
        }
        else if (SceneManager.GetActiveScene().name == "Level3")
        {
            target_Skid_Points = 5000;
        }
        else if (SceneManager.GetActiveScene().name == "Level4")
        {
            target_Skid_Points = 6000;
        }
        else if (SceneManager.GetActiveScene().name == "Level5")
        {
            target_Skid_Points = 7000;
        }
        else if (SceneManager.GetActiveScene().name == "Level6")
        {
            target_Skid_Points = 8000;
        }
        else if (SceneManager.GetActiveScene().name == "Level7")
        {
            target_Skid_Points = 10000;
        }
        else if (SceneManager.GetActiveScene().name == "Level8")
        {
            target_Skid_Points = 12000;
        }
        else if (SceneManager.GetActiveScene().name == "Level9")
        {
            target_Skid_Points = 13000;
        }
        else if (SceneManager.GetActiveScene().name == "Level10" || SceneManager.GetActiveScene().name == "Level14")
        {
            target_Skid_Points = 15000;
        }
        else if (SceneManager.GetActiveScene().name == "Level11")
        {
            target_Skid_Points = 3000;
        }
        else if (SceneManager.GetActiveScene().name == "Level12")
        {
            target_Skid_Points = 3000;
        }
        else if (SceneManager.GetActiveScene().name == "Level13")
        {
            target_Skid_Points = 15000;
        }

    }

    /// <summary>
    /// Started by find_player_car. After about 17 passes (0.6 per pass up to 10) it freezes every
    /// axis of the car so it cannot move before the tap; the second loop only keeps the coroutine
    /// alive for about 60 more passes. If Tap_ToContinue stops it first the freeze never happens,
    /// and a later tap clears the constraints anyway.
    /// </summary>
    IEnumerator count_down()
    {
        float i = 0;
        while (i < 10)
        {
            i += 0.6f;
            yield return new WaitForSeconds(0.0f);
        }
        // The car exists here, because find_player_car starts this coroutine only after reading
        // it.
        Rigidbody rb = current_car.GetComponent<Rigidbody>();
        rb.constraints = RigidbodyConstraints.FreezeAll;
        while (i < 40)
        {
            i += 0.5f;
            yield return new WaitForSeconds(0.0f);
        }
        StopCoroutine("count_down");
    }

    /// <summary>
    /// Starts play from the objective screen. It dereferences current_car, so it must not run
    /// before enable_car. Stopping count_down by name drops any freeze still pending, and then all
    /// constraints are released and the engines are started.
    /// </summary>
    public void Tap_ToContinue()
    {
        if (SceneManager.GetActiveScene().name == "Level11" || SceneManager.GetActiveScene().name == "Level12" )
        {
            // The timed levels' clock starts here rather than in Start, so no time passes while
            // the objective screen is up.
            isTimerRunning = true;
        }

        StopCoroutine("count_down");
        if (gamePlayDialogue)
        {
            gamePlayDialogue.SetActive(true);
        }
        object_status(game_Objective_obj, false);
        Rigidbody rb = current_car.GetComponent<Rigidbody>();
        rb.constraints = RigidbodyConstraints.None;
        current_Status = GameStatus.Game_Play;
        Start_engine();
    }

    /// <summary>
    /// Spawns five snowballs from the first point only, at 3, 8, 11, 16 and 19 seconds after
    /// starting, each a separate instance. WaitForSeconds uses scaled time, so a pause delays them.
    /// </summary>
    IEnumerator startSnowBallRoll()
    {
        yield return new WaitForSeconds(3f);

        Instantiate(snowBallsLevel10, position1Level10.transform.position, position1Level10.transform.rotation);
        print("after instantiating first ball in level 10");

        yield return new WaitForSeconds(5f);

        Instantiate(snowBallsLevel10, position1Level10.transform.position, position1Level10.transform.rotation);

        yield return new WaitForSeconds(3f);

        Instantiate(snowBallsLevel10, position1Level10.transform.position, position1Level10.transform.rotation);

        yield return new WaitForSeconds(5f);

        Instantiate(snowBallsLevel10, position1Level10.transform.position, position1Level10.transform.rotation);

        yield return new WaitForSeconds(3f);

        Instantiate(snowBallsLevel10, position1Level10.transform.position, position1Level10.transform.rotation);



        StopCoroutine("startSnowBallRoll");
    }

    /// <summary>
    /// Update starts this when Lap_System reports the player's trigger. It spawns one snowball at
    /// each of points 2 to 8, 0.1 s apart, so seven balls appear within about 0.7 s; every position
    /// field used here must be assigned.
    /// </summary>
    IEnumerator startSnowBallRoll2()
    {
        yield return new WaitForSeconds(.1f);

        Instantiate(snowBallsLevel10, position2Level10.transform.position, position2Level10.transform.rotation);
        print("after instantiating first ball in level 10");

        yield return new WaitForSeconds(.1f);

        Instantiate(snowBallsLevel10, position3Level10.transform.position, position3Level10.transform.rotation);


        yield return new WaitForSeconds(.1f);

        Instantiate(snowBallsLevel10, position4Level10.transform.position, position4Level10.transform.rotation);

        yield return new WaitForSeconds(.1f);

        Instantiate(snowBallsLevel10, position5Level10.transform.position, position5Level10.transform.rotation);

        yield return new WaitForSeconds(.1f);

        Instantiate(snowBallsLevel10, position6Level10.transform.position, position6Level10.transform.rotation);


        yield return new WaitForSeconds(.1f);

        Instantiate(snowBallsLevel10, position7Level10.transform.position, position7Level10.transform.rotation);


        yield return new WaitForSeconds(.1f);

        Instantiate(snowBallsLevel10, position8Level10.transform.position, position8Level10.transform.rotation);




        StopCoroutine("startSnowBallRoll2");
    }

    /// <summary>
    /// Clears the objective text for Level1 to Level29; Level0 and any other scene leave it
    /// unchanged.
    /// </summary>
    void level_Objectives()
    {
        switch (SceneManager.GetActiveScene().name)
        {
            case "Level1":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level2":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level3":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level4":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level5":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level6":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level7":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level8":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level9":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level10":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level11":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level12":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level13":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level14":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level15":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level16":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level17":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level18":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level19":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level20":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level21":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level22":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level23":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level24":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level25":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level26":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level27":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level28":
                Game_Objective_Text.text = string.Empty;
                break;
            case "Level29":
                Game_Objective_Text.text = string.Empty;
                break;
        }
    }

    /// <summary>
    /// Sets Game_Play and starts every car that is present. engineRunning is also set true directly
    /// after KillOrStartEngine, so the flag ends true whatever that call did.
    /// </summary>
    void Start_engine()
    {
        current_Status = GameStatus.Game_Play;
        if (current_car)
        {
            current_car.GetComponent<RCC_CarControllerV3>().KillOrStartEngine();
            current_car.GetComponent<RCC_CarControllerV3>().engineRunning = true;
        }
        if (oppo_vehicles1)
        {
            print("opponent one in level 3");
            oppo_vehicles1.GetComponent<RCC_CarControllerV3>().KillOrStartEngine();
            oppo_vehicles1.GetComponent<RCC_CarControllerV3>().engineRunning = true;
        }
        if (oppo_vehicles2)
        {
            oppo_vehicles2.GetComponent<RCC_CarControllerV3>().KillOrStartEngine();
            oppo_vehicles2.GetComponent<RCC_CarControllerV3>().engineRunning = true;
        }
        if (oppo_vehicles3)
        {
            oppo_vehicles3.GetComponent<RCC_CarControllerV3>().KillOrStartEngine();
            oppo_vehicles3.GetComponent<RCC_CarControllerV3>().engineRunning = true;
        }
    }

    /// <summary>
    /// Restarts the run in place without reloading the scene: it clears state and panels, restores
    /// the respawn allowance and timer, and parks the cars at their spawn points with brakes on and
    /// kinematic bodies. skid_CountDelay is stopped first, so a drift still waiting to bank is
    /// dropped. Release is staged through coroutines: delay_rig frees the player car after about 7
    /// passes, the delay_rigOpp coroutines free the opponents, and isRespawnDelay reopens
    /// respawning after 50 passes. It needs rcc_car_S, so find_player_car must have run.
    /// </summary>
    void reset_all()
    {
        Time.timeScale = 1;
        isPause = false;
        isLevelShow = false;
        isLoadingADShow = false;
        StopCoroutine("skid_CountDelay");
        skid_points = 0;
        winNumber = 0;
        next_level = string.Empty;
        object_status(gamePlayDialogue, true);
        object_status(pauseDialogue, false);
        object_status(completeDialogue, false);
        object_status(failedDialogue, false);
        object_status(respawnDialogue, false);
        object_status(map, true);
        reset_chance = 1;
        // Timed levels count down again from their full time.
        if (SceneManager.GetActiveScene().name == "Level11" || SceneManager.GetActiveScene().name == "Level12")
        {
            timer_newf = SceneManager.GetActiveScene().name == "Level11" ? 60 : 90;
            isTimerRunning = true;
        }
        // The race standings kept as statics on Lap_System are set to zero so positions from the
        // previous run do not carry over.
        Lap_System.opponent_Position = 0;
        Lap_System.player_Position = 0;
        // The controller's speed, gear, brake and handbrake are written directly so the car stays
        // still; delay_rig lifts the brakes once the body is released.
        rcc_car_S.speed = 0;

        //---------------Reset the gears of the cars ------------------

        rcc_car_S.currentGear = 0;

        //-------------------------------------------------------------

        rcc_car_S.brake = 1;
        rcc_car_S.handbrakeInput = 1;
        current_car.transform.localPosition = instantiate_point.transform.localPosition;
        current_car.transform.localRotation = instantiate_point.transform.localRotation;
        Rigidbody rb = current_car.GetComponent<Rigidbody>();
        // A kinematic body ignores forces, so the car keeps the new pose until delay_rig makes it
        // dynamic again.
        rb.isKinematic = true;
        if (oppo_vehicles1)
        {
            // The opponent's controller gets KillOrStartEngine now and once more from
            // delay_rigOpp1 when that delay ends.
            oppo_vehicles1.GetComponent<RCC_CarControllerV3>().KillOrStartEngine();
            oppo_vehicles1.transform.localPosition = instantiateOpp_point.transform.localPosition;
            oppo_vehicles1.transform.localRotation = instantiateOpp_point.transform.localRotation;
            Rigidbody rbo = oppo_vehicles1.GetComponent<Rigidbody>();
            rbo.isKinematic = true;
            StartCoroutine("delay_rigOpp1");
        }
        if (oppo_vehicles2)
        {
            oppo_vehicles2.GetComponent<RCC_CarControllerV3>().KillOrStartEngine();
            oppo_vehicles2.transform.localPosition = instantiateOpp_point.transform.localPosition;
            oppo_vehicles2.transform.localRotation = instantiateOpp_point.transform.localRotation;
            Rigidbody rbo = oppo_vehicles2.GetComponent<Rigidbody>();
            rbo.isKinematic = true;
            StartCoroutine("delay_rigOpp2");
        }
        if (oppo_vehicles3)
        {
            oppo_vehicles3.GetComponent<RCC_CarControllerV3>().KillOrStartEngine();
            oppo_vehicles3.transform.localPosition = instantiateOpp_point.transform.localPosition;
            oppo_vehicles3.transform.localRotation = instantiateOpp_point.transform.localRotation;
            Rigidbody rbo = oppo_vehicles3.GetComponent<Rigidbody>();
            rbo.isKinematic = true;
            StartCoroutine("delay_rigOpp3");
        }
        Totalskid_points = 0;
        if (Current_Skid_Points)
        {
            Current_Skid_Points.text = string.Empty;
        }
        if (Totalskid_text)
        {
            Totalskid_text.text = string.Empty;
        }
        // Both are started by name, so the name-based StopCoroutine and StopAllCoroutines calls
        // elsewhere can end them.
        StartCoroutine("delay_rig");
        StartCoroutine("isRespawnDelay");
        current_Status = GameStatus.Game_Play;
        // The body is still kinematic at this point, so clearing the constraints does not free it
        // yet; delay_rig does that.
        rb.constraints = RigidbodyConstraints.None;
    }

    /// <summary>
    /// Waits about 7 passes (0.3 per pass up to 2), then lifts the brake and handbrake and makes
    /// the player body dynamic again.
    /// </summary>
    IEnumerator delay_rig()
    {

        float i = 0;
        while (i < 2)
        {
            i += 0.3f;
            yield return new WaitForSeconds(0.0f);
        }
        rcc_car_S.brake = 0;
        rcc_car_S.handbrakeInput = 0;
        Rigidbody rb = current_car.GetComponent<Rigidbody>();
        rb.isKinematic = false;
        StopCoroutine("delay_rig");
    }

    /// <summary>
    /// Frees the first opponent after about 7 passes. It then steps the same counter by 0.1 up to
    /// 8, about 59 more passes, and calls KillOrStartEngine again.
    /// </summary>
    IEnumerator delay_rigOpp1()
    {

        float i = 0;
        while (i < 2)
        {
            i += 0.3f;
            yield return new WaitForSeconds(0.0f);
        }

        Rigidbody rbo = oppo_vehicles1.GetComponent<Rigidbody>();
        rbo.isKinematic = false;
        while (i < 8)
        {
            i += 0.1f;
            yield return new WaitForSeconds(0.0f);
        }
        oppo_vehicles1.GetComponent<RCC_CarControllerV3>().KillOrStartEngine();
        StopCoroutine("delay_rigOpp1");
    }

    /// <summary>
    /// Same timing as delay_rigOpp1, for the second opponent.
    /// </summary>
    IEnumerator delay_rigOpp2()
    {

        float i = 0;
        while (i < 2)
        {
            i += 0.3f;
            yield return new WaitForSeconds(0.0f);
        }

        Rigidbody rbo = oppo_vehicles2.GetComponent<Rigidbody>();
        rbo.isKinematic = false;
        while (i < 8)
        {
            i += 0.1f;
            yield return new WaitForSeconds(0.0f);
        }
        oppo_vehicles2.GetComponent<RCC_CarControllerV3>().KillOrStartEngine();
        StopCoroutine("delay_rigOpp2");
    }

    /// <summary>
    /// Same timing as delay_rigOpp1, for the third opponent.
    /// </summary>
    IEnumerator delay_rigOpp3()
    {

        float i = 0;
        while (i < 2)
        {
            i += 0.3f;
            yield return new WaitForSeconds(0.0f);
        }

        Rigidbody rbo = oppo_vehicles3.GetComponent<Rigidbody>();
        rbo.isKinematic = false;
        while (i < 8)
        {
            i += 0.1f;
            yield return new WaitForSeconds(0.0f);
        }
        oppo_vehicles3.GetComponent<RCC_CarControllerV3>().KillOrStartEngine();
        StopCoroutine("delay_rigOpp3");
    }

    /// <summary>
    /// SetActive that skips unassigned objects, for panels a level may not have.
    /// </summary>
    void object_status(GameObject obj, bool status)
    {
        if (obj)
        {
            obj.SetActive(status);
        }
    }
    /// <summary>
    /// Spawns the selected car prefab at the spawn point. The Invoke in Start runs it 0.1 s in,
    /// before find_player_car reads current_car.
    /// </summary>
    void enable_car()
    {
        current_car = Instantiate(all_vehicles[Data_Utility.Current_Player], instantiate_point.transform.position, instantiate_point.transform.rotation);
    }
    /// <summary>
    /// Finishes car setup 0.05 s after enable_car: it activates the car, caches its controller,
    /// starts the freeze countdown and applies the drift setting. Only SetActive is guarded, so
    /// without a spawned car the GetComponent call throws.
    /// </summary>
    void find_player_car()
    {
        if (current_car)
        {
            current_car.SetActive(true);
        }
        rcc_car_S = current_car.GetComponent<RCC_CarControllerV3>();
        // Started by name so that Tap_ToContinue can stop it by name.
        StartCoroutine("count_down");

        // Drift setting from Data_Utility.PlayerCurrentDrift. A value of 0 keeps ESP off with a
        // fixed steer angle of 10, 1 widens the range to 35 to 40 with ESP off, and 2 uses 35 to
        // 40 with ESP on. Any other value keeps the prefab's settings.
        switch (Data_Utility.PlayerCurrentDrift)
        {
            case 0:
                rcc_car_S.ESP = false;
                rcc_car_S.min_SteerAngle = 10;
                rcc_car_S.max_SteerAngle = 10;
                break;
            case 1:
                rcc_car_S.ESP = false;
                rcc_car_S.min_SteerAngle = 35;
                rcc_car_S.max_SteerAngle = 40;
                break;
            case 2:
                rcc_car_S.ESP = true;
                rcc_car_S.min_SteerAngle = 35;
                rcc_car_S.max_SteerAngle = 40;
                break;
        }
    }
    void popUpAd_pause()
    {
        if (!Data_Utility.instance.isShowAds)
            return;
    }
    void popUpAd_failed()
    {
        if (!Data_Utility.instance.isShowAds)
            return;
    }
    void popUpAd_complete()
    {
        if (!Data_Utility.instance.isShowAds)
            return;
    }

    /// <summary>
    /// Each frame advances the clock on timed levels, starts the snowball burst when Lap_System
    /// raises its flag, and then runs the complete or fail flow if a setter moved current_Status
    /// there since the last frame. Both flows set Halt first, so each runs once for each time a
    /// setter writes that status.
    /// </summary>
    void Update()
    {
        // Timed levels. The countdown starts only after Tap_ToContinue or a restart sets
        // isTimerRunning. The level fails once the rounded remaining time drops below 1, which
        // happens at about 0.5 s left. The flag is cleared so failure is raised only once.
        if (SceneManager.GetActiveScene().name == "Level11" || SceneManager.GetActiveScene().name == "Level12" )
        {
            if (isTimerRunning)
            {
                if (Mathf.RoundToInt(timer_newf) >= 1)
                {
                    timer_newf -= Time.deltaTime;

                    // Example: with 75.4 s left the label shows 01:15, since floor(75.4 / 60) is 1
                    // and floor(75.4 mod 60) is 15.
                    showTimerforLastLevels.text = string.Format("{0:00}:{1:00}", Mathf.FloorToInt(timer_newf / 60), Mathf.FloorToInt(timer_newf % 60));

                }
                else if (isTimerRunning)
                {
                    current_Status = GameStatus.Game_Failed;
                    isTimerRunning = false;
                    print("Level23 failed");
                }
            }
        }



        if (Lap_System.playerTriggerWithBall)
        {
            StartCoroutine("startSnowBallRoll2");
            // The flag on Lap_System is cleared straight away, so one trigger starts exactly one
            // burst.
            Lap_System.playerTriggerWithBall = false;
        }

        if (current_Status == GameStatus.Game_Complete)
        {
            current_Status = GameStatus.Halt;
            // The clock of a timed level stops with the win, so it cannot fail the level later.
            isTimerRunning = false;
            if (gamePlayDialogue)
            {
                gamePlayDialogue.SetActive(false);
            }
            // LevelComplete_Delay shows the complete panel and pays out after its delay, while the
            // camera switches at once to a randomly chosen view other than index 0.
            StartCoroutine("LevelComplete_Delay");
            switch_Camera_BeforeComplete();

            // Progress is saved per mode under its own key as the completed level's number plus
            // one. Example: finishing Level4 in mode 1 stores 5. Replaying an earlier level keeps
            // the higher value saved before.
            int hillProgress = PlayerPrefs.GetInt("ALLLEVELSHILL");
            int snowProgress = PlayerPrefs.GetInt("ALLLEVELSSNOW");
            // The name checks below write only the key of the mode being played. A scene outside
            // Level0 to Level29 writes nothing there, and only the max step at the end runs.
            if (Menu_Manager.modeSelectionInt == 1)
            {
                // Each branch also logs a completion event numbered one above the scene number, so
                // Level0 logs lvl1 and Level29 logs lvl30.
                if (Application.loadedLevelName == "Level0")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 1);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl1com");
                    
                }
                else if (Application.loadedLevelName == "Level1")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 2);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl2com");
                    
                }
                else if (Application.loadedLevelName == "Level2")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 3);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl3com");
                    

                }
                else if (Application.loadedLevelName == "Level3")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 4);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl4com");
                   
                }
                else if (Application.loadedLevelName == "Level4")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 5);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl5com");
                    
                }
                else if (Application.loadedLevelName == "Level5")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 6);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl6com");
                    
                }
                else if (Application.loadedLevelName == "Level6")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 7);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl7com");
                    
                }
                else if (Application.loadedLevelName == "Level7")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 8);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl8com");
                    
                }
                else if (Application.loadedLevelName == "Level8")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 9);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl9com");
                    
                }
                else if (Application.loadedLevelName == "Level9")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 10);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl10com");
                    
                }
                else if (Application.loadedLevelName == "Level10")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 11);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl11com");
                   
                }
                else if (Application.loadedLevelName == "Level11")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 12);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl12com");
                   
                }
                else if (Application.loadedLevelName == "Level12")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 13);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl13com");
                    
                }
                else if (Application.loadedLevelName == "Level13")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 14);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl14com");
                    
                }
                else if (Application.loadedLevelName == "Level14")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 15);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl15com");
                    
                }
                else if (Application.loadedLevelName == "Level15")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 16);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl16com");
                    
                }
                else if (Application.loadedLevelName == "Level16")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 17);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl17com");
                    
                }
                else if (Application.loadedLevelName == "Level17")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 18);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl18com");
                   
                }
                else if (Application.loadedLevelName == "Level18")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 19);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl19com");
                   
                }
                else if (Application.loadedLevelName == "Level19")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 20);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl20com");
                    
                }
                else if (Application.loadedLevelName == "Level20")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 21);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl21com");
                    
                }
                else if (Application.loadedLevelName == "Level21")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 22);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl22com");
                    
                }
                else if (Application.loadedLevelName == "Level22")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 23);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl23com");
                    
                }
                else if (Application.loadedLevelName == "Level23")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 24);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl24com");
                    
                }
                else if (Application.loadedLevelName == "Level24")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 25);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl25com");
                    
                }
                else if (Application.loadedLevelName == "Level25")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 26);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl26com");
                    
                }
                else if (Application.loadedLevelName == "Level26")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 27);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl27com");
                    
                }
                else if (Application.loadedLevelName == "Level27")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 28);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl28com");
                   
                }
                else if (Application.loadedLevelName == "Level28")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 29);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl29com");
                    
                }
                else if (Application.loadedLevelName == "Level29")
                {
                    PlayerPrefs.SetInt("ALLLEVELSHILL", 30);
                    FirebaseAnalytics.LogEvent("drift_hill_lvl30com");
                }

                // This prints the value written by the chain above before the max step, so after
                // replaying an earlier level it shows a lower number than the one finally saved.
                print("level complete check for hill on level complete : " + PlayerPrefs.GetInt("ALLLEVELSHILL"));
            }
            else if (Menu_Manager.modeSelectionInt == 2)
            {
               
                // Snow mode follows the same chain under its own key and event names.
                if (Application.loadedLevelName == "Level0")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 1);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl1com");
                   
                }
                else if (Application.loadedLevelName == "Level1")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 2);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl2com");
                   
                }
                else if (Application.loadedLevelName == "Level2")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 3);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl3com");
                   
                }
                else if (Application.loadedLevelName == "Level3")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 4);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl4com");
                    
                }
                else if (Application.loadedLevelName == "Level4")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 5);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl5com");
                    
                }
                else if (Application.loadedLevelName == "Level5")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 6);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl6com");
                    
                }
                else if (Application.loadedLevelName == "Level6")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 7);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl7com");
                   
                }
                else if (Application.loadedLevelName == "Level7")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 8);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl8com");
                    
                }
                else if (Application.loadedLevelName == "Level8")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 9);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl9com");
                    
                }
                else if (Application.loadedLevelName == "Level9")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 10);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl10com");
                    
                }
                else if (Application.loadedLevelName == "Level10")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 11);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl11com");
                  
                }
                else if (Application.loadedLevelName == "Level11")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 12);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl12com");
                   
                }
                else if (Application.loadedLevelName == "Level12")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 13);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl13com");
                   
                }
                else if (Application.loadedLevelName == "Level13")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 14);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl14com");
                   
                }
                else if (Application.loadedLevelName == "Level14")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 15);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl15com");
                    
                }
                else if (Application.loadedLevelName == "Level15")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 16);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl16com");
                    
                }
                else if (Application.loadedLevelName == "Level16")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 17);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl17com");
                   
                }
                else if (Application.loadedLevelName == "Level17")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 18);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl18com");
                    
                }
                else if (Application.loadedLevelName == "Level18")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 19);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl19com");
                   
                }
                else if (Application.loadedLevelName == "Level19")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 20);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl20com");
                  
                }
                else if (Application.loadedLevelName == "Level20")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 21);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl21com");
                  
                }
                else if (Application.loadedLevelName == "Level21")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 22);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl22com");
                 
                }
                else if (Application.loadedLevelName == "Level22")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 23);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl23com");
                   
                }
                else if (Application.loadedLevelName == "Level23")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 24);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl24com");
                   
                }
                else if (Application.loadedLevelName == "Level24")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 25);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl25com");
                  
                }
                else if (Application.loadedLevelName == "Level25")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 26);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl26com");
                   
                }
                else if (Application.loadedLevelName == "Level26")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 27);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl27com");
                  
                }
                else if (Application.loadedLevelName == "Level27")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 28);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl28com");
                   
                }
                else if (Application.loadedLevelName == "Level28")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 29);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl29com");
                  
                }
                else if (Application.loadedLevelName == "Level29")
                {
                    PlayerPrefs.SetInt("ALLLEVELSSNOW", 30);
                    FirebaseAnalytics.LogEvent("drift_snow_lvl30com");
                }

                
            }
            // Example: hill progress was 10 and Level4 was replayed, so the chain wrote 5; max(10,
            // 5) puts 10 back. The key of the mode not played is rewritten with its own earlier
            // value.
            PlayerPrefs.SetInt("ALLLEVELSHILL", Mathf.Max(hillProgress, PlayerPrefs.GetInt("ALLLEVELSHILL")));
            PlayerPrefs.SetInt("ALLLEVELSSNOW", Mathf.Max(snowProgress, PlayerPrefs.GetInt("ALLLEVELSSNOW")));
        }
        else if (current_Status == GameStatus.Game_Failed)
        {
            // Halt is set first so the fail flow runs only once for this entry.
            current_Status = GameStatus.Halt;
            if (map)
            {
                map.SetActive(false);
            }
            gamePlayDialogue.SetActive(false);
            failedDialogue.SetActive(true);
            // Play slows to a fifth of normal speed, and time_Scale0 then stops it fully after 40
            // passes.
            Time.timeScale = 0.2f;
            StartCoroutine("time_Scale0");
            popUpAd_failed();
            // Unless ads are removed, banners return and an interstitial is requested on every
            // failure.
            if (PlayerPrefs.GetInt("Removeads") == 0)
            {
                AdsManager.Instance.showBanner();
                AdsManager.Instance.showBanner1();
                AdsManager.Instance.InterstitialYaunity();
            }

            // Failure events use the same numbering as completions, per mode: one above the scene
            // number. Scenes outside Level0 to Level29 log nothing.
            if (Menu_Manager.modeSelectionInt == 2)
            {
                if (Application.loadedLevelName == "Level0")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl1fail");
                    
                }
                else if (Application.loadedLevelName == "Level1")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl2fail");
                    
                }
                else if (Application.loadedLevelName == "Level2")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl3fail");
                   
                }
                else if (Application.loadedLevelName == "Level3")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl4fail");
                 
                }
                else if (Application.loadedLevelName == "Level4")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl5fail");
                   
                }
                else if (Application.loadedLevelName == "Level5")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl6fail");
                  
                }
                else if (Application.loadedLevelName == "Level6")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl7fail");
                   
                }
                else if (Application.loadedLevelName == "Level7")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl8fail");
                  
                }
                else if (Application.loadedLevelName == "Level8")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl9fail");
                    
                }
                else if (Application.loadedLevelName == "Level9")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl10fail");
                  
                }
                else if (Application.loadedLevelName == "Level10")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl11fail");
                   
                }
                else if (Application.loadedLevelName == "Level11")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl12fail");
                  
                }
                else if (Application.loadedLevelName == "Level12")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl13fail");
                  
                }
                else if (Application.loadedLevelName == "Level13")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl14fail");
                   
                }
                else if (Application.loadedLevelName == "Level14")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl15fail");
                   
                }
                else if (Application.loadedLevelName == "Level15")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl16fail");
                    
                }
                else if (Application.loadedLevelName == "Level16")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl17fail");
                   
                }
                else if (Application.loadedLevelName == "Level17")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl18fail");
                    
                }
                else if (Application.loadedLevelName == "Level18")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl19fail");
                    
                }
                else if (Application.loadedLevelName == "Level19")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl20fail");
                  
                }
                else if (Application.loadedLevelName == "Level20")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl21fail");
                   
                }
                else if (Application.loadedLevelName == "Level21")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl22fail");
                   
                }
                else if (Application.loadedLevelName == "Level22")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl23fail");
                 
                }
                else if (Application.loadedLevelName == "Level23")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl24fail");
                   
                }
                else if (Application.loadedLevelName == "Level24")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl25fail");
                  
                }
                else if (Application.loadedLevelName == "Level25")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl26fail");
                  
                }
                else if (Application.loadedLevelName == "Level26")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl27fail");
                  
                }
                else if (Application.loadedLevelName == "Level27")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl28fail");
                   
                }
                else if (Application.loadedLevelName == "Level28")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl29fail");
                  
                }
                else if (Application.loadedLevelName == "Level29")
                {
                    FirebaseAnalytics.LogEvent("drift_snow_lvl30fail");
                }
            }
            else if (Menu_Manager.modeSelectionInt == 1)
            {
                if (Application.loadedLevelName == "Level0")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl1fail");
                   

                }
                else if (Application.loadedLevelName == "Level1")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl2fail");
                  

                }
                else if (Application.loadedLevelName == "Level2")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl3fail");
                   
                }
                else if (Application.loadedLevelName == "Level3")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl4fail");
                }
                else if (Application.loadedLevelName == "Level4")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl5fail");
                   
                }
                else if (Application.loadedLevelName == "Level5")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl6fail");
                    
                }
                else if (Application.loadedLevelName == "Level6")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl7fail");
                   
                }
                else if (Application.loadedLevelName == "Level7")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl8fail");
                   
                }
                else if (Application.loadedLevelName == "Level8")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl9fail");
                   
                }
                else if (Application.loadedLevelName == "Level9")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl10fail");
                 
                }
                else if (Application.loadedLevelName == "Level10")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl11fail");
                   
                }
                else if (Application.loadedLevelName == "Level11")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl12fail");
                   
                }
                else if (Application.loadedLevelName == "Level12")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl13fail");
                  
                }
                else if (Application.loadedLevelName == "Level13")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl14fail");
                   
                }
                else if (Application.loadedLevelName == "Level14")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl15fail");
                 
                }
                else if (Application.loadedLevelName == "Level15")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl16fail");
                    
                }
                else if (Application.loadedLevelName == "Level16")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl17fail");
                   
                }
                else if (Application.loadedLevelName == "Level17")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl18fail");
                   
                }
                else if (Application.loadedLevelName == "Level18")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl19fail");
                   
                }
                else if (Application.loadedLevelName == "Level19")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl20fail");
                   
                }
                else if (Application.loadedLevelName == "Level20")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl21fail");
                    
                }
                else if (Application.loadedLevelName == "Level21")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl22fail");
                    
                }
                else if (Application.loadedLevelName == "Level22")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl23fail");
                    
                }
                else if (Application.loadedLevelName == "Level23")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl24fail");
                   
                }
                else if (Application.loadedLevelName == "Level24")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl25fail");
                  
                }
                else if (Application.loadedLevelName == "Level25")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl26fail");
                   
                }
                else if (Application.loadedLevelName == "Level26")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl27fail");
                    
                }
                else if (Application.loadedLevelName == "Level27")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl28fail");
                  
                }
                else if (Application.loadedLevelName == "Level28")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl29fail");
                 
                }
                else if (Application.loadedLevelName == "Level29")
                {
                    FirebaseAnalytics.LogEvent("drift_hill_lvl30fail");
                }
            }
        }
        
    }

    /// <summary>
    /// Waits about 90 passes (0.1 per pass up to 9) with time still running. It then shows the
    /// results and pays out, slows time to a fifth, and stops it 40 passes later through
    /// time_Scale0. level_reward runs after level_completed, so the panel is already active when
    /// the point texts are filled.
    /// </summary>
    IEnumerator LevelComplete_Delay()
    {
        float i = 0;
        while (i < 9)
        {
            i += 0.1f;
            yield return new WaitForSeconds(0.0f);
        }
        level_completed();
        level_reward();
        Time.timeScale = 0.2f;
        StartCoroutine("time_Scale0");
        popUpAd_complete();
    }

    /// <summary>
    /// Half a second of scaled time after starting, it saves the static score under the scores key.
    /// </summary>
    IEnumerator countScore()
    {
        yield return new WaitForSeconds(.5f);
        PlayerPrefs.SetInt("scores", score);
    }

    /// <summary>
    /// Stops game time after 40 passes (0.5 per pass up to 20). onRestartClick stops it by name, so
    /// a freeze scheduled by a failure cannot land on the restarted run.
    /// </summary>
    IEnumerator time_Scale0()
    {
        float i = 0;
        while (i < 20)
        {
            i += 0.5f;
            yield return new WaitForSeconds(0.0f);
        }
        Time.timeScale = 0;
    }

    /// <summary>
    /// Sets normal speed after 40 passes. The resume, menu, next and restart handlers set it at
    /// once and also start this, so any time scale written in the next 40 passes is overwritten
    /// with 1 when it ends.
    /// </summary>
    IEnumerator time_Scale1()
    {
        float i = 0;
        while (i < 20)
        {
            i += 0.5f;
            yield return new WaitForSeconds(0.0f);
        }
        Time.timeScale = 1;
    }

    /// <summary>
    /// Opens the complete panel, hides the map and requests ads. For SimpleDrift levels it also
    /// shows the flags as collected over the scene's total, for example 7/ 11 on Level3. These
    /// totals match the exact counts that total_skid_points requires for completion.
    /// </summary>
    void level_completed()
    {
        isLoadingADShow = true;
        // The flag line needs both a SimpleDrift level and an assigned label; other level types
        // leave the label as built.
        if (current_Level_Type == LevelType.SimpleDrift && flagCollected_text_Completed)
        {
            if (Application.loadedLevelName == "Level2" || Application.loadedLevelName == "Level12")
            {
                flagCollected_text_Completed.text = flagCollected + "/ 9";
            }
            else if (Application.loadedLevelName == "Level3")
            {

                flagCollected_text_Completed.text = flagCollected + "/ 11";

            }
            else if (Application.loadedLevelName == "Level4")
            {

                flagCollected_text_Completed.text = flagCollected + "/ 18";

            }
            else if (Application.loadedLevelName == "Level5")
            {

                flagCollected_text_Completed.text = flagCollected + "/ 8";

            }
            else if (Application.loadedLevelName == "Level6")
            {

                flagCollected_text_Completed.text = flagCollected + "/ 8";

            }
            else if (Application.loadedLevelName == "Level7")
            {

                flagCollected_text_Completed.text = flagCollected + "/ 22";

            }
            else if (Application.loadedLevelName == "Level8")
            {

                flagCollected_text_Completed.text = flagCollected + "/ 27";

            }
            else if (Application.loadedLevelName == "Level9")
            {

                flagCollected_text_Completed.text = flagCollected + "/ 22";

            }
            else if (Application.loadedLevelName == "Level10")
            {

                flagCollected_text_Completed.text = flagCollected + "/ 19";

            }

            else if (Application.loadedLevelName == "Level13")
            {

                flagCollected_text_Completed.text = flagCollected + "/ 33";

            }
            else if (Application.loadedLevelName == "Level14")
            {

                flagCollected_text_Completed.text = flagCollected + "/ 27";

            }
        }
        completeDialogue.SetActive(true);
        object_status(map, false);
        if (map)
        {
            map.SetActive(false);
        }
        // Completion requests banners and an interstitial only while the Removeads preference is
        // 0, the default when it was never set.
        if (PlayerPrefs.GetInt("Removeads") == 0)
        {
            AdsManager.Instance.showBanner();
            AdsManager.Instance.showBanner1();
            AdsManager.Instance.InterstitialYaunity();
        }

    }

    /// <summary>
    /// Adds the run's banked points to Data_Utility.Total_Cash for Level0 to Level29, calls
    /// Save_Data and Load_Data, and then shows the numbers. Example: 4200 banked with 10000 cash
    /// shows 4200 and 14200. Any other scene name adds nothing but still saves and shows the
    /// totals.
    /// </summary>
    void level_reward()
    {
        switch (SceneManager.GetActiveScene().name)
        {
            case "Level0":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level1":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level2":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level3":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level4":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level5":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level6":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level7":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level8":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level9":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level10":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level11":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level12":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level13":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level14":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level15":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level16":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level17":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level18":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level19":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level20":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level21":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level22":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level23":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level24":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level25":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level26":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
            case "Level27":
                    Data_Utility.Total_Cash += Totalskid_points;
                    break;
            case "Level28":
                    Data_Utility.Total_Cash += Totalskid_points;
                    break;
            case "Level29":
                Data_Utility.Total_Cash += Totalskid_points;
                break;
        }
        Data_Utility.instance.Save_Data();
        Data_Utility.instance.Load_Data();
        if (Current_Skid_Points)
        {
            Current_Skid_Points.text = Totalskid_points + string.Empty;
        }
        if (Total_Skid_Points)
        {
            Total_Skid_Points.text = Data_Utility.Total_Cash + string.Empty;
        }
    }
    /// <summary>
    /// Each call compares skid_points with the last value seen, and only a rise counts. A rise
    /// shows the drift banner, picks the combo band, shows the running count and cancels any
    /// banking delay, so a drift that resumes before skid_CountDelay finishes continues the same
    /// run. Below 100 points the multiplier is left as it was, and skid_CountDelay forces it to 1
    /// when banking.
    /// </summary>
    public void skid_counter()
    {
        if (skid_points > temp_skid)
        {
            isSkid = true;
            if (driftBg)
            {
                driftBg.SetActive(true);
            }
            temp_skid = skid_points;
            // Combo bands on the running drift: 100-199 gives x2, 200-299 gives x3, 300-399 gives
            // x4, and above 399 gives x5.
            if (skid_points > 99 && skid_points < 200)
            {
                combo_Multiply_Value = 2;
                if (comboText)
                {
                    // The x2 band shows the word Combo rather than a number.
                    comboText.text = "Combo";
                }
            }
            else if (skid_points > 199 && skid_points < 300)
            {
                combo_Multiply_Value = 3;
                if (comboText)
                {
                    comboText.text = "3X";
                }
            }
            else if (skid_points > 299 && skid_points < 400)
            {
                combo_Multiply_Value = 4;
                if (comboText)
                {
                    comboText.text = "4X";
                }
            }
            else if (skid_points > 399)
            {
                combo_Multiply_Value = 5;
                if (comboText)
                {
                    comboText.text = "5X";
                }
            }
            skid_text.text = skid_points + string.Empty;
            // Cancelling the delay and setting the counter to zero lets the drift resume without
            // banking; skid_zero starts the delay again from zero.
            StopCoroutine("skid_CountDelay");
            delay_counter = 0;
        }
    }
    /// <summary>
    /// Starts the banking delay once per drift. isSkid is cleared here and set again only by a new
    /// rise in skid_counter, and temp_skid must be above zero, so a call when no points were earned
    /// does nothing.
    /// </summary>
    public void skid_zero()
    {
        if (temp_skid > 0 && isSkid)
        {
            isSkid = false;
            StartCoroutine("skid_CountDelay");
        }
    }
    /// <summary>
    /// Shows the current count in red; redDelay then turns it white and sets skid_points to zero
    /// after about 10 passes (0.3 per pass up to 3). A skid_CountDelay pass that ends after that
    /// adds nothing for the drift unless new points arrive first.
    /// </summary>
    public void skid_zero_Red()
    {
        skid_text.color = Color.red;
        skid_text.text = skid_points + string.Empty;
        StartCoroutine("redDelay");
    }
    IEnumerator redDelay()
    {
        float i = 0;
        while (i < 3)
        {
            i += 0.3f;
            yield return new WaitForSeconds(0.0f);
        }
        skid_text.color = Color.white;
        skid_points = 0;
    }
    /// <summary>
    /// Shows the banked total and, for SimpleDrift levels still in play, completes the level once
    /// the target is met. Level0, Level1 and Level11 complete on points alone; the other listed
    /// scenes also need flagCollected to equal that scene's flag count exactly. Example: Level3
    /// needs at least 5000 points and exactly 11 flags. The drift banner is hidden afterwards if
    /// one is assigned.
    /// </summary>
    void total_skid_points()
    {
        Totalskid_text.text = Totalskid_points + string.Empty;
        if (current_Level_Type == LevelType.SimpleDrift && Totalskid_points >= target_Skid_Points && current_Status == GameStatus.Game_Play)
        {
            if (SceneManager.GetActiveScene().name == "Level0" || SceneManager.GetActiveScene().name == "Level1" || SceneManager.GetActiveScene().name == "Level11")
            {
                current_Status = GameStatus.Game_Complete;
            }
            else if (((SceneManager.GetActiveScene().name == "Level2" || SceneManager.GetActiveScene().name == "Level12") && flagCollected == 9) || ((SceneManager.GetActiveScene().name == "Level3" && flagCollected == 11) || ((SceneManager.GetActiveScene().name == "Level4" && flagCollected == 18) || (SceneManager.GetActiveScene().name == "Level5" && flagCollected == 8) || (SceneManager.GetActiveScene().name == "Level6" && flagCollected == 8) || (SceneManager.GetActiveScene().name == "Level7" && flagCollected == 22) || (SceneManager.GetActiveScene().name == "Level8" && flagCollected == 27) ||
                (SceneManager.GetActiveScene().name == "Level9" && flagCollected == 22) || ((SceneManager.GetActiveScene().name == "Level10" && flagCollected == 19)) || ((SceneManager.GetActiveScene().name == "Level13" && flagCollected == 33)) || ((SceneManager.GetActiveScene().name == "Level14" && flagCollected == 27)))))
            {
                current_Status = GameStatus.Game_Complete;
            }
        }
        if (driftBg)
        {
            driftBg.SetActive(false);
        }
    }

    /// <summary>
    /// End-of-run check for drift levels. Reaching the target on a listed level completes it.
    /// Falling short fails a level still in play, and on Opponent_AndDrift levels it also marks the
    /// drift objective crossed; a level already complete or failed is left as it is. The position
    /// tick is shown only when winNumber is 1.
    /// </summary>
    public void Check_Target_Skid_Points()
    {
        if (Totalskid_points >= target_Skid_Points && current_Status == GameStatus.Game_Play)
        {
            // Levels 0 to 4 and Level23 complete on points alone; the other listed scenes also
            // need at least the given number of flags, for example 11 on Level9. A scene that
            // meets the target but is not listed stays in Game_Play, because the failure branch
            // below runs only when the first test fails.
            if (Application.loadedLevelName == "Level0" || Application.loadedLevelName == "Level1" || Application.loadedLevelName == "Level2" || Application.loadedLevelName == "Level3" ||
                Application.loadedLevelName == "Level4" || ((Application.loadedLevelName == "Level5" || Application.loadedLevelName == "Level24") && flagCollected >= 9) || (Application.loadedLevelName == "Level9" && flagCollected >= 11) ||
                (Application.loadedLevelName == "Level10" && flagCollected >= 18) || (Application.loadedLevelName == "Level11" && flagCollected >= 8) || (Application.loadedLevelName == "Level12" && flagCollected >= 8) ||
                (Application.loadedLevelName == "Level16" && flagCollected >= 22) || (Application.loadedLevelName == "Level17" && flagCollected >= 27) || (Application.loadedLevelName == "Level18" && flagCollected >= 22) || (Application.loadedLevelName == "Level19" && flagCollected >= 23) ||
                (Application.loadedLevelName == "Level23" || (Application.loadedLevelName == "Level25" && flagCollected >= 33)) || (Application.loadedLevelName == "Level26" && flagCollected >= 27))
            {
                print("when level 6 finished");
                current_Status = GameStatus.Game_Complete;
            }
        }
        else if (current_Status == GameStatus.Game_Play)
        {
            // On these levels the drift marker always shows a cross; for any winNumber other than
            // 1, the position markers keep their current state.
            if (current_Level_Type == LevelType.Opponent_AndDrift)
            {
                drift_points_tick.SetActive(false);
                drift_points_cross.SetActive(true);
                if (winNumber == 1)
                {
                    position_tick.SetActive(true);
                    position_cross.SetActive(false);
                }
            }
            current_Status = GameStatus.Game_Failed;
        }
    }
    /// <summary>
    /// Always ends in Game_Failed, with the position marker crossed in both branches. The drift
    /// marker is a tick only when the target was met and winNumber is 2. No status check is made,
    /// so a call overrides a complete or halted state and Update runs the fail flow.
    /// </summary>
    public void Check_Target_Skid_Points_Lap()
    {
        if (Totalskid_points >= target_Skid_Points && winNumber == 2)
        {
            position_tick.SetActive(false);
            position_cross.SetActive(true);
            drift_points_tick.SetActive(true);
            drift_points_cross.SetActive(false);
            current_Status = GameStatus.Game_Failed;
        }
        else
        {
            position_tick.SetActive(false);
            position_cross.SetActive(true);
            drift_points_tick.SetActive(false);
            drift_points_cross.SetActive(true);
            current_Status = GameStatus.Game_Failed;
        }
    }
    /// <summary>
    /// Decides flag levels. isComplete sets the position marker, and for the listed scenes the
    /// banked target and a minimum flag count decide the rest. Only both conditions met together
    /// with isComplete true completes the level; every other listed outcome fails, with the flag
    /// and drift markers ticked or crossed for each condition. Unlisted scenes keep their status,
    /// and listed ones are set whatever the current status is.
    /// </summary>
    public void Check_Flag_Level(bool isComplete)
    {
        if (isComplete)
        {
            position_tick.SetActive(true);
            position_cross.SetActive(false);
        }
        else
        {
            position_tick.SetActive(false);
            position_cross.SetActive(true);
        }
        // Minimum flags per scene: Level13 and Level27 need 4, Level6 and Level20 need 5, Level28
        // needs 6, Level7, Level14, Level21 and Level29 need 8, Level15 and Level22 need 10, and
        // Level8 needs 11.
        if ((Totalskid_points >= target_Skid_Points && flagCollected >= 5 && Application.loadedLevelName == "Level6") || (Totalskid_points >= target_Skid_Points && flagCollected >= 8 && Application.loadedLevelName == "Level7") ||
            (Totalskid_points >= target_Skid_Points && flagCollected >= 11 && Application.loadedLevelName == "Level8") || (Totalskid_points >= target_Skid_Points && flagCollected >= 4 && Application.loadedLevelName == "Level13") ||
            (Totalskid_points >= target_Skid_Points && flagCollected >= 8 && Application.loadedLevelName == "Level14") || (Totalskid_points >= target_Skid_Points && flagCollected >= 10 && Application.loadedLevelName == "Level15") ||
            (Totalskid_points >= target_Skid_Points && flagCollected >= 5 && Application.loadedLevelName == "Level20") || (Totalskid_points >= target_Skid_Points && flagCollected >= 8 && Application.loadedLevelName == "Level21") ||
            (Totalskid_points >= target_Skid_Points && flagCollected >= 10 && Application.loadedLevelName == "Level22") || (Totalskid_points >= target_Skid_Points && flagCollected >= 4 && Application.loadedLevelName == "Level27") ||
            (Totalskid_points >= target_Skid_Points && flagCollected >= 6 && Application.loadedLevelName == "Level28") || (Totalskid_points >= target_Skid_Points && flagCollected >= 8 && Application.loadedLevelName == "Level29"))
        {
            if (isComplete)
            {
                current_Status = GameStatus.Game_Complete;
            }
            else
            {
                // This test is the same as the enclosing one, so on this path both markers always
                // show ticks before the failure.
                if ((Totalskid_points >= target_Skid_Points && flagCollected >= 5 && Application.loadedLevelName == "Level6") || (Totalskid_points >= target_Skid_Points && flagCollected >= 8 && Application.loadedLevelName == "Level7") ||
                    (Totalskid_points >= target_Skid_Points && flagCollected >= 11 && Application.loadedLevelName == "Level8") || (Totalskid_points >= target_Skid_Points && flagCollected >= 4 && Application.loadedLevelName == "Level13") ||
                    (Totalskid_points >= target_Skid_Points && flagCollected >= 8 && Application.loadedLevelName == "Level14") || (Totalskid_points >= target_Skid_Points && flagCollected >= 10 && Application.loadedLevelName == "Level15") ||
                    (Totalskid_points >= target_Skid_Points && flagCollected >= 5 && Application.loadedLevelName == "Level20") || (Totalskid_points >= target_Skid_Points && flagCollected >= 8 && Application.loadedLevelName == "Level21") ||
                    (Totalskid_points >= target_Skid_Points && flagCollected >= 10 && Application.loadedLevelName == "Level22") || (Totalskid_points >= target_Skid_Points && flagCollected >= 4 && Application.loadedLevelName == "Level27") ||
                    (Totalskid_points >= target_Skid_Points && flagCollected >= 6 && Application.loadedLevelName == "Level28") || (Totalskid_points >= target_Skid_Points && flagCollected >= 8 && Application.loadedLevelName == "Level29"))
                {
                    flag_tick.SetActive(true);
                    flag_cross.SetActive(false);
                    drift_points_tick.SetActive(true);
                    drift_points_cross.SetActive(false);
                    print("when both conditions false");
                }
                print("when complete boolean false");
                current_Status = GameStatus.Game_Failed;
            }
        }
        else if ((Totalskid_points >= target_Skid_Points && flagCollected < 5 && Application.loadedLevelName == "Level6") || (Totalskid_points >= target_Skid_Points && flagCollected < 8 && Application.loadedLevelName == "Level7") ||
            (Totalskid_points >= target_Skid_Points && flagCollected < 11 && Application.loadedLevelName == "Level8") || (Totalskid_points >= target_Skid_Points && flagCollected < 4 && Application.loadedLevelName == "Level13") ||
            (Totalskid_points >= target_Skid_Points && flagCollected < 8 && Application.loadedLevelName == "Level14") || (Totalskid_points >= target_Skid_Points && flagCollected < 10 && Application.loadedLevelName == "Level15") ||
            (Totalskid_points >= target_Skid_Points && flagCollected < 5 && Application.loadedLevelName == "Level20") || (Totalskid_points >= target_Skid_Points && flagCollected < 8 && Application.loadedLevelName == "Level21") ||
            (Totalskid_points >= target_Skid_Points && flagCollected < 10 && Application.loadedLevelName == "Level22") || (Totalskid_points >= target_Skid_Points && flagCollected < 4 && Application.loadedLevelName == "Level27") ||
            (Totalskid_points >= target_Skid_Points && flagCollected < 6 && Application.loadedLevelName == "Level28") || (Totalskid_points >= target_Skid_Points && flagCollected < 8 && Application.loadedLevelName == "Level29"))
        {
            // Reached when the points meet the target but the flags fall short, for example Level7
            // with 12000 banked against 10000 and 6 flags against 8.
            current_Status = GameStatus.Game_Failed;
            flag_tick.SetActive(false);
            flag_cross.SetActive(true);
            drift_points_tick.SetActive(true);
            drift_points_cross.SetActive(false);
        }
        else if ((Totalskid_points < target_Skid_Points && flagCollected >= 5 && Application.loadedLevelName == "Level6") || (Totalskid_points < target_Skid_Points && flagCollected >= 8 && Application.loadedLevelName == "Level7") ||
            (Totalskid_points < target_Skid_Points && flagCollected >= 11 && Application.loadedLevelName == "Level8") || (Totalskid_points < target_Skid_Points && flagCollected >= 4 && Application.loadedLevelName == "Level13") ||
            (Totalskid_points < target_Skid_Points && flagCollected >= 8 && Application.loadedLevelName == "Level14") || (Totalskid_points < target_Skid_Points && flagCollected >= 10 && Application.loadedLevelName == "Level15") ||
            (Totalskid_points < target_Skid_Points && flagCollected >= 5 && Application.loadedLevelName == "Level20") || (Totalskid_points < target_Skid_Points && flagCollected >= 8 && Application.loadedLevelName == "Level21") ||
            (Totalskid_points < target_Skid_Points && flagCollected >= 10 && Application.loadedLevelName == "Level22") || (Totalskid_points < target_Skid_Points && flagCollected >= 4 && Application.loadedLevelName == "Level27") ||
            (Totalskid_points < target_Skid_Points && flagCollected >= 6 && Application.loadedLevelName == "Level28") || (Totalskid_points < target_Skid_Points && flagCollected >= 8 && Application.loadedLevelName == "Level29"))
        {
            // Reached when the flags meet the minimum but the points fall short, for example
            // Level13 with 9000 banked against 15000 and 4 flags.
            current_Status = GameStatus.Game_Failed;
            flag_tick.SetActive(true);
            flag_cross.SetActive(false);
            drift_points_tick.SetActive(false);
            drift_points_cross.SetActive(true);
        }
        else if ((Totalskid_points < target_Skid_Points && flagCollected < 5 && Application.loadedLevelName == "Level6") || (Totalskid_points < target_Skid_Points && flagCollected < 8 && Application.loadedLevelName == "Level7") ||
            (Totalskid_points < target_Skid_Points && flagCollected < 11 && Application.loadedLevelName == "Level8") || (Totalskid_points < target_Skid_Points && flagCollected < 4 && Application.loadedLevelName == "Level13") ||
            (Totalskid_points < target_Skid_Points && flagCollected < 8 && Application.loadedLevelName == "Level14") || (Totalskid_points < target_Skid_Points && flagCollected < 10 && Application.loadedLevelName == "Level15") ||
            (Totalskid_points < target_Skid_Points && flagCollected < 5 && Application.loadedLevelName == "Level20") || (Totalskid_points < target_Skid_Points && flagCollected < 8 && Application.loadedLevelName == "Level21") ||
            (Totalskid_points < target_Skid_Points && flagCollected < 10 && Application.loadedLevelName == "Level22") || (Totalskid_points < target_Skid_Points && flagCollected < 4 && Application.loadedLevelName == "Level27") ||
            (Totalskid_points < target_Skid_Points && flagCollected < 6 && Application.loadedLevelName == "Level28") || (Totalskid_points < target_Skid_Points && flagCollected < 8 && Application.loadedLevelName == "Level29"))
        {
            // Both fall short, for example Level6 with 7000 banked against 8000 and 3 flags.
            current_Status = GameStatus.Game_Failed;
            flag_tick.SetActive(false);
            flag_cross.SetActive(true);
            drift_points_tick.SetActive(false);
            drift_points_cross.SetActive(true);
            print("when both conditions false");
        }
    }

    /// <summary>
    /// Banks a finished drift after 16 passes (0.5 per pass up to 8) unless skid_counter cancels it
    /// first. Example: a 250-point drift keeps x3, so 750 is added, while an 80-point drift is
    /// forced to x1 and adds 80. total_skid_points may then complete the level, and the drift state
    /// is cleared for the next drift.
    /// </summary>
    IEnumerator skid_CountDelay()
    {
        while (delay_counter < 8)
        {
            delay_counter += 0.5f;
            yield return new WaitForSeconds(0.0f);
        }
        // Drifts under 100 points never reach a combo band, so they bank at face value.
        if (skid_points < 100)
        {
            combo_Multiply_Value = 1;
        }
        Totalskid_points = Totalskid_points + (skid_points * combo_Multiply_Value);
        total_skid_points();
        // skid_points and temp_skid are cleared together, so the next rise starts a new drift from
        // zero.
        skid_points = 0;
        temp_skid = 0;
        delay_counter = 0;
        if (comboText)
        {
            comboText.text = string.Empty;
        }
        skid_text.text = string.Empty;
        combo_Multiply_Value = 1;
        StopCoroutine("skid_CountDelay");
    }

    // --------> Button Functions
    public void onPauseClick()
    {

        // Unless ads are removed, each press shows the banners and requests an interstitial.
        if (PlayerPrefs.GetInt("Removeads") == 0)
        {
            AdsManager.Instance.showBanner();
            AdsManager.Instance.showBanner1();
            AdsManager.Instance.unityYaInterstitialOnQuit();
        }

        // The status becomes Game_Pause even on the press that toggles isPause back to false. That
        // press leaves time and panels unchanged, so play restarts only through a handler that
        // sets time and status, such as onResumeClick.
        current_Status = GameStatus.Game_Pause;
        isPause = !isPause;
        if (isPause)
        {
            pauseDialogue.SetActive(true);
            gamePlayDialogue.SetActive(false);
            completeDialogue.SetActive(false);
            failedDialogue.SetActive(false);
            if (map)
            {
                map.SetActive(false);
            }
            popUpAd_pause();
            // A time scale of 0 halts physics, the timed-level clock and Invoke delays while the
            // pause panel is up.
            Time.timeScale = 0;
        }
        PlaySound.instance.PlayButtonSound();
    }
    /// <summary>
    /// Returns to play: it hides the banners, sets Game_Play and normal time at once (and again
    /// through time_Scale1 after 40 passes), and restores the gameplay panel and map.
    /// </summary>
    public void onResumeClick()
    {
        if (PlayerPrefs.GetInt("Removeads") == 0)
        {
            AdsManager.Instance.hideBanner();
            AdsManager.Instance.hideBanner1();
        }

        current_Status = GameStatus.Game_Play;
        Time.timeScale = 1f;

        StartCoroutine("time_Scale1");
        isPause = false;
        pauseDialogue.SetActive(false);
        gamePlayDialogue.SetActive(true);
        completeDialogue.SetActive(false);
        failedDialogue.SetActive(false);
        if (map)
        {
            map.SetActive(true);
        }
        PlaySound.instance.PlayButtonSound();
    }
    /// <summary>
    /// Leaves for LevelSceneName after a three-second Invoke. Time is set to 1 first because Invoke
    /// counts scaled time and would never fire while time stood at 0.
    /// </summary>
    public void onMenuClick()
    {
        homebool = true;

        Time.timeScale = 1f;

        StartCoroutine("time_Scale1");
        isLevelShow = true;
        next_level = string.Empty;
        if (loading_panel)
        {
            loading_panel.SetActive(true);
        }
        Invoke("start_loading", 3f);
        PlaySound.instance.PlayButtonSound();
    }
    /// <summary>
    /// Hides every panel and replaces the scene with LevelSceneName. Menu and next both end here,
    /// so homebool and nextbool, which survive the load as statics, are the only record of which
    /// button was pressed.
    /// </summary>
    void start_loading()
    {
        pauseDialogue.SetActive(false);
        gamePlayDialogue.SetActive(false);
        completeDialogue.SetActive(false);
        failedDialogue.SetActive(false);
        SceneManager.LoadScene(LevelSceneName, LoadSceneMode.Single);
    }
    /// <summary>
    /// Takes the same path as onMenuClick, but hides only the second banner, marks nextbool and
    /// leaves Camera_Manager.camera_NO at 1 across the load.
    /// </summary>
    public void onNextClick()
    {
        if (PlayerPrefs.GetInt("Removeads") == 0)
        {
            AdsManager.Instance.hideBanner1();
        }
        nextbool = true;
        Time.timeScale = 1f;
        StartCoroutine("time_Scale1");
        Camera_Manager.camera_NO = 1;
        isLevelShow = true;
        if (loading_panel)
        {
            loading_panel.SetActive(true);
        }
        Invoke("start_loading", 3f);
        PlaySound.instance.PlayButtonSound();
    }
    /// <summary>
    /// Restarts in place through reset_all instead of reloading. Stopping time_Scale0 keeps a
    /// freeze scheduled by a failure from landing on the new run; the camera index goes back to 0
    /// and switch_Camera is called on the car.
    /// </summary>
    public void onRestartClick()
    {
        Time.timeScale = 1f;
        StopCoroutine("time_Scale0");
        StartCoroutine("time_Scale1");
        reset_all();
        Camera_Manager.camera_NO = 0;
        switch_Camera();
        PlaySound.instance.PlayButtonSound();
    }
    /// <summary>
    /// Full restart by reloading the active scene, so OnEnable and Start rebuild everything. Time
    /// is set first because Time.timeScale outlives the load.
    /// </summary>
    public void onRestartLevel()
    {
        Time.timeScale = 1f;
        StartCoroutine("time_Scale1");
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        PlaySound.instance.PlayButtonSound();
    }
    public void fbShare()
    {
        Application.OpenURL(string.Empty);
    }
    public void respawn_StuckVehicle()
    {
    }
    /// <summary>
    /// Offers at most one respawn per cooldown. With reset_chance at 1 the free respawn button
    /// shows, at 0 the video revive, and once both are spent the level fails through
    /// Respawn_dialogue(false). From a fresh run: the first call offers Respawn, the second Watch
    /// Video, and the third fails. After the failing call isRespawn stays false, because no
    /// cooldown is started.
    /// </summary>
    public void respawn_vehicle()
    {
        if (isRespawn)
        {
            isRespawn = false;
            // Halt keeps Update idle until Respawn_dialogue sets Game_Revive or Game_Failed.
            current_Status = GameStatus.Halt;
            switch (reset_chance)
            {
                case 0:
                    Respawn_dialogue(true);
                    // reset_chance drops to -1 here, so the next offer fails the level.
                    reset_chance--;
                    respawn_Button.SetActive(false);
                    watchVideo_Button.SetActive(true);
                    if (watch_video_text)
                    {
                        watch_video_text.text = "Watch Video To Revive";
                    }
                    break;
                case 1:
                    Respawn_dialogue(true);
                    // After the free respawn the count is 0, so the next offer is the video
                    // revive.
                    reset_chance--;
                    respawn_Button.SetActive(true);
                    watchVideo_Button.SetActive(false);
                    if (watch_video_text)
                    {
                        watch_video_text.text = "Respawn";
                    }
                    break;
                default:
                    Respawn_dialogue(false);
                    break;
            }
        }
    }
    /// <summary>
    /// Reopens respawning after 50 passes (0.5 per pass up to 25). Any StopAllCoroutines in that
    /// window cancels it, and respawning stays closed until it is started again.
    /// </summary>
    IEnumerator isRespawnDelay()
    {
        float i = 0;
        while (i < 25)
        {
            i += 0.5f;
            yield return new WaitForSeconds(0.0f);
        }
        isRespawn = true;
    }
    /// <summary>
    /// Hands off to the Camera_Manager on the spawned car, so it needs current_car.
    /// </summary>
    public void switch_Camera()
    {
        current_car.GetComponent<Camera_Manager>().switch_camera();
    }
    /// <summary>
    /// Random.Range with integers excludes the upper bound, so with four cameras the index is 1, 2
    /// or 3 and camera 0 is never picked.
    /// </summary>
    public void switch_Camera_BeforeComplete()
    {
        Camera_Manager.camera_NO = Random.Range(1, current_car.GetComponent<Camera_Manager>().player_Cameras.Length);
        current_car.GetComponent<Camera_Manager>().switch_camera();
    }
    /// <summary>
    /// StopAllCoroutines cancels everything this component is running, including a pending drift
    /// banking, delay_rig, isRespawnDelay and the time-scale coroutines. true shows the revive
    /// panel in Game_Revive; false fails the level, which Update handles on the next frame.
    /// </summary>
    public void Respawn_dialogue(bool status)
    {
        StopAllCoroutines();
        if (status)
        {
            current_Status = GameStatus.Game_Revive;
            gamePlayDialogue.SetActive(false);
        }
        else
        {
            current_Status = GameStatus.Game_Failed;
            StopAllCoroutines();
            set_loading_text(loading_text, string.Empty);
        }
        respawnDialogue.SetActive(status);

    }
    /// <summary>
    /// Clears any earlier coroutines and text, starts the loading animation and a new cooldown, and
    /// asks AdsManager for a rewarded video with grant_revive_reward as the callback.
    /// </summary>
    public void watch_videoTo_Revice()
    {
        StopAllCoroutines();
        set_loading_text(loading_text, string.Empty);
        StartCoroutine("loadingVideo_text");
        StartCoroutine("isRespawnDelay");
        AdsManager.Instance.ShowRewardedVideo(grant_revive_reward);
    }
    /// <summary>
    /// Reward path: it starts rest_position on the car's controller by name, so that controller
    /// needs a coroutine of that name, and then returns to play.
    /// </summary>
    public void grant_revive_reward()
    {
        current_car.GetComponent<RCC_CarControllerV3>().StartCoroutine("rest_position");
        respawnDialogue.SetActive(false);
        gamePlayDialogue.SetActive(true);
        current_Status = GameStatus.Game_Play;
    }
    /// <summary>
    /// Free respawn path: the same return to play as the reward, plus a new cooldown, with both
    /// panels null-checked.
    /// </summary>
    public void Revive_chance()
    {
        StartCoroutine("isRespawnDelay");
        current_car.GetComponent<RCC_CarControllerV3>().StartCoroutine("rest_position");
        if (respawnDialogue)
        {
            respawnDialogue.SetActive(false);
        }
        if (gamePlayDialogue)
        {
            gamePlayDialogue.SetActive(true);
        }
        current_Status = GameStatus.Game_Play;
    }
    /// <summary>
    /// Cycles the dots every third pass over 51 passes, shows Video Not Found! at pass 37 and
    /// clears the text at pass 50, whatever the video did. Its closing StopAllCoroutines comes one
    /// pass after isRespawnDelay, started in the same call, has finished, so the cooldown still
    /// ends; anything else still running is stopped.
    /// </summary>
    IEnumerator loadingVideo_text()
    {
        float i = 0;
        while (i <= 50)
        {
            i++;
            if (i == 1)
            {
                set_loading_text(loading_text, "Loading");
            }
            else if (i == 4)
            {
                set_loading_text(loading_text, "Loading.");
            }
            else if (i == 7)
            {
                set_loading_text(loading_text, "Loading..");
            }
            else if (i == 10)
            {
                set_loading_text(loading_text, "Loading...");
            }
            else if (i == 13)
            {
                set_loading_text(loading_text, "Loading");
            }
            else if (i == 16)
            {
                set_loading_text(loading_text, "Loading.");
            }
            else if (i == 19)
            {
                set_loading_text(loading_text, "Loading..");
            }
            else if (i == 22)
            {
                set_loading_text(loading_text, "Loading...");
            }
            else if (i == 25)
            {
                set_loading_text(loading_text, "Loading");
            }
            else if (i == 28)
            {
                set_loading_text(loading_text, "Loading.");
            }
            else if (i == 31)
            {
                set_loading_text(loading_text, "Loading..");
            }
            else if (i == 34)
            {
                set_loading_text(loading_text, "Loading...");
            }
            else if (i == 37)
            {
                set_loading_text(loading_text, "Video Not Found!");
            }
            else if (i == 50)
            {
                set_loading_text(loading_text, string.Empty);
            }
            yield return new WaitForSeconds(0.0f);
        }
        StopAllCoroutines();
    }
    /// <summary>
    /// Writes only when the text object is active in the hierarchy, so a hidden label keeps its old
    /// text.
    /// </summary>
    void set_loading_text(Text tex, string st)
    {
        if (tex.gameObject.activeInHierarchy)
        {
            tex.text = st;
        }
    }
    //----> Race level complete
    public void RaceComplete()
    {
        // Update runs the complete flow on the next frame, with the same progress save and payout
        // as drift levels.
        current_Status = GameStatus.Game_Complete;
    }


}
