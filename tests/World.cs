using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as play does, in a fresh save folder, and drives it frame by frame.
/// </summary>
public static class World
{
    /// <summary>A fresh engine and save folder; settings and Steam start over. Optionally saves settings first.</summary>
    public static void Fresh(Action<settings> saved = null)
    {
        Host.Reset();
        Steamworks.SteamAPI.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Loader.currentSettings = null;
        if (saved != null)
        {
            saved(Loader.currentSettings);
            Loader.saveSettings(Loader.currentSettings);
            Loader.currentSettings = null;
        }
    }

    /// <summary>Starts the game as play does and runs until the scene has loaded.</summary>
    public static void StartAt(string scene, Action<settings> saved = null)
    {
        Fresh(saved);
        Scenes.Start();
        Until(() => Application.loadedLevelName == "menu");
        if (scene != "menu")
        {
            Application.LoadLevel(scene);
            Host.Frame();
        }
        Frames(5);
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Host.Frame();
    }

    /// <summary>Runs frames until the condition holds; fails after the given number of frames.</summary>
    public static void Until(Func<bool> condition, int maxFrames = 600)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (condition()) return;
            Host.Frame();
        }
        Assert.True(condition(), "condition not reached in " + maxFrames + " frames");
    }

    /// <summary>Holds a key for one frame, then releases it and lets a few frames pass.</summary>
    public static void Press(string key, int framesAfter = 3)
    {
        Host.SetKey(key, true);
        Host.Frame();
        Host.SetKey(key, false);
        Frames(framesAfter + 1);
    }
}
