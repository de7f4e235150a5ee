// The start: runs the frame loop and takes the player's actions as typed commands, one a line:
//   send OBJECT METHOD [ARG]   what an NGUI button does: SendMessage to the named active object
//   type OBJECT TEXT           text into the UIInput on the object
//   key NAME                   a key press (e.g. Escape)
//   wait SECONDS               let the game run
//   screen                     what a player would see: every visible label's text and sprite's name
//                              (and fill, below full), and the blocks of the next steps ahead of the knight
//   quit
// OBJECT is an active object's name or path ("UIManager/errorPopup"), as screen prints it: the Nth of
// several children of one name is "name#N" (without "#N", the first), and a name may hold spaces.
// An ARG is converted to the method's parameter type; for an object parameter it names an object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Host
{
    public const float FrameTime = 1f / 30f;
    public static bool QuitRequested;

    /// <summary>Runs frames for the given game seconds.</summary>
    public static void Wait(float seconds)
    {
        for (float t = 0f; t < seconds - 1e-4f; t += FrameTime) Frame();
    }

    /// <summary>Runs a few frames and lets the requests that a command started come back.</summary>
    public static void Settle()
    {
        var deadline = DateTime.UtcNow.AddSeconds(15);
        int frames = 0;
        while (frames < 3 || WWWPending() && DateTime.UtcNow < deadline)
        {
            Frame();
            frames++;
        }
        Frame();
    }

    /// <summary>
    /// One frame, after the requests that are out have come back: the network takes no game time, so a
    /// run of commands plays the same way however fast the server answers.
    /// </summary>
    static void Frame()
    {
        var deadline = DateTime.UtcNow.AddSeconds(15);
        while (WWWPending() && DateTime.UtcNow < deadline) System.Threading.Thread.Sleep(1);
        EngineLoop.Tick(FrameTime);
    }

    static bool WWWPending() { return WWW.Pending > 0; }

    /// <summary>Runs one command and returns what it prints.</summary>
    public static string Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return "";
        var parts = line.Split(new[] { ' ' }, 2);
        string rest = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0].ToLowerInvariant())
        {
            case "send":
            {
                int end = rest.LastIndexOf(' ');
                if (end < 0) return "usage: send OBJECT METHOD [ARG]";
                var go = FindAtStart(rest, end, out string call);
                if (go == null) return "no active object " + rest.Substring(0, end);
                var p = call.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                // NGUI sends no click to an object whose collider is off.
                var collider = go.GetComponent<Collider>();
                if (p[0] == "OnClick" && collider != null && !collider.enabled) return "";
                string error = Send(go, p[0], p.Length > 1 ? p[1] : null);
                Settle();
                return error ?? "";
            }
            case "type":
            {
                var go = FindAtStart(rest, rest.Length, out string text);
                var input = go == null ? null : go.GetComponentInChildren<UIInput>();
                if (input == null) return "no input " + rest;
                input.value = text;
                Settle();
                return "";
            }
            case "key":
                if (!Enum.TryParse(rest, true, out KeyCode key)) return "no key " + rest;
                Input.Press(key);
                Settle();
                return "";
            case "wait":
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return "usage: wait SECONDS";
                Wait(seconds);
                Settle();
                return "";
            case "screen":
                return Screen();
            case "quit":
                QuitRequested = true;
                return "";
            default:
                return "commands: send OBJECT METHOD [ARG], type OBJECT TEXT, key NAME, wait SECONDS, screen, quit";
        }
    }

    /// <summary>An active object by path or name, as screen prints it ("#N" for the Nth of one name) or without the "#N".</summary>
    public static GameObject Find(string name)
    {
        bool Names(string path) { return path == name || path.EndsWith("/" + name); }
        return GameObject.Find(name) ?? EngineLoop.AllGameObjects().FirstOrDefault(g => g.activeInHierarchy && (Names(Path(g)) || Names(Path(g, false))));
    }

    /// <summary>The object that the longest start of the text (up to a space, at most to end) names, and the text after it.</summary>
    static GameObject FindAtStart(string text, int end, out string rest)
    {
        for (int i = end; i > 0; i = text.LastIndexOf(' ', i - 1))
        {
            var go = Find(text.Substring(0, i));
            rest = i < text.Length ? text.Substring(i + 1) : "";
            if (go != null) return go;
        }
        rest = "";
        return null;
    }

    static string Send(GameObject go, string method, string arg)
    {
        object value = null;
        if (arg != null)
        {
            var m = go.GetComponents<MonoBehaviour>()
                .SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == 1);
            if (m == null) return "no method " + method + " with an argument on " + go.name;
            value = Convert(arg, m.GetParameters()[0].ParameterType);
            if (value == null) return "cannot read " + arg + " as " + m.GetParameters()[0].ParameterType.Name;
        }
        go.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        bool found = go.GetComponents<MonoBehaviour>().Any(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(x => x.Name == method));
        return found ? null : "no method " + method + " on " + go.name;
    }

    static object Convert(string arg, Type type)
    {
        if (type == typeof(string)) return arg;
        if (type == typeof(int) && int.TryParse(arg, out int i)) return i;
        if (type == typeof(float) && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
        if (type == typeof(bool) && bool.TryParse(arg, out bool b)) return b;
        if (type.IsEnum && Enum.TryParse(type, arg, true, out object e)) return e;
        var go = Find(arg);
        if (go == null) return null;
        if (type == typeof(GameObject)) return go;
        if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
        return null;
    }

    /// <summary>The object's path; the Nth of several children of one name is "name#N".</summary>
    public static string Path(GameObject go, bool numbered = true)
    {
        var names = new List<string>();
        for (var t = go.transform; t != null; t = t.parent)
        {
            var same = t.parent == null || !numbered ? null : t.parent.Cast<Transform>().Where(s => s.name == t.name).ToList();
            names.Add(same == null || same.Count == 1 ? t.name : t.name + "#" + (same.IndexOf(t) + 1));
        }
        names.Reverse();
        return string.Join("/", names);
    }

    static float Alpha(UIWidget w)
    {
        float a = w.alpha;
        for (var t = w.transform.parent; t != null; t = t.parent)
        {
            var panel = t.GetComponent<UIPanel>();
            if (panel != null) a *= panel.alpha;
            var widget = t.GetComponent<UIWidget>();
            if (widget != null) a *= widget.alpha;
        }
        return a;
    }

    /// <summary>The path and text of every visible label, and the sprite of every visible sprite.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        foreach (var go in EngineLoop.AllGameObjects())
        {
            if (!go.activeInHierarchy) continue;
            foreach (var w in go.GetComponents<UIWidget>())
            {
                if (!w.enabled || Alpha(w) < 0.01f) continue;
                if (w is UILabel label && !string.IsNullOrEmpty(label.text))
                    sb.Append(Path(go)).Append(": ").AppendLine(label.text.Replace("\n", " / "));
                else if (w is UISprite sprite && !string.IsNullOrEmpty(sprite.spriteName))
                {
                    sb.Append(Path(go)).Append(" [").Append(sprite.spriteName).Append("]");
                    if (sprite.fillAmount < 1f) sb.Append(" fill ").Append(sprite.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
                    sb.AppendLine();
                }
            }
        }
        World(sb);
        return sb.ToString();
    }

    /// <summary>
    /// The next steps of the staircase from the knight's block, a line a step: each block there, on the
    /// left or right of the one before, with its sprite (while shown) and what stands on it.
    /// </summary>
    static void World(StringBuilder sb)
    {
        var block = ZGBlockManager._currentBlock;
        for (int step = 1; step <= 5 && block != null; step++)
        {
            var sides = new[] { ("left", block._leftScript), ("right", block._rightScript) }.Where(s => s.Item2 != null).ToList();
            if (sides.Count == 0) break;
            sb.Append("ahead ").Append(step).Append(": ").AppendLine(string.Join("; ", sides.Select(s => Sight(s.Item1, s.Item2))));
            block = sides.Select(s => s.Item2).FirstOrDefault(b => b._leftScript != null || b._rightScript != null);
        }
    }

    static string Sight(string side, ZGBlock block)
    {
        var seen = new List<string> { side };
        var sprite = block._spriteRenderer;
        if (sprite != null && sprite.enabled && sprite.sprite != null) seen.Add(sprite.sprite.name);
        var things = block._child.Cast<Transform>().Concat(block.transform.Cast<Transform>().Where(t => t != block._child));
        seen.AddRange(things.Where(t => t.gameObject.activeInHierarchy).Select(t => t.name.Replace("(Clone)", "")));
        return string.Join(" ", seen);
    }
}
