using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the game with the start's scene builders and plays the start's commands; each
/// test ends with no script error logged.</summary>
public abstract class Play : IDisposable
{
    protected static void Boot(params string[] lines)
    {
        Scenes.Boot();
        Do(lines);
    }

    protected static void Do(params string[] lines)
    {
        foreach (var line in lines) Commands.Run(line);
    }

    protected static string Printed(params string[] lines)
    {
        var old = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Do(lines); }
        finally { Console.SetOut(old); }
        return output.ToString();
    }

    /// <summary>Places the object the given distance in front of the sniper's sight.</summary>
    protected static void InSight(string name, float distance = 20)
    {
        var sight = Obj("BulletPoint").transform;
        Vector3 p = sight.position + sight.forward * distance;
        Do(string.Format(CultureInfo.InvariantCulture, "move {0} {1} {2} {3}", name, p.x, p.y, p.z));
    }

    protected static GameObject Obj(string name) => Engine.Find(name);
    protected static T Get<T>(string name) => Obj(name).GetComponent<T>();
    protected static bool Active(string name) => Obj(name).activeInHierarchy;
    protected static string Text(string name) => Get<Text>(name).text;
    protected static int Int(string key) => PlayerPrefs.GetInt(key);
    protected static string Scene => SceneManager.GetActiveScene().name;

    public void Dispose() => Assert.Empty(Engine.Errors);
}
