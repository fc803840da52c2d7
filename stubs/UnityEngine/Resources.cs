// Stand-in for the engine's assets and built-in components: Resources and layouts, sprites, materials, camera, audio, colliders, JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    // Files under Application.dataPath/Resources, path without extension, matched case-insensitively.
    public static class Resources
    {
        /// <summary>
        /// Only these five asset types load here, and any other requested type gives null or an
        /// empty array, whereas Unity loads any asset type from Resources.
        /// </summary>
        static readonly (Type type, string ext)[] kinds =
            { (typeof(GameObject), ".json"), (typeof(Sprite), ".png"), (typeof(AudioClip), ".wav"), (typeof(Shader), ".shader"), (typeof(Material), ".mat") };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static Dictionary<string, Type> types;

        internal static void Clear() => cache.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (var k in kinds)
            {
                if (!systemTypeInstance.IsAssignableFrom(k.type)) continue;
                var f = Find(path, k.ext);
                if (f != null) return Get(f, k.type);
            }
            return null;
        }

        // A folder's files of that kind, sorted by name with numbers in natural order.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Find(path, null);
            if (dir == null) return new T[0];
            return Directory.GetFiles(dir)
                .Select(f => (f, k: kinds.FirstOrDefault(k => typeof(T).IsAssignableFrom(k.type) && Same(Path.GetExtension(f), k.ext))))
                .Where(x => x.k.type != null)
                .OrderBy(x => Regex.Replace(Path.GetFileNameWithoutExtension(x.f), @"\d+", m => m.Value.PadLeft(12, '0')), StringComparer.OrdinalIgnoreCase)
                .Select(x => (T)Get(x.f, x.k.type)).ToArray();
        }

        static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        // Walks the path segment by segment; ext null looks for a folder.
        static string Find(string path, string ext)
        {
            var cur = Path.Combine(Application.dataPath, "Resources");
            var segs = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < segs.Length; i++)
            {
                if (!Directory.Exists(cur)) return null;
                bool file = ext != null && i == segs.Length - 1;
                cur = (file ? Directory.GetFiles(cur) : Directory.GetDirectories(cur)).OrderBy(p => p, StringComparer.Ordinal).FirstOrDefault(p => file
                    ? Same(Path.GetFileNameWithoutExtension(p), segs[i]) && Same(Path.GetExtension(p), ext)
                    : Same(Path.GetFileName(p), segs[i]));
                if (cur == null) return null;
            }
            return ext == null && !Directory.Exists(cur) ? null : cur;
        }

        // Each file is loaded once and the same asset is returned after that.
        static Object Get(string file, Type type)
        {
            if (cache.TryGetValue(file, out var o)) return o;
            // Sprites and shaders come back empty, with nothing read from the file, and an audio
            // clip gets only its length from the WAV header with no samples, unlike Unity's
            // imported assets.
            if (type == typeof(GameObject)) o = Prefab(file);
            else if (type == typeof(Sprite)) o = new Sprite();
            else if (type == typeof(AudioClip)) o = new AudioClip { length = WavLength(file) };
            else if (type == typeof(Shader)) o = new Shader();
            else
            {
                var j = JObject.Parse(File.ReadAllText(file));
                var m = new Material(new Shader { name = (string)j["shader"] });
                if (j["floats"] is JObject fl) foreach (var p in fl.Properties()) m.SetFloat(p.Name, (float)p.Value);
                o = m;
            }
            o.name = Path.GetFileNameWithoutExtension(file);
            return cache[file] = o;
        }

        static float WavLength(string file)
        {
            try
            {
                var b = File.ReadAllBytes(file);
                int rate = BitConverter.ToInt32(b, 28);
                for (int i = 12, n; i + 8 <= b.Length && (n = BitConverter.ToInt32(b, i + 4)) >= 0; i += 8 + n + (n & 1))
                    if (Encoding.ASCII.GetString(b, i, 4) == "data") return rate > 0 ? (float)n / rate : 0;
            }
            catch (Exception) { }
            return 0;
        }

        // A prefab: the layout's tree outside the scene (no Awake); Instantiate builds a fresh one.
        static GameObject Prefab(string file)
        {
            var j = JObject.Parse(File.ReadAllText(file));
            Engine.prefabMode = true;
            try
            {
                var g = BuildLayout(j);
                g.layout = j;
                return g;
            }
            finally { Engine.prefabMode = false; }
        }

        internal static GameObject BuildLayout(JObject layout) => Node(layout, null);

        static GameObject Node(JToken n, Transform parent)
        {
            var go = new GameObject((string)n["name"], typeof(RectTransform));
            if (n["active"] != null && !(bool)n["active"]) go.SetActive(false);
            var rt = (RectTransform)go.transform;
            if (parent != null) rt.SetParent(parent, false);
            if (n["position"] is JArray p) rt.localPosition = new Vector3((float)p[0], (float)p[1]);
            if (n["size"] is JArray s) rt.sizeDelta = new Vector2((float)s[0], (float)s[1]);
            foreach (var c in n["components"] ?? new JArray())
            {
                var t = ComponentType((string)c);
                if (t != null) go.AddComponent(t);
                else Debug.Log("Layout: unknown component " + c);
            }
            var graphic = go.GetComponent<UI.Graphic>();
            if (graphic != null && n["color"] is JArray col)
                graphic.color = new Color((float)col[0], (float)col[1], (float)col[2], col.Count > 3 ? (float)col[3] : 1);
            var text = go.GetComponent<UI.Text>();
            if (text != null && n["text"] != null) text.text = (string)n["text"];
            if (text != null && n["fontSize"] != null) text.fontSize = (int)n["fontSize"];
            foreach (var c in n["children"] ?? new JArray()) Node(c, rt);
            return go;
        }

        // Component types by name in the loaded assemblies that use this one.
        static Type ComponentType(string name)
        {
            if (types != null && types.TryGetValue(name, out var found)) return found;
            types = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == typeof(Component).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
            return types.TryGetValue(name, out found) ? found : null;
        }
    }

    public class Sprite : Object { internal Sprite() { } }

    public class Shader : Object { internal Shader() { } }

    public class Material : Object
    {
        /// <summary>
        /// Floats are kept, but this stub has no GetFloat or other property types, unlike Unity's
        /// Material.
        /// </summary>
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class Texture : Object { }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// Width, height and depth are ignored here; Unity's RenderTexture keeps them and allocates
        /// a texture of that size.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { }
    }

    // The renderer is not rebuilt: Blit draws nothing.
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
    }

    public class SpriteRenderer : Component
    {
        internal static readonly Material defaultMaterial = new Material(new Shader { name = "Sprites/Default" });
        public Sprite sprite;
        public Color color = Color.white;
        public Material material = defaultMaterial;
        public bool enabled = true;
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class AudioClip : Object
    {
        internal AudioClip() { }
        public float length { get; internal set; }
    }

    // No sound device: tracks play state; a non-loop source stops after its clip's length.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        bool playing;
        double start, pausedAt = -1;

        public bool isPlaying => playing && clip != null && (loop || Engine.time - start < clip.length);

        /// <summary>
        /// This stub has no UnPause, unlike Unity's AudioSource; here Play continues from the
        /// offset saved by Pause, and plays nothing when clip is null.
        /// </summary>
        public void Play()
        {
            playing = clip != null;
            start = Engine.time - (pausedAt >= 0 ? pausedAt : 0);
            pausedAt = -1;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            pausedAt = Engine.time - start;
            playing = false;
        }

        public void Stop() { playing = false; pausedAt = -1; }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    // Public instance fields only, recursively, as the engine's serializer does.
    public static class JsonUtility
    {
        /// <summary>
        /// Private fields marked SerializeField are left out and there is no FromJson here, though
        /// Unity's JsonUtility supports both.
        /// </summary>
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type t) =>
                t.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsDefined(typeof(NonSerializedAttribute)))
                    .OrderBy(f => Depth(f.DeclaringType)).Cast<MemberInfo>().ToList();

            // Base class fields come first.
            static int Depth(Type t) => t == null ? 0 : 1 + Depth(t.BaseType);
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
    }
}
