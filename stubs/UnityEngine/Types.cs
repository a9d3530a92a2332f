// Stand-in for the Unity engine (UnityEngine): values, assets, input, screen, audio, log and
// 2D physics. Not Unity: a plain version of only what the game's scripts and the player call.
// What would show or sound to a player prints one line.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);

        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 one => new Vector2(1, 1);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        // Equal when nearly so, as in Unity.
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f;
        }

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => 0;
        public override string ToString() => $"({x:0.#}, {y:0.#}, {z:0.#})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

        public static Color white => new Color(1, 1, 1);
    }

    public enum KeyCode { Space }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keyDown == key;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// The result is never max itself, since NextDouble stays below 1, while Unity's float
        /// Range can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);

        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public static class Application
    {
        // Beside the program, so that what one run writes the next one reads.
        public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Game_Data");
        public static int targetFrameRate;

        public static void Quit()
        {
            Console.WriteLine("quit");
            Engine.quit = true;
        }
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        static bool full = true;

        public static bool fullScreen
        {
            get => full;
            set => SetResolution(width, height, value);
        }

        /// <summary>
        /// The new size applies at once, where Unity switches resolution when the current frame is
        /// finished.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
            full = fullscreen;
            Console.WriteLine($"screen: {w}×{h} {(fullscreen ? "full screen" : "window")}");
        }
    }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        // What the host registered under the path, else a text file under the program's Resources/.
        public static Object Load(string path)
        {
            if (Engine.assets.TryGetValue(path, out Object asset)) return asset;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }

        public static Object Load(string path, Type type)
        {
            Object asset = Load(path);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>
        /// Only the objects and components that the engine holds are found; Unity also returns
        /// loaded assets such as sprites and clips.
        /// </summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            object[] found = Engine.objects.Concat<object>(Engine.objects.SelectMany(g => g.components)).Where(type.IsInstanceOfType).ToArray();
            Array typed = Array.CreateInstance(type, found.Length);
            Array.Copy(found, typed, found.Length);
            return (Object[])typed;
        }
    }

    public class AssetBundle : Object
    {
        /// <summary>
        /// No file is read: any existing file gives a bundle, and LoadAsset looks in the one set of
        /// assets that the host registered, whichever bundle it is called on.
        /// </summary>
        public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? new AssetBundle { name = Path.GetFileName(path) } : null;

        public Object LoadAsset(string name) => Engine.bundleAssets.TryGetValue(name, out Object asset) ? asset : null;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;

        public void Play() => PlayOneShot(clip);

        public void PlayOneShot(AudioClip sound) => Console.WriteLine($"audio: {sound?.name} volume {volume:0.##} pitch {pitch:0.##}");
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        public static bool queriesStartInColliders = true;

        // The nearest enabled box of an active object along the ray, within the distance.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            RaycastHit2D hit = default;
            float nearest = float.MaxValue;
            // A box's size is used as it is, not scaled by its transform as in Unity.
            foreach (BoxCollider2D box in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<BoxCollider2D>().Where(b => b.enabled))
            {
                Vector2 p = box.transform.position;
                float hx = box.size.x / 2, hy = box.size.y / 2, enter = 0, exit = distance;
                bool inside = Math.Abs(origin.x - p.x) <= hx && Math.Abs(origin.y - p.y) <= hy;
                if (inside && !queriesStartInColliders) continue;
                if (Slab(origin.x, direction.x, p.x - hx, p.x + hx, ref enter, ref exit)
                    && Slab(origin.y, direction.y, p.y - hy, p.y + hy, ref enter, ref exit) && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = box;
                }
            }
            return hit;
        }

        static bool Slab(float o, float d, float lo, float hi, ref float enter, ref float exit)
        {
            if (d == 0) return o >= lo && o <= hi;
            float t1 = (lo - o) / d, t2 = (hi - o) / d;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Destroys what is loaded and not kept, then builds the scene that the host registered.
        public static void LoadScene(int sceneBuildIndex)
        {
            // The old scene is destroyed and the new one built at once, where Unity loads the
            // scene in the next frame.
            Engine.objects.Where(g => g.transform.parent == null && !g.kept).ToList().ForEach(Object.Destroy);
            Engine.Build(Engine.scenes[sceneBuildIndex], null);
        }
    }
}
