using System;
using UnityEngine;

/// <summary>
/// The start: the host's part of the engine. Builds the first scene, then reads one key or button name a line
/// from standard input, presses it for one frame ("wait N" lets N frames pass), and prints what a player
/// would see change.
/// </summary>
public static class Program
{
    static string lastScene, lastMenu, lastHero;

    public static int Main(string[] args)
    {
        Host.EchoLog = Array.IndexOf(args, "--log") >= 0;
        Scenes.Start();
        Report();
        // The first scene loads the menu at the end of its first frame; input starts once it is there.
        while (Application.loadedLevelName == "") Step();
        Step();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int frames;
            if (words[0] == "wait" && words.Length > 1 && int.TryParse(words[1], out frames))
                for (int i = 0; i < frames && !Host.QuitRequested; i++) Step();
            else
            {
                Host.SetKey(line, true);
                Step();
                Host.SetKey(line, false);
                Step();
            }
        }
        for (int i = 0; i < 3 && !Host.QuitRequested; i++) Step();
        if (Host.QuitRequested) Console.WriteLine("quit");
        return 0;
    }

    static void Step()
    {
        Host.Frame();
        Report();
    }

    static void Report()
    {
        if (Application.loadedLevelName != "") Show(ref lastScene, "scene: " + Application.loadedLevelName);
        Show(ref lastMenu, Scenes.DescribeMenu());
        Show(ref lastHero, Scenes.DescribeHero());
    }

    static void Show(ref string last, string now)
    {
        if (now == null || now == last) return;
        last = now;
        Console.WriteLine(now);
    }
}
