// The host's commands: what Unity's input, physics contacts and inspector would do, one line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Turns one text line into a scene action. Execute strips comments and tokenizes, Run dispatches
/// on the first word, TakePath and Find resolve object paths, and Show and Tree print state through
/// Format.
/// </summary>
public static class Shell
{
    /// <summary>
    /// All number parsing and printing goes through the invariant culture, so "0.5" means the same
    /// everywhere.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>Runs one command line; `#` at the start or after a space starts a comment.</summary>
    public static void Execute(string line)
    {
        // A # counts as a comment only at the start or after whitespace, so "Level 1#2" keeps its
        // #2 for Find. For example, "click Canvas/HomePage/Play # go" leaves the two words click
        // and Canvas/HomePage/Play.
        var args = Tokenize(Regex.Replace(line ?? "", @"(^|\s)#.*$", ""));
        if (args.Count == 0)
            return;
        // Any failure is printed and swallowed, so a script of commands goes on with its next
        // line.
        try
        {
            Run(args[0].ToLowerInvariant(), args);
        }
        catch (Exception e)
        {
            // Methods called through reflection arrive wrapped in TargetInvocationException. The
            // inner exception and the first stack line show where the failure really happened.
            var inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
            var where = inner.StackTrace?.Split('\n').FirstOrDefault()?.Trim() ?? "";
            Console.WriteLine("error in '" + line.Trim() + "': " + inner.GetType().Name + ": " + inner.Message + " " + where);
        }
    }

    static void Run(string command, List<string> a)
    {
        // i indexes the next unread word, and TakePath moves it past the path it reads.
        var i = 1;
        GameObject go, other;
        switch (command)
        {
            case "frames":
                // "frames" with no count runs one frame.
                Engine.RunFrames(a.Count > 1 ? int.Parse(a[1], Inv) : 1);
                return;
            case "click":
                if (!TakePath(a, ref i, 0, out go) || !Shown(command, go))
                    return;
                var button = go.GetComponent<Button>();
                if (button != null)
                    button.onClick.Invoke();
                // After the Button listeners, every IPointerClickHandler on the object is called
                // with a fresh PointerEventData.
                foreach (var handler in go.GetComponents<IPointerClickHandler>())
                    handler.OnPointerClick(new PointerEventData());
                return;
            case "send":
                // One word is reserved for the method name. Any words after it are joined into the
                // single argument text.
                if (!TakePath(a, ref i, 1, out go) || !Shown(command, go))
                    return;
                Send(go, a[i], i + 1 < a.Count ? string.Join(" ", a.Skip(i + 1)) : null);
                return;
            case "hit":
                if (TakePath(a, ref i, 1, out go) && TakePath(a, ref i, 0, out other))
                    Contact("OnCollisionEnter2D", go, other, c => new Collision2D(c));
                return;
            case "enter":
            case "exit":
                if (TakePath(a, ref i, 1, out go) && TakePath(a, ref i, 0, out other))
                    Contact(command == "enter" ? "OnTriggerEnter2D" : "OnTriggerExit2D", go, other, c => c);
                return;
            case "move":
                if (!TakePath(a, ref i, 2, out go))
                    return;
                // Sets the world position and keeps the current z.
                go.transform.position = new Vector3(Num(a[i]), Num(a[i + 1]), go.transform.position.z);
                return;
            case "scroll":
                if (!TakePath(a, ref i, 1, out go))
                    return;
                // Searches the object itself and then its children.
                var snap = go.GetComponentInChildren<HorizontalScrollSnap>();
                if (snap == null)
                    Console.WriteLine("scroll: no HorizontalScrollSnap at " + Path(go));
                else
                    snap.GoToScreen(int.Parse(a[i], Inv));
                return;
            case "show":
                if (TakePath(a, ref i, 0, out go))
                    Show(go);
                return;
            case "tree":
                // With no path, lists the roots; otherwise lists the direct children of the object
                // found.
                if (a.Count == 1)
                    Tree(Engine.Roots.ToList());
                else if (TakePath(a, ref i, 0, out go))
                    Tree(go.transform.Cast<Transform>().Select(t => t.gameObject).ToList());
                return;
            case "set":
                // No checks are made here. Missing or non-numeric words throw, and Execute reports
                // the error.
                PlayerPrefs.SetInt(a[1], int.Parse(a[2], Inv));
                return;
            default:
                Console.WriteLine("unknown command: " + a[0]);
                return;
        }
    }

    // ---------------------------------------------------------------- paths

    /// <summary>Splits on blanks; "double quotes" keep blanks inside one word.</summary>
    static List<string> Tokenize(string line)
    {
        // Group 1 is a quoted text and group 2 a bare word, so "Main Camera" in quotes becomes one
        // token and "" becomes an empty token.
        return Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList();
    }

