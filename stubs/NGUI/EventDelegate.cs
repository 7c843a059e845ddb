// Stand-in for NGUI's EventDelegate (the NGUI plug-in is not on this machine): a target and method name; Execute calls the
// method (private ones too) with its parameters' objects.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Each call looks the named method up on the target by reflection and invokes it with the
/// parameters' objects; unlike NGUI, no delegate is ever one-shot.
/// </summary>
public class EventDelegate
{
    public class Parameter
    {
        public Object obj;
        public System.Type expectedType = typeof(void);
        public object value => obj;
    }

    public MonoBehaviour target;
    public string methodName;
    public Parameter[] parameters;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
        int n = Method() == null ? 0 : Method().GetParameters().Length;
        parameters = new Parameter[n];
        for (int i = 0; i < n; i++) parameters[i] = new Parameter();
    }

    MethodInfo Method() => target == null ? null : target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    public bool Execute()
    {
        MethodInfo m = Method();
        if (m == null) return false;
        var args = new object[parameters.Length];
        for (int i = 0; i < args.Length; i++) args[i] = parameters[i].value;
        m.Invoke(target, args);
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }

    public static void Add(List<EventDelegate> list, EventDelegate del)
    {
        if (!list.Contains(del)) list.Add(del);
    }
}
