// Stands in for the Unity engine: the one scene and its frame loop (Engine is the stand-in's own class, which
// the host drives), plus Time, Debug and Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The scene's top-level objects, in order.</summary>
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frameCount;
        /// <summary>The scene's behaviours, colliders and bodies, in the order they were added.</summary>
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();

        static double clock;

        /// <summary>
        /// One frame: Time advances; Start of new behaviours; Update; LateUpdate; coroutines step;
        /// the pending Destroys; physics and contact messages; then the Destroys they asked for.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            frameCount++;
            clock += deltaTime;
            Time.deltaTime = deltaTime;
            Time.time = (float)clock;

            // Behaviours added during the frame wait for the next one.
            int scripts = behaviours.Count;
            for (int i = 0; i < scripts; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (!Runs(b)) continue;
                if (!b.awoken) Awake(b);
                if (!b.started && b.enabled && Runs(b))
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
            for (int i = 0; i < scripts; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.started && b.enabled && Runs(b)) Call(b, "Update", null);
            }
            for (int i = 0; i < scripts; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.started && b.enabled && Runs(b)) Call(b, "LateUpdate", null);
            }

            int count = coroutines.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine c = coroutines[i];
                if (c.done) continue;
                // Unity stops a behaviour's coroutines when its object is destroyed or deactivated.
                if (!Runs(c.owner)) c.done = true;
                else if (c.Due) c.Step();
            }
            coroutines.RemoveAll(c => c.done);

            // As in Unity, what the scripts destroyed is gone before the next physics step.
            DestroyPending();
            Physics.Step(deltaTime);
            DestroyPending();
        }

        static void DestroyPending()
        {
            Object[] destroys = pendingDestroys.ToArray();
            pendingDestroys.Clear();
            foreach (Object o in destroys) DestroyNow(o);
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(b => b.destroyed);
        }

        /// <summary>
        /// Destroys every scene object at once, resets Time to 0 and the pointer to released at (0,0).
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            roots.Clear();
            behaviours.Clear();
            colliders.Clear();
            bodies.Clear();
            pendingDestroys.Clear();
            coroutines.Clear();
            Physics.Reset();
            frameCount = 0;
            clock = 0;
            Time.time = 0f;
            Time.deltaTime = 0f;
            InputSystem.Pointer.current.press.SetValue(0f);
            InputSystem.Pointer.current.position.SetValue(Vector2.zero);
        }

        /// <summary>
        /// Takes go and its children out of the scene so that it is an asset: never updated, never found,
        /// no physics; Instantiate copies it back in.
        /// </summary>
        public static GameObject ToPrefab(GameObject go)
        {
            go.transform.Detach();
            LeaveScene(go);
            return go;
        }

        static void LeaveScene(GameObject go)
        {
            go.inScene = false;
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour b) behaviours.Remove(b);
                else if (c is Collider col) colliders.Remove(col);
                else if (c is Rigidbody body) bodies.Remove(body);
            }
            foreach (Transform child in go.transform.children) LeaveScene(child.gameObject);
        }

        /// <summary>Lists a component of a scene object for the frame loop and the physics.</summary>
        internal static void Register(Component c)
        {
            if (!c.gameObject.inScene) return;
            if (c is MonoBehaviour b) behaviours.Add(b);
            else if (c is Collider col) colliders.Add(col);
            else if (c is Rigidbody body) bodies.Add(body);
        }

        /// <summary>Whether b's object is alive, in the scene and active.</summary>
        static bool Runs(MonoBehaviour b) => !b.destroyed && b.gameObject.inScene && b.gameObject.activeInHierarchy;

        internal static void Awake(MonoBehaviour b)
        {
            b.awoken = true;
            Call(b, "Awake", null);
        }

        /// <summary>Awake for the not yet awoken behaviours of an active object and its active children.</summary>
        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeSelf) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.awoken && !b.destroyed) Awake(b);
            }
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        // ---- script methods, found by name (private and inherited too), cached per type ----

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache =
            new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static readonly HashSet<MethodInfo> takesArgument = new HashSet<MethodInfo>();

        /// <summary>The instance method of that name with at most one parameter, the most derived first.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methodCache.TryGetValue(type, out Dictionary<string, MethodInfo> methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public |
                                                          BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        int count = m.GetParameters().Length;
                        if (count > 1 || methods.ContainsKey(m.Name)) continue;
                        methods.Add(m.Name, m);
                        if (count == 1) takesArgument.Add(m);
                    }
                }
                methodCache.Add(type, methods);
            }
            methods.TryGetValue(name, out MethodInfo found);
            return found;
        }

        /// <summary>Calls b's method of that name if it has one (passing arg when it takes one).</summary>
        internal static bool Call(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return false;
            object[] args = takesArgument.Contains(m) ? new[] { arg } : null;
            m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
            return true;
        }

        /// <summary>Sends a message to every behaviour of go, enabled or not (as Unity does for contacts).</summary>
        internal static void Send(GameObject go, string name, object arg)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed) Call(b, name, arg);
            }
        }

        // ---- finding ----

        internal static GameObject Find(string name) => Active().FirstOrDefault(go => go.name == name);

        internal static GameObject[] FindWithTag(string tag) => Active().Where(go => go.tag == tag).ToArray();

        internal static Object FindObjectOfType(Type type) =>
            Active().SelectMany(go => go.components).FirstOrDefault(type.IsInstanceOfType);

        /// <summary>The active scene objects, depth first in child order.</summary>
        static IEnumerable<GameObject> Active() => roots.SelectMany(Active);

        static IEnumerable<GameObject> Active(GameObject go)
        {
            if (!go.activeSelf) yield break;
            yield return go;
            foreach (Transform child in go.transform.children)
            {
                foreach (GameObject found in Active(child.gameObject)) yield return found;
            }
        }

        // ---- destroying ----

        /// <summary>A GameObject leaves its parent at once and takes its children and components with it.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                go.transform.Detach();
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) return;
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        // ---- instantiating ----

        /// <summary>
        /// Deep copy of original's GameObject into the scene: children in order, names, tags, active states,
        /// every component with its field values. References to objects inside the copied hierarchy point to
        /// their copies; lists, arrays and dictionaries are copied; other references are shared.
        /// </summary>
        internal static Object Clone(Object original, Transform parent, bool setWorld, Vector3 position, Quaternion rotation)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            }
            copy.transform.Attach(parent);
            if (setWorld)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            if (copy.activeInHierarchy) AwakeTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, false);
            go.tag = source.tag;
            if (!source.activeSelf) go.SetActive(false);
            Transform st = source.transform, t = go.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            map[source] = go;
            map[st] = t;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = go;
                go.components.Add(nc);
                Register(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.Attach(t);
            }
            return go;
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Type type = from.GetType();
            if (!fieldCache.TryGetValue(type, out List<FieldInfo> fields))
            {
                fields = new List<FieldInfo>();
                for (Type t = type; t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public |
                                                        BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false)) fields.Add(f);
                    }
                }
                fieldCache.Add(type, fields);
            }
            foreach (FieldInfo f in fields) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array && array.Rank == 1)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            Type type = value?.GetType();
            if (type == null || !type.IsGenericType) return value;
            Type generic = type.GetGenericTypeDefinition();
            if (generic == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(Remap(item, map));
                return list;
            }
            if (generic == typeof(Dictionary<,>))
            {
                IDictionary dict = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in (IDictionary)value) dict[Remap(e.Key, map)] = Remap(e.Value, map);
                return dict;
            }
            return value;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    /// <summary>Writes to standard error (standard output belongs to the host).</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public enum RuntimePlatform
    {
        Android = 11,
    }

    /// <summary>This is the Android player.</summary>
    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
    }
}
