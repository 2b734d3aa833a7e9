// The host: does the engine player's part. Loads the scene table (Scenes/<buildIndex>.json), boots build index 0
// and runs the frame loop at 30 frames a second as typed commands ask (one a line on standard input):
//   frames N | wait S | click NAME | call Type.Method [args] | hold B | release B | tap B | axis A V | screen | quit
// Option: --seed N seeds UnityEngine.Random.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        int seedAt = Array.IndexOf(args, "--seed");
        if (seedAt >= 0 && seedAt + 1 < args.Length) EnginePlayer.Seed(int.Parse(args[seedAt + 1]));
        EnginePlayer.SetSceneFolder(Path.Combine(AppContext.BaseDirectory, "Scenes"));
        EnginePlayer.Boot();

        string line;
        while (!EnginePlayer.HasQuit && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            try { Run(w); }
            catch (Exception e) { Console.WriteLine("! " + (e is TargetInvocationException ? e.InnerException : e)); }
        }
        EnginePlayer.Quit();
        return 0;
    }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "frames": EnginePlayer.RunFrames(int.Parse(w[1])); break;
            case "wait": EnginePlayer.RunSeconds(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); break;
            case "click": Click(w[1]); break;
            case "call": Call(w[1], w.Skip(2).ToArray()); break;
            case "hold": CF2Input.Hold(w[1]); break;
            case "release": CF2Input.Release(w[1]); break;
            case "tap": CF2Input.Tap(w[1]); break;
            case "axis": CF2Input.SetAxis(w[1], float.Parse(w[2], System.Globalization.CultureInfo.InvariantCulture)); break;
            case "screen": Screen(); break;
            case "quit": EnginePlayer.Quit(); break;
            default: Console.WriteLine("? unknown command " + w[0]); break;
        }
    }

    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    static bool Matches(Component c, string name) { string p = PathOf(c.transform); return p == name || p.EndsWith("/" + name); }

    static void Click(string name)
    {
        var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.isActiveAndEnabled && b.interactable && Matches(b, name));
        if (button == null) { Console.WriteLine("! no active button " + name); return; }
        Console.WriteLine("> click " + PathOf(button.transform));
        button.onClick.Invoke();
    }

    static void Call(string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        var component = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(c => c.isActiveAndEnabled && c.GetType().Name == typeName);
        if (component == null) { Console.WriteLine("! no active " + typeName); return; }
        var method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length);
        if (method == null) { Console.WriteLine("! no method " + target + " taking " + args.Length + " argument(s)"); return; }
        var values = method.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        object result = method.Invoke(method.IsStatic ? null : component, values);
        if (method.ReturnType != typeof(void)) Console.WriteLine("= " + result);
    }

    static object Convert(string s, Type t)
    {
        if (t.IsEnum) return Enum.Parse(t, s, true);
        return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
    }

    static void Screen()
    {
        Console.WriteLine("== screen, frame " + Time.frameCount + ", scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        // Later work adds here: the top menu and the open dialog, both fighters' HP, KI and state in a match, and the
        // device's notifications.
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(x => x.isActiveAndEnabled))
            Console.WriteLine("text   " + PathOf(text.transform) + ": " + text.text);
        foreach (var button in UnityEngine.Object.FindObjectsOfType<Button>().Where(x => x.isActiveAndEnabled))
            Console.WriteLine("button " + PathOf(button.transform) + (button.interactable ? "" : " (not interactable)"));
        Console.WriteLine("==");
    }
}
