// Stand-in of the Unity engine API (UnityEngine): the player loop behind it — object registry, scene list and loading, prefabs, Instantiate's copy, Destroy, script callbacks, coroutines, Invoke and the log. Not Unity's code; written from how the game's scripts call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each frame advances time by this fixed 0.02 seconds, times timeScale for game time,
        /// unlike Unity's measured frame times; Run(1f) thus gives 50 frames.
        /// </summary>
        public const float FrameSeconds = 0.02f;
        public static readonly List<string> LogLines = new List<string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested;
        internal static bool loading;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string name, double at, float rate)> invokes = new List<(MonoBehaviour, string, double, float)>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
        static string pendingLoad;
        static double now, fixedNow, fixedAcc;
        static int fixedSteps;

        public static void Log(string line) { LogLines.Add(line); }

        // Scenes: registered in build order by the player program.
        public static void RegisterScene(string name, Action build)
        {
            scenes.RemoveAll(s => s.name == name);
            scenes.Add((name, build));
        }
        internal static string SceneName(int index) { return index >= 0 && index < scenes.Count ? scenes[index].name : null; }
        internal static void RequestLoad(string name)
        {
            if (scenes.Any(s => s.name == name)) pendingLoad = name;
            else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
        }

        // An asset GameObject: out of the scene (no callbacks, not found, no physics) until Instantiate copies it in.
        public static GameObject Prefab(string name) { return new GameObject(name, true); }
        public static bool InScene(GameObject go) { return go != null && go.InScene; }

        public static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            LogLines.Clear(); Exceptions.Clear();
            pendingLoad = null; QuitRequested = false; loading = false;
            now = fixedNow = fixedAcc = 0; fixedSteps = 0;
            Time.time = Time.fixedTime = Time.deltaTime = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1; Time.frameCount = 0;
            Application.loadedLevel = -1; Application.loadedLevelName = "";
            Input.Clear();
            GUI.BeginFrame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameSeconds);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            if (pendingLoad != null) Load();
            Time.frameCount++;
            Time.realtimeSinceStartup += FrameSeconds;
            double dt = FrameSeconds * Time.timeScale;
            now += dt;
            RunStarts();
            fixedAcc += dt;
            while (Time.timeScale > 0 && fixedAcc >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAcc -= Time.fixedDeltaTime;
                fixedNow += Time.fixedDeltaTime;
                Time.time = Time.fixedTime = (float)fixedNow;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in Running()) Call(mb, "FixedUpdate");
                Physics.Step();
                fixedSteps++;
                Resume(c => c.wait is WaitForFixedUpdate && fixedSteps > c.frame);
                RunInvokes(fixedNow);
            }
            Time.time = (float)now;
            Time.deltaTime = (float)dt;
            RunStarts();
            foreach (MonoBehaviour mb in Running()) Call(mb, "Update");
            Resume(c => c.wait == null ? Time.frameCount > c.frame
                : c.wait is WaitForSeconds ? now >= c.until - 1e-5
                : c.wait is WWW www ? www.isDone
                : c.wait is Coroutine w && w.done);
            RunInvokes(now);
            foreach (MonoBehaviour mb in Running()) Call(mb, "LateUpdate");
            GUI.BeginFrame();
            // OnGUI runs once per frame here, while Unity calls it once per GUI event, at least a
            // layout and a repaint pass each frame.
            foreach (MonoBehaviour mb in Running()) Call(mb, "OnGUI");
            Resume(c => c.wait is WaitForEndOfFrame);
            foreach (var d in destroys.ToList())
                if (now >= d.at - 1e-5) { destroys.Remove(d); DestroyNow(d.obj); }
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
            if (pendingLoad != null) Load();
        }

        // Due Invokes run after each fixed step and after Update, as Unity's delayed calls do.
        static void RunInvokes(double t)
        {
            foreach (var inv in invokes.ToList())
            {
                if (t < inv.at - 1e-5 || !invokes.Remove(inv) || inv.mb.destroyed) continue;
                if (inv.rate >= 0) invokes.Add((inv.mb, inv.name, inv.at + Math.Max(inv.rate, FrameSeconds), inv.rate));
                Call(inv.mb, inv.name);
            }
        }

        static void Load()
        {
            string name = pendingLoad;
            pendingLoad = null;
            foreach (GameObject g in objects.ToList())
                if (g.transform.parent == null && !g.keep && !g.destroyed)
                {
                    if (g.asset) foreach (Transform t in g.transform.Descendants()) objects.Remove(t.gameObject);
                    else DestroyNow(g);
                }
            destroys.RemoveAll(d => d.obj.destroyed);
            Application.loadedLevel = scenes.FindIndex(s => s.name == name);
            Application.loadedLevelName = name;
            loading = true;
            try { scenes[Application.loadedLevel].build(); }
            finally { loading = false; }
            foreach (GameObject g in objects.ToList())
                if (g.activeInHierarchy) foreach (Component c in g.components.ToList()) Awaken(c);
        }

        internal static void Register(GameObject g) { objects.Add(g); }
        public static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => g.InScene).ToList(); }
        public static IEnumerable<T> Live<T>() where T : Component
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(c => !c.destroyed).ToList();
        }
        internal static IEnumerable<Object> LiveObjects(Type type)
        {
            if (type == typeof(GameObject)) return objects.Where(g => g.activeInHierarchy).ToList();
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<Object>().ToList();
        }
        static List<MonoBehaviour> Running()
        {
            return Live<MonoBehaviour>().Where(mb => mb.enabled && mb.started).ToList();
        }
        static void RunStarts()
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
                if (mb.enabled && mb.awoken && !mb.started && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }
        internal static void Activated(GameObject g)
        {
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                if (!mb.awoken) Awaken(mb);
                else if (mb.enabled) Call(mb, "OnEnable");
        }
        internal static void Deactivated(GameObject g)
        {
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
            {
                StopCoroutines(mb, null);
                if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
            }
        }

        // Instantiate: copies the hierarchy, its components and their serialized fields (a script's public and [SerializeField] ones);
        // references into the copied hierarchy point at the copies.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src.transform, null, map);
            copy.name = src.name + "(Clone)";
            copy.transform.position = position ?? src.transform.position;
            copy.transform.rotation = rotation ?? src.transform.rotation;
            foreach (var pair in map)
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            if (!loading)
                foreach (Transform t in copy.transform.Descendants().ToList())
                    if (t.gameObject.activeInHierarchy) foreach (Component c in t.gameObject.components.ToList()) Awaken(c);
            return map[original];
        }
        static GameObject CopyTree(Transform src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject from = src.gameObject, g = new GameObject(from.name);
            g.tag = from.tag; g.layer = from.layer; g.selfActive = from.selfActive;
            if (src.GetType() != typeof(Transform)) g.AddComponent(src.GetType());
            map[from] = g; map[src] = g.transform;
            g.transform.SetParent(parent, false);
            g.transform.localPosition = src.localPosition;
            g.transform.localRotation = src.localRotation;
            g.transform.localScale = src.localScale;
            foreach (Component c in from.components.ToList())
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in src.children.ToList()) if (!child.destroyed) CopyTree(child, g.transform, map);
            return g;
        }
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).SetEnabledSilently(b.enabled);
            for (Type t = from.GetType(); t.Assembly != typeof(Object).Assembly || (t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform)); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t.Assembly == typeof(Object).Assembly || (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false))
                        f.SetValue(to, MapValue(f.GetValue(from), map));
        }
        static object MapValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a && a.Rank == 1)
            {
                Array n = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < n.Length; i++) n.SetValue(MapValue(n.GetValue(i), map), i);
                return n;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) n.Add(MapValue(e, map));
                return n;
            }
            // Any other value is copied as it is, so a field holding an instance of a plain class
            // is shared by the original and the clone. Unity's serialization gives the clone its
            // own copy of a [Serializable] class.
            return v;
        }

        internal static void ScheduleDestroy(Object obj, double at) { destroys.Add((obj, at)); }
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                bool wasActive = g.activeInHierarchy;
                foreach (Transform t in g.transform.Descendants().Reverse().ToList())
                {
                    GameObject d = t.gameObject;
                    foreach (Component c in d.components.ToList()) Remove(c, wasActive);
                    d.destroyed = true;
                    objects.Remove(d);
                }
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                Remove(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else if (!(obj is Component)) obj.destroyed = true;
        }
        static void Remove(Component c, bool active)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, null);
                invokes.RemoveAll(i => i.mb == mb);
                if (active && mb.awoken && mb.enabled) Call(mb, "OnDisable");
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        // Coroutines and Invoke.
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, method = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        static void Step(Coroutine co)
        {
            IEnumerator e = co.stack.Peek();
            bool more;
            try { more = e.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); co.done = true; return; }
            if (!more) { co.done = true; return; }
            object y = e.Current;
            // Any yielded value that is not a YieldInstruction, including an IEnumerator, just
            // resumes the routine on the next frame. Unity runs a yielded IEnumerator as a nested
            // coroutine and waits for it to finish.
            co.wait = y is YieldInstruction ? y : null;
            co.frame = y is WaitForFixedUpdate ? fixedSteps : Time.frameCount;
            if (y is WaitForSeconds ws) co.until = now + ws.seconds;
        }
        static void Resume(Func<Coroutine, bool> due)
        {
            foreach (Coroutine co in coroutines.ToList())
                if (!co.done && !co.owner.destroyed && due(co)) Step(co);
        }
        internal static void StopCoroutines(MonoBehaviour mb, string name)
        {
            foreach (Coroutine co in coroutines) if (co.owner == (object)mb && (name == null || co.method == name)) co.done = true;
        }
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate) { invokes.Add((mb, name, now + time, rate)); }
        internal static void CancelInvoke(MonoBehaviour mb, string name) { invokes.RemoveAll(i => i.mb == (object)mb && (name == null || i.name == name)); }

        // Messages and callbacks: methods of any access, with no parameter or one that takes the value.
        internal static MethodInfo Method(Type type, string name, object value)
        {
            Type vt = value?.GetType();
            if (methods.TryGetValue((type, name, vt), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name).ToList();
                found = ms.FirstOrDefault(m => m.GetParameters().Length == 1 && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value) || value is IConvertible))
                    ?? ms.FirstOrDefault(m => m.GetParameters().Length == 0);
            }
            return methods[(type, name, vt)] = found;
        }
        internal static bool Deliver(GameObject g, string name, object value)
        {
            bool got = false;
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.destroyed) continue;
                MethodInfo m = Method(mb.GetType(), name, value);
                if (m == null) continue;
                got = true;
                Invoke(mb, m, value);
            }
            return got;
        }
        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Method(mb.GetType(), name, null);
            if (m != null) Invoke(mb, m, null);
        }
        static void Invoke(MonoBehaviour mb, MethodInfo m, object value)
        {
            object[] args = null;
            if (m.GetParameters().Length == 1)
            {
                Type pt = m.GetParameters()[0].ParameterType;
                args = new[] { value == null ? (pt.IsValueType ? Activator.CreateInstance(pt) : null)
                    : pt.IsInstanceOfType(value) ? value : Convert.ChangeType(value, pt) };
            }
            try
            {
                if (m.Invoke(mb, args) is IEnumerator e) StartCoroutine(mb, e, m.Name);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        internal static Type FindType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
                .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        }
        internal static bool IsNamed(Type t, string name) { return t.Name == name; }
    }
}
