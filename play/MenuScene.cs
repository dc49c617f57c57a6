using UnityEngine;

public static partial class Scenes
{
    /// <summary>The menu scene: the title, the menu screens, their entries and the camera.</summary>
    public static void Menu()
    {
    }
}
