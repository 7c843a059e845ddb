// Stand-in for UnityEngine.SceneManagement and UnityEngine.Events (Unity is not on this machine): scenes are
// registered by the host as (index, name, builder); LoadScene happens at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        /// <summary>
        /// Until LoadPending first runs, the active scene reports build index -1, whereas in Unity
        /// a loaded scene is always active while the player runs.
        /// </summary>
        static Scene active = new Scene { buildIndex = -1 };
        static int? pendingLoad;

        public static void Register(int index, string name, Action build) => scenes[index] = (name, build);
        public static Scene GetActiveScene() => active;
        public static void LoadScene(int index)
        {
            if (!scenes.ContainsKey(index)) { Debug.LogError("Scene with build index " + index + " couldn't be loaded"); return; }
            pendingLoad = index;
        }
        public static void LoadScene(string name)
        {
            foreach (var s in scenes)
                if (s.Value.name == name) { pendingLoad = s.Key; return; }
            Debug.LogError("Scene '" + name + "' couldn't be loaded");
        }

        internal static void LoadPending()
        {
            if (pendingLoad == null) return;
            int index = pendingLoad.Value;
            pendingLoad = null;
            active = new Scene { buildIndex = index };
            Engine.LoadScene(scenes[index].build);
        }
        internal static void Clear() { pendingLoad = null; active = new Scene { buildIndex = -1 }; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}
