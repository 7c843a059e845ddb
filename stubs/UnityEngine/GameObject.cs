// Stand-in for UnityEngine.GameObject (Unity is not on this machine): components, tag, active flags, Find/FindWithTag
// (active objects only), SendMessage reaching private methods.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep, asset, fresh;
        /// <summary>
        /// Any string is accepted here, whereas Unity throws when a tag that is not defined in the
        /// project is assigned.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            if (register) Engine.Adopt(this, true);
        }

        internal Component Attach(Component c) { c.gameObject = this; components.Add(c); return c; }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parentT == null ? !asset : transform.parentT.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Activate(this);
            else if (was && !activeInHierarchy) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (c is MonoBehaviour mb && !asset) Engine.behaviours.Add(mb);
            if (activeInHierarchy) Engine.Activate(this);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool inactive, List<T> list)
        {
            if (!inactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform c in go.transform.children.ToArray()) Collect(c.gameObject, inactive, list);
        }

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) any |= Engine.Message(mb, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Matches the whole name only, so a path such as "Parent/Child", which Unity resolves
        /// through the hierarchy, finds nothing in this stub.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }
}
