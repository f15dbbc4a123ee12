/*
 * Drives the splash, save file, main menu, audio settings, quality, sharing and ad-removal flows,
 * then checks scene names, shown objects, PlayerPrefs, Data_Utility statics and the text collected
 * in log. Most tests begin with OpenStore and call Menu_Manager or ModeSelection handlers
 * directly, the way a button press would. Persistence is checked with NewRun followed by another
 * load, so anything asserted after that must have come back from disk or PlayerPrefs rather than
 * from memory. Analytics, URL, billing, ad and sound calls are checked through
 * FirebaseAnalytics.loggedEvents and the log text.
 */
using System.IO;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Timing of the loading bar: roughly half full after 50 frames, full but still on Splash at
    /// 105, and in Store by 110, so the scene switch happens within those last five frames.
    /// </summary>
    [Fact]
    public void SplashBarFillsThenOpensTheStore()
    {
        Engine.Load(0);
        var bar = Obj("LoadingBar").GetComponent<Slider>();
        Frames(50);
        Assert.InRange(bar.value, 0.49f, 0.52f);
        Frames(55);
        Assert.Equal("Splash", Scene);
        Assert.Equal(1f, bar.value);
        Frames(5);
        Assert.Equal("Store", Scene);
    }

    [Fact]
    public void ProgressIsKeptOnDisk()
    {
        // One frame after the first load, the save file exists with default progress: car 0 owned,
        // level 0 open, and drift entries 0 and 3 set.
        Engine.Load(0);
        Frames(1);
        Assert.True(File.Exists(Path.Combine(saves, "DriftCarRacing.dat")));
        Assert.Equal(new[] { 1, 0, 0, 0, 0, 0 }, Data_Utility._Player);
        Assert.Equal(1, Data_Utility._Level[0]);
        Assert.Equal(0, Data_Utility._Level[1]);
        Assert.Equal(new[] { 1, 0, 0, 1 }, Data_Utility._PlayerDrift.Take(4));

        Data_Utility.Total_Cash = 1234;
        Data_Utility._Player[2] = 1;
        Data_Utility._PlayerDrift[5] = 1;
        Data_Utility.Current_Player = 2;
        Data_Utility.PlayerCurrentDrift = 2;
        Data_Utility._Current_Level = 3;
        Data_Utility.instance.isShowAds = false;
        Data_Utility.instance.isAll_CarPurchased = true;
        Data_Utility.instance.quality_value = 4;
        // Unlocking after Level3 names Level4 as the next level, and the reload below checks that
        // this also opened _Level[4].
        Data_Utility.instance.Unlock_Nextlevel("Level3");
        Assert.Equal("Level4", Game_Manager.next_level);

        // Everything set above must survive NewRun plus a reload, including the three instance
        // fields that sit outside the static arrays.
        NewRun();
        Engine.Load(0);
        Frames(1);
        Assert.Equal(1234, Data_Utility.Total_Cash);
        Assert.Equal(new[] { 1, 0, 1, 0, 0, 0 }, Data_Utility._Player);
        Assert.Equal(1, Data_Utility._PlayerDrift[5]);
        Assert.Equal(2, Data_Utility.Current_Player);
        Assert.Equal(2, Data_Utility.PlayerCurrentDrift);
        Assert.Equal(3, Data_Utility._Current_Level);
        Assert.Equal(1, Data_Utility._Level[4]);
        Assert.False(Data_Utility.instance.isShowAds);
        Assert.True(Data_Utility.instance.isAll_CarPurchased);
        Assert.Equal(4, Data_Utility.instance.quality_value);
    }

    [Fact]
    public void SoundSettingsAndEffects()
    {
        OpenStore();
        Assert.Equal(1, PlayerPrefs.GetInt("SFX"));
        Assert.Equal(1, PlayerPrefs.GetInt("BackgroundSound"));
        // Each toggle flips its PlayerPrefs key from the default 1 and returns the new value, so
        // both read 0 after one call.
        Assert.Equal(0, MyAudioSettings.ToggleSaveSoundEffectsSettings());
        Assert.Equal(0, PlayerPrefs.GetInt("SFX"));
        Assert.Equal(0, MyAudioSettings.ToggleSaveBackgroundSoundSettings());

        var sounds = PlaySound.instance;
        var music = sounds.awakeAudioSources[0];
        // The log is cleared first so the assertion can compare the exact sequence of five sound
        // calls, with carriage returns stripped so that line endings do not matter.
        log.GetStringBuilder().Clear();
        PlaySound.PlayEffect(music, sounds.buttonClickSound);
        PlaySound.PlayOneShot(music);
        PlaySound.PlayEffect(music, sounds.buttonClickSound, 1f, true);
        sounds.PlayClipAtPoint(sounds.buttonClickSound, new Vector3(1f, 2f, 3f));
        sounds.PauseBgMusic();
        Assert.Equal("[sound] PlaySound plays once click\n[sound] PlaySound plays once music\n[sound] PlaySound plays music\n" +
            "[sound] click plays at (1, 2, 3)\n[sound] PlaySound paused\n", log.ToString().Replace("\r", ""));

        // The next start reads 0 and 0: no music, and a button makes no sound.
        log.GetStringBuilder().Clear();
        NewRun();
        OpenStore();
        Get<Menu_Manager>().setting();
        Get<Menu_Manager>().play();
        Assert.DoesNotContain(" plays", log.ToString());
        Assert.False(PlaySound.instance.awakeSoundSources[0].enabled);

        // Toggling both settings back to 1 and restarting must bring back the music and the button
        // click.
        MyAudioSettings.ToggleSaveSoundEffectsSettings();
        MyAudioSettings.ToggleSaveBackgroundSoundSettings();
        NewRun();
        OpenStore();
        Get<Menu_Manager>().setting();
        Assert.Contains("[sound] PlaySound plays music", log.ToString());
        Assert.Contains("[sound] EffectsSource plays once click", log.ToString());
    }

    [Fact]
    public void MenuOpensWithBannersAndSound()
    {
        // A plain start shows the top banner, the menu panel and the menu camera, with full volume
        // and the sound-on icon.
        OpenStore();
        Assert.Contains("banner banner_top shown", log.ToString());
        Assert.True(Shown("MenuPanel"));
        Assert.True(Get<Menu_Manager>().menuCamera.enabled);
        Assert.Equal(1f, AudioListener.volume);
        Assert.True(Shown("SoundOnIcon"));
        Assert.False(Shown("SoundOffIcon"));

        // Back from a finished level, with ads removed: the store and gameplay camera, no banners.
        PlayerPrefs.SetInt("Removeads", 1);
        // isLoadingADShow marks a return from a level, and with Removeads set to 1 the reloaded
        // Store skips banners entirely and opens on the store panel under the main camera.
        Game_Manager.isLoadingADShow = true;
        log.GetStringBuilder().Clear();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Store");
        Frames(2);
        Assert.DoesNotContain("banner", log.ToString());
        Assert.True(Shown("StorePanel"));
        Assert.False(Shown("MenuPanel"));
        Assert.True(Get<Menu_Manager>().mainCamera.enabled);
    }

    [Fact]
    public void PlayAndPickAMode()
    {
        OpenStore();
        var menu = Get<Menu_Manager>();
        // Play opens the mode dialog, plays the tap sound and logs driftcar_play.
        menu.play();
        Assert.True(Shown("ModeSelectionDialog"));
        Assert.False(Shown("MenuPanel"));
        Assert.Contains("SoundsAll plays once tap", log.ToString());
        Assert.Contains("driftcar_play", FirebaseAnalytics.loggedEvents);

        var modes = Get<ModeSelection>();
        // "snow" maps to modeSelectionInt 2 and "mountains" to 1, and either choice moves on to
        // the store panel. Choosing closes the dialog, so it is reopened by hand before each
        // further choice.
        modes.modeSelectionPanel("snow");
        Assert.Equal(2, Menu_Manager.modeSelectionInt);
        Assert.True(Shown("StorePanel"));
        Assert.False(Shown("ModeSelectionDialog"));

        Obj("ModeSelectionDialog").SetActive(true);
        modes.modeSelectionPanel("mountains");
        Assert.Equal(1, Menu_Manager.modeSelectionInt);

        Obj("ModeSelectionDialog").SetActive(true);
        // The back id returns to the menu panel instead of the store.
        modes.modeSelectionPanel("modebackbtn");
        Assert.True(Shown("MenuPanel"));
        Assert.False(Shown("ModeSelectionDialog"));
    }

    [Fact]
    public void QuitDialog()
    {
        OpenStore();
        var menu = Get<Menu_Manager>();
        // Quitting first shows the dialog together with a video ad and an analytics event. Only
        // yesButton sets Engine.quit; noButton just returns to the menu.
        menu.quitGame();
        Assert.True(Shown("QuitDialog"));
        Assert.Contains("unity video video shown", log.ToString());
        Assert.Contains("driftcar_exitbtn", FirebaseAnalytics.loggedEvents);
        menu.noButton();
        Assert.False(Shown("QuitDialog"));
        Assert.True(Shown("MenuPanel"));
        Assert.False(Engine.quit);
        menu.yesButton();
        Assert.True(Engine.quit);
    }

    [Fact]
    public void SettingsDialogOpensAndCloses()
    {
        OpenStore();
        var menu = Get<Menu_Manager>();
        // setting and backToMenu form a simple show-and-hide pair around the menu panel.
        menu.setting();
        Assert.True(Shown("SettingsDialog"));
        menu.backToMenu();
        Assert.False(Shown("SettingsDialog"));
        Assert.True(Shown("MenuPanel"));
    }

    [Fact]
    public void SoundToggleAgreesWithTheNextStart()
    {
        OpenStore();
        // Pressing with "soundOn" mutes, stores 1 under "sounds" and swaps to the off icon. The
        // next start and a level both keep volume 0 because of that key.
        Get<Menu_Manager>().sounds("soundOn");
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Shown("SoundOffIcon"));
        Assert.False(Shown("SoundOnIcon"));
        Assert.Equal(1, PlayerPrefs.GetInt("sounds"));

        NewRun();
        OpenStore();
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Shown("SoundOffIcon"));
        Assert.False(Shown("SoundOnIcon"));
        StartLevel("Level0");
        Assert.Equal(0f, AudioListener.volume);

        OpenStore();
        // Pressing with "soundsOff" restores volume 1 and stores 0.
        Get<Menu_Manager>().sounds("soundsOff");
        Assert.Equal(1f, AudioListener.volume);
        Assert.True(Shown("SoundOnIcon"));
        Assert.Equal(0, PlayerPrefs.GetInt("sounds"));
    }

    [Fact]
    public void QualityIsSavedAndReapplied()
    {
        OpenStore();
        var menu = Get<Menu_Manager>();
        // Setting the dropdown value is not enough on its own; quality_Setting is what applies it.
        // After NewRun the level is no longer 2, so the 2 seen after OpenStore was reapplied from
        // the saved setting, and the dropdown is restored to it as well.
        menu.quality_dropdown.value = 2;
        menu.quality_Setting();
        Assert.Equal(2, QualitySettings.GetQualityLevel());

        NewRun();
        Assert.NotEqual(2, QualitySettings.GetQualityLevel());
        OpenStore();
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(2, Get<Menu_Manager>().quality_dropdown.value);
    }

    [Fact]
    public void MoreGamesRateAndShare()
    {
        OpenStore();
        // more and share each open a store page and log one event, in that order, which is why the
        // last two events are compared as a pair.
        Get<Menu_Manager>().more();
        Get<Menu_Manager>().share();
        Assert.Contains("[url] open \"https://play.google.com/store/apps/developer?id=Example+Studio\"", log.ToString());
        Assert.Contains("[url] open \"https://play.google.com/store/apps/details?id=com.examplestudio.driftgame\"", log.ToString());
        Assert.Equal(new[] { "driftcar_moregamesbtn", "driftcar_ratebtn" }, FirebaseAnalytics.loggedEvents.GetRange(FirebaseAnalytics.loggedEvents.Count - 2, 2));
        StartLevel("Level0");
        // The share call made inside a level opens an empty URL.
        Game_Manager.instance.fbShare();
        Assert.Contains("[url] open \"\"", log.ToString());
    }

    [Fact]
    public void RemoveAdsUnpaidChangesNothingPaidStopsAds()
    {
        OpenStore();
        var menu = Get<Menu_Manager>();
        // While the billing store answers "not bought", remove_Ads leaves Removeads at 0 and ads
        // on. Once answerBought is set, the same call stores 1 and turns isShowAds off, and that
        // survives a restart with no banner.
        menu.remove_Ads();
        Assert.Contains("[billing] purchase remove_ads: not bought", log.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("Removeads"));
        Assert.True(Data_Utility.instance.isShowAds);

        Billing.BillingStore.answerBought = true;
        menu.remove_Ads();
        Assert.Equal(1, PlayerPrefs.GetInt("Removeads"));
        Assert.False(Data_Utility.instance.isShowAds);

        NewRun();
        log.GetStringBuilder().Clear();
        OpenStore();
        Assert.False(Data_Utility.instance.isShowAds);
        Assert.DoesNotContain("banner", log.ToString());
    }
}
