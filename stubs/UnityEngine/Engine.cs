// A plain stand-in for the Unity engine (see README): the player loop, time, input and scene
// loading, plus the few host members (public members of Engine) that the example and the tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static bool quit;
        public static Vector3 mouse;
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<GameObject, float> doomed = new Dictionary<GameObject, float>();
        static HashSet<long> touching = new HashSet<long>();
        internal static int pendingLoad = -1;
        static int frame;

        // Host members.
        public static void RegisterScene(int buildIndex, Action build) => builders[buildIndex] = build;

        public static void Load(int buildIndex)
        {
            foreach (GameObject o in objects.ToArray()) Remove(o);
            coroutines.Clear();
            doomed.Clear();
            touching.Clear();
            pendingLoad = -1;
            builders[buildIndex]();
        }

        public static void Hold(params KeyCode[] keys) => Input.held = new HashSet<KeyCode>(keys);

        public static GameObject MakePrefab(GameObject root)
        {
            foreach (GameObject o in Tree(root)) objects.Remove(o);
            return root;
        }

        // The player loop: one frame of 0.02 s.
        public static void Frame()
        {
            float dt = Time.deltaTime;
            for (bool again = true; again;)
            {
                MonoBehaviour[] pending = Live<MonoBehaviour>().Where(b => !b.awoken).ToArray();
                foreach (MonoBehaviour b in pending) { b.awoken = true; Call(b, "Awake", null); }
                MonoBehaviour[] starting = Live<MonoBehaviour>().Where(b => b.awoken && !b.started && b.enabled).ToArray();
                foreach (MonoBehaviour b in starting) { b.started = true; Call(b, "Start", null); }
                again = pending.Length + starting.Length > 0;
            }

            Broadcast("FixedUpdate");
            // Bodies move only by their velocity in this stub, with no gravity and no collision
            // response. A Unity Rigidbody falls under gravity by default.
            foreach (Rigidbody r in Live<Rigidbody>()) r.transform.position += r.velocity * dt;
            foreach (AI.NavMeshAgent a in Live<AI.NavMeshAgent>().Where(a => a.enabled && !a.isStopped && a.hasDestination))
            {
                Vector3 gap = a.destination - a.transform.position;
                float step = a.speed * dt;
                a.transform.position = gap.magnitude <= step ? a.destination : a.transform.position + gap.normalized * step;
            }
            Triggers();

            Broadcast("Update");

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (c.lastFrame != frame && Time.time + 1e-4f >= c.resumeAt) Step(c);
            }

            foreach (Animator a in Live<Animator>().Where(a => a.enabled)) a.Tick(dt);

            foreach (var d in doomed.Where(d => d.Value <= Time.time + 1e-4f).ToArray()) Remove(d.Key);

            if (pendingLoad >= 0) Load(pendingLoad);
            Input.before = new HashSet<KeyCode>(Input.held);
            Time.time += dt;
            frame++;
        }

        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToArray().SelectMany(c => Tree(c.gameObject)));

        static IEnumerable<T> Live<T>() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, message, null);
        }

        static float Radius(Collider c) =>
            c is SphereCollider s ? s.radius : Math.Max(c.transform.localScale.x, Math.Max(c.transform.localScale.y, c.transform.localScale.z)) / 2;

        static Transform Root(Transform t) => t.parent == null ? t : Root(t.parent);

        static void Triggers()
        {
            Collider[] all = Live<Collider>().Where(c => c.enabled).ToArray();
            var now = new HashSet<long>();
            var messages = new List<(Collider, Collider, string)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (Root(a.transform) == Root(b.transform)) continue;
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= Radius(a) + Radius(b)) continue;
                    long key = (long)Math.Min(a.id, b.id) << 32 | (uint)Math.Max(a.id, b.id);
                    now.Add(key);
                    messages.Add((a, b, touching.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter"));
                }
            // Pairs that stop touching just drop out of the set, so no OnTriggerExit is ever sent,
            // unlike Unity.
            touching = now;
            foreach (var (a, b, message) in messages)
            {
                if (!a.destroyed) Send(a.gameObject, message, b, true);
                if (!b.destroyed) Send(b.gameObject, message, a, true);
            }
        }

        // Messages reach private methods too, by name, as in Unity.
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Send(GameObject go, string message, object value, bool startedOnly = false)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                if (b.enabled && (b.started || !startedOnly)) Call(b, message, value);
        }

        static void Call(MonoBehaviour b, string message, object value)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null); }
            catch (Exception e) { Console.Error.WriteLine(e); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.lastFrame = frame;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Console.Error.WriteLine(e); more = false; }
            if (!more) coroutines.Remove(c);
            else c.resumeAt = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime);
        }

        internal static GameObject Instantiate(GameObject original, out Dictionary<object, object> map)
        {
            map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Value is Component c && !(c is Transform))
                {
                    CopyFields(c, map);
                    c.Copied(map);
                }
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Skip(1))
            {
                Component cc = (Component)c.Copy();
                if (cc is MonoBehaviour b) b.awoken = b.started = false;
                map[c] = copy.Attach(cc);
            }
            foreach (Transform child in original.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        // A field that pointed into the copied tree points to the matching copy; arrays and
        // serializable classes are copied, so the copy shares no mutable state with the original.
        internal static void CopyFields(object target, Dictionary<object, object> map)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.FieldType.IsValueType && f.FieldType != typeof(string)) f.SetValue(target, Remap(f.GetValue(target), map));
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                map[value] = copy;
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            Type type = value.GetType();
            if (value is Object || type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false) || type.Namespace?.StartsWith("System") == true) return value;
            object clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            map[value] = clone;
            CopyFields(clone, map);
            return clone;
        }

        internal static void Destroy(Object obj, float at)
        {
            // Only a GameObject can be destroyed in this stub: passing a component fails the cast.
            // Unity removes just that component.
            GameObject go = (GameObject)obj;
            doomed[go] = doomed.TryGetValue(go, out float before) ? Math.Min(before, at) : at;
        }

        internal static void Remove(Object obj)
        {
            GameObject go = (GameObject)obj;
            if (go.destroyed) return;
            foreach (GameObject o in Tree(go))
            {
                o.destroyed = true;
                objects.Remove(o);
                doomed.Remove(o);
                foreach (Component c in o.components) c.destroyed = true;
            }
            go.transform.SetParent(null);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int lastFrame;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 s in this stub, unlike Unity, where deltaTime varies with
        /// the frame rate.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public enum KeyCode { A, D, G, S, W, LeftShift, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0, Mouse1 }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        public static Vector3 mousePosition => Engine.mouse;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        /// <summary>
        /// Axes jump straight to -1, 0 or 1 with no smoothing, and an unknown axis name gives 0.
        /// Unity eases keyboard axes and throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) =>
            axisName == "Horizontal" ? Axis(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow)
            : axisName == "Vertical" ? Axis(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow) : 0;

        static float Axis(KeyCode plus, KeyCode plus2, KeyCode minus, KeyCode minus2) =>
            (GetKey(plus) || GetKey(plus2) ? 1 : 0) - (GetKey(minus) || GetKey(minus2) ? 1 : 0);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
        /// <summary>
        /// The result stays below max in this stub, while Unity's float Range can return max
        /// itself.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// DrawRay does nothing in this stub, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingLoad = sceneBuildIndex;
    }
}
