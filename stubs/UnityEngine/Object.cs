// Stand-in for UnityEngine.Object (Unity is not on this machine): identity (a destroyed object equals null),
// Instantiate (clones a GameObject tree), Destroy at the end of the frame, DontDestroyOnLoad, FindObjectOfType(s).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal bool destroyed;
        string _name = "";
        public virtual string name { get => _name; set => _name = value; }
        /// <summary>
        /// Prints the short type name, as in "Cube (GameObject)", where Unity prints the full name,
        /// "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => id;

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!Dead(obj)) Engine.destroyQueue.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // Marks the root of the tree, so calling this on a child keeps its whole hierarchy,
            // while Unity honours it only for root objects and warns for a child.
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original);

        // Clones the tree of the original's GameObject; fields Unity would serialize are copied, references into the tree remapped.
        static Object Clone(Object original)
        {
            if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            // Any other Object is returned itself rather than copied, where Unity would make a new
            // instance.
            if (original is not GameObject && original is not Component) return original;
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(src, null, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && c is not Transform) CopyFields(c, (Component)pair.Value, map);
            // Only the world position carries over, and rotation keeps the source's local angles,
            // whereas Unity gives an unparented copy the original's world rotation too.
            copy.transform.localPosition = src.transform.position;
            Engine.Adopt(copy, false);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { tag = src.tag, active = src.active };
            map[src] = go;
            Transform t = go.transform, s = src.transform;
            t.localPosition = s.localPosition; t.localEulerAngles = s.localEulerAngles; t.localScale = s.localScale;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            map[s] = t;
            foreach (Component c in src.components)
                if (c is not Transform && !c.destroyed) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in s.children) CloneTree(child.gameObject, t, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabledSelf = b.enabledSelf;
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly stubs = typeof(Object).Assembly;
        // Fields of the component's own classes (not the engine's base classes) that Unity serializes: public or [SerializeField],
        // not [NonSerialized]; the stand-ins' own classes (this assembly) copy every field.
        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == stubs))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        // Arrays, lists and plain data classes ([Serializable] or the stand-ins') are copied, as Unity serializes them by value.
        static object Remap(object v, Dictionary<Object, Object> map, int depth = 0)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type type = v?.GetType();
            if (v is Array a)
            {
                var c = (Array)a.Clone();
                for (int i = 0; i < c.Length; i++) c.SetValue(Remap(c.GetValue(i), map, depth + 1), i);
                return c;
            }
            if (v is IList l && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var c = (IList)Activator.CreateInstance(type);
                foreach (object e in l) c.Add(Remap(e, map, depth + 1));
                return c;
            }
            if (depth < 10 && type != null && type.IsClass && v is not string && v is not Delegate
                && (type.Assembly == stubs || type.IsDefined(typeof(SerializableAttribute), false) && !type.FullName.StartsWith("System.")))
            {
                object c = RuntimeHelpers.GetUninitializedObject(type);
                for (Type t = type; t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, Remap(f.GetValue(v), map, depth + 1));
                return c;
            }
            // Other values, such as dictionaries, end up shared by reference with the original,
            // while Unity does not serialize them, so its copy keeps the field's initial value.
            return v;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
            }
            return found.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public Type type; public RequireComponent(Type t) { type = t; } }
}