    /// <summary>
    /// Reads a PATH from a[i..], leaving `reserve` words after it. Names may hold blanks
    /// ("Main Camera", "Level 1"): the longest run of words that names an object wins.
    /// </summary>
    static bool TakePath(List<string> a, ref int i, int reserve, out GameObject go)
    {
        go = null;
        if (i >= a.Count)
        {
            Console.WriteLine(a[0] + ": PATH missing");
            return false;
        }
        // Tries the longest run first and stops short of the reserved words. For example, [send,
        // Main, Camera, Foo] with reserve 1 tries "Main Camera", sets i = 3, and leaves a[3] =
        // "Foo" as the method. With too few words the loop never runs and nothing is found.
        for (var j = a.Count - reserve; j > i; j--)
        {
            go = Find(string.Join(" ", a.Skip(i).Take(j - i)));
            if (go != null)
            {
                i = j;
                return true;
            }
        }
        Console.WriteLine(a[0] + ": no object at " + a[i]);
        return false;
    }

    /// <summary>Names from a root, `/` between them; `Name#K` is the K-th of that name.</summary>
    public static GameObject Find(string path)
    {
        IEnumerable<GameObject> level = Engine.Roots;
        GameObject found = null;
        foreach (var part in path.Split('/'))
        {
            // K counts from 1 among same-named siblings; without #K the first match is taken. #0
            // makes Skip(-1), which skips nothing, so it also gives the first match.
            var m = Regex.Match(part, @"^(.*)#(\d+)$");
            var name = m.Success ? m.Groups[1].Value : part;
            var k = m.Success ? int.Parse(m.Groups[2].Value, Inv) : 1;
            // The g != null test drops destroyed objects, which Unity compares equal to null.
            found = level.Where(g => g != null && g.name == name).Skip(k - 1).FirstOrDefault();
            if (found == null)
                return null;
            // The next part of the path is searched among this object's direct children.
            level = found.transform.Cast<Transform>().Select(t => t.gameObject).ToList();
        }
        return found;
    }

    /// <summary>Clicks and messages reach shown objects only; for a hidden one it says so.</summary>
    static bool Shown(string command, GameObject go)
    {
        // activeInHierarchy is false under an inactive parent, so such an object counts as hidden
        // even when its own flag is on.
        if (go.activeInHierarchy)
            return true;
        Console.WriteLine(command + ": " + Path(go) + " is not shown");
        return false;
    }

    static string Path(GameObject go)
    {
        var parts = new List<string>();
        // Walks up to the root and puts each name in front, giving Root/Child/... with no #K
        // suffixes.
        for (var t = go.transform; t != null; t = t.parent)
            parts.Insert(0, t.name);
        return string.Join("/", parts);
    }

    // ---------------------------------------------------------------- messages and contacts

    static void Send(GameObject go, string method, string arg)
    {
        // Looks through every MonoBehaviour and its base types up to MonoBehaviour, public or not,
        // declared methods only. The first method with that name decides the parameter type.
        var found = go.GetComponents<MonoBehaviour>()
            .SelectMany(b => Chain(b.GetType()))
            .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            .FirstOrDefault(m => m.Name == method);
        if (found == null)
        {
            Console.WriteLine("send: no method " + method + " on " + Path(go));
            return;
        }
        var parameters = found.GetParameters();
        // Sends no value when no argument text was given or the method takes no parameters.
        // Otherwise the text is converted to the first parameter's type.
        if (arg == null || parameters.Length == 0)
            go.SendMessage(method);
        else
            go.SendMessage(method, Convert(arg, parameters[0].ParameterType));
    }

    static IEnumerable<Type> Chain(Type t)
    {
        for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            yield return t;
    }

    static object Convert(string arg, Type type)
    {
        if (type == typeof(string) || type == typeof(object))
            return arg;
        // Enum names match ignoring case. Anything else goes through ChangeType with the invariant
        // culture, so "1.5" becomes 1.5f for a float parameter.
        if (type.IsEnum)
            return Enum.Parse(type, arg, true);
        return System.Convert.ChangeType(arg, type, Inv);
    }

    static Collider2D ColliderOf(GameObject go)
    {
        // Prefers a collider on the object itself and falls back to one on a child.
        return go.GetComponent<Collider2D>() ?? go.GetComponentInChildren<Collider2D>();
    }

    /// <summary>Each object gets the message with the other's collider (wrapped).</summary>
    static void Contact(string message, GameObject a, GameObject b, Func<Collider2D, object> wrap)
    {
        Collider2D ca = ColliderOf(a), cb = ColliderOf(b);
        if (ca == null || cb == null)
        {
            Console.WriteLine(message + ": " + Path(ca == null ? a : b) + " has no Collider2D");
            return;
        }
        // If either collider is disabled, neither object gets the message.
        if (!ca.enabled || !cb.enabled)
        {
            Console.WriteLine(message + ": the collider of " + Path((!ca.enabled ? ca : cb).gameObject) + " is disabled");
            return;
        }
        // a is told first, then b, and each receives the other's collider.
        a.SendMessage(message, wrap(cb));
        b.SendMessage(message, wrap(ca));
    }

    // ---------------------------------------------------------------- show and tree

    static readonly HashSet<string> Noisy = new HashSet<string>
    {
        "gameObject", "transform", "name", "tag", "hideFlags", "useGUILayout", "runInEditMode",
        "isActiveAndEnabled", "attachedRigidbody", "rectTransform", "canvasRenderer", "parent", "root",
        "Instance"
    };

