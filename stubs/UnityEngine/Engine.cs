// Stand-in for the Unity engine's player loop: the live scene, the messages sent to behaviours,
// Instantiate and Destroy, coroutines, Invoke timers, scene loading and the frame that the host steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static int pendingScene = -1;

        /// <summary>While set, new objects are assets (prefabs): no messages, never found, never updated.</summary>
        public static bool AssetMode;
        public static int FrameCount { get; private set; }

        public static void RegisterScene(int index, Action build) { scenes[index] = build; }
        internal static void RequestScene(int index) { pendingScene = index; }

        internal static void Register(GameObject go)
        {
            if (AssetMode)
            {
                go.isAsset = true;
            }
            else
            {
                Objects.Add(go);
            }
        }

        internal static void Added(Component c)
        {
            if (c.go.isAsset)
            {
                return;
            }
            Components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Sync(mb);
            }
        }

        /// <summary>For the host: the first scene object with that name or path, active or not.</summary>
        public static GameObject FindAny(string name) { return Find(name, false); }

        /// <summary>A name matches any object; a path starts at a root object.</summary>
        internal static GameObject Find(string name, bool activeOnly)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject go in Objects)
            {
                if (go.destroyed || go.name != path[0] || (path.Length > 1 && go.transform.parent != null))
                {
                    continue;
                }
                Transform t = path.Length > 1 ? go.transform.Find(string.Join("/", path, 1, path.Length - 1)) : go.transform;
                if (t != null && (!activeOnly || t.gameObject.activeInHierarchy))
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        internal static IEnumerable<Component> Live<T>()
        {
            foreach (Component c in Components.ToArray())
            {
                if (c is T && !c.IsGone && c.go.activeInHierarchy)
                {
                    yield return c;
                }
            }
        }

        /// <summary>Brings every behaviour of the object and its children up to date after a change of
        /// activity or parent.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building || go.isAsset || go.destroyed)
            {
                return;
            }
            SyncObject(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        /// <summary>Syncs the behaviours of one object, not its children.</summary>
        static void SyncObject(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Sync(mb);
                }
            }
        }

        internal static void Sync(MonoBehaviour mb)
        {
            if (building || mb.go.isAsset || mb.IsGone)
            {
                return;
            }
            bool active = mb.go.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            bool shouldLive = mb.go.activeInHierarchy && mb.enabled && !mb.IsGone;
            if (shouldLive && !mb.live)
            {
                mb.live = true;
                Send(mb, "OnEnable");
            }
            else if (!shouldLive && mb.live)
            {
                mb.live = false;
                Send(mb, "OnDisable");
            }
            if (!mb.go.activeInHierarchy)
            {
                StopRoutines(mb, null);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m))
            {
                return m;
            }
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (candidate.Name == name && candidate.GetParameters().Length <= 1)
                    {
                        m = candidate;
                        break;
                    }
                }
            }
            methods[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a message if the behaviour has it; an exception is printed and the frame goes on.</summary>
        internal static void Send(MonoBehaviour mb, string message, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m == null)
            {
                return;
            }
            object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
            try
            {
                // Any return value is thrown away. So a Start or other message declared as
                // IEnumerator only creates its enumerator here, and its body never runs. Unity
                // instead runs such a message as a coroutine.
                m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // ---- Instantiate and Destroy ----

        internal static GameObject Clone(GameObject source, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map);
                }
            }
            if (parent != null)
            {
                copy.transform.m_Parent = parent;
                parent.children.Add(copy.transform);
            }
            else
            {
                copy.transform.localPosition = source.transform.position;
                copy.transform.localRotation = source.transform.rotation;
            }
            if (!AssetMode)
            {
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Value is GameObject go)
                    {
                        Objects.Add(go);
                    }
                    else if (!(pair.Value is Transform))
                    {
                        Components.Add((Component)pair.Value);
                    }
                }
                Refresh(copy);
            }
            return copy;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false, source.transform is RectTransform ? typeof(RectTransform) : typeof(Transform));
            copy.isAsset = AssetMode;
            copy.SetActiveRaw(source.activeSelf);
            copy.tag = source.tag;
            copy.layer = source.layer;
            Transform t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = t;
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    Component n = (Component)Activator.CreateInstance(c.GetType());
                    copy.Attach(n);
                    map[c] = n;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.m_Parent = t;
                t.children.Add(childCopy.transform);
            }
            return copy;
        }

        static readonly object Keep = new object();

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    object v = CopyValue(f.GetValue(from), map);
                    if (v != Keep)
                    {
                        f.SetValue(to, v);
                    }
                }
            }
        }

        /// <summary>A field's value in the copy: references into the copied hierarchy point at their copies,
        /// lists and arrays are copied element by element, and what Unity would not serialize keeps the
        /// copy's own initial value.</summary>
        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            // A null field stays null in the clone. Unity serialization would give the clone an
            // empty array or list, or a new instance of a Serializable class, where the field has
            // one of those types.
            if (v == null)
            {
                return null;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            Type t = v.GetType();
            // Every value type is copied as it is here. Unity copies a struct field only when the
            // struct is Serializable or a built-in or Unity type, and leaves any other struct at
            // its default in the clone.
            if (t.IsValueType || v is string)
            {
                return v;
            }
            // Arrays and lists are copied at any nesting. Unity does not serialize
            // multidimensional or jagged arrays or lists of lists, so in Unity such fields keep
            // the clone's own value.
            if (t.IsArray)
            {
                Array a = (Array)v;
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    n.SetValue(CopyValue(a.GetValue(i), map), i);
                }
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    n.Add(CopyValue(e, map));
                }
                return n;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") && !(v is Delegate))
            {
                object n = Activator.CreateInstance(t);
                CopyFields(v, n, map);
                return n;
            }
            return Keep;
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Retire(mb);
                }
                c.destroyed = true;
                c.go.components.Remove(c);
                return;
            }
            GameObject go = (GameObject)obj;
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (GameObject g in all)
            {
                foreach (Component comp in g.components.ToArray())
                {
                    if (comp is MonoBehaviour mb)
                    {
                        Retire(mb);
                    }
                }
            }
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component comp in g.components)
                {
                    comp.destroyed = true;
                }
            }
            if (go.transform.m_Parent != null)
            {
                go.transform.m_Parent.children.Remove(go.transform);
            }
        }

        static void Retire(MonoBehaviour mb)
        {
            if (mb.live)
            {
                mb.live = false;
                Send(mb, "OnDisable");
            }
            if (mb.awoken)
            {
                Send(mb, "OnDestroy");
            }
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform c in go.transform.children)
            {
                Collect(c.gameObject, into);
            }
        }

        // ---- coroutines and timers ----

        class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public float until;
            public Coroutine handle;
        }

        class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public float next;
            public float rate;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e, string name)
        {
            var r = new Routine { owner = owner, name = name, handle = new Coroutine() };
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                r.handle.done = true;
                return r.handle;
            }
            r.stack.Push(e);
            Advance(r);
            if (!r.handle.done)
            {
                routines.Add(r);
            }
            return r.handle;
        }

        static void Advance(Routine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    r.stack.Clear();
                    break;
                }
                if (!moved)
                {
                    r.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    r.stack.Push(nested);
                    continue;
                }
                r.wait = y;
                if (y is WaitForSeconds w)
                {
                    r.until = Time.time + w.seconds;
                }
                return;
            }
            r.handle.done = true;
        }

        static bool Ready(Routine r)
        {
            switch (r.wait)
            {
                case WaitForSeconds _:
                    return Time.time + 1e-4f >= r.until;
                case CustomYieldInstruction c:
                    return !c.keepWaiting;
                case Coroutine co:
                    return co.done;
                default:
                    return true;
            }
        }

        internal static void StopRoutines(MonoBehaviour owner, string name)
        {
            foreach (Routine r in routines)
            {
                if (r.owner == (object)owner && (name == null || r.name == name))
                {
                    r.handle.done = true;
                }
            }
        }

        internal static void AddTimer(MonoBehaviour owner, string method, float time, float rate)
        {
            timers.Add(new Timer { owner = owner, method = method, next = Time.time + time, rate = rate });
        }

        internal static void CancelTimers(MonoBehaviour owner, string method)
        {
            timers.RemoveAll(t => t.owner == (object)owner && (method == null || t.method == method));
        }

        static void RunRoutinesAndTimers()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (!r.handle.done && r.owner.IsGone)
                {
                    r.handle.done = true;
                }
                if (!r.handle.done && Ready(r))
                {
                    Advance(r);
                }
            }
            routines.RemoveAll(r => r.handle.done);
            foreach (Timer t in timers.ToArray())
            {
                if (t.owner.IsGone)
                {
                    timers.Remove(t);
                    continue;
                }
                if (Time.time + 1e-4f < t.next || !timers.Contains(t))
                {
                    continue;
                }
                if (t.rate > 0)
                {
                    t.next += t.rate;
                }
                else
                {
                    timers.Remove(t);
                }
                MethodInfo m = FindMethod(t.owner.GetType(), t.method);
                if (m == null || m.GetParameters().Length > 0)
                {
                    Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                    continue;
                }
                Send(t.owner, t.method);
            }
        }

        // ---- the frame ----

        /// <summary>Builds a scene now: every scene object not kept by DontDestroyOnLoad goes, the
        /// registered builder runs with messages held back, then its active objects wake in creation
        /// order.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject go in Objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.keep)
                {
                    DestroyNow(go);
                }
            }
            Prune();
            int first = Objects.Count;
            building = true;
            try
            {
                scenes[index]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in Objects.GetRange(first, Objects.Count - first))
            {
                SyncObject(go);
            }
        }

        static void Prune()
        {
            Objects.RemoveAll(o => o.destroyed);
            Components.RemoveAll(c => c.IsGone);
        }

        /// <summary>One frame of 1/60 s.</summary>
        public static void Step()
        {
            FrameCount++;
            Time.Advance();
            Component[] all = Components.ToArray();
            foreach (Component c in all)
            {
                if (c is MonoBehaviour mb && mb.live && !mb.started && !mb.IsGone)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            Physics2D.Simulate();
            Call(all, "Update");
            RunRoutinesAndTimers();
            Call(all, "LateUpdate");
            foreach (Object o in PendingDestroy.ToArray())
            {
                DestroyNow(o);
            }
            PendingDestroy.Clear();
            Prune();
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
        }

        static void Call(Component[] all, string message)
        {
            foreach (Component c in all)
            {
                if (c is MonoBehaviour mb && mb.live && mb.started && !mb.IsGone)
                {
                    Send(mb, message);
                }
            }
        }

        /// <summary>Steps frames for that many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60f);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        /// <summary>OnApplicationQuit to every behaviour that has woken.</summary>
        public static void Quit()
        {
            // Only OnApplicationQuit is sent, and every object stays in place. Unity goes on to
            // disable and destroy the objects, which sends OnDisable and OnDestroy after this
            // message.
            foreach (Component c in Components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken && !mb.IsGone)
                {
                    Send(mb, "OnApplicationQuit");
                }
            }
        }

        /// <summary>Destroys every scene object, kept ones too, and drops coroutines, timers and
        /// pending work: a new start for tests.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            Prune();
            routines.Clear();
            timers.Clear();
            PendingDestroy.Clear();
            pendingScene = -1;
            Input.Release();
            Resources.Unload();
        }
    }
}
