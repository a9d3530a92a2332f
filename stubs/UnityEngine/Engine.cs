// Stand-in for the Unity player loop (UnityEngine): the host registers scenes, prefabs and assets
// here and runs frames; objects wake, start and update by reflection as Unity calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each frame lasts exactly this long, so time only counts frames, unlike Unity's
        /// Time.deltaTime, which follows the real frame time.
        /// </summary>
        public const float deltaTime = 1f / 60f;

        public static readonly Dictionary<int, Func<GameObject>> scenes = new Dictionary<int, Func<GameObject>>();
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static readonly Dictionary<string, Object> bundleAssets = new Dictionary<string, Object>();
        public static KeyCode? keyDown;
        public static bool quit;

        internal static readonly Dictionary<GameObject, Func<GameObject>> prefabs = new Dictionary<GameObject, Func<GameObject>>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static int building, frame;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static float time => frame * deltaTime;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float at;
        }

        // A prefab: what Resources.Load returns and Instantiate builds anew each time.
        public static GameObject Prefab(string name, Func<GameObject> build)
        {
            building++;
            GameObject template = new GameObject(name);
            building--;
            prefabs[template] = build;
            return template;
        }

        // Destroys everything and starts the clock again, for a new boot of the game.
        public static void Reset()
        {
            objects.Where(g => g.transform.parent == null).ToList().ForEach(Object.Destroy);
            routines.Clear();
            frame = 0;
            quit = false;
        }

        internal static GameObject Build(Func<GameObject> build, Transform parent)
        {
            building++;
            GameObject go;
            try { go = build(); }
            finally { building--; }
            go.transform.SetParent(parent, false);
            Wake(go);
            return go;
        }

        internal static void Wake(GameObject root)
        {
            foreach (Transform t in root.transform.Subtree())
            {
                t.gameObject.live = true;
                objects.Add(t.gameObject);
            }
            Enable(root);
        }

        internal static void Enable(GameObject root)
        {
            foreach (Transform t in root.transform.Subtree().ToList())
                foreach (Component c in t.gameObject.components.ToList()) Awake(c);
        }

        // Awake once, then OnEnable, for a component whose object is active.
        internal static void Awake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.isActiveAndEnabled) Call(c, "OnEnable");
        }

        public static void Frame()
        {
            frame++;
            List<MonoBehaviour> live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.started && b.isActiveAndEnabled))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in live.Where(b => b.isActiveAndEnabled)) Call(b, "Update");
            foreach (Routine r in routines.ToList())
            {
                if (routines.Contains(r) && time >= r.at - 0.0001f) Step(r);
            }
        }

        internal static void Step(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            routines.Remove(r);
            if (!more) return;
            // Anything yielded other than a WaitForSeconds, a nested IEnumerator included, resumes
            // on the next frame, while Unity waits for a yielded IEnumerator or Coroutine to
            // finish; at frame 10 the routine gets at = 10.5/60, which frame 11's check of 11/60
            // passes.
            r.at = time + (r.body.Current is WaitForSeconds w ? w.seconds : deltaTime / 2);
            routines.Add(r);
        }

        // A coroutine ends when its owner is destroyed or deactivated.
        internal static void Prune() => routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);

        internal static void Send(IEnumerable<Transform> targets, string method)
        {
            bool received = false;
            foreach (Component c in targets.SelectMany(t => t.gameObject.components).ToList()) received |= Call(c, method);
            if (!received) Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        static bool Call(Component target, string name)
        {
            (Type, string) key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (m == null || target.destroyed) return m != null;
            try
            {
                if (m.Invoke(target, null) is IEnumerator routine) ((MonoBehaviour)target).StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }

        // As in Unity, an exception in a script is logged and the frame goes on.
        public static void Report(Exception e) => Console.WriteLine("exception: " + e);
    }
}
