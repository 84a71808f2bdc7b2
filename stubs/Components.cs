// Stand-in for Unity's camera, 2D physics, renderers, sound, files and web requests: the members the
// game calls. Nothing is drawn or heard; renderers hold their state and sounds print a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5, farClipPlane = 1000;
        /// <summary>
        /// Returns any active camera, the first one made, tagged or not and even disabled, unlike
        /// Unity's Camera.main, which is the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        float halfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * halfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / halfWidth + 1) * Screen.width / 2, ((p.y - c.y) / orthographicSize + 1) * Screen.height / 2, p.z - c.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal Vector3 extent => Vector3.Scale(size, transform.lossyScale);

        /// <summary>Whether this box overlaps a box of the given centre and extent.</summary>
        internal bool Overlaps(Vector3 centre, Vector3 other)
        {
            Vector3 p = transform.position, s = extent;
            return Math.Abs(p.x - centre.x) * 2 <= Math.Abs(s.x) + Math.Abs(other.x) && Math.Abs(p.y - centre.y) * 2 <= Math.Abs(s.y) + Math.Abs(other.y);
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public enum ForceMode2D { Force }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// Adds the whole force to velocity, where Unity's Force mode adds force times the step
        /// over mass; there is also no gravity or collision push as in Unity.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity = velocity + force;
    }

    public class BoxCollider : Component
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }

    public static class Physics2D
    {
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        static List<BoxCollider2D> Colliders() => Engine.Objects.Where(go => go.activeInHierarchy)
            .SelectMany(go => go.GetComponents<BoxCollider2D>()).Where(c => c.enabled).ToList();

        /// <summary>The topmost collider at a point: the one made last.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            // Only enabled box colliders count, and their rotation is ignored; Unity tests every
            // 2D collider shape.
            return Colliders().LastOrDefault(c => c.Overlaps(point, Vector3.zero));
        }

        /// <summary>Moves the bodies, then sends the contacts that begin.</summary>
        internal static void Step()
        {
            foreach (Rigidbody2D b in Engine.Objects.SelectMany(go => go.GetComponents<Rigidbody2D>()))
                b.transform.position = b.transform.position + (Vector3)(b.velocity * Time.deltaTime);
            List<BoxCollider2D> all = Colliders();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    BoxCollider2D a = all[i], b = all[j];
                    if ((a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) || !a.Overlaps(b.transform.position, b.extent)) continue;
                    now.Add((a, b));
                    // Only the first frame of a contact sends a message; Unity also sends Stay and
                    // Exit messages, which never come here.
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.SendAll(a.gameObject, "OnTriggerEnter2D", b);
                        Engine.SendAll(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Engine.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                        Engine.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
            touching = now;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class Material : Object { }
    public class RuntimeAnimatorController : Object { }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
        /// <summary>
        /// The texture, rect and pivot are ignored.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite("");
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    public class LineRenderer : Renderer
    {
        public List<Vector3> positions = new List<Vector3>();
        /// <summary>
        /// Colors and width are dropped, where Unity applies them to the line.
        /// </summary>
        public void SetColors(Color start, Color end) { }
        public void SetWidth(float start, float end) { }
        public void SetVertexCount(int count) => positions = positions.Concat(new Vector3[Math.Max(0, count)]).Take(count).ToList();
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// playOnAwake and loop do nothing here: no clip starts by itself, and isPlaying ends after
        /// one length, whereas Unity starts such a source on awake and repeats a looping clip.
        /// </summary>
        public bool playOnAwake = true, loop;
        public float volume = 1;
        public AudioClip clip;
        float until;
        public bool isPlaying => Time.time < until;
        public void Play() => PlayOneShot(clip);

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) return;
            until = Time.time + clip.length;
            Debug.Log($"{name} plays {clip.name} at volume {volume}");
        }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>
        /// Interpolates in straight lines between keys, where Unity's curve follows each key's
        /// tangents.
        /// </summary>
        public float Evaluate(float t)
        {
            int i = Array.FindIndex(keys, k => k.time >= t);
            if (i <= 0) return i == 0 ? keys[0].value : keys[keys.Length - 1].value;
            Keyframe a = keys[i - 1], b = keys[i];
            return a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
        }
    }

    public enum TextureFormat { RGB24 }

    /// <summary>A blank texture: no screen is drawn, so the pixels read are black.</summary>
    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGB24, bool mipChain = false) { this.width = width; this.height = height; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = 0; y < height; y++) z.Write(new byte[1 + 3 * width]);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            Big(header, 0, width);
            Big(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Big(byte[] b, int at, int v) { for (int i = 0; i < 4; i++) b[at + i] = (byte)(v >> (24 - 8 * i)); }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray(), n = new byte[4];
            uint crc = 0xFFFFFFFF;
            foreach (byte x in body)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            Big(n, 0, data.Length);
            s.Write(n);
            s.Write(body);
            Big(n, 0, (int)~crc);
            s.Write(n);
        }
    }

    public static class Resources
    {
        /// <summary>A WAV file under Resources/ beside the program, as a clip with its name and length; null where there is none.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
            if (!File.Exists(file)) return null;
            byte[] wav = File.ReadAllBytes(file);
            return new AudioClip { name = Path.GetFileName(path), length = (wav.Length - 44) / (float)BitConverter.ToInt32(wav, 28) };
        }
    }

    public static class Application
    {
        public static string persistentDataPath => AppContext.BaseDirectory;
        public static string dataPath => Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "Data")).FullName;
    }

    /// <summary>Kept in PlayerPrefs.txt under persistentDataPath, a line a key: name, type and value.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> All()
        {
            if (prefs != null) return prefs;
            prefs = new Dictionary<string, object>();
            foreach (string[] f in File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')) : new string[0][])
                prefs[f[0]] = f[1] == "i" ? int.Parse(f[2]) : f[1] == "f" ? float.Parse(f[2], CultureInfo.InvariantCulture) : (object)f[2];
            return prefs;
        }

        /// <summary>
        /// Writes the whole file on every set, where Unity holds changes until Save or quit.
        /// </summary>
        static void Set(string key, object value)
        {
            All()[key] = value;
            File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }

        public static int GetInt(string key) => All().TryGetValue(key, out object v) && v is int i ? i : 0;
        public static float GetFloat(string key, float defaultValue = 0) => All().TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => All().TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteAll()
        {
            All().Clear();
            File.Delete(file);
        }
    }

    /// <summary>No network is reached: a request is done at once, and its texture is blank.</summary>
    public class WWW
    {
        public Texture2D texture = new Texture2D(8, 8);
        public WWW(string url) { }
    }

    public class WWWForm
    {
        internal Dictionary<string, object> fields = new Dictionary<string, object>();
        public void AddField(string fieldName, string value) => fields[fieldName] = value;
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) => fields[fieldName] = contents;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
