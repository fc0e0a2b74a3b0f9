using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The typed commands of the start: what a player's finger, the phone and the level content do.
/// </summary>
public static partial class Commands
{
    public static bool Execute(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) {
            return true;
        }
        int space = line.IndexOf(' ');
        string verb = space < 0 ? line : line.Substring(0, space);
        string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
        switch (verb) {
        case "tap": Tap(arg); break;
        case "popup": Popup(arg); break;
        case "type": Type(arg); break;
        case "axis":
            // The name may hold a space ("Mouse X"); the value is the last word.
            int last = arg.LastIndexOf(' ');
            float axis;
            if (last < 0 || !Number(arg.Substring(last + 1), out axis)) {
                Console.WriteLine("? axis NAME VALUE");
                break;
            }
            Axis(arg.Substring(0, last), axis);
            break;
        case "background": EngineHost.ApplicationPause(true); EngineHost.Frame(); break;
        case "foreground": EngineHost.ApplicationPause(false); EngineHost.Frame(); break;
        case "wait":
            float seconds;
            if (!Number(arg, out seconds)) {
                Console.WriteLine("? wait SECONDS");
                break;
            }
            Wait(seconds);
            break;
        case "finish": Finish(arg); break;
        case "drift": Drift(arg); break;
        case "hit": Hit(); break;
        case "control": Control(arg); break;
        case "show": Show(); break;
        default:
            Console.WriteLine("? unknown command: " + verb);
            return false;
        }
        return true;
    }

    public static bool Number(string text, out float value)
    {
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>A finger down on the object's collider, then up, a few frames later.</summary>
    public static void Tap(string name)
    {
        GameObject go = FindActive(name);
        if (go == null) {
            Console.WriteLine("? no active object " + name);
            return;
        }
        BoxCollider box = go.GetComponent<BoxCollider>();
        Camera cam = DragObserver.Instance != null ? DragObserver.Instance.Cam : Camera.main;
        Vector3 screen = cam.WorldToScreenPoint(box != null ? box.bounds.center : go.transform.position);
        Vector2 point = new Vector2(screen.x, screen.y);
        EngineHost.SetTouch(0, point, TouchPhase.Began);
        EngineHost.Frame();
        EngineHost.SetTouch(0, point, TouchPhase.Ended);
        EngineHost.Frame();
        EngineHost.Frame();
    }

    public static void Popup(string label)
    {
        PressPopup(label);
        EngineHost.Frame();
    }

    public static void Type(string text)
    {
        EngineHost.TypeText(text);
        EngineHost.Frame();
    }

    public static void Axis(string name, float value)
    {
        EngineHost.SetAxis(name, value);
        EngineHost.Frame();
    }

    public static void Wait(float seconds)
    {
        EngineHost.Run(seconds);
    }

    public static void Finish(string result)
    {
        FinishLevel(result);
        EngineHost.Frame();
    }

    /// <summary>The active object of that name; a path such as "Menu/Button" picks a child.</summary>
    public static GameObject FindActive(string name)
    {
        return GameObject.Find(name);
    }

    public static void Show()
    {
        Console.WriteLine("== scene " + Application.loadedLevelName);
        foreach (GameObject go in EngineHost.AllObjects()) {
            if (!go.activeInHierarchy) {
                continue;
            }
            string line = "  " + EngineHost.PathOf(go);
            exSpriteFont font = go.GetComponent<exSpriteFont>();
            if (font != null && font.enabled) {
                line += " \"" + font.text + "\"";
            }
            ShowExtras(go, ref line);
            Console.WriteLine(line);
        }
    }

    // The native alert's button (platform part) and the level's end (level part).
    static partial void PressPopup(string label);
    static partial void FinishLevel(string result);
    // More of an object to print, such as where a camera stands.
    static partial void ShowExtras(GameObject go, ref string line);
}
