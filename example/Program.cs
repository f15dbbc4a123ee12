// The example host: it plays Unity's part for the game's scripts. It builds the scenes, runs frames
// and turns typed lines into the player's taps, triggers and collisions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main reads commands from standard input until end of input, the word quit, or a script setting
/// Engine.quit through Application.Quit.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // The first argument names the folder PlayerPrefs are read from, "saves" by default. Reset
        // also clears the scene list, so it has to run before Register, and Register before
        // Load(0), which builds Splash, the first scene registered.
        Engine.Reset(args.Length > 0 ? args[0] : "saves");
        Scenes.Register();
        Engine.Load(0);
        Console.WriteLine("Drift game host: type 'help' for the commands.");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "quit")
                break;
            // Blank lines and lines starting with # are skipped, so a command file can carry
            // comments.
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            // When commands come from a file, each one is echoed so the output reads as a
            // transcript.
            if (Console.IsInputRedirected)
                Console.WriteLine("> " + line);
            // A failing command, such as a missing argument, a bad number or an unknown object, is
            // printed after "? " and the loop goes on. Exceptions thrown inside a script's message
            // are caught in Engine.Send and never reach this point.
            try { Commands.Run(line); }
            catch (Exception e) { Console.WriteLine("? " + e.Message); }
        }
    }
}

/// <summary>
/// Commands turns one typed line into the player's action. It finds objects by name or tag in
/// Engine.objects, and either sends them Unity messages or calls script methods by reflection.
/// </summary>
public static class Commands
{
    const string Help = @"Type.method [arg]       press a button: call that public method (Menu_Manager.play), or a static one
open name               a button that only shows the named object
pick name n             choose entry n in the named dropdown
frames n                let n frames pass (60 a second)
enter name tag [name2]  the named (or tagged) object enters a trigger with that tag (and name)
drive name from to      it enters the LapCollider checkpoints from..to one by one
hit name tag            it collides with an object of that tag
tap name                a mouse-down on the named object
drift n | end | lost    the car slides n points further, stops sliding, or loses the drift
show                    what is on screen and saved
quit";

