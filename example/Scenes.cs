// The host's part of Unity's editor: it builds in code the scenes the scripts expect, with the
// objects, names, tags and inspector values they read. Art is blank placeholders.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Level scenes are named Level0 to Level14. Each level panel in the store gets this many
    /// buttons.
    /// </summary>
    public const int LevelCount = 15;

    /// <summary>Level types as Game_Manager's and Lap_System's level lists imply.</summary>
    public static readonly Dictionary<string, Game_Manager.LevelType> LevelTypes = new Dictionary<string, Game_Manager.LevelType>
    {
        ["Level3"] = Game_Manager.LevelType.Opponent_AndDrift,
        ["Level4"] = Game_Manager.LevelType.Opponent_AndDrift,
        ["Level6"] = Game_Manager.LevelType.flagCollection,
        ["Level7"] = Game_Manager.LevelType.flagCollection,
        ["Level8"] = Game_Manager.LevelType.flagCollection,
        ["Level13"] = Game_Manager.LevelType.flagCollection,
        ["Level14"] = Game_Manager.LevelType.flagCollection,
    };

    /// <summary>Build order: Splash 0, Store 1, Level0 to Level14 at 2 to 16.</summary>
    public static void Register()
    {
        // The order of AddScene calls fixes the build indices: Main loads index 0, so Splash must
        // come first.
        Engine.AddScene("Splash", BuildSplash);
        Engine.AddScene("Store", BuildStore);
        for (int i = 0; i < LevelCount; i++)
        {
            // level is declared inside the loop, so each lambda captures its own copy. Capturing i
            // instead would make every scene build "Level15", the value i has after the loop.
            string level = "Level" + i;
            Engine.AddScene(level, () => BuildLevel(level));
        }
    }

    /// <summary>
    /// SetParent is passed false so the local transform is kept. active sets only this object's own
    /// flag, so a child created active under an inactive parent still stays hidden.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Makes a new object carrying one component of type T and returns that component.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() =>
        Obj(name, parent, active).AddComponent<T>();

    /// <summary>
    /// Every loading panel gets a child slider named LoadingBar.
    /// </summary>
    static Slider Bar(GameObject parent) => Add<Slider>("LoadingBar", parent);

    /// <summary>
    /// Makes numbered placeholders: ("Meter", 5) gives Meter0 to Meter4.
    /// </summary>
    static T[] Assets<T>(string name, int count) where T : Object, new() =>
        Enumerable.Range(0, count).Select(i => new T { name = name + i }).ToArray();

    /// <summary>
    /// Store and every level call this, so each scene builds its own PlaySound and SoundsAll.
    /// PlaySound's music source carries the "music" clip and is listed as an awake source. Effects
    /// go through a separate child source.
    /// </summary>
    static void Sounds()
    {
        var play = Add<PlaySound>("PlaySound");
        var music = play.gameObject.AddComponent<AudioSource>();
        music.clip = new AudioClip { name = "music" };
        play.awakeAudioSources = new[] { music };
        play.awakeSoundSources = new[] { Add<AudioSource>("EffectsSource", play.gameObject) };
        play.buttonClickSound = new AudioClip { name = "click" };
        var all = Add<SoundsAll>("SoundsAll");
        all.tapSource = all.gameObject.AddComponent<AudioSource>();
        all.tapClip = new AudioClip { name = "tap" };
    }

    /// <summary>
    /// Splash scene: the data, audio settings, ads and purchase managers sit at root level beside
    /// the splash panel and its bar.
    /// </summary>
    public static void BuildSplash()
    {
        Add<Data_Utility>("Data_Utility");
        Add<MyAudioSettings>("MyAudioSettings");
        Add<AdsManager>("AdsManager");
        Add<Purchase_Manager>("Purchase_Manager");
        var splash = Add<Splash>("SplashPanel");
        splash.loadingSlider = Bar(splash.gameObject);
    }

    public static void BuildStore()
    {
        Sounds();
        // The canvas is a root object, and its panels and dialogs hang under it.
        var canvas = Obj("Canvas");
        var mainCamera = Add<Camera>("MainCamera");
        mainCamera.gameObject.AddComponent<SmoothCamera2D>();
        var menuCamera = Add<Camera>("MenuCamera");

        var menu = Add<Menu_Manager>("Menu_Manager");
        menu.menu = Obj("MenuPanel", canvas);
        menu.removeadsBtn = Obj("RemoveAdsButton", menu.menu);
        menu.soundOn = Obj("SoundOnIcon", menu.menu);
        menu.soundOff = Obj("SoundOffIcon", menu.menu);
        menu.musicOn = Obj("MusicOnIcon", menu.menu);
        menu.musicOff = Obj("MusicOffIcon", menu.menu);
        // The dialogs start hidden, and "open" or the menu's own buttons show them.
        menu.modeSelectionDialog = Obj("ModeSelectionDialog", canvas, false);
        menu.modeSelectionDialog.AddComponent<ModeSelection>();
        menu.quitDialogue = Obj("QuitDialog", canvas, false);
        menu.settingDialogue = Obj("SettingsDialog", canvas, false);
        // The dropdown sits inside the hidden settings dialog. "pick QualityDropdown n" still
        // finds it, because Find falls back to inactive objects.
        menu.quality_dropdown = Add<Dropdown>("QualityDropdown", menu.settingDialogue);
        var loading = Add<Loading_Level>("LoadingPanel", canvas, false);
        // The store's loading panel is marked temporary. The one built for levels keeps the
        // default.
        loading.isTempLoading = true;
        loading.loadingSlider = Bar(loading.gameObject);
        menu.loading_panel = loading.gameObject;
        menu.testgameplaypanel = Obj("TestGameplayPanel", canvas, false);
        menu.mainCamera = mainCamera;
        menu.menuCamera = menuCamera;

        // The store panel starts hidden and shares both cameras with Menu_Manager.
        var store = Add<Store_Manager>("StorePanel", canvas, false);
        menu.Store_Panel = store.gameObject;
        store.Menu_Panel = menu.menu;
        store.main_camera = mainCamera.gameObject;
        store.mainCamera = mainCamera;
        store.menuCamera = menuCamera;
        // The rig and the two poses are empty roots. The two poses differ only in the positions
        // set here.
        store.camera_rotation = Obj("CameraRig");
        store.lerpPosObj = Obj("EnginePose");
        store.lerpPosObj.transform.position = new Vector3(0f, 1f, -4f);
        store.lerpPosObjOrg = Obj("MenuPose");
        store.lerpPosObjOrg.transform.position = new Vector3(0f, 2f, -8f);
        store.carStartPosition = Obj("CarStartPosition");
        // Five meter sprites, Meter0 to Meter4, the same count as the five cars built below.
        store.images_for_speed_meter = Assets<Sprite>("Meter", 5);
        store.meter_image = Add<Image>("SpeedMeter", store.gameObject).gameObject;
        store.Cash_text = Add<Text>("CashText", store.gameObject);
        store.Vehicle_Price_Text = Add<Text>("PriceText", store.gameObject);
        // One price per car, with car 0 at 0.
        store.Vehicle_Prices = new[] { 0, 2000, 4000, 6000, 8000 };
        store.Start_Btn = Obj("StartButton", store.gameObject);
        store.Buy_Btn = Obj("BuyButton", store.gameObject);
        store.Next_Btn = Obj("NextButton", store.gameObject);
        store.Previous_Btn = Obj("PreviousButton", store.gameObject);
        store.purchase_AlCars_btn = Obj("BuyAllCarsButton", store.gameObject);
        store.Not_Enough_Cash = Add<Text>("NotEnoughCashText", store.gameObject).gameObject;
        store.purchased_text = Add<Text>("PurchasedText", store.gameObject).gameObject;
        store.drift_UpgradeObj = Obj("DriftUpgradeDialog", store.gameObject, false);
        store.DriftCash_text1 = Add<Text>("DriftPrice1", store.drift_UpgradeObj);
        store.DriftCash_text2 = Add<Text>("DriftPrice2", store.drift_UpgradeObj);
        // A flat list of twelve values. The dialog has two text fields, DriftPrice1 and
        // DriftPrice2, for showing them.
        store.drift_Prices = new[] { 500, 1000, 800, 1500, 1000, 2000, 1200, 2500, 1500, 3000, 2000, 4000 };
        // The rewarded dialog is not assigned to any store field. Its two children are reached
        // through their own fields and stay hidden while it is.
        var rewarded = Obj("RewardedDialog", store.gameObject, false);
        store.Not_Enough_CashOnDialogue = Obj("NotEnoughCashNotice", rewarded, false);
        store.loading_text_Video = Add<Text>("VideoLoadingText", rewarded);
        store.Drift_Slider = Add<Slider>("DriftSlider", store.gameObject);
        store.Speed_Slider = Add<Slider>("SpeedSlider", store.gameObject);
        store.Brake_Slider = Add<Slider>("BrakeSlider", store.gameObject);

        store.PlayerObj = new GameObject[5];
        store.carsforsound = new GameObject[5];
        store.carsforsounds_exhaust = new GameObject[5];
        var wheels = new GameObject[5];
        // Index i makes one set for car i: a root display object with AutoRotate and HoriPivot,
        // and a root showroom car whose RCC controller starts disabled. The showroom car holds a
        // wheel and an exhaust, and the exhaust holds a hidden Smoke object. Show reports "exhaust
        // smoke" once a Smoke child is active under an enabled car.
        for (int i = 0; i < 5; i++)
        {
            store.PlayerObj[i] = Obj("PlayerObj" + i, null, false);
            store.PlayerObj[i].AddComponent<AutoRotate>();
            store.PlayerObj[i].AddComponent<HoriPivot>();
            store.carsforsound[i] = Obj("ShowroomCar" + i, null, false);
            store.carsforsound[i].AddComponent<RCC_CarControllerV3>().enabled = false;
            wheels[i] = Obj("Wheel" + i, store.carsforsound[i]);
            store.carsforsounds_exhaust[i] = Obj("Exhaust" + i, store.carsforsound[i]);
            Obj("Smoke" + i, store.carsforsounds_exhaust[i], false);
        }
        // The separate wheel fields take the wheels in car order.
        store.car1Wheel = wheels[0];
        store.car2Wheel = wheels[1];
        store.car3Wheel = wheels[2];
        store.car4Wheel = wheels[3];
        store.car5Wheel = wheels[4];
        store.canvas_rcc = Obj("RCC_Canvas");
        // The mobile buttons get a one-slot controller array whose slot is left empty.
        store.canvas_rcc.AddComponent<RCC_MobileButtons>().carControllers = new RCC_CarControllerV3[1];
        store.canvas_rcc.AddComponent<RCC_DashboardInputs>();

        // Levels load through a Splash marked isGameLevel, separate from the Splash of the splash
        // scene.
        var levelLoading = Add<Splash>("LevelLoadingPanel", canvas, false);
        levelLoading.isGameLevel = true;
        levelLoading.loadingSlider = Bar(levelLoading.gameObject);
        var snow = Add<Level_ScreenSimple>("SnowLevelsPanel", canvas, false);
        var mountains = Add<Level_ScreenSimple>("MountainLevelsPanel", canvas, false);
        var snowButtons = Obj("SnowLevels", snow.gameObject);
        var mountainButtons = Obj("MountainLevels", mountains.gameObject);
        // Every level button starts non-interactable, so Show lists no open levels until a script
        // unlocks some.
        for (int i = 0; i < LevelCount; i++)
        {
            Add<Button>("SnowLevel" + i, snowButtons).interactable = false;
            Add<Button>("MountainLevel" + i, mountainButtons).interactable = false;
        }
        // Both panels get the same two button groups, so either panel can reach the snow and the
        // mountain buttons.
        foreach (var panel in new[] { snow, mountains })
        {
            panel.snowAllLevels = snowButtons;
            panel.mountainsAllLevels = mountainButtons;
            panel.store_Panel = store.gameObject;
            panel.loadingPanel = levelLoading.gameObject;
        }
        store.snowLevels_Panel = snow.gameObject;
        store.mountainsLevels_panel = mountains.gameObject;

        var browser = Add<Level_Screen>("LevelScreenPanel", canvas, false);
        browser.level_Image = Add<Image>("LevelImage", browser.gameObject);
        // Ten images, LevelImage0 to LevelImage9, for the level browser.
        browser.levels_Sprites = Assets<Sprite>("LevelImage", 10);
        browser.locked_Image = Obj("LockedImage", browser.gameObject);
        browser.level_Objective_Text = Add<Text>("ObjectiveText", browser.gameObject);
        browser.more_levels_text = Obj("MoreLevelsText", browser.gameObject, false);
        browser.Previous_Btn = Obj("PreviousLevelButton", browser.gameObject);
        browser.Next_Btn = Obj("NextLevelButton", browser.gameObject);
        browser.start_button = Obj("StartLevelButton", browser.gameObject);
        browser.loadingPanel = levelLoading.gameObject;
        browser.store_Panel = store.gameObject;
        store.level_panel = browser.gameObject;

        // TapButton has a collider, so "tap TapButton" sends it OnMouseDown. Its effect is a
        // prefab and is in no scene until instantiated.
        var tap = Add<ButtonF>("TapButton");
        tap.gameObject.AddComponent<Collider>();
        tap.effectToPlay = Engine.Prefab("TapEffect").transform;
        tap.effectPos = new Vector3(0f, 1f, 0f);
    }

    /// <summary>
    /// Player cars are prefabs and only enter the scene once instantiated, and only they get
    /// isPlayer set. The opponent is built as a plain scene object.
    /// </summary>
    static GameObject Car(string name, bool prefab)
    {
        var car = prefab ? Engine.Prefab(name) : Obj(name);
        car.AddComponent<RCC_CarControllerV3>();
        car.AddComponent<Rigidbody>();
        car.AddComponent<Collider>();
        car.AddComponent<Lap_System>().isPlayer = prefab;
        return car;
    }

    public static void BuildLevel(string level)
    {
        var gm = Add<Game_Manager>("Game_Manager");
        // Level type comes from LevelTypes, so for example Level6 is flagCollection and Level0 is
        // SimpleDrift.
        gm.current_Level_Type = LevelTypes.TryGetValue(level, out var type) ? type : Game_Manager.LevelType.SimpleDrift;
        // 70 matches the number of checkpoint objects built below.
        gm.total_Positions = 70;
        gm.target_Skid_Points = 3000;

        gm.all_vehicles = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Each of the five car prefabs is tagged Player and carries three cameras, and only
            // Camera0 starts active.
            var car = gm.all_vehicles[i] = Car("Car" + i, true);
            car.tag = "Player";
            var cameras = car.AddComponent<Camera_Manager>();
            cameras.player_Cameras = new GameObject[3];
            for (int c = 0; c < 3; c++)
            {
                cameras.player_Cameras[c] = Obj("Camera" + c, car, c == 0);
                cameras.player_Cameras[c].AddComponent<Camera>();
            }
        }
        gm.instantiate_point = Obj("SpawnPoint");
        gm.instantiateOpp_point = Obj("OpponentSpawnPoint");
        // The opponent starts at the opponent spawn point, (3, 0, 0).
        gm.instantiateOpp_point.transform.position = new Vector3(3f, 0f, 0f);
        gm.oppo_vehicles1 = Car("Opponent", false);
        gm.oppo_vehicles1.transform.position = gm.instantiateOpp_point.transform.position;

        // The ground renderer has its own material. Show prints that material's texture and the
        // current skybox, so texture and skybox changes become visible.
        var ground = Add<MeshRenderer>("Ground");
        ground.material = new Material { name = "GroundMaterial" };
        gm.planeForTextureChange = ground;
        gm.plane_mat = new[] { new Texture { name = "HillGround" }, new Texture { name = "SnowGround" } };
        gm.ForNewEnv = new Material { name = "HillSkybox" };
        gm.snowParticles = Obj("SnowEffect");
        gm.skyboxSnow = Obj("SnowSkybox");

        // Checkpoints are named "1" to "70" and tagged LapCollider. "drive Car0 1 70" enters each
        // of them, since Enter matches by tag and by that number as the name.
        for (int i = 1; i <= gm.total_Positions; i++)
        {
            var checkpoint = Obj(i.ToString());
            checkpoint.tag = "LapCollider";
            checkpoint.AddComponent<Collider>();
        }
        // Flags are Flag1 to Flag33, tagged "flag", and can be entered with "enter Car0 flag
        // Flag5".
        for (int i = 1; i <= 33; i++)
        {
            var flag = Obj("Flag" + i);
            flag.tag = "flag";
            flag.AddComponent<Collider>();
        }
        // finish has no tag or collider of its own.
        Obj("finish");
        // The snowball is a prefab tagged snowball, and eight empty points are built for it in
        // every level. Only Level10 gets the snowballsInstan trigger.
        var ball = gm.snowBallsLevel10 = Engine.Prefab("Snowball");
        ball.tag = "snowball";
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<Collider>();
        var points = Enumerable.Range(1, 8).Select(i => Obj("BallPoint" + i)).ToArray();
        gm.position1Level10 = points[0];
        gm.position2Level10 = points[1];
        gm.position3Level10 = points[2];
        gm.position4Level10 = points[3];
        gm.position5Level10 = points[4];
        gm.position6Level10 = points[5];
        gm.position7Level10 = points[6];
        gm.position8Level10 = points[7];
        if (level == "Level10")
        {
            var trigger = Obj("SnowballTrigger");
            trigger.tag = "snowballsInstan";
            trigger.AddComponent<Collider>();
        }

        var canvas = Obj("Canvas");
        // The wrong-way image starts disabled, with its animator disabled too.
        var wrongWay = Add<Image>("wrongway", canvas);
        wrongWay.enabled = false;
        wrongWay.gameObject.AddComponent<Animator>().enabled = false;
        // Totalflagtext is not assigned to any field.
        Add<Text>("Totalflagtext", canvas);
        gm.map = Obj("Map", canvas);
        gm.game_Objective_obj = Obj("ObjectivePanel", canvas);
        gm.Game_Objective_Text = Add<Text>("ObjectiveText", gm.game_Objective_obj);
        // The gameplay texts sit inside the hidden gameplay dialog, so they stay out of Show until
        // the dialog is shown.
        gm.gamePlayDialogue = Obj("GamePlayDialog", canvas, false);
        gm.skid_text = Add<Text>("SkidText", gm.gamePlayDialogue);
        gm.Totalskid_text = Add<Text>("TotalSkidText", gm.gamePlayDialogue);
        gm.comboText = Add<Text>("ComboText", gm.gamePlayDialogue);
        gm.flagCollected_text = Add<Text>("FlagText", gm.gamePlayDialogue);
        gm.showTimerforLastLevels = Add<Text>("TimerText", gm.gamePlayDialogue);
        gm.driftBg = Obj("DriftBg", gm.gamePlayDialogue, false);
        gm.pauseDialogue = Obj("PauseDialog", canvas, false);
        gm.completeDialogue = Obj("CompleteDialog", canvas, false);
        gm.Current_Skid_Points = Add<Text>("LevelPoints", gm.completeDialogue);
        gm.Total_Skid_Points = Add<Text>("TotalCash", gm.completeDialogue);
        gm.flagCollected_text_Completed = Add<Text>("FlagsCollected", gm.completeDialogue);
        gm.failedDialogue = Obj("FailedDialog", canvas, false);
        // The objectives root is active but every tick and cross starts hidden. Show names the
        // ones that become active, through its Tick and Cross suffixes.
        var objectives = Obj("ResultObjectives", canvas);
        gm.drift_points_tick = Obj("DriftPointsTick", objectives, false);
        gm.drift_points_cross = Obj("DriftPointsCross", objectives, false);
        gm.position_tick = Obj("PositionTick", objectives, false);
        gm.position_cross = Obj("PositionCross", objectives, false);
        gm.flag_tick = Obj("FlagTick", objectives, false);
        gm.flag_cross = Obj("FlagCross", objectives, false);
        gm.respawnDialogue = Obj("RespawnDialog", canvas, false);
        gm.respawn_Button = Obj("RespawnButton", gm.respawnDialogue);
        gm.watchVideo_Button = Obj("WatchVideoButton", gm.respawnDialogue);
        gm.watch_video_text = Add<Text>("RespawnText", gm.respawnDialogue);
        gm.loading_text = Add<Text>("VideoLoadingText", gm.respawnDialogue);
        var loading = Add<Loading_Level>("LoadingPanel", canvas, false);
        loading.loadingSlider = Bar(loading.gameObject);
        gm.loading_panel = loading.gameObject;
        // Sounds are built last, after the canvas.
        Sounds();
    }
}
