// Stand-in for the Unity engine (UnityEngine): Application (level loading, quit, data path) and Screen.
using System.IO;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction { }

    public static class Application
    {
        internal static bool quitRequested;
        static string dataPath;
        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>The folder for saved data; the host may set it (default: "save" in the working directory).</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null) dataPath = Path.GetFullPath("save");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        // The level loads at the end of the frame, as the engine does.
        public static void LoadLevel(string name) { Host.pendingLevel = name; }
        public static void LoadLevel(int index) { LoadLevel(Host.Levels[index]); }
        public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return new AsyncOperation(); }
        public static AsyncOperation LoadLevelAsync(int index) { LoadLevel(index); return new AsyncOperation(); }
        public static void Quit() { quitRequested = true; }
        internal static void Reset() { quitRequested = false; loadedLevelName = ""; }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }
}