    public static void Run(string line)
    {
        // Main never passes an empty line, so w[0] exists. A command missing one of its arguments
        // throws IndexOutOfRangeException, which Main reports.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "help": Console.WriteLine(Help); break;
            case "frames":
                // Frames stop early if a script quits during them.
                for (int i = int.Parse(w[1]); i > 0 && !Engine.quit; i--)
                    Engine.Frame();
                break;
            case "open": Find(w[1]).SetActive(true); break;
            case "pick": Find(w[1]).GetComponent<Dropdown>().value = int.Parse(w[2]); break;
            case "enter": Enter(Find(w[1]), w[2], w.Length > 3 ? w[3] : null); break;
            case "drive":
                // The step is +1 or -1, and the loop runs until it passes to, so both ends are
                // entered. For example, "drive Car0 3 1" enters checkpoints 3, 2 and 1.
                int from = int.Parse(w[2]), to = int.Parse(w[3]), step = from <= to ? 1 : -1;
                for (int i = from; i != to + step; i += step)
                    Enter(Find(w[1]), "LapCollider", i.ToString());
                break;
            // The collision's other object is the first active object with that tag, or a new
            // object named after the tag when none exists.
            case "hit": Engine.Send(Find(w[1]), "OnCollisionEnter", new Collision { gameObject = Other(w[2], null) }); break;
            case "tap": Engine.Send(Find(w[1]), "OnMouseDown"); break;
            case "drift": Drift(w[1]); break;
            case "show": Show(); break;
            // Any other first word is taken as Type.method. All later words are joined back with
            // single spaces into one argument.
            default: Press(w[0], w.Length > 1 ? string.Join(" ", w.Skip(1)) : null); break;
        }
    }

    /// <summary>The live object of that name or tag, an active one first.</summary>
    public static GameObject Find(string nameOrTag) =>
        Engine.objects.Where(o => o.name == nameOrTag || o.tag == nameOrTag).OrderBy(o => !o.activeInHierarchy).FirstOrDefault()
        ?? throw new ArgumentException("no object " + nameOrTag);

    /// <summary>
    /// Only active objects match, and a name of null matches any name. When nothing matches, a new
    /// object named after name, or after the tag when name is null, is made with that tag.
    /// </summary>
    static GameObject Other(string tag, string name) =>
        Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag && (name == null || o.name == name))
        ?? new GameObject(name ?? tag) { tag = tag };

    /// <summary>
    /// The trigger message carries the other object's Collider, which is added first if the object
    /// has none.
    /// </summary>
    static void Enter(GameObject go, string tag, string name)
    {
        var other = Other(tag, name);
        Engine.Send(go, "OnTriggerEnter", other.GetComponent<Collider>() ?? other.AddComponent<Collider>());
    }

    /// <summary>
    /// "end" and "lost" call skid_zero and skid_zero_Red. Any other word must be an integer: it is
    /// added to the static skid_points, which may make the total go down if negative, and
    /// skid_counter is called to handle the new total.
    /// </summary>
    static void Drift(string what)
    {
        var gm = Game_Manager.instance;
        if (what == "end")
            gm.skid_zero();
        else if (what == "lost")
            gm.skid_zero_Red();
        else
        {
            Game_Manager.skid_points += int.Parse(what);
            gm.skid_counter();
        }
    }

    /// <summary>
    /// The target is split at its last dot, so "Menu_Manager.play" looks up the type Menu_Manager
    /// in the game scripts' assembly and the public method play. A word without a dot makes
    /// Substring throw, and Main reports it.
    /// </summary>
    static void Press(string target, string arg)
    {
        int dot = target.LastIndexOf('.');
        var type = typeof(Game_Manager).Assembly.GetType(target.Substring(0, dot)) ?? throw new ArgumentException("no script " + target);
        var method = type.GetMethod(target.Substring(dot + 1), BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static) ?? throw new ArgumentException("no button " + target);
        // Instance methods run on the first component of that type, taking objects that are active
        // in the hierarchy first. Static methods get a null target.
        var script = method.IsStatic ? null : Engine.objects.OrderBy(o => !o.activeInHierarchy).SelectMany(o => o.GetComponents<Component>())
            .FirstOrDefault(c => type.IsInstanceOfType(c)) ?? throw new ArgumentException("no " + type.Name + " in the scene");
        var parameters = method.GetParameters();
        try
        {
            // Only the first parameter receives a value: the typed argument, converted with
            // Convert.ChangeType. A non-void result is printed after "= ".
            object result = method.Invoke(script, parameters.Length == 0 ? null : new[] { Convert.ChangeType(arg, parameters[0].ParameterType) });
            if (method.ReturnType != typeof(void))
                Console.WriteLine("= " + result);
        }
        catch (TargetInvocationException e) { Console.WriteLine("Error: " + e.InnerException); }
    }

    /// <summary>
    /// Uses UnityEngine.Object's bool conversion, so null and destroyed objects both print as
    /// "none".
    /// </summary>
    static string Name(UnityEngine.Object o) => o ? o.name : "none";

    /// <summary>The shown objects under t, at any depth.</summary>
    static IEnumerable<GameObject> Below(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild)
        .Where(c => c.gameObject.activeInHierarchy).SelectMany(c => Below(c).Prepend(c.gameObject));

    /// <summary>
    /// Show prints, in order: the scene name, the visible UI objects picked by name suffix, the
    /// state of each component on active objects, the open level buttons, the cloned objects, the
    /// settings, and finally the saved cash, owned cars and progress.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        string[] kinds = { "Panel", "Dialog", "Tick", "Cross", "Button", "Icon", "Image", "Skybox" };
        Console.WriteLine("showing: " + string.Join(", ", Engine.objects.Where(o => o.activeInHierarchy && kinds.Any(o.name.EndsWith)).Select(o => o.name)));
        var shown = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Component>()).ToList();
        foreach (var c in shown)
        {
            // The else-if chain reports each component under its first matching type. Texts and
            // images count only when enabled and texts only when non-empty, while sliders are
            // printed even when disabled.
            if (c is Text t && t.enabled && t.text.Length > 0)
                Console.WriteLine("  " + t.gameObject.name + ": " + t.text);
            else if (c is Slider s)
                Console.WriteLine("  " + s.gameObject.name + ": " + s.value.ToString("0.00"));
            else if (c is Image i && i.enabled)
                Console.WriteLine("  " + i.gameObject.name + ": shown" + (i.sprite ? ", picture " + i.sprite.name : ""));
            else if (c is MeshRenderer m)
                Console.WriteLine("  " + m.gameObject.name + ": texture " + Name(m.material.mainTexture) + ", skybox " + Name(RenderSettings.skybox));
            else if (c is RCC_CarControllerV3 car && car.enabled)
            {
                var below = Below(car.transform).ToList();
                Console.WriteLine("  car " + car.gameObject.name + ": engine " + (car.engineRunning ? "on" : "off") +
                    string.Concat(below.Where(o => o.GetComponent<Camera>()).Select(o => ", camera " + o.name)) +
                    (below.Any(o => o.name.StartsWith("Smoke")) ? ", exhaust smoke" : ""));
            }
        }
        // Interactable buttons are listed as open levels, which assumes the only Buttons in a
        // scene are level buttons.
        var levels = shown.OfType<Button>().Where(b => b.interactable).Select(b => b.gameObject.name).ToList();
        if (levels.Count > 0)
            Console.WriteLine("levels open: " + string.Join(", ", levels));
        var made = shown.OfType<Transform>().Where(t => t.gameObject.name.EndsWith("(Clone)") && !t.GetComponent<RCC_CarControllerV3>()).ToList();
        // Clones sharing a name and position are grouped, so two at one spot print as "2 x
        // Name(Clone) at (x, y, z)".
        if (made.Count > 0)
            Console.WriteLine("made: " + string.Join(", ", made.GroupBy(t => t.gameObject.name + " at (" + t.position.x + ", " + t.position.y + ", " + t.position.z + ")").Select(g => g.Count() > 1 ? g.Count() + " x " + g.Key : g.Key)));
        Console.WriteLine("volume " + AudioListener.volume + ", quality " + QualitySettings.GetQualityLevel() + ", time scale " + Time.timeScale);
        if (Data_Utility._Player != null)
            Console.WriteLine("cash: " + Data_Utility.Total_Cash + ", cars owned: " + string.Join(" ", Enumerable.Range(0, Data_Utility._Player.Length).Where(i => Data_Utility._Player[i] == 1)));
        Console.WriteLine("progress: mountains " + PlayerPrefs.GetInt("ALLLEVELSHILL") + ", snow " + PlayerPrefs.GetInt("ALLLEVELSSNOW"));
    }
}
