// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour with Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonCloned] internal GameObject gameObjectField;
        [NonCloned] internal bool awoken;
        public GameObject gameObject { get { return gameObjectField; } }
        public Transform transform { get { return gameObjectField.transform; } }
        public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }
        public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }

        public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObjectField.GetComponent(type); }
        public Component GetComponent(string type) { return gameObjectField.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObjectField.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return gameObjectField.GetComponents(type); }
        public T GetComponentInChildren<T>() { return gameObjectField.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObjectField.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return gameObjectField.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectField.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObjectField.GetComponentInParent<T>(); }

        public void SendMessage(string m) { gameObjectField.SendMessage(m); }
        public void SendMessage(string m, object v) { gameObjectField.SendMessage(m, v); }
        public void SendMessage(string m, SendMessageOptions o) { gameObjectField.SendMessage(m, o); }
        public void SendMessage(string m, object v, SendMessageOptions o) { gameObjectField.SendMessage(m, v, o); }

        // Engine-side hooks for built-in components: per-frame work after Update, fixed-step work, after cloning.
        internal virtual void EngineUpdate() { }
        internal virtual void EngineFixedUpdate() { }
        internal virtual void OnCloned() { }
        internal virtual void OnDeactivated() { }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            // Destroying a Transform here destroys its whole GameObject; Unity refuses instead,
            // logging an error and leaving both in place.
            if (this is Transform) { gameObjectField.DestroyNow(); return; }
            if (gameObjectField.activeInHierarchy && this is Behaviour b && b.enabledField && awoken) Host.Send(this, "OnDisable");
            if (awoken && this is MonoBehaviour) Host.Send(this, "OnDestroy");
            destroyed = true;
            gameObjectField.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        [NonCloned] internal bool enabledField = true;
        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (!awoken || !gameObjectField.activeInHierarchy) return;
                Host.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return enabledField && gameObjectField.activeInHierarchy; } }
    }

    public class YieldInstruction { }
    public class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal float waitUntil;
        internal bool endOfFrame;
        internal Coroutine waitingFor;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class MonoBehaviour : Behaviour
    {
        [NonCloned] internal bool started;
        [NonCloned] internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        [NonCloned] internal readonly List<KeyValuePair<string, float[]>> invokes = new List<KeyValuePair<string, float[]>>();

        public static void print(object message) { Debug.Log(message); }

        public void Invoke(string methodName, float time) { invokes.Add(new KeyValuePair<string, float[]>(methodName, new[] { Time.time + time, -1f })); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { invokes.Add(new KeyValuePair<string, float[]>(methodName, new[] { Time.time + time, repeatRate })); }
        public void CancelInvoke() { invokes.Clear(); }
        public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.Key == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The coroutine starts and runs here even when the object is inactive; Unity logs an
            // error and does not start a coroutine on an inactive GameObject.
            var co = new Coroutine { routine = routine, owner = this };
            coroutines.Add(co);
            Host.Step(co);
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Host.FindMethod(GetType(), methodName);
            // A name with no matching method gives a null here, so Invoke throws; Unity logs that
            // the coroutine couldn't be started.
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return StartCoroutine(routine);
        }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.done = true; coroutines.Clear(); }

        // A deactivated object stops its coroutines, as the engine does.
        internal override void OnDeactivated() { StopAllCoroutines(); }
    }
}
