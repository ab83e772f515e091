// Stand-in for the Unity engine's runtime services that the game's scripts call: time, saved
// values, scenes, assets in Resources/, input, screen, logging, gizmos, audio, animator and camera.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        /// <summary>The frame's length in scaled seconds; the fixed step inside FixedUpdate.</summary>
        public static float deltaTime { get; internal set; }
    }

    /// <summary>A running coroutine: its body, the frame it last ran in and when its wait ends.</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner; internal IEnumerator body; internal long frame; internal double until;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    /// <summary>Saved values, held in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public static int GetInt(string key) => Values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => Values.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static string GetString(string key) => Values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static bool HasKey(string key) => Values.ContainsKey(key);
        /// <summary>
        /// Unity writes the values to disk, but Save does nothing here, so the values last only for
        /// the process.
        /// </summary>
        public static void Save() { }
    }

    public static class Application
    {
        /// <summary>
        /// Unity opens the URL, but this stub only prints it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }

    /// <summary>Finds assets by name in the Resources/ folder that ships beside the game.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out var asset)) return asset;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == path) : null;
            switch (file == null ? "" : Path.GetExtension(file))
            {
                case ".prefab": asset = new GameObject(path, false); break;
                case ".wav": asset = new AudioClip { name = path }; break;
                case ".png": asset = new Sprite { name = path }; break;
                default: return null;
            }
            return loaded[path] = asset;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// DrawRay draws nothing here.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
        public static Matrix4x4 matrix { get; set; } = new Matrix4x4(Vector3.zero, Quaternion.identity);
        public static Color color { get; set; }
        public static void DrawCube(Vector3 center, Vector3 size) =>
            Console.WriteLine("cube at " + matrix.MultiplyPoint(center) + " size " + size + " " + color);
    }

    public static class Screen
    {
        /// <summary>
        /// Unity reports the real window size, but this stub always gives 1920 by 1080.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Input
    {
        /// <summary>
        /// The touch list is always empty here, so touch-driven code never sees a touch.
        /// </summary>
        public static Touch[] touches => Array.Empty<Touch>();
        /// <summary>True in the frame after the start releases the key.</summary>
        public static bool GetKeyUp(KeyCode key) => Engine.Released.Contains(key);
    }

    public enum KeyCode { R }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch { public TouchPhase phase; }

    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class HideInInspector : Attribute { }
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Material : Object { }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }

    /// <summary>Plays nothing: each play prints the clip's name.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() => Console.WriteLine("play " + clip?.name);
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("play " + clip?.name);
    }

    /// <summary>Holds the parameters; no clip plays, and animation events are sent by the start.</summary>
    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name => Engine.SceneName(buildIndex);
        public int buildIndex { get; internal set; }
    }

    /// <summary>A load takes effect at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.Load(Engine.SceneIndex(sceneName));
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.ActiveScene };
    }
}
