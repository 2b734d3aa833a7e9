// The host: does the engine player's part. Loads the scene table (Scenes/<buildIndex>.json), boots build index 0
// and runs the frame loop at 30 frames a second as typed commands ask (one a line on standard input):
//   frames N | wait S | click NAME | type NAME TEXT | hold B | release B | tap B | axis A V | screen | quit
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
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            try { Run(words); }
            catch (Exception e) { Console.WriteLine("! " + (e is TargetInvocationException ? e.InnerException : e)); }
        }
        EnginePlayer.Quit();
        return 0;
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "frames": EnginePlayer.RunFrames(int.Parse(words[1])); break;
            case "wait": EnginePlayer.RunSeconds(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
            case "click": Click(words[1]); break;
            case "type": Type(words[1], string.Join(" ", words.Skip(2))); break;
            case "hold": CF2Input.Hold(words[1]); break;
            case "release": CF2Input.Release(words[1]); break;
            case "tap": CF2Input.Tap(words[1]); break;
            case "axis": CF2Input.SetAxis(words[1], float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture)); break;
            case "screen": Screen(); break;
            case "quit": EnginePlayer.Quit(); break;
            default: Console.WriteLine("? unknown command " + words[0]); break;
        }
    }

    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    static bool Matches(Component c, string name) { string p = PathOf(c.transform); return p == name || p.EndsWith("/" + name); }

    static bool Under(Transform t, Transform root) { return t != null && (t == root || Under(t.parent, root)); }

    // The phone's full-screen blockers: while a loading overlay (menu or scene) is up or a shown ad plays no button
    // takes a tap; while a dialog is open, only that dialog's buttons do.
    static bool Reachable(Button b)
    {
        if (UnityEngine.Object.FindObjectOfType<LoadUIView>() != null || UnityEngine.Object.FindObjectOfType<LoadMainMenu>() != null || IronSource.AdOnScreen != null) return false;
        var dialog = UnityEngine.Object.FindObjectOfType<DialogManager>() != null ? DialogManager.CurrentDialog() : null;
        return dialog == null || Under(b.transform, dialog.transform);
    }

    // A tap; false when no active, interactable and reachable button has that name.
    public static bool Click(string name)
    {
        // NAME#k: the k-th of the active buttons of that name, as the screen numbers them.
        int hashAt = name.LastIndexOf('#'), k = hashAt > 0 ? int.Parse(name.Substring(hashAt + 1)) : 0;
        if (hashAt > 0) name = name.Substring(0, hashAt);
        var button = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.isActiveAndEnabled && (hashAt > 0 || b.interactable && Reachable(b)) && Matches(b, name)).Skip(k).FirstOrDefault();
        if (button != null && (!button.interactable || !Reachable(button))) button = null;
        if (button == null) { Console.WriteLine("! no active button " + name); return false; }
        Console.WriteLine("> click " + PathOf(button.transform));
        button.onClick.Invoke();
        return true;
    }

    static void Type(string name, string text)
    {
        var field = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.isActiveAndEnabled && Matches(f, name));
        if (field == null) { Console.WriteLine("! no active input field " + name); return; }
        field.text = text;
    }

    static void Screen()
    {
        Console.WriteLine("== screen, frame " + Time.frameCount + ", scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        var topMenu = AFramework.UI.CanvasManager.GetTopMenu(AFramework.UI.eUILayer.Menu);
        if (topMenu != null && topMenu.isActiveAndEnabled) Console.WriteLine("menu   " + topMenu.name);
        if (UnityEngine.Object.FindObjectOfType<DialogManager>() != null && DialogManager.CurrentDialog() != null) Console.WriteLine("dialog " + DialogManager.CurrentDialog().dialogID);
        if (IronSource.BannerVisible) Console.WriteLine("ad     banner shown");
        if (IronSource.AdOnScreen != null) Console.WriteLine("ad     " + IronSource.AdOnScreen + " playing");
        // In a match: both fighters' HP (and the hub's bar), KI and state, and the banners shown.
        foreach (var f in UnityEngine.Object.FindObjectsOfType<BaseCharacter>().Where(x => x.isActiveAndEnabled && x.hub != null))
            Console.WriteLine("fighter " + f.name + ": HP " + f.HP + " (" + Mathf.RoundToInt(f.hub.IMG_HP.fillAmount * 100) + "%) KI " + (int)f.KI + " state " + f.currentState.GetType().Name);
        var gui = UnityEngine.Object.FindObjectOfType<InGameGUI>();
        if (gui != null)
            foreach (var banner in new[] { gui.readyImg, gui.fightImg, gui.koImg, gui.winImg, gui.loseImg, gui.pushBtn.transform }.Where(b => b.gameObject.activeInHierarchy))
                Console.WriteLine("banner " + banner.name);
        // The pictures the code sets outside buttons (a view's own blank shows as m_Sprite): bracket slots, avatars.
        var globalGUI = UnityEngine.Object.FindObjectOfType<GlobalGUI>();
        foreach (var image in UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.isActiveAndEnabled && i.sprite != null && i.sprite.name != "m_Sprite" && i.GetComponentInParent<Button>() == null))
            Console.WriteLine("picture " + PathOf(image.transform) + ": " + image.sprite.name + (globalGUI != null && image.material == globalGUI.GrayscaleMaterial ? " (greyed)" : ""));
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(x => x.isActiveAndEnabled))
            Console.WriteLine("text   " + PathOf(text.transform) + ": " + text.text);
        var buttons = UnityEngine.Object.FindObjectsOfType<Button>().Where(x => x.isActiveAndEnabled).ToList();
        foreach (var button in buttons)
        {
            // Buttons of one name are told apart by their number (click NAME#k) and the pictures on them.
            var same = buttons.Where(b => PathOf(b.transform) == PathOf(button.transform)).ToList();
            var pictures = button.GetComponentsInChildren<Image>(false).Where(i => i.gameObject != button.gameObject && i.sprite != null && i.sprite.name != "m_Sprite").Select(i => i.sprite.name);
            Console.WriteLine("button " + PathOf(button.transform) + (same.Count > 1 ? "#" + same.IndexOf(button) : "") + (pictures.Any() ? " [" + string.Join(",", pictures) + "]" : "") + (button.interactable ? "" : " (not interactable)"));
        }
        foreach (var line in AndroidDevice.Device.Lines()) Console.WriteLine("device " + line);
        Console.WriteLine("==");
    }
}
