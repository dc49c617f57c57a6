using UnityEngine;

/// <summary>
/// The scenes, built in code in place of the engine's scene files: the first scene, the menu, the levels and
/// the credits. Tests build the same scenes through these methods.
/// </summary>
public static partial class Scenes
{
    /// <summary>Sets the engine stand-in going and builds the first scene, which loads "menu".</summary>
    public static void Start()
    {
        Host.Reset();
        Host.SceneBuilder = Build;
        Host.Build(() =>
        {
            var loader = new GameObject("loader").AddComponent<fakeLoader>();
            loader.loadMain = true;
        });
    }

    /// <summary>Builds the objects of the scene the game loads.</summary>
    public static void Build(string scene)
    {
        if (scene == "menu") Menu();
    }

    /// <summary>The screen on show and its highlighted entry, or null when none is.</summary>
    public static string DescribeMenu()
    {
        return null;
    }

    /// <summary>The active hero's position, state and life, or null outside a level.</summary>
    public static string DescribeHero()
    {
        return null;
    }
}
