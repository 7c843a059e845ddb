// Stand-in for UnityEngine.Behaviour, MonoBehaviour and the coroutine yields (Unity is not on this machine).
// Messages are found by reflection (private ones too) and run by Engine.Frame(); coroutines resume once a frame.
using System.Collections;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledSelf = true;
        public bool enabled
        {
            get => enabledSelf;
            set
            {
                if (enabledSelf == value) return;
                enabledSelf = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy) Engine.Enable(mb, value);
            }
        }
        public bool isActiveAndEnabled => enabledSelf && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, startDone, onEnabled;
        internal int hooks = -1;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Engine.Call(this, methodName, value, out _) as IEnumerator;
            return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.methodName == methodName);
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(t => t.owner == this && t.method == methodName);
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object wait;
        internal double until;
        internal bool done;
        internal int frame;
        internal Coroutine parent;
    }
}
