// Stand-in for the Unity engine (not Unity): the host's frame loop. It calls the scripts'
// messages by name as Unity does (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate,
// OnDisable, OnDestroy, and the physics messages), runs Invoke timers, ends destroyed objects and
// loads scenes, which are code registered by name. Unity has no such public class: this is the
// part of the host that the example and the tests drive.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pendingScene;
        static float fixedAccumulator;
        /// <summary>Exceptions the scripts threw; each was logged and the loop went on, as in Unity.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>True while the loop is calling scripts; objects made outside a frame are treated as a scene being loaded.</summary>
        public static bool InFrame { get; private set; }

        class InvokeEntry { public MonoBehaviour mb; public string method; public float at; }

        // ---- scenes ----
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        internal static void RequestScene(string name)
        {
            pendingScene = name;
            if (!InFrame) LoadPendingScene();
        }
        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            // Every root that is not an asset is ended on a scene load, with no check like Unity's
            // DontDestroyOnLoad, which keeps the objects it marks.
            foreach (var go in objects.ToList())
                if (!go.isAsset && go.transform.parent == null) go.DestroyNow();
            Physics.ClearContacts();
            SceneManagement.SceneManager.active = name;
            bool was = InFrame;
            InFrame = false;
            try
            {
                // An unregistered name leaves an empty scene active under that name, unlike Unity,
                // which logs an error and keeps the current scene.
                if (scenes.TryGetValue(name, out var build)) build();
                else Debug.LogWarning($"Scene '{name}' is not registered: it loads empty.");
            }
            finally { InFrame = was; }
        }

        /// <summary>Ends every object, asset and timer, and empties the registered scenes, the prefs, the input and the clock.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) go.DestroyNow();
            objects.Clear(); behaviours.Clear(); destroys.Clear(); invokes.Clear(); scenes.Clear();
            Exceptions.Clear();
            pendingScene = null; fixedAccumulator = 0f; InFrame = false;
            SceneManagement.SceneManager.active = "";
            Physics.ClearContacts();
            PlayerPrefs.DeleteAll();
            Input.ResetAll();
            Time.ResetClock();
            Random.InitState(0);
            RenderSettings.ResetAll();
            Debug.Logs.Clear();
        }

        /// <summary>Keeps a blank prefab or art object out of the scene: its scripts do not run, scene loads keep it.</summary>
        public static T MakeAsset<T>(T obj) where T : Object
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) foreach (var t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.isAsset = true;
            return obj;
        }

        // ---- object bookkeeping ----
        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.isAsset && !g.destroyed).ToList();
        internal static void Created(GameObject go)
        {
            foreach (var t in go.transform.GetComponentsInChildren<Transform>(true))
            {
                var g = t.gameObject;
                if (!objects.Contains(g)) objects.Add(g);
                foreach (var mb in g.components.OfType<MonoBehaviour>()) if (!behaviours.Contains(mb)) behaviours.Add(mb);
            }
            // Outside a frame, as while a scene is built, Awake and OnEnable wait for the next
            // Frame here (and in ComponentAdded too), unlike Unity, where Instantiate or
            // AddComponent on an active object calls Awake before it returns.
            if (InFrame) AwakeTree(go);
        }
        internal static void Removed(GameObject go)
        {
            objects.Remove(go);
            behaviours.RemoveAll(b => b.gameObject == go);
            invokes.RemoveAll(i => i.mb.gameObject == go);
        }
        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (InFrame && !mb.gameObject.isAsset && mb.gameObject.activeInHierarchy) AwakeOne(mb);
        }
        static void AwakeTree(GameObject go)
        {
            if (go.isAsset) return;
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(false)) if (!mb.awoken) AwakeOne(mb);
        }
        static void AwakeOne(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.isActiveAndEnabled) Call(mb, "OnEnable");
        }
        internal static void ActiveChanged(GameObject go, bool active, bool destroying = false)
        {
            if (go.isAsset) return;
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (active && !mb.gameObject.activeInHierarchy) continue;
                if (active && !mb.awoken) { if (InFrame) AwakeOne(mb); }
                else if (mb.awoken && mb.enabled) Call(mb, active ? "OnEnable" : "OnDisable");
            }
        }
        internal static void EnabledChanged(MonoBehaviour mb, bool enabled)
        {
            if (mb.gameObject.isAsset || !mb.awoken) return;
            Call(mb, enabled ? "OnEnable" : "OnDisable");
        }
        internal static void CallDestroy(MonoBehaviour mb) { if (mb.awoken) Call(mb, "OnDestroy"); }
        internal static void ScheduleDestroy(Object obj, float delay) => destroys.Add((obj, Time.time + Math.Max(0f, delay)));

        // ---- invokes ----
        internal static void AddInvoke(MonoBehaviour mb, string method, float time) =>
            invokes.Add(new InvokeEntry { mb = mb, method = method, at = Time.time + time });

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name);
                if (m != null) break;
            }
            return methodCache[(type, name)] = m;
        }
        /// <summary>Calls a message by name, as Unity does (private ones too); an exception is logged and the caller goes on.</summary>
        public static bool Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] callArgs = ps.Length == 0 ? null : ps.Select((p, i) => args != null && i < args.Length ? args[i] : (p.HasDefaultValue ? p.DefaultValue : null)).ToArray();
            try { m.Invoke(m.IsStatic ? null : mb, callArgs); }
            catch (TargetInvocationException e) { Exceptions.Add(e.InnerException); Debug.LogException(e.InnerException); }
            return true;
        }
        internal static void SendAll(GameObject go, string name, object arg)
        {
            if (go == null || go.isAsset || !go.activeInHierarchy) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed && mb.awoken) Call(mb, name, arg);
        }

        // ---- the frame ----
        public static void RunFrames(int count, float deltaTime = 1f / 60f) { for (int i = 0; i < count; i++) Frame(deltaTime); }
        public static void RunSeconds(float seconds, float deltaTime = 1f / 60f) { RunFrames(Math.Max(1, (int)Math.Ceiling(seconds / deltaTime)), deltaTime); }

        public static void Frame(float deltaTime = 1f / 60f)
        {
            InFrame = true;
            try
            {
                Time.BeginFrame(deltaTime);
                Input.BeginFrame();
                foreach (var mb in Live()) if (!mb.awoken && mb.gameObject.activeInHierarchy) AwakeOne(mb);
                StartPending();
                fixedAccumulator += Time.deltaTime;
                // The fixed steps are not capped, so a long deltaTime runs every step it covers,
                // unlike Unity, which limits a frame's time to Time.maximumDeltaTime.
                while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    foreach (var mb in Live()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
                    Physics.Step();
                    Time.inFixedStep = false;
                }
                RunInvokes();
                StartPending();
                foreach (var mb in Live()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
                foreach (var a in SceneObjects().SelectMany(g => g.components.OfType<Animator>()).ToList()) if (a.isActiveAndEnabled) a.ApplyPending();
                foreach (var mb in Live()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
                EndOfFrame();
            }
            finally { InFrame = false; Time.inFixedStep = false; }
        }
        static List<MonoBehaviour> Live() => behaviours.Where(b => !b.destroyed && !b.gameObject.isAsset).ToList();
        static void StartPending()
        {
            foreach (var mb in Live())
                if (mb.awoken && !mb.started && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
        }
        static void RunInvokes()
        {
            foreach (var inv in invokes.Where(i => i.at <= Time.time).OrderBy(i => i.at).ToList())
            {
                invokes.Remove(inv);
                if (!inv.mb.destroyed && inv.mb.gameObject.activeInHierarchy) Call(inv.mb, inv.method);
            }
        }
        static void EndOfFrame()
        {
            foreach (var d in destroys.Where(d => d.at <= Time.time).ToList())
            {
                destroys.Remove(d);
                if (!d.obj.destroyed) d.obj.DestroyNow();
            }
            if (pendingScene != null) LoadPendingScene();
        }
    }
}
