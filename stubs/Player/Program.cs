// The host's part: a console stand-in of the Unity player. It puts GameMgr on the first scene
// object, runs frames of 1/30 s, and reads commands from standard input, one a line, so that a
// person plays what a touch screen would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using HedgehogTeam.EasyTouch;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    private const float FrameTime = 1f / 30;

    public static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        new GameObject("GameMgr").AddComponent<GameMgr>();
        Host.RunFrame(FrameTime);
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = Regex.Matches(line, "'[^']*'|\\S+").Select(m => m.Value).ToArray();
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            if (words[0] == "quit")
            {
                break;
            }
            try
            {
                Run(words[0], words.Skip(1).ToArray());
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e);
            }
        }
        Host.Quit();
    }

    private static void Run(string command, string[] args)
    {
        switch (command)
        {
            case "wait":
                Host.Wait(float.Parse(args[0]));
                Console.WriteLine("waited " + args[0] + " s");
                return;
            case "show":
                Show();
                return;
            case "click":
                Click(args[0]);
                break;
            case "press":
            case "release":
                Press(args[0], command == "press");
                break;
            case "touch":
                EasyTouch.Touch();
                Console.WriteLine("touched");
                break;
            case "key":
                Host.PressKey(Enum.Parse<KeyCode>(args[0]));
                Console.WriteLine("key " + args[0] + " down");
                break;
            case "open":
                AbstractPanel panel = TMonoSingleton<UIMgr>.S.OpenPanel(Enum.Parse<UIID>(args[0]), args.Skip(1).Select(ParseArg).ToArray());
                Console.WriteLine(panel == null ? "nothing opened" : "opened " + args[0]);
                break;
            case "add":
                new GameObject(args[0]).AddComponent(Host.FindType(args[0]));
                Console.WriteLine("added " + args[0]);
                break;
            case "ads":
                TSingleton<AdsMgrExtend>.S.adsReady = args[0] == "on";
                Console.WriteLine("ads " + args[0]);
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                return;
        }
        Host.RunFrame(FrameTime);
    }

    private static void Click(string name)
    {
        GameObject go = Find(name, o => o.GetComponent<Button>() != null);
        Button button = go == null ? null : go.GetComponent<Button>();
        if (button == null)
        {
            Console.WriteLine("no active button " + name);
        }
        else if (!button.enabled || !button.interactable)
        {
            Console.WriteLine(name + " is " + (button.enabled ? "not interactable" : "disabled") + ": nothing happens");
        }
        else
        {
            Press(name, true);
            Press(name, false);
            button.onClick.Invoke();
            Console.WriteLine("clicked " + name);
        }
    }

    private static void Press(string name, bool down)
    {
        GameObject go = Find(name, o => true);
        if (go == null)
        {
            Console.WriteLine("no active object " + name);
            return;
        }
        // Pointer events reach only the components on the named object itself, whereas Unity's
        // event system sends a press up to the nearest object, itself or a parent, that handles
        // it.
        foreach (Component component in go.GetComponentsInChildren<Component>().Where(c => c.gameObject == go))
        {
            if (down)
            {
                (component as IPointerDownHandler)?.OnPointerDown(new PointerEventData());
            }
            else
            {
                (component as IPointerUpHandler)?.OnPointerUp(new PointerEventData());
            }
        }
    }

    /// <summary>
    /// The active object of that name, or whose path ends in it: the top panel's first, then the
    /// rest of the scene.
    /// </summary>
    private static GameObject Find(string name, Func<GameObject, bool> fits)
    {
        IEnumerable<GameObject> panels = TMonoSingleton<UIMgr>.S.openPanels
            .SelectMany(p => p.GetComponentsInChildren<Transform>().Select(t => t.gameObject));
        return panels.Concat(Host.sceneObjects).FirstOrDefault(go => go.activeInHierarchy && fits(go)
            && (go.name == name || Host.PathOf(go.transform).EndsWith("/" + name)));
    }

    private static object ParseArg(string text)
    {
        string[] parts = text.Split(',');
        if (text.StartsWith("'"))
        {
            return text.Trim('\'');
        }
        if (parts.Length == 3)
        {
            return new Vector3(float.Parse(parts[0]), float.Parse(parts[1]), float.Parse(parts[2]));
        }
        if (int.TryParse(text, out int number))
        {
            return number;
        }
        if (text.Contains('.') && float.TryParse(text, out float real))
        {
            return real;
        }
        if (bool.TryParse(text, out bool flag))
        {
            return flag;
        }
        GameObject go = Find(text, o => true);
        return go == null ? text : (object)go.transform;
    }

    /// <summary>
    /// The open panels, the top one first, and under each what its active objects show.
    /// </summary>
    private static void Show()
    {
        foreach (AbstractPanel panel in TMonoSingleton<UIMgr>.S.openPanels)
        {
            Console.WriteLine("[" + panel.panelId + "]");
            string root = Host.PathOf(panel.transform) + "/";
            foreach (Transform t in panel.GetComponentsInChildren<Transform>())
            {
                List<string> values = new List<string>();
                Text text = t.GetComponent<Text>();
                Image image = t.GetComponent<Image>();
                Button button = t.GetComponent<Button>();
                if (text != null && text.text.Length > 0)
                {
                    values.Add("\"" + text.text + "\"");
                }
                if (image != null && image.fillAmount < 1)
                {
                    values.Add("fill " + image.fillAmount.ToString("F2"));
                }
                if (button != null && (!button.enabled || !button.interactable))
                {
                    values.Add(button.enabled ? "not interactable" : "disabled");
                }
                if (values.Count > 0)
                {
                    Console.WriteLine("  " + Host.PathOf(t).Replace(root, string.Empty) + ": " + string.Join(" ", values));
                }
            }
        }
    }
}
