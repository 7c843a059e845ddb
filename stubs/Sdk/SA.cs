// Stand-in for Stan's Assets' common base types (SA.Common.Pattern.Singleton<T>, SA.Common.Models.Result).
using UnityEngine;

namespace SA.Common.Pattern
{
    // A component on its own kept object, created on first use.
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        static Singleton() { SdkStandIns.OnReset(() => instance = null); }

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
                return instance;
            }
        }

        // True once the created instance has been destroyed.
        public static bool IsDestroyed => !ReferenceEquals(instance, null) && instance == null;
    }
}

namespace SA.Common.Models
{
    public class Result
    {
        public Result(bool succeeded) { IsSucceeded = succeeded; }
        public bool IsSucceeded { get; }
    }
}
