using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example's scene the way the runner does: pad input through the stand-in's setters and
/// frames of 0.02 s. Each test starts from cleared static lists, as GameManager clears them before a
/// reload.
/// </summary>
public abstract class GameTest
{
    readonly StringWriter mOut = new StringWriter();

    protected GameTest()
    {
        SelectorLocator.ClearStaticStuff();
        Player.ClearStaticStuff();
        ManagerMenu.ClearStaticStuff();
        Input.Reset();
        Engine.QuitRequested = false;
        UnityEngine.Random.InitState(7);
        Console.SetOut(mOut);
        Engine.RegisterLevel("MAIN", MainScene.Build);
        Engine.RegisterLevel("MAIN_DEBUG", MainScene.BuildDebug);
    }

    /// <summary>What the game printed: its log lines and sounds.</summary>
    protected string Output => mOut.ToString();

    protected static void Wait(float seconds)
    {
        int frames = (int)Math.Round(seconds / Engine.FRAME);
        for (int i = 0; i < frames; i++)
            Engine.Step();
    }

    /// <summary>Holds a button or key for one frame.</summary>
    protected static void Press(string name)
    {
        Input.Hold(name);
        Engine.Step();
        Input.Release(name);
    }

    /// <summary>Pushes an axis for one frame, then centres it for one.</summary>
    protected static void Tilt(string axis, float value)
    {
        Input.SetAxis(axis, value);
        Engine.Step();
        Input.SetAxis(axis, 0);
        Engine.Step();
    }

    /// <summary>Runs frames until the condition holds, at most the given time; returns whether it held.</summary>
    protected static bool WaitFor(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds / Engine.FRAME; i++)
        {
            if (condition())
                return true;
            Engine.Step();
        }
        return condition();
    }

    protected static List<T> All<T>(string name = null)
    {
        var list = new List<T>();
        foreach (var go in Engine.Objects)
        {
            var c = go.GetComponent<T>();
            if (c != null && (name == null || go.name == name))
                list.Add(c);
        }
        return list;
    }

    protected static T Find<T>(string name = null)
    {
        var all = All<T>(name);
        return all.Count > 0 ? all[0] : default;
    }

    protected static Player Pad(int pad) => Player.GetPlayerByPad(pad);

    protected static bool Visible(Player p) => p.mDisplayController.m_DirScaler.gameObject.activeSelf;

    protected static void Near(float expected, float actual, float tolerance = 0.01f)
    {
        Assert.InRange(actual, expected - tolerance, expected + tolerance);
    }

    /// <summary>
    /// Title screen, then each pad joins and locks the first free character (pads in order get
    /// characters 0, 1, ...), the first pad starts the round; returns once the countdown and the
    /// first platform shuffle, at the start of the round, are over.
    /// </summary>
    protected static void StartRound(params int[] pads)
    {
        Engine.LoadLevel("MAIN");
        Press("p0START");
        Wait(1);
        foreach (int pad in pads)
        {
            Press("p" + pad + "A");
            Press("p" + pad + "A");
        }
        Press("p" + pads[0] + "START");
        Wait(5.2f);
    }

    /// <summary>Puts the scene's bonus where the player stands; once touched, its type is set.</summary>
    protected static CollectibleBONUS GiveBonus(Player p, BonusType type)
    {
        var bonus = UnityEngine.Object.Instantiate(Find<BonusSpawner>().mBonus[0], p.transform.position, Quaternion.identity);
        Engine.Step();
        Assert.Same(bonus.GetComponent<CollectibleBONUS>(), p.m_CurrentCollectible);
        p.m_CurrentCollectible.m_Type = type;
        return p.m_CurrentCollectible;
    }
}
