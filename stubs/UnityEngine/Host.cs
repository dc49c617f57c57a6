// Stand-in for the Unity engine (UnityEngine): Host, the host program's side (no part of the engine's API):
// runs frames, builds scenes when a level loads, sets input, registers resources, resets between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<KeyValuePair<float, Object>> delayedDestroy = new List<KeyValuePair<float, Object>>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        internal static bool building;
        static readonly List<Component> toWake = new List<Component>();
        internal static string pendingLevel;
        static float fixedAccumulator;

        /// <summary>Builds the objects of a scene when the game loads it (the scene's name is passed).</summary>
        public static Action<string> SceneBuilder;
        /// <summary>Scene names in build order, for Application.loadedLevel and OnLevelWasLoaded.</summary>
        public static readonly List<string> Levels = new List<string>();
        /// <summary>Messages the game logged, in order.</summary>
        public static readonly List<string> Log = new List<string>();
        public static bool EchoLog;
        public static bool QuitRequested { get { return Application.quitRequested; } }

        /// <summary>Runs the action with every Awake and OnEnable held back until it ends, as a scene load does.</summary>
        public static void Build(Action action)
        {
            bool outer = !building;
            building = true;
            try { action(); }
            finally
            {
                if (outer)
                {
                    building = false;
                    foreach (GameObject go in objects.ToArray())
                        if (go.activeInHierarchy) foreach (Component c in go.components.ToArray()) if (!c.awoken) toWake.Add(c);
                    Component[] wake = toWake.ToArray();
                    toWake.Clear();
                    foreach (Component c in wake) if (!c.awoken && !c.destroyed) { c.awoken = true; if (c is MonoBehaviour) Send(c, "Awake"); }
                    foreach (Component c in wake) if (c is Behaviour b && b.enabledField && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
                }
            }
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; if (c is MonoBehaviour) Send(c, "Awake"); }
            if (c is Behaviour b && b.enabledField && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            if (building) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (!c.awoken) Wake(c);
                else if (c is Behaviour b && b.enabledField) Send(c, "OnEnable");
            }
        }

        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
                foreach (GameObject go in Subtree(child.gameObject)) yield return go;
        }
        internal static string PathOf(GameObject go)
        {
            return go.transform.parent == null ? "/" + go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        }

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (byName.TryGetValue(name, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethod) { m = mi; if (mi.GetParameters().Length == 0) break; }
            return byName[name] = m;
        }

        /// <summary>Calls a message on a component by reflection; a method returning IEnumerator runs as a coroutine.</summary>
        internal static bool Send(Component c, string name, object arg = null)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            object result;
            try { result = m.Invoke(c, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            return true;
        }

        internal static void Step(Coroutine co)
        {
            if (co.done) return;
            co.waitUntil = 0; co.endOfFrame = false; co.waitingFor = null;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception) { co.done = true; co.owner.coroutines.Remove(co); throw; }
            if (!more) { co.done = true; co.owner.coroutines.Remove(co); return; }
            object y = co.routine.Current;
            // WaitForFixedUpdate is not recognised here, so it acts like yield return null and
            // resumes in the next frame's coroutine pass; Unity resumes it after the next
            // FixedUpdate.
            if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
            else if (y is WaitForEndOfFrame) co.endOfFrame = true;
            else if (y is Coroutine other) co.waitingFor = other;
            else if (y is IEnumerator nested) co.waitingFor = co.owner.StartCoroutine(nested);
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy) foreach (Component c in go.components) if (c is MonoBehaviour m && m.enabledField && m.awoken) list.Add(m);
            return list;
        }
        static List<Component> Components()
        {
            var list = new List<Component>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy) foreach (Component c in go.components) if (c.awoken && !(c is MonoBehaviour)) list.Add(c);
            return list;
        }

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Frame(float seconds = 1f / 60f)
        {
            Time.BeginFrame(seconds);
            Input.BeginFrame();
            fixedAccumulator += seconds * Time.timeScale;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.timeScale > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                foreach (MonoBehaviour m in Behaviours()) if (Alive(m)) Send(m, "FixedUpdate");
                foreach (Component c in Components()) if (!c.destroyed) c.EngineFixedUpdate();
            }
            // Start runs only after the fixed-step loop above, so a behaviour that is new this
            // frame can get FixedUpdate before Start; Unity calls Start before the first
            // FixedUpdate.
            foreach (MonoBehaviour m in Behaviours()) if (!m.started && Alive(m)) { m.started = true; Send(m, "Start"); }
            foreach (MonoBehaviour m in Behaviours()) if (m.started && Alive(m)) Send(m, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (Component c in Components()) if (!c.destroyed) c.EngineUpdate();
            Physics.StepTriggers();
            foreach (MonoBehaviour m in Behaviours()) if (m.started && Alive(m)) Send(m, "LateUpdate");
            foreach (MonoBehaviour m in Behaviours()) if (m.started && Alive(m)) Send(m, "OnGUI");
            GUI.EndFrame();
            RunCoroutines(true);
            FlushDestroys();
            if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadNow(level); }
        }

        /// <summary>Runs frames for the given game seconds.</summary>
        public static void Run(float seconds, float step = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-5f; t += step) Frame(step);
        }

        static bool Alive(MonoBehaviour m) { return !m.destroyed && m.enabledField && m.gameObject.activeInHierarchy; }

        static void RunInvokes()
        {
            foreach (MonoBehaviour m in Behaviours())
            {
                foreach (var inv in m.invokes.ToArray())
                {
                    if (inv.Value[0] > Time.time + 1e-6f || !m.invokes.Contains(inv)) continue;
                    if (inv.Value[1] < 0f) m.invokes.Remove(inv); else inv.Value[0] += Math.Max(inv.Value[1], 1e-4f);
                    if (Alive(m)) Send(m, inv.Key);
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            var all = new List<Coroutine>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components) if (c is MonoBehaviour m) all.AddRange(m.coroutines);
            foreach (Coroutine co in all)
            {
                if (co.done || co.endOfFrame != endOfFrame || !co.owner.gameObject.activeInHierarchy) continue;
                if (co.waitingFor != null && !co.waitingFor.done) continue;
                if (co.waitUntil > Time.time + 1e-6f) continue;
                Step(co);
            }
        }

        static void FlushDestroys()
        {
            foreach (var d in delayedDestroy.ToArray())
                if (d.Key <= Time.time + 1e-6f) { delayedDestroy.Remove(d); pendingDestroy.Add(d.Value); }
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) if (!ReferenceEquals(o, null) && !o.destroyed) o.DestroyNow();
            }
        }

        internal static void LoadNow(string level)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) go.DestroyNow();
            pendingDestroy.Clear();
            Application.loadedLevelName = level;
            if (!Levels.Contains(level)) Levels.Add(level);
            Build(() => { if (SceneBuilder != null) SceneBuilder(level); });
            int index = Levels.IndexOf(level);
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy) foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour && !c.destroyed) Send(c, "OnLevelWasLoaded", index);
        }

        // ---- Input ----
        public static void SetKey(string name, bool held) { Input.Set(name, held); }
        public static void SetKey(KeyCode key, bool held) { Input.Set(key.ToString(), held); }
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }
        public static void SetJoystickNames(params string[] names) { Input.joysticks = names; }
        public static void SetMouse(Vector3 position) { Input.mousePosition = position; }
        public static void SetMouseButton(int button, bool held) { Input.Set("mouse " + button, held); }
        /// <summary>Clicks the GUI at (x, y) in GUI points from the top left, y down: the next frame's GUI.Button there answers true.</summary>
        public static void ClickGUI(float x, float y) { GUI.click = new Vector2(x, y); }
        /// <summary>Holds a key for one frame, then releases it in the next.</summary>
        public static void Press(string name, float seconds = 1f / 60f)
        {
            Input.Set(name, true); Frame(seconds); Input.Set(name, false); Frame(seconds);
        }

        // ---- Animation ----
        /// <summary>Stands in for the root motion of an animator's clips: a velocity in the object's own axes, worked out
        /// from the animator (its parameters, state and speed), that moves the object while applyRootMotion is on.</summary>
        public static void SetRootMotion(Animator animator, Func<Animator, Vector3> velocity) { animator.rootMotion = velocity; }

        // ---- Resources ----
        /// <summary>Registers an object under a resource path; a GameObject becomes a prefab asset outside the scene.</summary>
        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject go) MakeAsset(go);
            resources[path] = asset;
        }
        public static void MakeAsset(GameObject go)
        {
            foreach (GameObject g in Subtree(go)) { g.isAsset = true; objects.Remove(g); }
        }
        /// <summary>The folder the language files (and other text resources) are read from.</summary>
        public static string ResourcesFolder = FindResources();
        static string FindResources()
        {
            foreach (string start in new[] { System.IO.Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var dir = new System.IO.DirectoryInfo(start); dir != null; dir = dir.Parent)
                    if (System.IO.Directory.Exists(System.IO.Path.Combine(dir.FullName, "Resources"))) return System.IO.Path.Combine(dir.FullName, "Resources");
            return "Resources";
        }

        /// <summary>Clears the scene, time, input, resources, preferences in memory and the quit flag.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) go.DestroyNow();
            objects.Clear(); pendingDestroy.Clear(); delayedDestroy.Clear(); resources.Clear(); toWake.Clear();
            building = false; pendingLevel = null; fixedAccumulator = 0; SceneBuilder = null; Levels.Clear(); Log.Clear();
            Time.Reset(); Input.ReleaseAll(); Input.joysticks = new string[0]; Input.mousePosition = Vector3.zero;
            Application.Reset(); PlayerPrefs.Reset(); Mapper.setKeyboardDefault(); Mapper.opened = false; Resources.Reset(); GUI.Reset(); Physics.Reset();
            AudioListener.volume = 1f;
        }
    }
}
