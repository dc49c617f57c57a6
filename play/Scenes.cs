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
        else if (IsLevel(scene)) Level(scene);
        else if (scene == "credits") Credits();
        else if (scene == "introLevel01") IntroLevel01();
    }

    /// <summary>"LEVEL" and two digits, e.g. "LEVEL02".</summary>
    public static bool IsLevel(string scene)
    {
        return scene != null && scene.Length == 7 && scene.StartsWith("LEVEL") && char.IsDigit(scene[5]) && char.IsDigit(scene[6]);
    }

    /// <summary>The active hero's position, state and life, or null outside a level.</summary>
    public static string DescribeHero()
    {
        if (gameManager.instance == null) return null;
        GameObject active = gameManager.getActivePlayer();
        basePlayerController hero = active != null ? active.GetComponent<basePlayerController>() : null;
        if (hero == null) return null;
        return "hero: " + hero.name + " pos " + hero.transform.position + " state " + hero.state + " life " + hero.actualLife;
    }
}
