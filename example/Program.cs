using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using TalroDor.BallX;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: loads the scene on the engine stand-in, runs frames and plays script commands:
/// tap PATH, aim X Y, shoot X Y, wait SECONDS, screen, restart.
/// </summary>
public static class Host
{
    static readonly string[] Shown =
    {
        "Panel_Open", "Model_Background", "Panel_Shop", "Panel_DiamondShop", "Panel_Fail", "Rate", "Panel_Pause", "Panel_BG",
        "Model_TryOn", "Model_RemoveRowBtn", "Model_TipGameOVer", "Model_SayBubble", "TIP(Clone)", "TIP_diamond(Clone)",
        "ParticlesFirework", "ClearText", "_aimRectTrans", "_effectRing", "_muteGo", "_soundGo",
    };

    /// <summary>A fresh launch: prefs from the file (none: empty), Random seeded when asked.</summary>
    public static void Start(int? seed = null, string prefsFile = null)
    {
        Engine.Unload();
        PlayerPrefs.UseFile(prefsFile);
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        Load();
    }

    /// <summary>A relaunch: the scene is torn down and loaded again, prefs kept.</summary>
    public static void Restart()
    {
        Engine.Unload();
        Load();
    }

    static void Load()
    {
        ResetStatics();
        Debug.logger.logEnabled = true;
        SceneBuilder.Build();
        Engine.Load();
        Engine.Frame();
    }

    static Dictionary<FieldInfo, object> _initialStatics;

    /// <summary>A launch is a new process: the game's static fields start again from their initial values.</summary>
    static void ResetStatics()
    {
        if (_initialStatics != null)
        {
            foreach (KeyValuePair<FieldInfo, object> field in _initialStatics) field.Key.SetValue(null, field.Value);
            return;
        }
        _initialStatics = new Dictionary<FieldInfo, object>();
        foreach (Type type in typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
        {
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.IsLiteral && !f.IsInitOnly) _initialStatics[f] = f.GetValue(null);
            }
        }
    }

    public static string Run(string line)
    {
        string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a[0].StartsWith("#")) return string.Empty;
        switch (a[0])
        {
            case "tap":
                GameObject target = Find(a[1]);
                if (target == null || !Visible(target)) return a[1] + " is not on the screen\n";
                Engine.Tap(target);
                Engine.Frame();
                return string.Empty;
            case "aim":
                Input.Press(Point(a));
                Engine.Frame();
                return string.Empty;
            case "shoot":
                Input.Press(Point(a));
                Engine.Frame();
                Input.Release(Point(a));
                Engine.Frame();
                return string.Empty;
            case "wait":
                Engine.Run(float.Parse(a[1]));
                return string.Empty;
            case "screen":
                return Screen();
            case "restart":
                Restart();
                return string.Empty;
        }
        return "unknown command: " + line + "\n";
    }

    static Vector2 Point(string[] a) { return new Vector2(float.Parse(a[1]), float.Parse(a[2])); }

    /// <summary>The object whose path (names from the root, "Canvas/" left out) is or ends with the given one; an active one first.</summary>
    public static GameObject Find(string path)
    {
        List<GameObject> found = All().Where(go => ("/" + Path(go)).EndsWith("/" + path)).ToList();
        return found.FirstOrDefault(go => go.activeInHierarchy) ?? found.FirstOrDefault();
    }

    public static T Find<T>(string path) { return Find(path).GetComponent<T>(); }

    static IEnumerable<GameObject> All()
    {
        Stack<Transform> stack = new Stack<Transform>(Engine.RootObjects.Reverse().Select(go => go.transform));
        while (stack.Count > 0)
        {
            Transform t = stack.Pop();
            yield return t.gameObject;
            for (int i = t.childCount - 1; i >= 0; i--) stack.Push(t.GetChild(i));
        }
    }

    static string Path(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path.StartsWith("Canvas/") ? path.Substring(7) : path;
    }

    static bool Visible(GameObject go) { return go.activeInHierarchy && go.transform.lossyScale.x != 0; }

    /// <summary>What the screen shows: open panels and pop-ups, buttons, playing sounds, texts, the brick grid.</summary>
    public static string Screen()
    {
        StringBuilder s = new StringBuilder();
        List<GameObject> all = All().ToList();
        s.AppendLine("shown: " + string.Join(", ", all.Where(go => Shown.Contains(go.name) && Visible(go)).Select(go => go.name)));
        s.AppendLine("buttons: " + string.Join(", ", all.Where(go => go.GetComponent<MyButton>() != null && Visible(go)).Select(Path)));
        IEnumerable<AudioSource> sounds = all.Select(go => go.GetComponent<AudioSource>()).Where(a => a != null && a.isPlaying);
        s.AppendLine("sounds: " + string.Join(", ", sounds.Select(a => a.clip.name + (a.mute ? " (muted)" : string.Empty))));
        foreach (GameObject go in all)
        {
            Text text = go.GetComponent<Text>();
            if (text != null && text.text != string.Empty && Visible(go) && !Path(go).Contains("gridContainer/")) s.AppendLine("  " + Path(go) + ": " + text.text.Replace("\n", " / "));
        }
        Model_Grid grid = Model_Grid.instance;
        if (grid == null || Effect_DeadLine.instance == null) return s.ToString();
        float cell = Util.GetScreenSize().x / 7f;
        Dictionary<int, string[]> rows = new Dictionary<int, string[]>();
        foreach (Model_Cell c in grid.mMap.SelectMany(column => column))
        {
            int row = Mathf.FloorToInt(c.transform.localPosition.y / cell + 0.5f);
            if (!rows.ContainsKey(row)) rows[row] = Enumerable.Repeat(".", 7).ToArray();
            rows[row][c.column] = c.type == HitType.brick ? c.currentLife.ToString() : c.type == HitType.coin ? "$" : "+";
        }
        s.AppendLine("grid (dead line " + Effect_DeadLine.instance.warningType + "):");
        if (rows.Count == 0) return s.ToString();
        for (int row = rows.Keys.Max(); row >= rows.Keys.Min(); row--)
        {
            s.AppendLine("  " + string.Join(" ", rows.ContainsKey(row) ? rows[row] : Enumerable.Repeat(".", 7)));
        }
        return s.ToString();
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        int? seed = null;
        string prefs = null, script = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--seed") seed = int.Parse(args[++i]);
            else if (args[i] == "--prefs") prefs = args[++i];
            else script = args[i];
        }
        Host.Start(seed, prefs);
        TextReader reader = script == null ? Console.In : new StreamReader(script);
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            Console.Write(Host.Run(line));
        }
        return 0;
    }
}
