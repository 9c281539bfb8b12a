// Stand-in for the game engine's player loop, run headless on simulated time by a test or the
// example: messages (Awake, OnEnable, Start, FixedUpdate, Update, OnDisable), coroutines, Instantiate
// with reference remapping, deferred Destroy, scene loads and the serialization defaults of new
// components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Runs stub objects headless on simulated time. Each Frame advances a fixed clock by
    /// FrameTime, then sends Start to new live behaviours. It catches up FixedUpdate in FixedStep
    /// steps and sends Update. It then resumes ordinary coroutines and end-of-frame ones, destroys
    /// what is due, flushes PlayerPrefs, and lastly loads a requested scene. All objects sit in
    /// static lists, so Reset must run between uses. Scripts added inside Build get Awake and
    /// OnEnable only when the outermost block ends. Instantiate clones a tree and then copies
    /// serialized fields, remapping references that point into the tree onto the copies.
    /// </summary>
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<MonoBehaviour> building = new List<MonoBehaviour>();
        static int buildDepth;
        static double clock, fixedClock;
        static string pendingScene;

        public static float FrameTime = 0.02f;
        public static float FixedStep = 0.02f;
        public static string ActiveScene { get; private set; } = "";
        public static Action<string> SceneBuilder;
        public static readonly List<string> Errors = new List<string>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public double resumeAt;
            public int frame;
        }

        public static void Reset(string persistentDataPath = null)
        {
            foreach (var go in objects.ToList()) DestroyNow(go);
            objects.Clear();
            destroyQueue.Clear();
            routines.Clear();
            building.Clear();
            buildDepth = 0;
            clock = fixedClock = 0;
            Time.frameCount = 0;
            pendingScene = null;
            ActiveScene = "";
            SceneBuilder = null;
            Errors.Clear();
            Input.Clear();
            Application.Clear();
            AndroidJavaObject.Clear();
            Cafebazaar.Billing.Examples.StoreHandler.Clear();
            Application.persistentDataPath = persistentDataPath ??
                Path.Combine(Path.GetTempPath(), "engine-" + Guid.NewGuid().ToString("N"));
            PlayerPrefs.Unload();
        }

        /// <summary>Objects made inside get Awake/OnEnable when the block ends, as on a scene load.</summary>
        public static void Build(Action build)
        {
            buildDepth++;
            try { build(); }
            finally
            {
                if (--buildDepth == 0)
                {
                    var made = building.ToList();
                    building.Clear();
                    foreach (var mb in made) mb.pending = false;
                    foreach (var mb in made) Activate(mb);
                }
            }
        }

        /// <summary>Makes go (and its children) a prefab: out of the scene, only to be instantiated.</summary>
        public static GameObject Asset(GameObject go)
        {
            MarkAsset(go);
            return go;
        }

        internal static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            foreach (Transform child in go.transform) MarkAsset(child.gameObject);
        }

        internal static void Register(GameObject go) => objects.Add(go);

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed).ToList();

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Run(float seconds) => Step((int)Math.Round(seconds / FrameTime));

        static IEnumerable<MonoBehaviour> Live() =>
            objects.ToList().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
                .Where(mb => mb.enabled && !mb.destroyed && !mb.pending).ToList();

        static void Frame()
        {
            Time.frameCount++;
            // Every frame lasts exactly FrameTime, so deltaTime never varies here as it does in
            // Unity.
            clock = Time.frameCount * (double)FrameTime;
            Time.deltaTime = FrameTime;
            Input.BeginFrame();
            foreach (var mb in Live())
                if (!mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            while (fixedClock + FixedStep <= clock + 1e-9)
            {
                fixedClock += FixedStep;
                Time.deltaTime = FixedStep;
                foreach (var mb in Live()) if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "FixedUpdate");
            }
            Time.deltaTime = FrameTime;
            foreach (var mb in Live()) if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update");
            RunRoutines(false);
            RunRoutines(true);
            Input.EndFrame();
            foreach (var d in destroyQueue.ToList())
                if (d.at <= clock + 1e-9)
                {
                    destroyQueue.Remove(d);
                    DestroyNow(d.obj);
                }
            PlayerPrefs.Flush();
            if (pendingScene != null) LoadScene();
        }

        internal static void RequestScene(string name) => pendingScene = name;

        static void LoadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var go in objects.ToList())
                if (go.transform.parentTransform == null && !go.keptOnLoad) DestroyNow(go);
            ActiveScene = name;
            Debug.Log("scene loaded: " + name);
            if (SceneBuilder != null) Build(() => SceneBuilder(name));
        }

        // ---- messages

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        internal static void Invoke(object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException ex) { LogException(ex.InnerException); }
        }

        static void Call(MonoBehaviour mb, string message)
        {
            var m = FindMethod(mb.GetType(), message);
            if (m != null && m.GetParameters().Length == 0) Invoke(mb, m, null);
        }

        internal static void LogException(Exception ex)
        {
            Errors.Add(ex.ToString());
            Console.WriteLine("Exception: " + ex);
        }

        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (var g in Tree(go))
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (nowActive) Activate(mb); else Deactivate(mb);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.enabled) Activate(mb); else Deactivate(mb);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (buildDepth > 0) { mb.pending = true; building.Add(mb); }
            else Activate(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (mb.pending || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.enableSent && mb.gameObject.activeInHierarchy)
            {
                mb.enableSent = true;
                Call(mb, "OnEnable");
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (mb.enableSent)
            {
                mb.enableSent = false;
                Call(mb, "OnDisable");
            }
            if (!mb.gameObject.activeInHierarchy) routines.RemoveAll(r => r.owner == mb);
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner, body = body };
            if (Advance(r)) routines.Add(r);
            return new Coroutine();
        }

        static bool Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) return false;
            }
            catch (Exception ex)
            {
                LogException(ex);
                return false;
            }
            r.wait = r.body.Current;
            r.frame = Time.frameCount;
            if (r.wait is WaitForSeconds w) r.resumeAt = clock + w.seconds;
            // WaitForSecondsRealtime counts on the simulated clock here, unlike Unity, where it
            // waits on real unscaled time.
            if (r.wait is WaitForSecondsRealtime wr) r.resumeAt = clock + wr.seconds;
            return true;
        }

        static bool Ready(Routine r, bool endOfFrame)
        {
            if (r.wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || r.frame >= Time.frameCount) return false;
            switch (r.wait)
            {
                case WaitForSeconds _:
                case WaitForSecondsRealtime _:
                    return clock + 1e-9 >= r.resumeAt;
                case WaitUntil u: return u.predicate();
                case CustomYieldInstruction c: return !c.keepWaiting;
                default: return true;
            }
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (var r in routines.ToList())
            {
                if (!routines.Contains(r) || !Ready(r, endOfFrame)) continue;
                if (!Advance(r)) routines.Remove(r);
            }
        }

        // ---- destroy

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            destroyQueue.Add((obj, clock + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb) Deactivate(mb);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                routines.RemoveAll(r => r.owner == c);
                return;
            }
            // A Transform destroys its whole GameObject here, whereas Unity refuses to destroy a
            // Transform component and logs an error.
            var go = obj as GameObject ?? (obj as Transform)?.gameObject;
            if (go == null) { obj.destroyed = true; return; }
            // Only OnDisable is sent on the way out; this stub never sends OnDestroy, which Unity
            // sends to each destroyed script.
            if (go.activeInHierarchy) ActivationChanged(go, false);
            foreach (var g in Tree(go).ToList())
            {
                g.destroyed = true;
                foreach (var comp in g.components) comp.destroyed = true;
                objects.Remove(g);
                routines.RemoveAll(r => r.owner.gameObject == g);
            }
            go.transform.parentTransform?.children.Remove(go.transform);
        }

        // ---- instantiate

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            var source = original as GameObject ?? (original as Component)?.gameObject
                ?? throw new ArgumentException("Instantiate takes a GameObject or a Component");
            var map = new Dictionary<Object, Object>();
            var made = new List<MonoBehaviour>();
            var copy = CloneTree(source, map, made);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            foreach (var mb in made)
            {
                mb.pending = false;
                ComponentAdded(mb);
            }
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<MonoBehaviour> made)
        {
            var go = new GameObject(source.name) { tag = source.tag, activeFlag = source.activeFlag };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.localRotation = source.transform.localRotation;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                map[c] = nc;
                if (nc is MonoBehaviour mb)
                {
                    mb.pending = true;
                    made.Add(mb);
                }
            }
            foreach (var child in source.transform.children.ToList())
            {
                var cc = CloneTree(child.gameObject, map, made);
                cc.transform.parentTransform = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            bool engineType = type.Assembly == typeof(Engine).Assembly;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engineType || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized))
                        yield return f;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, MapValue(f.GetValue(from), map));
        }

        static object MapValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(MapValue(a.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) nl.Add(MapValue(item, map));
                    return nl;
                // A UnityEvent on a clone starts with no listeners here, while Unity copies its
                // persistent listeners.
                case Events.UnityEvent _: return Activator.CreateInstance(v.GetType());
            }
            var type = v.GetType();
            // Delegates and objects of classes not marked serializable are shared with the
            // original by reference here. Unity does not serialize such fields, so its clone keeps
            // whatever the new component's constructor set.
            if (type.IsValueType || !type.IsSerializable || typeof(Delegate).IsAssignableFrom(type)) return v;
            var copy = RuntimeHelpers.GetUninitializedObject(type);
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(copy, MapValue(f.GetValue(v), map));
            return copy;
        }

        /// <summary>What the engine's serializer gives a new script: "" strings, empty lists and arrays, and
        /// an instance of each serializable class field.</summary>
        internal static void ApplySerializationDefaults(object target, int depth = 0)
        {
            if (depth > 4 || target.GetType().Assembly == typeof(Engine).Assembly) return;
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t))
                {
                    var inst = RuntimeHelpers.GetUninitializedObject(t);
                    ApplySerializationDefaults(inst, depth + 1);
                    f.SetValue(target, inst);
                }
            }
        }
    }
}
