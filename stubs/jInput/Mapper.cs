// Stand-in for the jInput input-mapping package: Mapper, the input names of both players, indexed by jKeys.
/// <summary>
/// Each entry is a name that jInput reads from the engine's Input: keyboard entries are KeyCode
/// names. Joystick n (Change1P), shown for n = 1: A, B, X, Y, LB = "joystick 1 button 0" .. "4",
/// LT = "joystick 1 button 6", START = "... button 7", CAM_RESET = "... button 9" (buttons as the
/// engine names them); the sticks are signed halves of axes that jInput.GetAxis reads:
/// UP "Joy1Axis2-", DOWN "Joy1Axis2+", LEFT "Joy1Axis1-", RIGHT "Joy1Axis1+",
/// CAM_UP "Joy1Axis5-", CAM_DOWN "Joy1Axis5+", CAM_LEFT "Joy1Axis4-", CAM_RIGHT "Joy1Axis4+".
/// </summary>
public static class Mapper
{
    public static string[] InputArray;
    public static string[] InputArray2p;

    /// <summary>True while the key-configuration screen is open; nothing draws it, and Escape closes it.</summary>
    public static bool opened
    {
        get { if (editorOpen && UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape)) editorOpen = false; return editorOpen; }
        set { editorOpen = value; }
    }
    static bool editorOpen;

    static Mapper() { setKeyboardDefault(); }

    /// <summary>Both players back on the keyboard.</summary>
    public static void setKeyboardDefault()
    {
        InputArray = new[] { "UpArrow", "DownArrow", "LeftArrow", "RightArrow", "Return", "Backspace", "Z", "X",
            "C", "V", "P", "I", "K", "J", "L", "O" };
        InputArray2p = new[] { "W", "S", "A", "D", "F", "G", "H", "T",
            "R", "Y", "Tab", "Keypad8", "Keypad2", "Keypad4", "Keypad6", "Keypad5" };
    }

    /// <summary>Player one on joystick n (see the names above); player two unchanged.</summary>
    public static void Change1P(int n)
    {
        string axis = "Joy" + n + "Axis", button = "joystick " + n + " button ";
        InputArray = new[] { axis + "2-", axis + "2+", axis + "1-", axis + "1+", button + 0, button + 1, button + 2,
            button + 3, button + 4, button + 6, button + 7, axis + "5-", axis + "5+", axis + "4-", axis + "4+", button + 9 };
    }

    public static void openEditor() { opened = true; }
}
