// Stand-in for the Unity engine's objects, scenes and frame loop, which are not on these machines:
// only what the game's scripts and the example call, run in plain C#.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None, HideInHierarchy }

    public class Object
    {
        public string name;
        public HideFlags hideFlags;
        internal bool destroyed;

        static object Live(Object o) => o is null || o.destroyed ? null : o;
        public static bool operator ==(Object a, Object b) => Live(a) == Live(b);
        public static bool operator !=(Object a, Object b) => Live(a) != Live(b);
        public static implicit operator bool(Object o) => Live(o) != null;
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        /// <summary>
        /// Marks the root of the target's hierarchy, so a child keeps all its ancestors; Unity
        /// expects a root object and warns when given a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = (target as GameObject)?.transform ?? (target as Component)?.transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().FirstOrDefault();

        /// <summary>
        /// Copies every field, private ones included, where Unity copies only serialized fields.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(pair.Key);
                        f.SetValue(pair.Value, v is Object o && map.TryGetValue(o, out Object mapped) ? mapped : v);
                    }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name + (map.Count == 0 ? "(Clone)" : ""));
            map[src] = go;
            map[src.transform] = go.transform;
            go.activeSelf = src.activeSelf;
            foreach (Component c in src.components.Skip(1))
            {
                Component made = go.Add(c.GetType());
                map[c] = made;
            }
            foreach (Transform child in src.transform.children.ToList())
            {
                GameObject kid = Clone(child.gameObject, map);
                kid.transform.parent = go.transform;
                kid.transform.localPosition = child.localPosition;
                kid.transform.localRotation = child.localRotation;
                kid.transform.localScale = child.localScale;
            }
            go.transform.localScale = src.transform.localScale;
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy && !destroyed;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        internal Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// No OnEnable or OnDisable follows, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponents<Component>().All(c => !r.type.IsInstanceOfType(c))) Add(r.type);
            return Add(type);
        }

        internal Component Add(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>What a button wired to a method does: calls it on every script of this object.</summary>
        public void SendMessage(string methodName, object value) => Engine.SendAll(this, methodName, value);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => _parent;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 v = Quaternion.Inverse(parent.rotation) * (value - parent.position), s = parent.lossyScale;
                localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        /// <summary>
        /// Only the z part of the axis is used, where Unity turns about the full axis.
        /// </summary>
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.Euler(0, 0, axis.z * angle);

        /// <summary>
        /// Likewise, only rotation about z is applied.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.Euler(0, 0, axis.z * angle);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string invoked;
        internal double wake;
        internal bool done;

        internal void Step()
        {
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogException(e);
                return;
            }
            wake = routine.Current is WaitForSeconds w ? Time.time + w.seconds - 1e-4 : Time.time + 1e-4;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(new Coroutine { owner = this, routine = routine });
        public Coroutine StartCoroutine(string methodName) =>
            Engine.Run(new Coroutine { owner = this, routine = (IEnumerator)Engine.Send(this, methodName), invoked = methodName });
        /// <summary>Stops the coroutines started by this name, and Invokes of it.</summary>
        public void StopCoroutine(string methodName) => Engine.routines.ForEach(r => r.done |= r.owner == this && r.invoked == methodName);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.Run(new Coroutine { owner = this, routine = Invoker(methodName, time, repeatRate), invoked = methodName });
        /// <summary>
        /// Also stops coroutines started under this name; Unity's CancelInvoke stops only Invokes.
        /// </summary>
        public void CancelInvoke(string methodName) => StopCoroutine(methodName);

        IEnumerator Invoker(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Engine.Send(this, methodName);
                if (repeatRate < 0) yield break;
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Every frame lasts 1/60 s; Unity measures each frame's real time.
        /// </summary>
        public static float deltaTime { get; internal set; } = 1 / 60f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
        public static void LogException(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace?.Split('\n')[0]);
    }

    /// <summary>The host's side of the engine: scenes, frames and input.</summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> doomed = new List<Object>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string sceneName, pendingScene;
        static long frame;

        public static IEnumerable<GameObject> Objects => objects.Where(go => !go.destroyed).ToList();
        public static void AddScene(string name, Action build) => builders[name] = build;

        /// <summary>Destroys every object, kept ones too, and builds the named scene at time zero.</summary>
        public static void Start(string scene)
        {
            objects.ToList().ForEach(Kill);
            Input.down = Input.held = Input.up = false;
            routines.Clear();
            frame = 0;
            Time.time = 0;
            Load(scene);
        }

        static void Load(string scene)
        {
            foreach (GameObject go in objects.Where(o => !Root(o).kept).ToList()) Kill(go);
            routines.RemoveAll(r => !r.owner);
            sceneName = scene;
            builders[scene]();
        }

        static GameObject Root(GameObject go) => go.transform.parent == null ? go : Root(go.transform.parent.gameObject);

        static void Kill(Object o)
        {
            if (o is GameObject go)
            {
                go.transform.children.ToList().ForEach(t => Kill(t.gameObject));
                go.components.ForEach(c => c.destroyed = true);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (o is Component c) c.gameObject.components.Remove(c);
            o.destroyed = true;
        }

        public static void Press(Vector2 screenPoint) { Input.mousePosition = screenPoint; Input.down = Input.held = true; Input.phase = TouchPhase.Began; }
        public static void Move(Vector2 screenPoint) { Input.mousePosition = screenPoint; Input.phase = TouchPhase.Moved; }
        public static void Release() { Input.held = false; Input.up = true; Input.phase = TouchPhase.Ended; }
        public static void Key(KeyCode key) => Input.key = key;

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            Time.time = ++frame / 60f;
            // Unlike Unity's loop, FixedUpdate runs once a frame rather than on its own 0.02 s
            // step, and Awake, OnEnable, LateUpdate, OnDestroy and mouse messages other than
            // OnMouseDown are never sent.
            foreach (MonoBehaviour b in Scripts().Where(s => !s.started && s.isActiveAndEnabled))
            {
                b.started = true;
                Send(b, "Start");
            }
            Each("FixedUpdate");
            Physics2D.Step();
            if (Input.down && Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)) is Collider2D hit && hit)
                SendAll(hit.gameObject, "OnMouseDown");
            Each("Update");
            foreach (Coroutine r in routines.ToList())
                if (!r.done && r.owner && Time.time >= r.wake) r.Step();
            routines.RemoveAll(r => r.done || !r.owner);
            foreach (Object o in doomed.ToList()) Kill(o);
            doomed.Clear();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                Load(scene);
            }
            Input.down = Input.up = false;
            Input.key = KeyCode.None;
            if (Input.phase != TouchPhase.Ended) Input.phase = TouchPhase.Stationary;
        }

        static List<MonoBehaviour> Scripts() => objects.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Scripts())
                if (b.started && b.isActiveAndEnabled) Send(b, message);
        }

        internal static Coroutine Run(Coroutine r)
        {
            routines.Add(r);
            r.Step();
            return r;
        }

        internal static void SendAll(GameObject go, string message, params object[] args)
        {
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) Send(b, message, args);
        }

        /// <summary>Calls a message by name at any access level, filling optional parameters; null where there is none.</summary>
        internal static object Send(Component target, string message, params object[] args)
        {
            args = args.Where(a => a != null).ToArray();
            if (!methods.TryGetValue((target.GetType(), message), out MethodInfo m))
            {
                for (Type t = target.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message);
                methods[(target.GetType(), message)] = m;
            }
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] values = ps.Select((p, i) => i >= args.Length ? p.DefaultValue
                : args[i] is IConvertible && p.ParameterType.IsPrimitive ? Convert.ChangeType(args[i], p.ParameterType) : args[i]).ToArray();
            try
            {
                return m.Invoke(target, values);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}
