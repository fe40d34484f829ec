// Stand-in for the Unity engine's core: objects, components, the frame loop, coroutines and scenes.
// Written from what the game's scripts and the host call; it is not Unity's code and renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => !a ? !b : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Copy(original as GameObject, null);
        /// <summary>
        /// In this stub the rotation argument is ignored, and copies keep the original's name;
        /// Unity applies the rotation and appends "(Clone)" to the name. Only a GameObject is
        /// handled here, while Unity also copies a component's whole object and returns the
        /// matching component.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)(Object)Engine.Copy(original as GameObject, position);
        public static void Destroy(Object obj, float t = 0) => Engine.doomed.Add((obj as GameObject, Engine.time + t));
        public static void DontDestroyOnLoad(Object target) => (target as GameObject).transform.root.gameObject.keep = true;
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, keep;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable is called here, unlike Unity, which calls them on each
        /// behaviour when the object is activated or deactivated.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value && !Engine.building)
                Engine.Awaken(this);
        }

        /// <summary>
        /// No Awake is called here on an object already in play, unlike Unity, which calls Awake at
        /// once when the object is active. In this stub, Awake comes only from Load,
        /// SetActive(true) or Instantiate.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>World position kept through parents; no rotation or scale.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent => parentTransform;
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            position = world;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        /// <summary>
        /// These return nothing, unlike Unity, which returns a Coroutine that StopCoroutine can
        /// take.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
        public void StartCoroutine(string methodName, object value = null) => Engine.Run(this, Engine.Call(this, methodName, value) as IEnumerator);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        /// <summary>
        /// The step is fixed (0.02 unless the host changes it), unlike Unity, which measures the
        /// time of each frame.
        /// </summary>
        public static float deltaTime => Engine.deltaTime;
    }

    /// <summary>
    /// The frame loop, for the host: one builder a build index, then Frame() for each frame.
    /// </summary>
    public static class Engine
    {
        sealed class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public float wake; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(GameObject target, float due)> doomed = new List<(GameObject, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        internal static int activeScene = -1, pendingScene = -1;
        static int frame;

        public static readonly List<Action> scenes = new List<Action>();
        public static float deltaTime = 0.02f, time;
        public static bool quit;
        /// <summary>Called at the end of a frame, before a requested scene replaces the active one.</summary>
        public static Action sceneEnding;

        public static IReadOnlyList<GameObject> Objects => objects;
        public static bool Busy => routines.Count > 0 || iTween.tweens.Count > 0;

        /// <summary>Takes an object made for prefab use out of the world: it is never found, woken or updated.</summary>
        public static GameObject MakeAsset(GameObject g)
        {
            foreach (GameObject x in g.Tree())
                objects.Remove(x);
            return g;
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.activeInHierarchy);

        public static void Load(int index)
        {
            foreach (GameObject root in objects.Where(g => g.transform.parent == null && !g.keep).ToList())
                Kill(root);
            activeScene = index;
            int first = objects.Count;
            building = true;
            scenes[index]();
            building = false;
            foreach (GameObject root in objects.Skip(first).Where(g => g.transform.parent == null).ToList())
                Awaken(root);
        }

        public static void Frame()
        {
            frame++;
            time += deltaTime;
            foreach (MonoBehaviour b in behaviours.ToList())
                if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.started && Runs(b)) Call(b, "Update");
            iTween.Step();
            foreach (Routine r in routines.ToList())
                if (!r.owner) routines.Remove(r);
                else if (r.frame < frame && time >= r.wake && !Advance(r)) routines.Remove(r);
            Triggers();
            foreach ((GameObject target, float due) d in doomed.ToList())
                if (d.due <= time + 0.001f) { doomed.Remove(d); Kill(d.target); }
            if (pendingScene >= 0)
            {
                sceneEnding?.Invoke();
                int next = pendingScene;
                pendingScene = -1;
                Load(next);
            }
            Input.Clear();
        }

        static bool Runs(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        internal static void Awaken(GameObject g)
        {
            if (!g.activeInHierarchy)
                return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                if (!b.awake) { b.awake = true; behaviours.Add(b); Call(b, "Awake"); }
            foreach (Transform child in g.transform.children.ToList())
                Awaken(child.gameObject);
        }

        static void Kill(GameObject g)
        {
            if (!g)
                return;
            List<GameObject> tree = g.Tree().ToList();
            g.transform.SetParent(null);
            foreach (GameObject x in tree)
            {
                x.destroyed = true;
                objects.Remove(x);
                x.components.ForEach(c => c.destroyed = true);
            }
            foreach (MonoBehaviour b in tree.SelectMany(x => x.components.OfType<MonoBehaviour>()).Where(b => b.awake))
            {
                behaviours.Remove(b);
                Call(b, "OnDestroy");
            }
        }

        /// <summary>Calls a method by name, private ones too; a missing one is passed over and an exception is logged.</summary>
        internal static object Call(object target, string name, params object[] args)
        {
            if (!methods.TryGetValue((target.GetType(), name), out MethodInfo m))
                methods[(target.GetType(), name)] = m = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                return m?.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
                return null;
            }
        }

        /// <summary>Calls the method on each behaviour of the object that has it.</summary>
        internal static void Broadcast(GameObject g, string name, params object[] args) =>
            g.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, name, args));

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            if (body != null && Advance(r))
                routines.Add(r);
        }

        static bool Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                    return false;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return false;
            }
            r.frame = frame;
            r.wake = r.body.Current is WaitForSeconds w ? time + w.seconds : 0;
            return true;
        }

        internal static IEnumerable<Collider> Colliders() => Live().SelectMany(g => g.components.OfType<Collider>());

        /// <summary>
        /// Only OnTriggerEnter is sent, and only to the trigger's own object, with no Rigidbody
        /// needed. Unity also sends it to the other collider's object, needs a Rigidbody on one of
        /// them, and sends OnTriggerStay and OnTriggerExit as well.
        /// </summary>
        static void Triggers()
        {
            List<Collider> all = Colliders().ToList();
            foreach (Collider t in all.Where(c => c.isTrigger))
                foreach (Collider o in all.Where(c => c.gameObject != t.gameObject))
                {
                    if (!Physics.Overlap(t, o))
                        touching.Remove((t, o));
                    else if (touching.Add((t, o)))
                        Broadcast(t.gameObject, "OnTriggerEnter", o);
                }
        }

        internal static GameObject Copy(GameObject original, Vector3? position)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Clone(original, null, map);
            copy.transform.position = position ?? original.transform.position;
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component c && c is not Transform)
                    for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                                f.SetValue(pair.Value, CopyValue(f.GetValue(c), map));
            if (!building)
                Awaken(copy);
            return copy;
        }

        static GameObject Clone(GameObject g, Transform parent, Dictionary<object, object> map)
        {
            var c = new GameObject(g.name) { tag = g.tag, active = g.active };
            map[g] = c;
            map[g.transform] = c.transform;
            c.transform.SetParent(parent);
            c.transform.localPosition = g.transform.localPosition;
            foreach (Component part in g.components.Skip(1))
                map[part] = c.Attach((Component)Activator.CreateInstance(part.GetType(), true));
            foreach (Transform child in g.transform.children)
                Clone(child.gameObject, c.transform, map);
            return c;
        }

        /// <summary>References inside the copied tree point at the copies; lists and serializable data are copied.</summary>
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object m) ? m : o;
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                        array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList l:
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (object x in l)
                        list.Add(CopyValue(x, map));
                    return list;
            }
            Type type = v.GetType();
            if (!type.IsClass || type == typeof(string) || !type.IsDefined(typeof(SerializableAttribute)))
                return v;
            object data = Activator.CreateInstance(type);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                f.SetValue(data, CopyValue(f.GetValue(v), map));
            return data;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
    }
}
