// Stand-in for the Unity engine (UnityEngine): Application (level loading, quit, data path) and Screen.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, WindowsEditor, OSXEditor, LinuxEditor }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return Host.pendingLevel == null; } }
        public float progress { get { return isDone ? 1f : 0.9f; } }
        public bool allowSceneActivation = true;
        public int priority;
    }

    public static class Application
    {
        internal static bool quitRequested;
        static string dataPath;
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get { return Host.Levels.IndexOf(loadedLevelName); } }
        public static bool isLoadingLevel { get { return Host.pendingLevel != null; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate = -1;
        public static bool runInBackground;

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
        public static void OpenURL(string url) { }
        internal static void Reset() { quitRequested = false; loadedLevelName = ""; }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static bool fullScreen;
        public static bool showCursor = true;
    }
}
