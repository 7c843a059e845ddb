// Stand-in for UnityEngine.Component and Transform (Unity is not on this machine). Positions are plain 3D data:
// world = parent's world + local (no rotation or scale maths); Find/FindChild see inactive children too.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessage(methodName, value, options);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT == null ? value : value - parentT.position;
        }
        public Vector3 eulerAngles
        {
            get => parentT == null ? localEulerAngles : parentT.eulerAngles + localEulerAngles;
            set => localEulerAngles = parentT == null ? value : value - parentT.eulerAngles;
        }

        // As in Unity, setting parent keeps the world position and angles.
        public Transform parent { get => parentT; set => SetParent(value, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            Vector3 pos = position, angles = eulerAngles;
            bool was = gameObject.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays) { position = pos; eulerAngles = angles; }
            bool now = gameObject.activeInHierarchy;
            if (!was && now) Engine.Activate(gameObject);
            else if (was && !now) Engine.Deactivate(gameObject);
        }
        public Transform root => parentT == null ? this : parentT.root;

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string path) => Find(path);
        /// <summary>
        /// Adds v to localPosition, that is, in the parent's space; Unity's Translate(Vector3)
        /// moves along the transform's own rotated axes (Space.Self), so the two agree only while
        /// no rotation is in play.
        /// </summary>
        public void Translate(Vector3 v) => localPosition += v;
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
