// The typed commands of the start: what a player's taps, the editor's inspector and the parts
// outside these scripts (car controller, animation events, the aim stick) do to the game.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// Set searches fields of any access, instance or static. Show removes NonPublic from these
    /// flags, so it lists public fields only.
    /// </summary>
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>Plays one command and prints what it did; a bad command is reported.</summary>
    public static void Run(string line)
    {
        // Empty entries are dropped, so doubled spaces do no harm. A missing word makes w[n]
        // throw, and the catch below prints that as an error.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        try
        {
            switch (w[0])
            {
                case "scene": Engine.LoadNow(w[1]); break;
                // The words after the method name are joined back with single spaces, so a string
                // argument may contain spaces; with no such words, arg is null.
                case "call": Call(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); break;
                // Engine.Run runs round(seconds·60) frames of 1/60 s each, so "wait 1" runs 60
                // frames.
                case "wait": Engine.Run(Number(w[1])); Console.WriteLine("waited " + w[1] + " s"); break;
                // GetKeyUp is true for the key only during this one frame, because Frame clears
                // the released keys at its end.
                case "key": Engine.Release(Enum.Parse<KeyCode>(w[1])); Engine.Frame(); Console.WriteLine("released " + w[1]); break;
                case "pref": Pref(w[1], string.Join(" ", w.Skip(2))); break;
                case "move":
                    // Object also finds inactive objects, so hidden panels can be moved too.
                    Object(w[1]).transform.position = new Vector3(Number(w[2]), Number(w[3]), Number(w[4]));
                    Console.WriteLine(w[1] + " at " + Object(w[1]).transform.position);
                    break;
                case "set": Set(Object(w[1]), w[2], w[3]); break;
                case "show": Show(Object(w[1])); break;
                case "prefs":
                    // Ordinal ordering lists the keys the same way whatever the machine's culture.
                    foreach (var p in Engine.Prefs.OrderBy(p => p.Key, StringComparer.Ordinal)) Console.WriteLine(p.Key + " = " + Text(p.Value));
                    break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) when (!(e is OutOfMemoryException))
        {
            // Any failure, such as a bad number or an unknown scene, object, field or method, is
            // printed and the input loop goes on; only OutOfMemoryException is let through.
            Console.WriteLine("error: " + e.Message);
        }
    }

    /// <summary>
    /// With the invariant culture, "1.5" parses the same on every machine, while "1,5" throws
    /// FormatException.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Floats print with a dot, matching the format that Number reads; null stays null and prints
    /// as empty text.
    /// </summary>
    static string Text(object value) => value is float f ? f.ToString(CultureInfo.InvariantCulture) : value?.ToString();

    /// <summary>
    /// Engine.Find looks for an active object first and then for any object, so move, set and show
    /// can reach inactive objects.
    /// </summary>
    static GameObject Object(string name) => Engine.Find(name) ?? throw new ArgumentException("no object " + name);

    static object Parse(string s, Type type)
    {
        // A missing argument becomes the type's default: 0, 0f, false, or null for a string. This
        // lets "call X M" reach a one-parameter M.
        if (s == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
        if (type == typeof(int)) return int.Parse(s, CultureInfo.InvariantCulture);
        if (type == typeof(float)) return Number(s);
        if (type == typeof(bool)) return bool.Parse(s);
        if (type == typeof(string)) return s;
        throw new ArgumentException("cannot pass " + s + " as " + type.Name);
    }

    /// <summary>What a button, an event trigger or an animation event does: the method of that
    /// name on the first of the active object's components that has it.</summary>
    static void Call(string name, string method, string arg)
    {
        // Unlike Object, this lookup does not fall back to inactive objects.
        var go = GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);
        foreach (var c in Engine.Components(go))
        {
            // With no argument, a parameterless method is tried before a one-parameter one; with
            // an argument, only one-parameter methods match. The first component in order that has
            // a match wins.
            var m = (arg == null ? Engine.Method(c.GetType(), method, 0) : null) ?? Engine.Method(c.GetType(), method, 1);
            if (m == null) continue;
            var parameters = m.GetParameters();
            // Engine.Call logs what the method throws instead of rethrowing it, so "called" prints
            // even after a script error.
            Engine.Call(c, method, parameters.Length == 0 ? new object[0] : new[] { Parse(arg, parameters[0].ParameterType) });
            Console.WriteLine("called " + c.GetType().Name + "." + method);
            return;
        }
        throw new ArgumentException("no method " + method + " on " + name);
    }

    /// <summary>A saved value keeps the type it has; a new one is an int, a float or a string.</summary>
    static void Pref(string key, string value)
    {
        Engine.Prefs.TryGetValue(key, out object old);
        bool isInt = int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _);
        bool isFloat = float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
        // A saved type wins: a float key given "3" stays a float, and an int key given "2.5"
        // throws. A new "3" becomes an int, "2.5" or "1e3" a float, and "abc" a string.
        if (old is float || (old == null && !isInt && isFloat)) PlayerPrefs.SetFloat(key, Number(value));
        else if (old is int || (old == null && isInt)) PlayerPrefs.SetInt(key, int.Parse(value, CultureInfo.InvariantCulture));
        else PlayerPrefs.SetString(key, value);
        // This reads the value back from storage, so a float key set to "3.0" prints 3.
        Console.WriteLine(key + " = " + Text(Engine.Prefs[key]));
    }

    static void Set(GameObject go, string field, string value)
    {
        foreach (var c in Engine.Components(go))
        {
            // The first component that has a field of that name wins, Transform and other engine
            // components included.
            var f = c.GetType().GetField(field, Fields);
            if (f == null) continue;
            // SetValue writes the field directly, and the new value is read back for the printout.
            f.SetValue(c, Parse(value, f.FieldType));
            Console.WriteLine(c.GetType().Name + "." + field + " = " + Text(f.GetValue(c)));
            return;
        }
        throw new ArgumentException("no field " + field + " on " + go.name);
    }

    static void Show(GameObject go)
    {
        // If the object's own flag is on but it is not active in the hierarchy, a parent of it is
        // inactive.
        Console.WriteLine(go.name + ": " + (go.activeInHierarchy ? "active" : go.activeSelf ? "inactive parent" : "inactive")
            + " at " + go.transform.position + " facing " + go.transform.forward);
        foreach (var c in Engine.Components(go).Where(c => !(c is Transform)))
        {
            // Only fields of the four types that Parse accepts are listed.
            var values = c.GetType().GetFields(Fields & ~BindingFlags.NonPublic)
                .Where(f => f.FieldType == typeof(int) || f.FieldType == typeof(float) || f.FieldType == typeof(bool) || f.FieldType == typeof(string))
                .Select(f => f.Name + "=" + Text(f.GetValue(c))).ToList();
            // The Image values are inserted first and enabled= is inserted after them at the
            // front, so the line starts with enabled= and then the Image values.
            if (c is Image image)
                values.InsertRange(0, new[] { "fillAmount=" + Text(image.fillAmount), "sprite=" + image.sprite?.name, "overrideSprite=" + image.overrideSprite?.name });
            if (c is Behaviour b) values.Insert(0, "enabled=" + b.enabled);
            Console.WriteLine("  " + c.GetType().Name + " " + string.Join(" ", values));
        }
    }
}
