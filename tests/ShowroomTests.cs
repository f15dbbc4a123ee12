/*
 * Exercises the car showroom reached through OpenShowroom: switching cars, buying cars and drift
 * upgrades with cash, earning cash from rewarded ads, buying all cars in-app, the engine-rev
 * preview, and the level lists that lead into a level scene. Each action calls a store handler
 * directly, then the test reads shown objects, label text, slider values and Data_Utility statics.
 * Car index, cash and ownership are checked again after NewRun and a reload, so they must be
 * stored rather than only held in memory. The Angle helper turns a wheel rotation into degrees so
 * that per-frame spin can be compared.
 */
using System;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShowroomTests : GameTest
{
    [Fact]
    public void ShowroomShowsAndSwitchesCars()
    {
        // Car 0 starts owned and selected: its controller is enabled, the camera follows it, cash
        // is 0, Start shows instead of Buy, there is no previous car, and the speed slider sits at
        // 0.5.
        var store = OpenShowroom();
        Assert.True(Shown("PlayerObj0"));
        Assert.True(store.carsforsound[0].GetComponent<RCC_CarControllerV3>().enabled);
        Assert.Equal("Meter0", Obj("SpeedMeter").GetComponent<Image>().sprite.name);
        Assert.Equal(store.PlayerObj[0].transform, Obj("MainCamera").GetComponent<SmoothCamera2D>().target);
        Assert.Equal("0", Text("CashText"));
        Assert.True(Shown("StartButton"));
        Assert.False(Shown("BuyButton"));
        Assert.False(Shown("PreviousButton"));
        Assert.Equal(0.5f, store.Speed_Slider.value);

        // Switching to car 1 rewires the mobile buttons and dashboard to that car's controller, so
        // driving input follows the car on show. The unowned car shows a 2000 price and speed 0.6.
        store.Next_Vehicle();
        Assert.True(Shown("PlayerObj1"));
        Assert.False(Shown("PlayerObj0"));
        Assert.True(Shown("ShowroomCar1"));
        Assert.False(Shown("ShowroomCar0"));
        Assert.Same(store.carsforsound[1].GetComponent<RCC_CarControllerV3>(), store.canvas_rcc.GetComponent<RCC_MobileButtons>().carControllers[0]);
        Assert.Same(store.carsforsound[1].GetComponent<RCC_CarControllerV3>(), store.canvas_rcc.GetComponent<RCC_DashboardInputs>().currentCarController);
        Assert.True(Shown("BuyButton"));
        Assert.Equal("Price: 2000", Text("PriceText"));
        Assert.Equal(0.6f, store.Speed_Slider.value);
        Assert.True(Shown("PreviousButton"));

        // Five more presses from car 1 would reach 6, yet the index stops at 4, where Next is
        // hidden, so extra presses go no further.
        for (int i = 0; i < 5; i++)
            store.Next_Vehicle();
        Assert.Equal(4, Data_Utility.Current_Player);
        Assert.False(Shown("NextButton"));
        store.Previous_Vehicle();
        Assert.Equal(3, Data_Utility.Current_Player);
        Assert.True(Shown("PlayerObj3"));
        Assert.False(Shown("PlayerObj4"));

        // The selected car survives a restart.
        NewRun();
        OpenShowroom();
        Assert.Equal(3, Data_Utility.Current_Player);
        Assert.True(Shown("PlayerObj3"));
    }

    [Fact]
    public void BuyACarOnlyWithEnoughCash()
    {
        var store = OpenShowroom();
        // Car 1 costs 2000. With 1999 the purchase falls one short and changes nothing; with 2500
        // it goes through and leaves 2500 − 2000 = 500, which shows in the cash label and is kept
        // after a restart.
        store.Next_Vehicle();
        Data_Utility.Total_Cash = 1999;
        store.Purchase_Vehicle();
        Assert.Equal(1999, Data_Utility.Total_Cash);
        Assert.Equal(0, Data_Utility._Player[1]);
        Assert.True(Shown("BuyButton"));

        Data_Utility.Total_Cash = 2500;
        store.Purchase_Vehicle();
        Assert.Equal(500, Data_Utility.Total_Cash);
        Assert.Equal("500", Text("CashText"));
        Assert.Equal(1, Data_Utility._Player[1]);
        Assert.True(Shown("StartButton"));
        Assert.False(Shown("BuyButton"));
        Assert.Equal("Purchased Successfully", Text("NotEnoughCashText"));

        NewRun();
        Engine.Load(0);
        Frames(1);
        Assert.Equal(1, Data_Utility._Player[1]);
        Assert.Equal(500, Data_Utility.Total_Cash);
    }

    [Fact]
    public void DriftUpgrades()
    {
        var store = OpenShowroom();
        // Car 0's two paid drift slots cost 500 and 1000. With 0 cash, slot 1 fails. With 700 it
        // costs 500, leaving 200, marks _PlayerDrift[1], selects drift 1 and moves the drift
        // slider from the 0.5 base to 0.6.
        store.Upgrade_Drift();
        Assert.True(Shown("DriftUpgradeDialog"));
        Assert.Equal("500", Text("DriftPrice1"));
        Assert.Equal("1000", Text("DriftPrice2"));

        store.PurchaseDrift(1);
        Assert.Equal("Not Enough Cash!", Text("PurchasedText"));
        Assert.Equal(0, Data_Utility.PlayerCurrentDrift);

        Data_Utility.Total_Cash = 700;
        store.PurchaseDrift(1);
        Assert.Equal(200, Data_Utility.Total_Cash);
        Assert.Equal(1, Data_Utility._PlayerDrift[1]);
        Assert.Equal(1, Data_Utility.PlayerCurrentDrift);
        Assert.Equal(0.6f, store.Drift_Slider.value);

        // Buying an owned slot again charges nothing and reports it, and the dialog then labels
        // that slot Owned. Slot 0 is free, and reselecting it needs no cash.
        store.PurchaseDrift(1);
        Assert.Equal("Already Purchased", Text("PurchasedText"));
        Assert.Equal(200, Data_Utility.Total_Cash);
        store.Upgrade_Drift();
        Assert.Equal("Owned", Text("DriftPrice1"));

        store.PurchaseDrift(0);
        Assert.Equal(0, Data_Utility.PlayerCurrentDrift);
        store.Close_Drift();
        Assert.False(Shown("DriftUpgradeDialog"));
    }

    [Fact]
    public void DriftUpgradeSlotsAndPricesFollowTheCar()
    {
        var store = OpenShowroom();
        // On car 2 the prices are 1000 and 2000, and slot 2 lands at _PlayerDrift[8] but not [7],
        // which fits three entries per car: 2 × 3 + 2 = 8. Slot 2 sets the drift slider to 1.
        store.Next_Vehicle();
        store.Next_Vehicle();
        store.Upgrade_Drift();
        Assert.Equal("1000", Text("DriftPrice1"));
        Assert.Equal("2000", Text("DriftPrice2"));

        Data_Utility.Total_Cash = 2500;
        store.PurchaseDrift(2);
        Assert.Equal(500, Data_Utility.Total_Cash);
        Assert.Equal(1, Data_Utility._PlayerDrift[8]);
        Assert.Equal(0, Data_Utility._PlayerDrift[7]);
        Assert.Equal(2, Data_Utility.PlayerCurrentDrift);
        Assert.Equal(1f, store.Drift_Slider.value);

        // Going back to car 1 shows that car's own slider and prices, 0.2 with 800 and 1500, so
        // both come from the car rather than from the last purchase.
        store.Previous_Vehicle();
        Assert.Equal(0.2f, store.Drift_Slider.value);
        store.Upgrade_Drift();
        Assert.Equal("800", Text("DriftPrice1"));
        Assert.Equal("1500", Text("DriftPrice2"));
    }

    [Fact]
    public void CashForWatchingAds()
    {
        var store = OpenShowroom();
        // ShowRewardedAd adds 200 straight away. Watching the rewarded video adds 1000 more, 200 +
        // 1000 = 1200, clears the loading text, and the total is kept after a restart.
        store.ShowRewardedAd();
        Assert.Equal(200, Data_Utility.Total_Cash);
        Assert.Equal("200", Text("CashText"));
        Obj("RewardedDialog").SetActive(true);
        store.Rewarded_DialogueWithNotCash();
        Assert.True(Shown("NotEnoughCashNotice"));
        store.Watch_Rewarded_Video();
        Assert.Contains("rewarded video rewarded_video shown", log.ToString());
        Assert.Equal(1200, Data_Utility.Total_Cash);
        Assert.Equal("1200", Text("CashText"));
        Assert.Equal(string.Empty, Text("VideoLoadingText"));
        // Closing hides the not-enough-cash notice, and calling Rewarded_Dialogue after the cash
        // variant leaves it hidden.
        store.Close_Rewarded_Dialogue();
        Assert.False(Shown("NotEnoughCashNotice"));
        store.Rewarded_DialogueWithNotCash();
        store.Rewarded_Dialogue();
        Assert.False(Shown("NotEnoughCashNotice"));

        NewRun();
        Engine.Load(0);
        Frames(1);
        Assert.Equal(1200, Data_Utility.Total_Cash);
    }

    [Fact]
    public void BuyAllCarsUnpaidChangesNothingPaidOwnsAll()
    {
        var store = OpenShowroom();
        // Unpaid, ownership stays at car 0 only and the button remains. Paid, cars 0 to 4 become
        // owned while entry 5 stays 0, the flag is set and the button hides, and both are kept
        // after a restart.
        store.Purchase_All_Cars();
        Assert.Contains("[billing] purchase purchase_all_cars: not bought", log.ToString());
        Assert.Equal(new[] { 1, 0, 0, 0, 0, 0 }, Data_Utility._Player);
        Assert.True(Shown("BuyAllCarsButton"));

        Billing.BillingStore.answerBought = true;
        store.Purchase_All_Cars();
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 0 }, Data_Utility._Player);
        Assert.True(Data_Utility.instance.isAll_CarPurchased);
        Assert.False(Shown("BuyAllCarsButton"));

        NewRun();
        Engine.Load(0);
        Frames(1);
        Assert.Equal(1, Data_Utility._Player[4]);
        Assert.True(Data_Utility.instance.isAll_CarPurchased);
    }

    /// <summary>
    /// Rotation angle in degrees, from 2·acos(|w|). Abs treats q and −q as the same turn, keeping
    /// the result between 0 and 180, and Min keeps rounding errors above 1 inside the range acos
    /// accepts. For example, the identity rotation, with w = 1, gives 0.
    /// </summary>
    static float Angle(Quaternion q) => (float)(2 * Math.Acos(Math.Min(1.0, Math.Abs(q.w))) * 180 / Math.PI);

    [Fact]
    public void EngineRevSpinsTheWheelAndShowsTheExhaust()
    {
        var store = OpenShowroom();
        var rig = store.camera_rotation.transform;
        // The camera rig moves toward negative z each frame and stays above −8 after one frame.
        float before = rig.position.z;
        Frames(1);
        Assert.True(rig.position.z < before && rig.position.z > -8f);

        // speedDownFunction shows car 0's exhaust and spins only Wheel0. The per-frame turn starts
        // at 0.25 degrees, grows, and holds at 3 for the last two of sixteen frames.
        store.speedDownFunction();
        Assert.True(Shown("Smoke0"));
        var wheel = Obj("Wheel0").transform;
        var steps = new float[16];
        for (int i = 0; i < steps.Length; i++)
        {
            float a = Angle(wheel.rotation);
            Frames(1);
            steps[i] = Angle(wheel.rotation) - a;
        }
        Assert.Equal(0.25f, steps[0], 3);
        Assert.True(steps[5] > steps[4]);
        Assert.Equal(3f, steps[15], 3);
        Assert.Equal(steps[14], steps[15], 3);
        Assert.Equal(0f, Angle(Obj("Wheel1").transform.rotation));

        // speedUpFunction hides the exhaust and stops the spin at once, so the angle is unchanged
        // two frames later.
        store.speedUpFunction();
        Assert.False(Shown("Smoke0"));
        float stopped = Angle(wheel.rotation);
        Frames(2);
        Assert.Equal(stopped, Angle(wheel.rotation));

        // The exhaust shown follows the current car, so it is Smoke1 for car 1.
        store.Next_Vehicle();
        store.speedDownFunction();
        Assert.True(Shown("Smoke1"));
        store.speedUpFunction();
        Assert.False(Shown("Smoke1"));

        // RightButton and leftButton keep exactly one of carsforsound active: two right presses
        // leave index 2 active, then one left press leaves index 1.
        store.RightButton();
        store.RightButton();
        Assert.Equal(new[] { false, false, true, false, false }, store.carsforsound.Select(c => c.activeSelf).ToArray());
        store.leftButton();
        Assert.Equal(new[] { false, true, false, false, false }, store.carsforsound.Select(c => c.activeSelf).ToArray());
    }

    [Fact]
    public void LeaveTheShowroom()
    {
        // Start_ opens the level list for the mode held in modeSelectionInt, snow or mountains
        // (1). back_To_Menu returns to mode selection and swaps back to the menu camera.
        var store = OpenShowroom("snow");
        store.Start_();
        Assert.True(Shown("SnowLevelsPanel"));
        Assert.False(Shown("StorePanel"));

        Obj("StorePanel").SetActive(true);
        Menu_Manager.modeSelectionInt = 1;
        store.Start_();
        Assert.True(Shown("MountainLevelsPanel"));

        Obj("StorePanel").SetActive(true);
        store.back_To_Menu();
        Assert.True(Shown("ModeSelectionDialog"));
        Assert.False(Shown("StorePanel"));
        Assert.True(store.menuCamera.enabled);
        Assert.False(store.mainCamera.enabled);
    }

    [Fact]
    public void LevelListUnlocksByModeAndLoadsALevel()
    {
        // ALLLEVELSHILL = 2 opens mountain levels 0 to 2, three buttons, and leaves 3 to 14
        // locked. SnowLevel0 stays non-interactive here even with ALLLEVELSSNOW at 5.
        PlayerPrefs.SetInt("ALLLEVELSHILL", 2);
        PlayerPrefs.SetInt("ALLLEVELSSNOW", 5);
        var store = OpenShowroom();
        store.Start_();
        Frames(1);
        bool[] mountains = Enumerable.Range(0, 15).Select(i => Obj("MountainLevel" + i).GetComponent<Button>().interactable).ToArray();
        Assert.Equal(new[] { true, true, true }, mountains.Take(3).ToArray());
        Assert.DoesNotContain(true, mountains.Skip(3));
        Assert.False(Obj("SnowLevel0").GetComponent<Button>().interactable);

        var list = Obj("MountainLevelsPanel").GetComponent<Level_ScreenSimple>();
        // Load_Level(1) shows the loading panel and reaches Level1 within 110 frames, logging the
        // event for the second level.
        list.Load_Level(1);
        Assert.True(Shown("LevelLoadingPanel"));
        Frames(110);
        Assert.Equal("Level1", Scene);
        Assert.Contains("driftcar_leveltwo", FirebaseAnalytics.loggedEvents);
    }

    [Fact]
    public void SnowListUnlocksAllFifteenAndGoesBackToTheStore()
    {
        // A count of 20, above the 15 buttons, opens every snow level.
        PlayerPrefs.SetInt("ALLLEVELSSNOW", 20);
        var store = OpenShowroom("snow");
        store.Start_();
        Frames(1);
        Assert.All(Enumerable.Range(0, 15), i => Assert.True(Obj("SnowLevel" + i).GetComponent<Button>().interactable));
        Obj("SnowLevelsPanel").GetComponent<Level_ScreenSimple>().Back_To_Store();
        Assert.True(Shown("StorePanel"));
        Assert.False(Shown("SnowLevelsPanel"));
    }

    [Fact]
    public void LevelBrowserLoadsOnlyUnlockedLevels()
    {
        OpenShowroom();
        // The level browser steps through _Current_Level. Level 0 is open with no previous button,
        // level 1 is locked so Load_level does nothing, and two previous presses stop at 0.
        Commands.Run("open LevelScreenPanel");
        Frames(8);
        var browser = Obj("LevelScreenPanel").GetComponent<Level_Screen>();
        Assert.Equal("LevelImage0", browser.level_Image.sprite.name);
        Assert.False(Shown("LockedImage"));
        Assert.Equal("Objective 1", Text("ObjectiveText"));
        Assert.False(Shown("PreviousLevelButton"));

        browser.Next_Level();
        Assert.Equal(1, Data_Utility._Current_Level);
        Assert.True(Shown("LockedImage"));
        Assert.Equal("Objective 2", Text("ObjectiveText"));
        browser.Load_level();
        Assert.False(Shown("LevelLoadingPanel"));
        browser.Previous_Level();
        browser.Previous_Level();
        Assert.Equal(0, Data_Utility._Current_Level);
        browser.Next_Level();

        // Once _Level[1] is 1, the same load shows the loading panel with level_name set to
        // Level1.
        Data_Utility._Level[1] = 1;
        browser.Load_level();
        Assert.True(Shown("LevelLoadingPanel"));
        Assert.Equal("Level1", Obj("LevelLoadingPanel").GetComponent<Splash>().level_name);
        Obj("LevelLoadingPanel").SetActive(false);
        browser.Back_To_Store();
        Assert.True(Shown("StorePanel"));
        Assert.False(Shown("LevelScreenPanel"));
    }
}
