using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scene as the example does: script commands, the screen, what the stand-ins print.</summary>
public static class Play
{
    public static void Start(int seed = 1)
    {
        AndroidManager.SetPaidForTests(false);
        Host.Start(seed);
    }

    /// <summary>Runs script commands; returns what was printed, stand-ins included. No script may throw.</summary>
    public static string Do(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            foreach (string command in commands) output.Write(Host.Run(command));
        }
        finally { Console.SetOut(console); }
        Assert.Empty(Engine.Exceptions);
        return output.ToString();
    }

    public static string Text(string path) { return Host.Find<Text>(path).text; }

    public static bool Shown(string name)
    {
        return Host.Screen().Split('\n')[0].Substring(7).Split(", ").Contains(name);
    }

    /// <summary>The screen's brick grid, top row first.</summary>
    public static List<string[]> Grid()
    {
        return Host.Screen().Split('\n').SkipWhile(l => !l.StartsWith("grid")).Skip(1)
            .Where(l => l.Trim().Length > 0).Select(l => l.Trim().Split(' ')).ToList();
    }

    /// <summary>Runs frames until the condition holds, at most the given simulated seconds.</summary>
    public static string Until(Func<bool> condition, float seconds = 20)
    {
        string printed = string.Empty;
        for (int i = 0; i < seconds * 60 && !condition(); i++) printed += Do("wait 0.0167");
        Assert.True(condition());
        return printed;
    }

    public static int Gold() { return int.Parse(Text("top/mGoldNum")); }

    /// <summary>Shoots straight up from the thrower and waits for the turn, or the game, to end.</summary>
    public static string Turn()
    {
        float x = Host.Find("_aimRectTrans").transform.position.x;
        string printed = Do("wait 1", "shoot " + x + " 900");
        printed += Until(() => TalroDor.BallX.LogicGame.GetInstance().isStable || Shown("Panel_Fail"));
        return printed + Do("wait 0.1");
    }
}
