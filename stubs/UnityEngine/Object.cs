// Stand-in for the Unity engine (UnityEngine): objects, the hierarchy, components and messages.
// Not Unity: a plain version of only what the game's scripts and the player call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destruction happens at once here and calls neither OnDisable nor OnDestroy, unlike
        /// Unity, which calls both and destroys at the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.SetParent(null, false);
                foreach (Transform t in go.transform.Subtree().ToList())
                {
                    t.gameObject.live = false;
                    t.gameObject.destroyed = true;
                    t.gameObject.components.ForEach(c => c.destroyed = true);
                    Engine.objects.Remove(t.gameObject);
                }
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            Engine.Prune();
        }

        /// <summary>
        /// Only a template made by Engine.Prefab can be instantiated; any other object throws
        /// KeyNotFoundException here, where Unity clones it.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent = null) => Engine.Build(Engine.prefabs[original], parent);

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.kept = true;

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Component =>
            Engine.objects.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool live, kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (Engine.building == 0) Engine.Wake(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && live && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Deactivating calls no OnDisable here, unlike Unity; it only stops the coroutines whose
        /// owners are now inactive.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (value) Engine.Enable(this);
            else Engine.Prune();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component
        {
            T c = System.Activator.CreateInstance<T>();
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) Engine.Awake(c);
            return c;
        }

    }

    public class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() =>
            transform.Subtree().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components).OfType<T>().ToArray();

        // The object and its active children; an error when no component has the method.
        public void BroadcastMessage(string methodName) => Engine.Send(transform.Subtree().Where(t => t.gameObject.activeInHierarchy), methodName);

        public void SendMessage(string methodName) => Engine.Send(new[] { transform }, methodName);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Runs to the first yield at once; the rest follows in the frames (Engine).
        public void StartCoroutine(System.Collections.IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, body = routine });
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }

        public Transform root => parent == null ? this : parent.root;

        /// <summary>
        /// Only the parents' positions add up; a parent's scale does not apply, unlike Unity.
        /// </summary>
        public Vector3 position => parent == null ? localPosition : parent.position + localPosition;

        public int childCount => children.Count;

        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

        // Local values are kept either way.
        public void SetParent(Transform p, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public int GetSiblingIndex() => parent == null ? 0 : parent.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            parent.children.Remove(this);
            parent.children.Insert(System.Math.Clamp(index, 0, parent.children.Count), this);
        }

        // Nothing here rotates, so a direction stays as it is.
        public Vector3 TransformDirection(Vector3 direction) => direction;

        internal IEnumerable<Transform> Subtree() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Subtree()));
    }
}
