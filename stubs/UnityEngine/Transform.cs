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
        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(System.Type type) => gameObject.GetComponent(type);
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.BroadcastMessage(methodName, value, options);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT == null ? value : value - parentT.position;
        }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation.eulerAngles = value; }
        public Quaternion rotation
        {
            get => parentT == null ? localRotation : Quaternion.Euler(parentT.eulerAngles + localRotation.eulerAngles);
            set => localRotation = parentT == null ? value : Quaternion.Euler(value.eulerAngles - parentT.eulerAngles);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale, p = parentT == null ? Vector3.one : parentT.lossyScale;
                return new Vector3(s.x * p.x, s.y * p.y, s.z * p.z);
            }
        }

        public Transform parent { get => parentT; set => SetParent(value); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
            bool now = gameObject.activeInHierarchy;
            if (!was && now) Engine.Activate(gameObject);
            else if (was && !now) Engine.Deactivate(gameObject);
        }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public bool IsChildOf(Transform p) => this == p || (parentT != null && parentT.IsChildOf(p));
        public void SetAsLastSibling() { if (parentT != null) { parentT.children.Remove(this); parentT.children.Add(this); } }
        public void SetAsFirstSibling() { if (parentT != null) { parentT.children.Remove(this); parentT.children.Insert(0, this); } }
        public int GetSiblingIndex() => parentT == null ? 0 : parentT.children.IndexOf(this);

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part && !c.destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) => Find(path);

        public void Translate(Vector3 v) => localPosition += v;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(Vector3 e) => localEulerAngles += e;
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
    }
}
