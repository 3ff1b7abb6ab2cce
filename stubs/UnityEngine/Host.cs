// Stand-in for Unity's engine (UnityEngine): the player loop the host drives (frames, lifecycle calls, coroutines,
// Invoke timers, destruction, scene loading) plus Coroutine, WaitForSeconds and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Action> posts = new List<Action>();
        static readonly List<Object> doomed = new List<Object>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static List<Component> deferred; // set while a scene's build runs
        static string sceneToLoad;
        static bool inFrame;
        internal static int frame;
        internal static string activeScene = "";

        public static bool QuitRequested { get; internal set; }
        public static IEnumerable<GameObject> Objects => objects.ToList();

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void Post(Action action) { lock (posts) posts.Add(action); }
        public static void PressKey(KeyCode key) => pressed.Add(key);
        internal static bool KeyDown(KeyCode key) => down.Contains(key);

        public static void Frame(float deltaTime)
        {
            inFrame = true;
            try
            {
                frame++;
                // No upper bound applies to the step here, unlike Unity, where
                // Time.maximumDeltaTime caps Time.deltaTime.
                Time.deltaTime = deltaTime * Time.timeScale;
                Time.now += Time.deltaTime;
                down = pressed;
                pressed = new HashSet<KeyCode>();
                foreach (var b in Behaviours().Where(b => b.on && !b.started))
                {
                    b.started = true;
                    if (Lifecycle(b, "Start") is IEnumerator routine) StartRoutine((MonoBehaviour)b, routine);
                }
                List<Action> now;
                lock (posts) { now = posts.ToList(); posts.Clear(); }
                foreach (var action in now)
                    try { action(); } catch (Exception e) { Console.Error.WriteLine(e); }

                foreach (var b in Behaviours()) if (b.on && b.started) Lifecycle(b, "Update");
                // FixedUpdate runs exactly once per frame here, after Update, unlike Unity, which
                // runs it on its fixed time step before Update, zero or more times a frame;
                // LateUpdate is not called by this loop, while Unity calls it after Update.
                foreach (var b in Behaviours()) if (b.on && b.started) Lifecycle(b, "FixedUpdate");

                foreach (var c in routines.ToList())
                    if (!c.done && c.lastFrame < frame && c.ready()) c.Step();

                foreach (var i in invokes.ToList())
                {
                    if (!invokes.Contains(i) || !Reached(i.due)) continue;
                    if (i.rate < 0) invokes.Remove(i); else i.due += i.rate;
                    var m = Method(i.owner.GetType(), i.name);
                    if (m == null) Console.Error.WriteLine($"Trying to Invoke method: {i.owner.GetType().Name}.{i.name} couldn't be called.");
                    else Run(m, i.owner, null);
                }

                down.Clear();
                while (doomed.Count > 0)
                {
                    var o = doomed[0];
                    doomed.RemoveAt(0);
                    End(o);
                }
                if (sceneToLoad != null)
                {
                    var name = sceneToLoad;
                    sceneToLoad = null;
                    LoadNow(name);
                }
            }
            finally { inFrame = false; }
        }

        public static void Reset()
        {
            foreach (var go in objects.ToList()) if (go.transform.parent == null) End(go);
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            doomed.Clear();
            lock (posts) posts.Clear();
            pressed.Clear();
            down.Clear();
            sceneToLoad = null;
            activeScene = "";
            frame = 0;
            Time.now = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            QuitRequested = false;
            PlayerPrefs.Forget();
        }

        static List<Behaviour> Behaviours() => objects.ToList().SelectMany(go => go.components.OfType<Behaviour>().ToList()).ToList();

        internal static bool Reached(double time) => Time.now >= time - 1e-5;

        // Methods by name, any visibility, most derived first, at most one parameter; cached per type.
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        // Like Unity, an exception in a script is logged and the frame goes on.
        internal static object Run(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); return null; }
        }

        static object Lifecycle(Component c, string name)
        {
            var m = Method(c.GetType(), name);
            return m == null || m.GetParameters().Length > 0 ? null : Run(m, c, null);
        }

        // Awake when added (after the build, inside a scene build), then OnEnable if enabled and active.
        internal static void Wake(Component c)
        {
            if (deferred != null) { deferred.Add(c); return; }
            if (c.destroyed) return;
            // Awake runs here even when the object is inactive, unlike Unity, which holds it back
            // until the GameObject first becomes active in the hierarchy.
            c.awake = true;
            Lifecycle(c, "Awake");
            if (c is Behaviour b) Sync(b);
        }

        internal static void Sync(Behaviour b)
        {
            bool want = b.awake && !b.destroyed && !b.off && b.gameObject != null && b.gameObject.activeInHierarchy;
            if (want == b.on) return;
            b.on = want;
            Lifecycle(b, want ? "OnEnable" : "OnDisable");
        }

        // After activity changes: OnEnable/OnDisable through the tree; coroutines stop on inactive objects.
        internal static void SyncTree(GameObject go)
        {
            bool active = go.activeInHierarchy;
            foreach (var c in go.components.ToList())
            {
                if (c is Behaviour b) Sync(b);
                if (c is MonoBehaviour m && !active) StopRoutines(m, null);
            }
            foreach (var child in go.transform.children.ToList()) SyncTree(child.gameObject);
        }

        internal static void Destroy(Object o)
        {
            if (o != null && !doomed.Contains(o)) doomed.Add(o);
        }

        static void End(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (var c in go.components.ToList()) EndComponent(c);
                foreach (var child in go.transform.children.ToList()) End(child.gameObject);
                go.destroyed = go.transform.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                EndComponent(c);
                c.gameObject?.components.Remove(c);
            }
        }

        static void EndComponent(Component c)
        {
            if (c.destroyed || c is Transform) return;
            if (c is Behaviour b && b.on) { b.on = false; Lifecycle(b, "OnDisable"); }
            if (c.awake) Lifecycle(c, "OnDestroy");
            c.destroyed = true;
            if (c is MonoBehaviour m)
            {
                StopRoutines(m, null);
                invokes.RemoveAll(i => i.owner == m);
            }
        }

        // Instantiate: copies the hierarchy; fields pointing inside it point to the copies.
        internal static Object Clone(Object original)
        {
            var root = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Copy(root, map).name = root.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            foreach (var copy in map.Values.ToList())
                if (copy is Component c && !(c is Transform)) Wake(c);
            return map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { activeSelf = source.activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.localEulerAngles = source.transform.localEulerAngles;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var copy = GameObject.Make(c.GetType());
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children) Copy(child.gameObject, map).transform.parent = go.transform;
            return go;
        }

        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            // Every declared field is copied here, private ones too, and lists or other plain
            // reference values are shared with the original rather than copied; Unity's
            // Instantiate copies only serialized fields and deep-copies serializable classes and
            // lists.
            for (var t = source.GetType(); t.Namespace != "UnityEngine"; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(copy, Remap(f.GetValue(source), map));
            if (source is Behaviour b) ((Behaviour)copy).off = b.off;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (!(value is Array array)) return value;
            var result = (Array)array.Clone();
            for (int i = 0; i < array.Length; i++) result.SetValue(Remap(array.GetValue(i), map), i);
            return result;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name = null)
        {
            var c = new Coroutine(owner, routine, name);
            routines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopRoutines(MonoBehaviour owner, string name)
        {
            foreach (var c in routines.Where(c => c.owner == owner && (name == null || c.name == name)).ToList()) c.Stop();
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate) =>
            invokes.Add(new Invocation { owner = owner, name = name, due = Time.now + time, rate = rate });

        internal static void Load(string name)
        {
            if (inFrame) sceneToLoad = name; else LoadNow(name);
        }

        static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Console.Error.WriteLine($"Scene '{name}' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (var go in objects.ToList()) if (go.transform.parent == null && !go.kept) End(go);
            activeScene = name;
            deferred = new List<Component>();
            try { build(); }
            finally
            {
                var added = deferred;
                deferred = null;
                foreach (var c in added) Wake(c);
            }
        }
    }

    sealed class Invocation
    {
        internal MonoBehaviour owner;
        internal string name;
        internal double due;
        internal float rate; // < 0: once
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly string name;
        readonly IEnumerator routine;
        internal Func<bool> ready;
        internal int lastFrame;
        internal bool done;

        // name: the method's, when started by name (only those stop by name)
        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            this.owner = owner;
            this.routine = routine;
            this.name = name;
        }

        internal void Step()
        {
            lastFrame = Host.frame;
            bool more = false;
            try { more = routine.MoveNext(); } catch (Exception e) { Console.Error.WriteLine(e); }
            if (done) return;
            if (!more) { Stop(); return; }
            switch (routine.Current)
            {
                case WaitForSeconds w:
                    var until = Time.now + w.seconds;
                    ready = () => Host.Reached(until);
                    break;
                case WWW www: ready = () => www.isDone; break;
                case Coroutine c: ready = () => c.done; break;
                case IEnumerator nested:
                    var sub = Host.StartRoutine(owner, nested);
                    ready = () => sub.done;
                    break;
                default: ready = () => true; break; // next frame
            }
        }

        internal void Stop()
        {
            done = true;
            Host.routines.Remove(this);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // At the end of the current frame (at once outside a frame): ends the objects not kept, builds the scene.
        public static void LoadScene(string sceneName) => Host.Load(sceneName);

        /// <summary>
        /// The scene loads here just as with LoadScene, and the AsyncOperation returned has no
        /// progress or completion state, unlike Unity, which loads in the background over several
        /// frames and reports through isDone and progress.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Host.Load(sceneName);
            return new AsyncOperation();
        }

        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
    }
}
