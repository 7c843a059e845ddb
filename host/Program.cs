// The start of the game, doing Unity's part: registers the scenes (Scenes.cs), loads one, runs frames, then reads
// commands from standard input, one a line, until "quit", the end of input or Application.Quit():
//   frames N                   run N frames
//   tap                        a touch on the screen's centre, then one frame
//   key escape                 the Escape key, then one frame
//   click OBJECT METHOD [ARG]  what an NGUI button does: calls METHOD on the components of the active GameObject
//                              named OBJECT; each ARG is a number, true/false, or the name of a GameObject (given to
//                              a GameObject or Component parameter); then one frame
//   type OBJECT TEXT           types TEXT into the UIInput of the active GameObject OBJECT
//   pause true|false           the app goes to the background (true) or comes back, then one frame
//   show                       prints every active UILabel: name and text
// Usage: dotnet run --project host -- [--scene N] [--frames N]
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        int scene = 0, frames = 90;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--scene") scene = int.Parse(args[++i]);
            else if (args[i] == "--frames") frames = int.Parse(args[++i]);
        }
        Engine.Reset();
        Scenes.Register();
        Scenes.Start(scene);
        Run(frames);
        Console.WriteLine("scene " + scene + ": " + frames + " frames");

        string line;
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            if (w[0] == "quit") break;
            try { Command(w); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames && !Application.QuitRequested; i++) Engine.Frame();
    }

    public static void Command(params string[] w)
    {
        switch (w[0])
        {
            case "frames":
                Run(int.Parse(w[1]));
                Console.WriteLine("frames " + w[1] + " (time " + Time.time.ToString("0.00") + ")");
                break;
            case "tap":
                Input.SimulateTouch(new Vector2(Screen.width / 2f, Screen.height / 2f));
                Engine.Frame();
                Console.WriteLine("tap");
                break;
            case "key":
                Input.SimulateKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                Engine.Frame();
                Console.WriteLine("key " + w[1]);
                break;
            case "click":
                Click(w[1], w[2], w.Skip(3).ToArray());
                Engine.Frame();
                break;
            case "type":
                GameObject.Find(w[1]).GetComponent<UIInput>().value = string.Join(" ", w.Skip(2));
                Console.WriteLine("type " + w[1]);
                break;
            case "pause":
                Engine.ApplicationPause(bool.Parse(w[1]));
                Engine.Frame();
                Console.WriteLine("pause " + w[1]);
                break;
            case "show":
                foreach (UILabel lbl in UnityEngine.Object.FindObjectsOfType<UILabel>())
                    Console.WriteLine(lbl.name + ": " + lbl.text.Replace("\r", "").Replace("\n", " | "));
                break;
            default:
                Console.WriteLine("unknown command: " + w[0]);
                break;
        }
    }

    static void Click(string objectName, string method, string[] args)
    {
        GameObject go = GameObject.Find(objectName);
        if (go == null) { Console.WriteLine("click: no active object " + objectName); return; }
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) continue;
            object[] values = m.GetParameters().Select((p, i) => Arg(p.ParameterType, args[i])).ToArray();
            Console.WriteLine("click " + objectName + " " + mb.GetType().Name + "." + method + "(" + string.Join(", ", args) + ")");
            try { m.Invoke(mb, values); }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("[Exception] " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                Console.WriteLine(e.InnerException.StackTrace?.Split('\n').FirstOrDefault());
            }
            return;
        }
        Console.WriteLine("click: " + objectName + " has no method " + method + " taking " + args.Length + " argument(s)");
    }

    // A number, true/false, or a GameObject by name (active first, else an inactive child of an active object).
    static object Arg(Type type, string text)
    {
        if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
        {
            GameObject go = GameObject.Find(text) ?? FindInactive(text);
            if (go == null) throw new ArgumentException("no object " + text);
            return type == typeof(GameObject) ? go : (object)go.GetComponent(type);
        }
        if (type.IsEnum) return Enum.Parse(type, text);
        return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    static GameObject FindInactive(string name)
    {
        var stack = new Stack<Transform>(UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null));
        while (stack.Count > 0)
        {
            Transform t = stack.Pop();
            if (t.name == name) return t.gameObject;
            foreach (Transform c in t) stack.Push(c);
        }
        return null;
    }
}
