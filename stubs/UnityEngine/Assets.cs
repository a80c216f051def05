// Stand-in for the Unity engine: assets and built-in components (textures, sprites, audio,
// physics markers), the script attributes, and Resources.Load, which reads the plain-text prefab
// files under the Resources folder beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public sealed class SerializeField : Attribute { }

    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public enum TextureFormat { RGBA32, DXT1 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        /// <summary>Takes the size from a PNG header; false, and the size kept, for anything else.</summary>
        public bool LoadImage(byte[] data)
        {
            byte[] png = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data.Length < 24 || !data.Take(8).SequenceEqual(png)) return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }

        /// <summary>No GPU here: the pixels stay as they are.</summary>
        public void Compress(bool highQuality) { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture.name };
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public sealed class AudioClip : Object { }

    /// <summary>No sound device: a playing source only advances its time with the frames.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip current;

        /// <summary>Like Unity, another clip stops the source.</summary>
        public AudioClip clip
        {
            get { return current; }
            set { if (value != current) Stop(); current = value; }
        }

        public bool playOnAwake = true;
        public float time;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; time = 0; }
        private void Update() { if (isPlaying) time += Time.deltaTime; }
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
    }

    public class BoxCollider : Component { }

    /// <summary>No video device: the movie is only announced on the console.</summary>
    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path) { Debug.Log("Playing movie " + path); }
    }

    /// <summary>
    /// Loads prefabs from Resources/&lt;path&gt;.prefab. The format, two spaces of indent a level:
    /// a line "Name [tag=T] [active=false]" is an object (deeper ones its children), a line
    /// "+Type field=value ..." a component of the object above it. A value is a number, bool, enum
    /// name, text without spaces, "x,y,z" vector, "r,g,b,a" colour, or, for an object or component
    /// field, the path of an object of the same prefab ("." for the root, "A/B" below it).
    /// </summary>
    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        public static Object Load(string path)
        {
            GameObject prefab;
            if (loaded.TryGetValue(path, out prefab)) return prefab;
            string file = Path.Combine(Root, path + ".prefab");
            return File.Exists(file) ? loaded[path] = Read(File.ReadAllLines(file)) : null;
        }

        private static GameObject Read(string[] lines)
        {
            var stack = new List<GameObject>();
            var links = new List<Action>();
            foreach (string line in lines)
            {
                string text = line.Trim();
                if (text.Length == 0 || text.StartsWith("#")) continue;
                int depth = (line.Length - line.TrimStart().Length) / 2;
                string[] words = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words[0].StartsWith("+"))
                {
                    GameObject owner = stack[depth - 1];
                    Component c = owner.AddComponent(FindType(words[0].Substring(1)));
                    foreach (string word in words.Skip(1))
                    {
                        string[] pair = word.Split(new[] { '=' }, 2);
                        links.Add(() => Assign(c, pair[0], pair[1], stack[0]));
                    }
                    continue;
                }
                GameObject go = new GameObject(words[0], depth == 0 ? null : stack[depth - 1].transform);
                go.asset = depth == 0;
                foreach (string word in words.Skip(1))
                {
                    string[] pair = word.Split('=');
                    if (pair[0] == "tag") go.tag = pair[1];
                    if (pair[0] == "active") go.activeSelf = bool.Parse(pair[1]);
                }
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
            }
            foreach (Action link in links) link();
            return stack[0];
        }

        private static Type FindType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        }

        private static void Assign(Component c, string member, string value, GameObject root)
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(member, all);
                if (f != null) { f.SetValue(c, Parse(f.FieldType, value, root)); return; }
                PropertyInfo p = t.GetProperty(member, all);
                if (p != null) { p.SetValue(c, Parse(p.PropertyType, value, root)); return; }
            }
            throw new UnityException(c.GetType().Name + " has no field " + member);
        }

        private static object Parse(Type type, string value, GameObject root)
        {
            float[] n = value.Split(',').Select(v => float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float x) ? x : 0).ToArray();
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
            if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n[3]);
            if (type.IsEnum) return Enum.Parse(type, value);
            if (typeof(Object).IsAssignableFrom(type))
            {
                GameObject go = value == "." ? root : root.transform.Find(value).gameObject;
                return type == typeof(GameObject) ? (object)go : go.GetComponent(type);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
