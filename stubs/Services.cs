// Plain stand-in for the Unity engine, written here from the game's calls: camera, rendering, audio, input,
// saved preferences, resources and the application's settings. Nothing is drawn; audio prints what plays.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>
        /// Perspective projection onto a 1920x1080 screen; z is the depth in front of the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = 540 / (float)Math.Tan(fieldOfView / Mathf.Rad2Deg / 2);
            return new Vector3(960 + p.x / p.z * f, 540 + p.y / p.z * f, p.z);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material()
        {
        }

        internal Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        Material[] instances;

        /// <summary>
        /// This renderer's own copies of its shared materials, made on first use.
        /// </summary>
        public Material[] materials => instances ??= sharedMaterials.Select(m => new Material(m)).ToArray();

        internal override void Copied()
        {
            instances = null;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            if (enabled)
            {
                Console.WriteLine("[audio] " + name + ": " + clip?.name);
            }
        }

        /// <summary>
        /// The delay is ignored and the clip plays at once. Unity postpones the start by that many
        /// samples.
        /// </summary>
        public void Play(ulong delay) => Play();
    }

    public enum KeyCode
    {
        None,
        A
    }

    /// <summary>
    /// The host sets what is pressed; presses and releases last one frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool buttonDown;
        public static bool buttonUp;
        public static KeyCode keyDown;

        /// <summary>
        /// Only the left button is modelled, so any other button index always gives false here,
        /// unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;

        public static bool GetMouseButtonUp(int button) => button == 0 && buttonUp;

        public static bool GetKeyDown(KeyCode key) => key == keyDown;
    }

    /// <summary>
    /// Kept in a key=value file, so saved values survive a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        static string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bump-game-prefs");
        static Dictionary<string, string> values;

        public static string filePath
        {
            get => path;
            set
            {
                path = value;
                values = null;
            }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    foreach (var line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
                    {
                        int i = line.IndexOf('=');
                        values[line.Substring(0, i)] = line.Substring(i + 1);
                    }
                }
                return values;
            }
        }

        /// <summary>
        /// A stored value that is not an integer makes int.Parse throw here. Unity keeps ints and
        /// strings apart and would return the default.
        /// </summary>
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;

        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Every set rewrites the whole file at once. Unity holds preferences in memory until
            // Save is called or the application quits.
            File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>
    /// Loads from the Resources folder beside the program: .txt as TextAsset, .wav as AudioClip.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path);
            // Only .txt files load as text here. Unity also loads other text extensions, such as
            // .bytes and .json, as a TextAsset.
            if (typeof(T) == typeof(TextAsset) && File.Exists(file + ".txt"))
            {
                return new TextAsset { name = path, text = File.ReadAllText(file + ".txt") } as T;
            }
            // Only .wav files are found, and the clip carries just a name with no sample data.
            // Unity also imports other audio formats.
            if (typeof(T) == typeof(AudioClip) && File.Exists(file + ".wav"))
            {
                return new AudioClip { name = System.IO.Path.GetFileName(path) } as T;
            }
            return null;
        }
    }

    public enum SystemLanguage
    {
        Chinese,
        ChineseSimplified,
        ChineseTraditional,
        English,
        Japanese,
        Unknown
    }

    public static class Application
    {
        public static int targetFrameRate;

        /// <summary>
        /// Read from the LANG environment variable.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                if (lang.StartsWith("zh_CN") || lang.StartsWith("zh_SG"))
                {
                    return SystemLanguage.ChineseSimplified;
                }
                if (lang.StartsWith("zh_TW") || lang.StartsWith("zh_HK"))
                {
                    return SystemLanguage.ChineseTraditional;
                }
                if (lang.StartsWith("ja"))
                {
                    return SystemLanguage.Japanese;
                }
                return lang.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        internal static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }
}
