using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: loads MAIN (or, with the argument "debug", the level without the menu),
/// then reads commands from standard input, one a line, steps frames and prints what the screen shows.
/// </summary>
public static class Program
{
    static readonly Dictionary<Component, string> sTexts = new Dictionary<Component, string>();

    public static void Main(string[] args)
    {
        Engine.RegisterLevel("MAIN", MainScene.Build);
        Engine.RegisterLevel("MAIN_DEBUG", MainScene.BuildDebug);
        Engine.LoadLevel(args.Length > 0 && args[0] == "debug" ? "MAIN_DEBUG" : "MAIN");
        PrintTexts();

        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
                continue;
            try
            {
                switch (w[0])
                {
                    case "wait":
                        int frames = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / Engine.FRAME);
                        for (int i = 0; i < frames && !Engine.QuitRequested; i++)
                            Frame();
                        break;
                    case "press":
                        Input.Hold(w[1]);
                        Frame();
                        Input.Release(w[1]);
                        break;
                    case "hold":
                        Input.Hold(w[1]);
                        break;
                    case "release":
                        Input.Release(w[1]);
                        break;
                    case "axis":
                        Input.SetAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture));
                        break;
                    case "show":
                        Show();
                        break;
                    default:
                        Console.WriteLine("unknown command: " + line);
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("can't read: " + line);
            }
        }
        if (Engine.QuitRequested)
            Console.WriteLine("quit");
    }

    static void Frame()
    {
        try
        {
            Engine.Step();
        }
        catch (Exception e)
        {
            Console.WriteLine("exception: " + e);
        }
        PrintTexts();
    }

    /// <summary>Prints each Text and TextMesh whose text changed, with the game time.</summary>
    static void PrintTexts()
    {
        foreach (var go in Engine.Objects)
        {
            Component c = go.GetComponent<Text>();
            string text = c != null ? ((Text)c).text : null;
            if (c == null && (c = go.GetComponent<TextMesh>()) != null)
                text = ((TextMesh)c).text;
            if (c == null || (sTexts.TryGetValue(c, out string old) && old == text))
                continue;
            bool first = !sTexts.ContainsKey(c);
            sTexts[c] = text;
            if (!first || !string.IsNullOrEmpty(text))
                Console.WriteLine("t=" + Engine.FrameTime.ToString("0.00", CultureInfo.InvariantCulture) + " " + go.name + ": " + (text ?? "").Replace("\n", " | "));
        }
    }

    static void Show()
    {
        foreach (var go in Engine.Objects)
        {
            var p = go.GetComponent<Player>();
            if (p == null || !go.activeInHierarchy)
                continue;
            Rigidbody2D body = p.GetBody();
            Console.WriteLine(go.name + " pos=" + go.transform.position + " vel=" + (body != null ? body.velocity.ToString() : "-")
                + " status=" + (p.mStatusModifier != null ? p.mStatusModifier.getStatus().ToString() : "-")
                + " bonus=" + (p.m_CurrentCollectible != null ? p.m_CurrentCollectible.m_Type.ToString() : "none"));
        }
    }
}
