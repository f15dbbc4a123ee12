using System;
using System.IO;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game keeps its state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new run of the game in the host's scenes, with its saves in a folder of its own and
/// what the game prints kept in log.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();
    protected readonly string saves = Path.Combine(Path.GetTempPath(), "drift-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Console.SetOut(log);
        Menu_Manager.modeSelectionInt = 0;
        Game_Manager.isLoadingADShow = false;
        Loading_Level.isInterstitial = true;
        Camera_Manager.camera_NO = 0;
        Billing.BillingStore.answerBought = false;
        FirebaseAnalytics.loggedEvents.Clear();
        NewRun();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(saves, true);
        Assert.Empty(Engine.errors);
    }

    /// <summary>The game started again on the same saves.</summary>
    protected void NewRun()
    {
        Engine.Reset(saves);
        Scenes.Register();
    }

    protected static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            Engine.Frame();
    }

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static GameObject Obj(string name) => Commands.Find(name);

    protected static T Get<T>() => Engine.objects.OrderBy(o => !o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).First();

    protected static string Text(string name) => Obj(name).GetComponent<UnityEngine.UI.Text>().text;

    protected static bool Shown(string name) => Obj(name).activeInHierarchy;

    /// <summary>Splash, then the Store scene with its menu started.</summary>
    protected void OpenStore()
    {
        Engine.Load(0);
        Frames(120);
        Assert.Equal("Store", Scene);
    }

    /// <summary>The menu's Play, a mode, and the showroom started.</summary>
    protected Store_Manager OpenShowroom(string mode = "mountains")
    {
        OpenStore();
        Get<Menu_Manager>().play();
        Get<ModeSelection>().modeSelectionPanel(mode);
        Frames(2);
        return Store_Manager.st_manager;
    }

    /// <summary>From the Splash scene into a level of that mode: the car spawned and Tap pressed.</summary>
    protected Game_Manager StartLevel(string level, int mode = 1, bool tap = true)
    {
        Engine.Load(0);
        Frames(1);
        Menu_Manager.modeSelectionInt = mode;
        SceneManager.LoadScene(level);
        Frames(14);
        Assert.Equal(level, Scene);
        if (tap)
            Game_Manager.instance.Tap_ToContinue();
        return Game_Manager.instance;
    }

    /// <summary>A drift of that many points, ended and banked.</summary>
    protected static void Drift(int points)
    {
        Commands.Run("drift " + points);
        Commands.Run("drift end");
        Frames(17);
    }

    protected static void Laps(int laps)
    {
        for (int i = 0; i < laps; i++)
            Commands.Run("drive Player 1 70");
    }
}
