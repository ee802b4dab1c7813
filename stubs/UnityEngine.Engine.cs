// Stand-in for the Unity engine's player loop: the host registers scene and prefab builders and steps
// frames; each frame runs Start, Update, Invoke timers, coroutines, the 2D trigger pass and the queued
// Destroy calls, as Unity orders them. Also SceneManager/Scene, Time and Debug.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<GameObject> deferred;
        static string pendingScene;
        internal static bool buildingPrefab;
        internal static string activeScene = "";
        /// <summary>
        /// Each Step advances time by exactly this amount, so deltaTime is fixed here, unlike
        /// Unity, where it follows the measured length of each frame.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        public static readonly List<string> errors = new List<string>();
        // Called before a scene load unloads the running scene (the host reports what it showed).
        public static Action Unloading;

        // A blank object standing in for art or layout: it answers every engine component and child asked of it.
        public static GameObject Placeholder(string name) { return new GameObject(name) { placeholder = true }; }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterPrefab(string name, Func<GameObject> build) { prefabBuilders[name] = build; }
        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed).ToList(); } }

        // Forgets every object, timer and pending load (a new start of the player).
        public static void Reset()
        {
            foreach (var go in objects.Concat(prefabs.Values))
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear(); destroyQueue.Clear(); prefabs.Clear(); errors.Clear();
            pendingScene = null; activeScene = ""; deferred = null;
            Time.Reset();
        }

        internal static void Register(GameObject go)
        {
            if (go.prefab) return;
            objects.Add(go);
            deferred?.Add(go);
        }
        internal static bool Deferred(GameObject go) { return go.prefab || deferred != null && deferred.Contains(go); }

        internal static GameObject Prefab(string name)
        {
            if (!prefabs.TryGetValue(name, out var p) && prefabBuilders.TryGetValue(name, out var build))
            {
                buildingPrefab = true;
                try { prefabs[name] = p = build(); } finally { buildingPrefab = false; }
                p.name = name;
            }
            return p;
        }

        internal static IEnumerable<Object> Find(Type type)
        {
            foreach (var go in objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                else foreach (var c in go.components.ToList()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        // Sends a message by name to one behaviour, as Unity does (private methods too); IEnumerator ones run as coroutines.
        public static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var m = Method(b.GetType(), message);
            if (m == null || b.destroyed) return;
            try
            {
                var result = m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
                if (result is System.Collections.IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Error(b, e.InnerException); }
        }

        internal static void Error(Object where, Exception e)
        {
            string text = "error in " + (where == null ? "?" : where.GetType().Name + " on " + where.name) + ": " + e.GetType().Name + ": " + e.Message;
            errors.Add(text + "\n" + e.StackTrace);
            Console.Error.WriteLine(text + "\n" + e.StackTrace);
        }

        // The behaviours of the object and of its active children, found before any of them runs.
        static List<MonoBehaviour> Behaviours(GameObject go, List<MonoBehaviour> list = null)
        {
            list = list ?? new List<MonoBehaviour>();
            list.AddRange(go.components.OfType<MonoBehaviour>());
            foreach (var child in go.transform.children) if (child.gameObject.activeSelf) Behaviours(child.gameObject, list);
            return list;
        }

        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour b && !b.destroyed)
            {
                if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
                if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go.prefab || Deferred(go)) return;
            foreach (var b in Behaviours(go))
            {
                if (active) Wake(b);
                else
                {
                    b.StopAllCoroutines();
                    if (b.enabled && b.awoken) Send(b, "OnDisable");
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (b is MonoBehaviour mb) { if (enabled) Wake(mb); else Send(mb, "OnDisable"); }
        }

        // Builds objects with Awake/OnEnable held back until the builder is done, as a scene load does; inside
        // another build they wait for that one.
        public static void Build(Action build)
        {
            var outer = deferred;
            deferred = new HashSet<GameObject>();
            List<GameObject> made;
            try { build(); }
            finally { made = objects.Where(deferred.Contains).ToList(); deferred = outer; }
            if (outer != null) outer.UnionWith(made);
            else foreach (var go in made) if (!go.destroyed && go.activeInHierarchy) foreach (var c in go.components.ToList()) Wake(c);
        }

        public static void LoadScene(string name) { pendingScene = name; }
        static void FinishLoad()
        {
            string name = pendingScene;
            pendingScene = null;
            if (!scenes.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
            Unloading?.Invoke();
            var unloaded = objects.Where(g => !g.destroyed && g.transform.parent == null && !g.kept).ToList();
            // Unity disables the whole scene before it destroys any of it, so OnDisable still finds the managers.
            foreach (var go in unloaded) if (go.activeInHierarchy) ActiveChanged(go, false);
            foreach (var go in unloaded) go.activeSelfValue = false;
            foreach (var go in unloaded) DestroyNow(go);
            objects.RemoveAll(g => g.destroyed);
            activeScene = name;
            Build(build);
        }

        internal static void QueueDestroy(Object obj, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) ActiveChanged(go, false);
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) if (b.awoken) Send(b, "OnDestroy");
                foreach (var c in go.components) c.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && b.awoken)
                {
                    if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // One frame of the player loop.
        public static void Step()
        {
            Time.Advance(FrameTime);
            if (pendingScene != null) FinishLoad();
            // A frame here sends only Start and Update, and no FixedUpdate or LateUpdate, both of
            // which Unity's player loop calls every frame.
            var live = objects.Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in live)
                if (!b.started && b.awoken && b.isActiveAndEnabled && !b.destroyed) { b.started = true; Send(b, "Start"); }
            foreach (var b in live)
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Send(b, "Update");
            foreach (var b in live)
            {
                foreach (var due in b.invokes.Where(i => i.Value <= Time.time).ToList())
                {
                    b.invokes.Remove(due);
                    if (!b.destroyed) Send(b, due.Key);
                }
                foreach (var c in b.coroutines.ToList())
                    if (!b.destroyed && b.gameObject.activeInHierarchy && c.startFrame != Time.frameCount && !c.Advance()) b.coroutines.Remove(c);
            }
            // Triggers are tested once per frame, after Update, unlike Unity, which sends trigger
            // messages from its fixed-timestep physics step before Update.
            Physics2D.TriggerPass();
            foreach (var d in destroyQueue.Where(d => d.Value <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.Key);
            }
            objects.RemoveAll(g => g.destroyed);
            Input.EndFrame();
        }

        // eachFrame, when given, runs after every frame (the host's per-frame watch).
        public static void Run(float seconds, Action eachFrame = null)
        {
            for (int i = 0, n = Mathf.CeilToInt(seconds / FrameTime - 1e-3f); i < n; i++) { Step(); eachFrame?.Invoke(); }
        }

        // Instantiate: copies the object with its children and components, pointing references inside the
        // copy at the copy, then wakes it.
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            var sourceGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Build(() =>
            {
                var copy = CopyTree(sourceGo, map);
                foreach (var pair in map.ToList()) if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                copy.name = sourceGo.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            });
            return map[original];
        }

        static GameObject CopyTree(GameObject from, Dictionary<Object, Object> map)
        {
            var to = new GameObject(from.name) { tag = from.tag, layer = from.layer };
            to.activeSelfValue = from.activeSelfValue;
            map[from] = to;
            map[from.transform] = to.transform;
            to.transform.localPosition = from.transform.localPosition;
            to.transform.localRotation = from.transform.localRotation;
            to.transform.localScale = from.transform.localScale;
            foreach (var c in from.components.Skip(1))
            {
                var made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.Attach(to);
                map[c] = made;
            }
            foreach (var child in from.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(to.transform, false);
            return to;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, engineType));
                }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, bool engineType)
        {
            switch (value)
            {
                // A null field stays null in the clone even when its type is a serializable plain
                // class, which Unity's serializer would fill with a new instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return value;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map, engineType), i);
                    return array;
                case System.Collections.IList list when value.GetType().IsGenericType:
                    var newList = (System.Collections.IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(CopyValue(item, map, engineType));
                    return newList;
            }
            var type = value.GetType();
            if (type.IsValueType || engineType) return value;
            // A value whose class isn't marked serializable comes back null, so the clone's field
            // is cleared; Unity leaves such a field out of serialization, so its clone keeps
            // whatever its own initializer set.
            if (!type.IsSerializable) return null;
            var copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }
    }

    public static class Time
    {
        static float scale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale { get { return scale; } set { scale = value; } }
        internal static int frameCount { get; private set; }
        internal static void Advance(float dt) { unscaledDeltaTime = dt; deltaTime = dt * scale; time += deltaTime; frameCount++; }
        internal static void Reset() { scale = 1f; time = deltaTime = unscaledDeltaTime = 0f; frameCount = 0; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine("log: " + message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
        /// <summary>
        /// Besides writing to standard error, the message is kept in Engine.errors; Unity only
        /// writes it to its log.
        /// </summary>
        public static void LogError(object message) { Console.Error.WriteLine("error: " + message); Engine.errors.Add(message?.ToString()); }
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
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
    }
}