    static void Show(GameObject go)
    {
        var t = go.transform;
        Console.WriteLine(Path(go) + ": activeSelf " + go.activeSelf + ", activeInHierarchy " + go.activeInHierarchy
            + ", tag " + go.tag + ", layer " + go.layer);
        Console.WriteLine("  position " + Format(t.position) + ", localScale " + Format(t.localScale)
            + ", eulerAngles " + Format(t.eulerAngles) + ", children " + t.childCount);
        if (t is RectTransform rect)
            Console.WriteLine("  anchoredPosition " + Format(rect.anchoredPosition));
        foreach (var c in go.GetComponents<Component>())
        {
            if (c is Transform)
                continue;
            var type = c.GetType();
            Console.WriteLine("  " + type.Name + (c is Behaviour b && !b.enabled ? " (disabled)" : ""));
            // Public fields print unless they are in Noisy or hold delegates. A getter that throws
            // is printed by Value as its exception name.
            foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (!Noisy.Contains(f.Name) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    Console.WriteLine("    " + f.Name + " = " + Value(() => f.GetValue(c)));
            // Properties with index parameters, delegate properties, and those declared on System
            // types, Object, Component or MonoBehaviour are skipped, so mostly the component's own
            // properties remain.
            foreach (var p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (p.CanRead && p.GetIndexParameters().Length == 0 && !Noisy.Contains(p.Name)
                    && !typeof(Delegate).IsAssignableFrom(p.PropertyType)
                    && p.DeclaringType.Namespace != "System"
                    && p.DeclaringType != typeof(UnityEngine.Object) && p.DeclaringType != typeof(Component)
                    && p.DeclaringType != typeof(MonoBehaviour))
                    Console.WriteLine("    " + p.Name + " = " + Value(() => p.GetValue(c)));
        }
    }

    static string Value(Func<object> get)
    {
        try
        {
            // A throwing getter prints as (ExceptionName) instead of stopping the listing.
            return Format(get());
        }
        catch (Exception e)
        {
            return "(" + (e.InnerException ?? e).GetType().Name + ")";
        }
    }

    static void Tree(List<GameObject> items)
    {
        foreach (var go in items)
        {
            // Same-named siblings get #K in list order, which matches Find's numbering, so a
            // printed name can be pasted into a path.
            var same = items.Where(g => g.name == go.name).ToList();
            var name = same.Count > 1 ? go.name + "#" + (same.IndexOf(go) + 1) : go.name;
            // Casting to Vector2 drops z from the printed position.
            Console.WriteLine(name + "  " + go.activeSelf + "  " + Format((Vector2)go.transform.position));
        }
    }

    /// <summary>
    /// At most three decimals, with trailing zeros dropped: 3.2f prints "3.2" and 11.37777f prints
    /// "11.378".
    /// </summary>
    static string Num(float f) { return f.ToString("0.###", Inv); }

    static float Num(string s) { return float.Parse(s, Inv); }

    public static string Format(object v)
    {
        switch (v)
        {
            case null:
                return "null";
            case Material m:
                // Material is checked before UnityEngine.Object because it is one. The == null
                // test catches destroyed Unity objects.
                return m == null ? "null" : "'" + m.name + "' offset " + Format(m.mainTextureOffset);
            case UnityEngine.Object o:
                // Unnamed Unity objects print their type name in parentheses.
                return o == null ? "null" : o.name == "" ? "(" + o.GetType().Name + ")" : "'" + o.name + "'";
            case string s:
                return "\"" + s + "\"";
            case float f:
                return Num(f);
            case double d:
                return Num((float)d);
            case Vector2 v2:
                return "(" + Num(v2.x) + ", " + Num(v2.y) + ")";
            case Vector3 v3:
                return "(" + Num(v3.x) + ", " + Num(v3.y) + ", " + Num(v3.z) + ")";
            case Color c:
                return "RGBA(" + Num(c.r) + ", " + Num(c.g) + ", " + Num(c.b) + ", " + Num(c.a) + ")";
            case IList list:
                var items = list.Cast<object>().ToList();
                // Lists of Unity objects or nulls print up to 20 entries and then "..."; any other
                // list prints only its count.
                if (items.Count > 0 && items.All(x => x == null || x is UnityEngine.Object))
                    return "[" + items.Count + "] " + string.Join(", ", items.Take(20).Select(Format)) + (items.Count > 20 ? ", ..." : "");
                return "[" + items.Count + "]";
        }
        var type = v.GetType();
        if (type.IsPrimitive || type.IsEnum)
            return System.Convert.ToString(v, Inv);
        // Reference types with no namespace that are marked [Serializable] print their public
        // fields, formatted in turn.
        if (Attribute.IsDefined(type, typeof(SerializableAttribute)) && type.Namespace == null && !type.IsValueType)
            return "{" + string.Join(", ", type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + "=" + Format(f.GetValue(v)))) + "}";
        var text = v.ToString();
        // When ToString just returns the full type name, the short name prints instead.
        return text == type.FullName ? type.Name : text;
    }
}
