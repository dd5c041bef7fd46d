// Stand-in for the Unity engine: Resources.Load from the Resources/ folder beside the built game,
// PlayerPrefs kept in a file, JsonUtility through System.Text.Json, and the asset types. Art and
// sound are blank placeholders: a file at the path, nothing decodes it. Prefabs are plain text in
// this stand-in's own format, one node a line:
//     path: Component Component key=value ...
// The path is "." for the root, else the node's path below it (names may hold spaces); a node
// below a RectTransform is one too, as in Unity's UI. A key=value
// sets a field or property of the component named last before it on the line, else of the
// GameObject or its Transform; "active=false" makes the node inactive. A line starting with '#'
// is a comment.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>
        /// Null where no file stands at the path, as in Unity.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            // The cache is keyed by path alone, so a second Load of the same path with another
            // type gets the first object cast with as, which is null when the types differ; Unity
            // looks up the asset of the requested type instead.
            if (!cache.TryGetValue(path, out asset))
            {
                asset = load(path, typeof(T));
                cache[path] = asset;
            }
            return asset as T;
        }

        private static Object load(string path, Type type)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string name = Path.GetFileName(path);
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, name + ".*") : new string[0];
            if (files.Length == 0)
            {
                return null;
            }
            Object asset;
            if (type == typeof(GameObject))
            {
                asset = loadPrefab(name, File.ReadAllLines(files[0]));
            }
            else if (type == typeof(TextAsset))
            {
                asset = new TextAsset { text = File.ReadAllText(files[0]) };
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type);
            }
            asset.name = name;
            return asset;
        }

        private static GameObject loadPrefab(string name, string[] lines)
        {
            Dictionary<string, GameObject> nodes = new Dictionary<string, GameObject>();
            Host.loadingAsset = true;
            try
            {
                foreach (string line in lines)
                {
                    int colon = line.IndexOf(':');
                    if (line.StartsWith("#") || colon < 0)
                    {
                        continue;
                    }
                    string path = line.Substring(0, colon).Trim();
                    string[] tokens = line.Substring(colon + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    string parentPath = path == "." ? null : Path.GetDirectoryName(path);
                    Transform parent = parentPath == null ? null : nodes[parentPath == "" ? "." : parentPath].transform;
                    bool isRect = Array.IndexOf(tokens, "RectTransform") >= 0 || parent is RectTransform;
                    GameObject node = new GameObject(path == "." ? name : Path.GetFileName(path), isRect);
                    node.transform.SetParent(parent, false);
                    nodes[path] = node;
                    applyTokens(node, tokens);
                }
            }
            finally
            {
                Host.loadingAsset = false;
            }
            return nodes["."];
        }

        private static void applyTokens(GameObject node, string[] tokens)
        {
            object target = null;
            foreach (string token in tokens)
            {
                int equals = token.IndexOf('=');
                if (equals < 0)
                {
                    if (token != "RectTransform")
                    {
                        Type type = typeof(Object).Assembly.GetType("UnityEngine." + token) ?? typeof(Object).Assembly.GetType("UnityEngine.UI." + token);
                        Component component = (Component)Activator.CreateInstance(type, true);
                        node.addComponent(component);
                        target = component;
                    }
                    continue;
                }
                string key = token.Substring(0, equals);
                string value = token.Substring(equals + 1);
                if (key == "active")
                {
                    node.SetActive(bool.Parse(value));
                }
                else if (!(target != null && setMember(target, key, value)) && !setMember(node, key, value))
                {
                    setMember(node.transform, key, value);
                }
            }
        }

        private static bool setMember(object target, string key, string value)
        {
            FieldInfo field = target.GetType().GetField(key);
            PropertyInfo property = target.GetType().GetProperty(key);
            Type type = field != null ? field.FieldType : property != null ? property.PropertyType : null;
            if (type == null)
            {
                return false;
            }
            float[] numbers = Array.ConvertAll(value.Split(','), s => type == typeof(string) || type == typeof(bool) ? 0 : float.Parse(s, CultureInfo.InvariantCulture));
            object parsed = type == typeof(string) ? value
                : type == typeof(bool) ? bool.Parse(value)
                : type == typeof(Vector3) ? new Vector3(numbers[0], numbers[1], numbers[2])
                : type == typeof(Vector2) ? new Vector2(numbers[0], numbers[1])
                : (object)numbers[0];
            if (field != null)
            {
                field.SetValue(target, parsed);
            }
            else
            {
                property.SetValue(target, parsed);
            }
            return true;
        }
    }

    /// <summary>
    /// Kept in a file, so a profile survives a quit and a new start: PLAYERPREFS_FILE names it,
    /// else PlayerPrefs.txt beside the built game.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> prefs;

        private static string file
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, string> values
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, string>();
                    if (File.Exists(file))
                    {
                        foreach (string line in File.ReadAllLines(file))
                        {
                            int tab = line.IndexOf('\t');
                            prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    }
                }
                return prefs;
            }
        }

        /// <summary>
        /// Every set rewrites the whole file at once, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save or a normal quit.
        /// </summary>
        private static void set(string key, string value)
        {
            values[key] = value;
            List<string> lines = new List<string>();
            foreach (var kv in values)
            {
                lines.Add(kv.Key + "\t" + kv.Value);
            }
            File.WriteAllLines(file, lines);
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            int number;
            return values.TryGetValue(key, out value) && int.TryParse(value, out number) ? number : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            set(key, value);
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            // System.Text.Json also fills public properties here, which Unity's JsonUtility leaves
            // untouched.
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
}
