// Stand-in for the Unity engine (UnityEngine): GameObject, its components, activation, tags and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool keepOnLoad;
        internal bool isAsset;
        /// <summary>
        /// A plain field here takes any string; Unity's tag setter throws for a tag that is not
        /// defined.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObjectField = this });
            Host.objects.Add(this);
        }
        public GameObject(string name, params Type[] types) : this(name)
        {
            foreach (Type t in types) AddComponent(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject.activeSelfField) return false;
                return !destroyed && !isAsset;
            }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            bool now = activeInHierarchy;
            if (was == now) return;
            foreach (GameObject go in Changed(this))
            {
                if (now) Host.Activate(go);
                else foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b && b.enabledField && b.awoken) Host.Send(c, "OnDisable");
            }
            if (!now) foreach (GameObject go in Changed(this)) foreach (Component c in go.components) c.OnDeactivated();
        }
        // The object and those below it whose activeInHierarchy follows its own.
        static IEnumerable<GameObject> Changed(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
                if (child.gameObject.activeSelfField) foreach (GameObject go in Changed(child.gameObject)) yield return go;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            AttachComponent(c);
            foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in ((RequireComponent)a).types)
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            if (activeInHierarchy && !Host.building) Host.Wake(c);
            return c;
        }
        internal void AttachComponent(Component c)
        {
            c.gameObjectField = this;
            components.Add(c);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>() { return Collect<T>(false, false, true); }
        public Component[] GetComponents(Type type) { return Array.ConvertAll(Collect<Component>(false, false, true), c => c).FindAll(type); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = Collect<T>(true, includeInactive, false);
            return all.Length > 0 ? all[0] : default(T);
        }
        public Component GetComponentInChildren(Type type)
        {
            foreach (Component c in Collect<Component>(true, false, false)) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponentsInChildren<T>() { return Collect<T>(true, false, false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(true, includeInactive, false); }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                // Inactive parents are searched here as well; Unity's GetComponentInParent without
                // includeInactive only finds components on active GameObjects.
                if (c != null && !(c is Object o && !o)) return c;
            }
            return default(T);
        }

        T[] Collect<T>(bool children, bool includeInactive, bool selfAlways)
        {
            var list = new List<T>();
            IEnumerable<GameObject> gos = children ? Host.Subtree(this) : new[] { this };
            foreach (GameObject go in gos)
            {
                if (!selfAlways && !includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.components) if (!c.destroyed && c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        /// <summary>
        /// The message is sent here whether or not the object is active; Unity sends no messages to
        /// inactive objects.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed && Host.Send(c, methodName, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.objects)
                if (!go.destroyed && go.activeInHierarchy && (go.name == name || Host.PathOf(go).EndsWith("/" + name.TrimStart('/')) && name.Contains("/")))
                    return go;
            return null;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
            bool active = activeInHierarchy;
            foreach (Component c in components.ToArray())
                if (active && c is Behaviour b && b.enabledField && b.awoken) Host.Send(c, "OnDisable");
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour m && m.awoken) Host.Send(c, "OnDestroy");
            foreach (Component c in components) c.destroyed = true;
            destroyed = true;
            if (transform.parent != null) transform.parent.children.Remove(transform);
            Host.objects.Remove(this);
        }
    }

    static class ComponentArrayExt
    {
        public static Component[] FindAll(this Component[] all, Type type) { return Array.FindAll(all, c => type.IsInstanceOfType(c)); }
    }
}
