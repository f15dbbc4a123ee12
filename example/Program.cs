// The example host: it plays Unity's part for the game's scripts. It builds the scenes, runs frames
// and turns typed lines into the player's taps, triggers and collisions.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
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
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            if (Console.IsInputRedirected)
                Console.WriteLine("> " + line);
            try { Commands.Run(line); }
            catch (Exception e) { Console.WriteLine("? " + e.Message); }
        }
    }
}

public static class Commands
{
    const string Help = @"Type.method [arg]       press a button: call that public method (Menu_Manager.play)
open name               a button that only shows the named object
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
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "help": Console.WriteLine(Help); break;
            case "frames":
                for (int i = int.Parse(w[1]); i > 0 && !Engine.quit; i--)
                    Engine.Frame();
                break;
            case "open": Find(w[1]).SetActive(true); break;
            case "enter": Enter(Find(w[1]), w[2], w.Length > 3 ? w[3] : null); break;
            case "drive":
                int from = int.Parse(w[2]), to = int.Parse(w[3]), step = from <= to ? 1 : -1;
                for (int i = from; i != to + step; i += step)
                    Enter(Find(w[1]), "LapCollider", i.ToString());
                break;
            case "hit": Engine.Send(Find(w[1]), "OnCollisionEnter", new Collision { gameObject = Other(w[2], null) }); break;
            case "tap": Engine.Send(Find(w[1]), "OnMouseDown"); break;
            case "drift": Drift(w[1]); break;
            case "show": Show(); break;
            default: Press(w[0], w.Length > 1 ? string.Join(" ", w.Skip(1)) : null); break;
        }
    }

    /// <summary>The live object of that name or tag, an active one first.</summary>
    public static GameObject Find(string nameOrTag) =>
        Engine.objects.Where(o => o.name == nameOrTag || o.tag == nameOrTag).OrderBy(o => !o.activeInHierarchy).FirstOrDefault()
        ?? throw new ArgumentException("no object " + nameOrTag);

    static GameObject Other(string tag, string name) =>
        Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag && (name == null || o.name == name))
        ?? new GameObject(name ?? tag) { tag = tag };

    static void Enter(GameObject go, string tag, string name)
    {
        var other = Other(tag, name);
        Engine.Send(go, "OnTriggerEnter", other.GetComponent<Collider>() ?? other.AddComponent<Collider>());
    }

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

    static void Press(string target, string arg)
    {
        int dot = target.LastIndexOf('.');
        var type = typeof(Game_Manager).Assembly.GetType(target.Substring(0, dot)) ?? throw new ArgumentException("no script " + target);
        var script = Engine.objects.OrderBy(o => !o.activeInHierarchy).SelectMany(o => o.GetComponents<Component>())
            .FirstOrDefault(c => type.IsInstanceOfType(c)) ?? throw new ArgumentException("no " + type.Name + " in the scene");
        var method = type.GetMethod(target.Substring(dot + 1), BindingFlags.Public | BindingFlags.Instance) ?? throw new ArgumentException("no button " + target);
        var parameters = method.GetParameters();
        try { method.Invoke(script, parameters.Length == 0 ? null : new[] { Convert.ChangeType(arg, parameters[0].ParameterType) }); }
        catch (TargetInvocationException e) { Console.WriteLine("Error: " + e.InnerException); }
    }

    static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        string[] kinds = { "Panel", "Dialog", "Tick", "Cross", "Button", "Icon" };
        Console.WriteLine("showing: " + string.Join(", ", Engine.objects.Where(o => o.activeInHierarchy && kinds.Any(o.name.EndsWith)).Select(o => o.name)));
        foreach (var c in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Component>()))
        {
            if (c is Text t && t.enabled && t.text.Length > 0)
                Console.WriteLine("  " + t.gameObject.name + ": " + t.text);
            else if (c is Slider s)
                Console.WriteLine("  " + s.gameObject.name + ": " + s.value.ToString("0.00"));
        }
        if (Data_Utility._Player != null)
            Console.WriteLine("cash: " + Data_Utility.Total_Cash + ", cars owned: " + string.Join(" ", Enumerable.Range(0, Data_Utility._Player.Length).Where(i => Data_Utility._Player[i] == 1)));
        Console.WriteLine("progress: mountains " + PlayerPrefs.GetInt("ALLLEVELSHILL") + ", snow " + PlayerPrefs.GetInt("ALLLEVELSSNOW"));
    }
}
