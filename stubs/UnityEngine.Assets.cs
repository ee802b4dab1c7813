// Stand-in for Unity's asset, rendering, animation, audio and storage types: plain holders of what the
// scripts set and read (no drawing, no sound). PlayerPrefs is kept in a file; Resources reads the text
// assets shipped in Resources/ beside the assemblies, the prefabs the host registered and blank sprites.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Shader : Object
    {
        static readonly string[] builtIn = { "Standard", "Sprites/Default", "UI/Default", "Unlit/Texture" };
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        /// <summary>
        /// In this stub only these four names give a shader and any other name gives null, whereas
        /// Unity finds any shader included in the build.
        /// </summary>
        public static Shader Find(string name) { return builtIn.Contains(name) ? new Shader { name = name } : null; }
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; name = source.name; floats = new Dictionary<int, float>(source.floats); }
        public void SetFloat(int id, float value) { floats[id] = value; }
        public float GetFloat(int id) { return floats.TryGetValue(id, out var v) ? v : 0f; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material(Shader.Find("Standard"));
        Material own;
        public Material material
        {
            get { return own ?? (own = sharedMaterial = new Material(sharedMaterial)); }
            set { own = sharedMaterial = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        /// <summary>
        /// Always one second in this stub, whereas Unity gives the current state's clip length.
        /// </summary>
        public float length { get { return 1f; } }
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        public readonly HashSet<string> triggers = new HashSet<string>();
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string state = "";
        public float speed = 1f;
        public void Play(string stateName) { state = stateName; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute, loop;
        public int priority = 128;
        public AudioClip lastShot;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// No sound plays, and isPlaying stays true until Stop or Pause, whereas in Unity it turns
        /// false when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip shot, float volumeScale) { lastShot = shot; }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7f;
        public Vector3 angularVelocity;
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            // Only VelocityChange has any effect in this stub, whereas Unity applies all four
            // modes.
            if (mode != ForceMode.VelocityChange) return;
            angularVelocity = angularVelocity + transform.rotation * torque;
            float m = angularVelocity.magnitude;
            if (m > maxAngularVelocity) angularVelocity = angularVelocity * (maxAngularVelocity / m);
        }
    }

    public static class PlayerPrefs
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, string> values;

        static Dictionary<string, string> All() { return values ?? (values = ReadFile(path)); }
        static void Set(string key, string value)
        {
            All()[key] = value;
            WriteFile(path, values);
        }

        // The file's form, one escaped key and value a line; the cloud store's stand-in keeps its file so too.
        internal static Dictionary<string, string> ReadFile(string file)
        {
            var read = new Dictionary<string, string>();
            if (File.Exists(file))
                foreach (var line in File.ReadAllLines(file))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) read[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                }
            return read;
        }
        internal static void WriteFile(string file, Dictionary<string, string> all)
        {
            File.WriteAllLines(file, all.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }
        // Reads the file again (a new start of the player).
        public static void Reload() { values = null; }
        public static IDictionary<string, string> Snapshot() { return new SortedDictionary<string, string>(All()); }

        public static int GetInt(string key, int defaultValue = 0) { return All().TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return All().TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static string GetString(string key, string defaultValue = "") { return All().TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static bool HasKey(string key) { return All().ContainsKey(key); }
        public static void DeleteAll() { All().Clear(); File.WriteAllText(path, ""); }
        /// <summary>
        /// Does nothing because every Set already writes the file, whereas Unity keeps changes in
        /// memory until Save or quit.
        /// </summary>
        public static void Save() { }
    }

    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(GameObject)) return Engine.Prefab(path);
            foreach (var ending in new[] { ".xml", ".txt" })
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ending);
                if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            return null;
        }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static T[] LoadAll<T>(string path) where T : Object, new()
        {
            // Gives 16 blank objects whatever the path holds, unlike Unity, which returns the
            // assets in that folder.
            return Enumerable.Range(0, 16).Select(i => new T { name = Path.GetFileName(path) + "_" + i }).ToArray();
        }
    }

    public class WWW : IDisposable
    {
        public readonly string url;
        public WWW(string url) { this.url = url; }
        public string error { get { return "Cannot resolve destination host (offline)"; } }
        public bool isDone { get { return true; } }
        public string text { get { return ""; } }
        public void Dispose() { }
    }
}
