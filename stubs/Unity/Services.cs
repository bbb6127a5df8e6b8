// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): prefs, log,
// input, web requests, UI fields and scenes, with only the members the game's scripts and the example call.
// Settings: UNITY_PLAYERPREFS_FILE (where PlayerPrefs are kept), UNITY_WWW_BASE_URL (where WWW requests go).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    // In memory; where UNITY_PLAYERPREFS_FILE names a file, loaded from it and saved to it on each change.
    public static class PlayerPrefs
    {
        static readonly string file = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_FILE");
        static readonly Dictionary<string, object> prefs = Load();

        static Dictionary<string, object> Load() =>
            string.IsNullOrEmpty(file) || !File.Exists(file) ? new Dictionary<string, object>()
            : JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)).ToDictionary(
                pref => pref.Key, pref => pref.Value.ValueKind == JsonValueKind.Number ? (object)pref.Value.GetInt32() : pref.Value.GetString());

        public static int GetInt(string key) => prefs.GetValueOrDefault(key) is int value ? value : 0;
        public static string GetString(string key) => prefs.GetValueOrDefault(key) as string ?? string.Empty;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static void DeleteAll() => prefs.Clear();

        static void Set(string key, object value)
        {
            prefs[key] = value;
            if (!string.IsNullOrEmpty(file)) File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        }
    }

    // Standard error, so that standard output stays the screen.
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    // No touch screen and no pointing device here: keys only, held down by the host.
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static Touch[] touches => new Touch[0];
        public static Vector3 mousePosition => default;
        public static bool GetMouseButtonUp(int button) => false;
        public static bool GetKey(KeyCode key) => held.Contains(key);

        // The stand-in's own call: the host holds a key down or lets it go.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) held.Add(key);
            else held.Remove(key);
        }
    }

    public enum KeyCode { Escape, Menu }
    public enum TouchPhase { Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public struct Vector2
    {
        public float x, y;
        public static implicit operator Vector3(Vector2 v) => new Vector3 { x = v.x, y = v.y };
    }

    public struct Vector3
    {
        public float x, y, z;
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public class Camera
    {
        public static Camera main { get; } = new Camera();
        public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = position };
    }

    // No colliders here.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            return false;
        }
    }

    public class SerializeField : Attribute { }

    public static class Random
    {
        // An int in [min, max).
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }

    // Sends the GET at once; where UNITY_WWW_BASE_URL is set, it takes the place of the URL's scheme and host.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        internal readonly Task<string> download;

        public WWW(string url)
        {
            string baseUrl = Environment.GetEnvironmentVariable("UNITY_WWW_BASE_URL");
            download = Download(string.IsNullOrEmpty(baseUrl) ? url : baseUrl.TrimEnd('/') + new Uri(url).PathAndQuery);
        }

        // The answer's body, or empty when the request failed.
        public string text => download.Result;

        static async Task<string> Download(string url)
        {
            try
            {
                return await client.GetStringAsync(url);
            }
            catch (HttpRequestException e)
            {
                Debug.Log(e.Message);
                return string.Empty;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class InputField : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;

        public static Scene GetActiveScene() => active;

        // Ends the current scene's objects; the host then builds the named scene's.
        public static void LoadScene(string sceneName)
        {
            Engine.EndScene();
            active = new Scene { name = sceneName };
        }
    }
}
