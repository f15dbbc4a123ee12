// Stand-in for Unity's engine API (UnityEngine): values, settings, assets and plain components that
// hold what the scripts set, with only the members they call. No rendering, physics or audio output:
// what would play or open is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        /// <summary>Degrees, applied as Unity does: z, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z) => Axis(0f, 1f, 0f, y) * Axis(1f, 0f, 0f, x) * Axis(0f, 0f, 1f, z);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            float h = degrees * (float)Math.PI / 360f, s = (float)Math.Sin(h);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(h));
        }

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -1f : 1f;
            var q = new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t, a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1f, 0f, 0f);
        public static Color white => new Color(1f, 1f, 1f);
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int Max(int a, int b) => Math.Max(a, b);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();
        /// <summary>The maximum is excluded; an empty range gives min.</summary>
        public static int Range(int min, int max) => min >= max ? min : generator.Next(min, max);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are discarded here; Unity's attribute keeps them in its min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static string persistentDataPath => Engine.dataPath;
        public static string loadedLevelName => Engine.SceneName;
        public static int loadedLevel => Engine.sceneIndex;
        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
        public static void LoadLevel(int index) => SceneManager.LoadScene(index);
        public static void OpenURL(string url) => Console.WriteLine("[url] open \"" + url + "\"");

        public static void Quit()
        {
            Console.WriteLine("[app] quit");
            Engine.quit = true;
        }
    }

    /// <summary>Integer preferences, written to a file in the persistent data folder at each change.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        internal static void Load()
        {
            values.Clear();
            if (File.Exists(file))
                foreach (var line in File.ReadAllLines(file).Select(l => l.Split('=')))
                    values[line[0]] = int.Parse(line[1]);
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Save();
        }

        public static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
    }

    public static class QualitySettings
    {
        /// <summary>A new run starts at the highest of the six levels, 0 to 5.</summary>
        internal static int level = 5;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioClip : Object { }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureScale;

        public void SetTextureScale(string name, Vector2 value)
        {
            // Only the _MainTex scale is stored and any other name is ignored, while Unity keeps a
            // scale for each texture property.
            if (name == "_MainTex")
                mainTextureScale = value;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        static string Name(AudioClip c) => c ? c.name : "nothing";
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Console.WriteLine("[sound] " + name + " plays " + Name(clip)); }
        public void Pause() { isPlaying = false; Console.WriteLine("[sound] " + name + " paused"); }
        public void Stop() { isPlaying = false; Console.WriteLine("[sound] " + name + " stopped"); }
        /// <summary>
        /// Only a line is printed: volumeScale here, like volume in PlayClipAtPoint below, has no
        /// effect.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => Console.WriteLine("[sound] " + name + " plays once " + Name(clip));

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) =>
            Console.WriteLine("[sound] " + Name(clip) + " plays at (" + position.x + ", " + position.y + ", " + position.z + ")");
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Camera : Behaviour { }

    public class Animator : Behaviour { }

    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        public bool isKinematic;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    /// <summary>A load takes place at the end of the frame: the old scene's objects go, but those kept by DontDestroyOnLoad.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.SceneName, buildIndex = Engine.sceneIndex };

        /// <summary>
        /// The mode is ignored, so an Additive load is queued exactly like a Single one, while
        /// Unity keeps the open scenes and adds the new one to them.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            int index = Engine.IndexOf(sceneName);
            if (index < 0)
                Debug.LogError("Scene '" + sceneName + "' is not in the build settings.");
            else
                Engine.pendingScene = index;
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.sceneCount)
                Debug.LogError("Scene " + sceneBuildIndex + " is not in the build settings.");
            else
                Engine.pendingScene = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
}
