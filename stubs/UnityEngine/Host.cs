// The engine stand-in's player loop. The example and the tests drive it: Step() plays one frame
// (Start, Update, invokes, coroutines, LateUpdate, end of frame, destroys, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Host
    {
        class InvokeEntry { public MonoBehaviour target; public string method; public float at; public float rate; }
        class PendingDestroy { public Object obj; public float at; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<GameObject> builtObjects = new List<GameObject>();
        static string pendingScene;
        static bool inFrame;

        public static bool Building { get; private set; }
        public static string ActiveScene { get; private set; } = "";
        public static bool QuitRequested { get; internal set; }
        // Web requests sent and not yet answered: each answers at the start of the next frame, however
        // long this machine takes, so what a run does depends on its input alone.
        static readonly List<(Task task, Action answer)> requests = new List<(Task, Action)>();
        internal static void RequestSent(Task task, Action answer) => requests.Add((task, answer));

        public static void RegisterScene(string name, Action builder) => sceneBuilders[name] = builder;
        public static bool HasScene(string name) => sceneBuilders.ContainsKey(name);
        /// <summary>Raised by Reset, so the stand-ins' device state starts anew too.</summary>
        public static event Action Resetting;

        /// <summary>Destroys every object and restarts the clock: a fresh player for each test.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) if (g.transform.parentValue == null) DestroyNow(g, false);
            objects.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); destroys.Clear();
            requests.Clear();
            pendingScene = null; ActiveScene = ""; QuitRequested = false; inFrame = false; Building = false;
            Time.ResetClock();
            Input.Clear();
            PlayerPrefs.Reload();
            Resetting?.Invoke();
        }

        public static void Step(float deltaTime = 1f / 60f)
        {
            foreach (var request in requests.ToArray()) { request.task.Wait(); request.answer(); }
            requests.Clear();
            inFrame = true;
            try
            {
                Time.Advance(deltaTime);
                // As in Unity, a coroutine started in this frame's Start or Update resumes in the next frame.
                Coroutine[] running = routines.ToArray();
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (!mb.started && mb.awoken && mb.isActiveAndEnabled) { mb.started = true; CallMessage(mb, "Start", null); }
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (mb.started && mb.isActiveAndEnabled) CallMessage(mb, "Update", null);
                foreach (InvokeEntry e in invokes.ToArray())
                {
                    if (!invokes.Contains(e) || Time.time < e.at) continue;
                    if (e.rate < 0) invokes.Remove(e); else e.at += Math.Max(e.rate, 1e-4f);
                    if (e.target.destroyed) { invokes.Remove(e); continue; }
                    CallMessage(e.target, e.method, null);
                }
                foreach (Coroutine c in running)
                    if (!c.done && !(c.waitFor is WaitForEndOfFrame) && Ready(c)) Advance(c);
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (mb.started && mb.isActiveAndEnabled) CallMessage(mb, "LateUpdate", null);
                // OnGUI is sent once per frame here, while Unity sends it once for each GUI event,
                // so at least once for layout and once for repaint each frame.
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (mb.started && mb.isActiveAndEnabled) CallMessage(mb, "OnGUI", null);
                GUI.EndFrame();
                foreach (Coroutine c in routines.ToArray())
                    if (!c.done && c.waitFor is WaitForEndOfFrame) { c.waitFor = null; Advance(c); }
                foreach (PendingDestroy d in destroys.ToArray())
                    if (Time.time >= d.at) { destroys.Remove(d); DestroyNow(d.obj); }
                Input.EndFrame();
            }
            finally { inFrame = false; }
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; DoLoadScene(s); }
        }

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (float t = 0; t < seconds; t += deltaTime) Step(deltaTime);
        }

        /// <summary>Steps frames until the condition holds, for at most maxSeconds of game time.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f, float deltaTime = 1f / 60f)
        {
            for (float t = 0; t < maxSeconds; t += deltaTime)
            {
                if (condition()) return true;
                Step(deltaTime);
            }
            return condition();
        }

        // ---- scenes ----
        internal static void LoadScene(string name)
        {
            if (!sceneBuilders.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            if (inFrame) pendingScene = name; else DoLoadScene(name);
        }

        static void DoLoadScene(string name)
        {
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parentValue == null && !g.keepOnLoad && !g.destroyed) DestroyNow(g);
            ActiveScene = name;
            Time.timeSinceLevelLoad = 0;
            Building = true;
            builtObjects.Clear();
            try { sceneBuilders[name](); }
            finally { Building = false; }
            // The scene's objects wake once all are in place, their fields set, as a loaded scene.
            foreach (GameObject g in builtObjects.ToArray())
                if (!g.destroyed && g.transform.parentValue == null && g.activeInHierarchy) Propagate(g, true);
            builtObjects.Clear();
            SceneManagement.SceneManager.RaiseLoaded(name);
        }

        internal static void Register(GameObject g)
        {
            objects.Add(g);
            if (Building) builtObjects.Add(g);
        }
        internal static IEnumerable<GameObject> AllObjects() => objects.Where(g => !g.destroyed).ToArray();
        /// <summary>The live root objects, in creation order.</summary>
        public static GameObject[] Roots() => objects.Where(g => !g.destroyed && g.transform.parentValue == null).ToArray();

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject g in AllObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static bool IsEngineComponent(Type t) => t.Assembly == typeof(Host).Assembly && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component);

        // ---- lifecycle ----
        internal static void OnComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (Building || !c.go.activeInHierarchy) return;
            Awaken(c);
        }

        static void Awaken(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                if (c.go.inScene) FillSceneFields(c);
                if (c is MonoBehaviour mb) CallMessage(mb, "Awake", null);
            }
            if (c is Behaviour b && b.enabled && !b.enableCalled && c.go.activeInHierarchy) CallEnable(b);
        }

        internal static void CallEnable(Behaviour b)
        {
            b.enableCalled = true;
            if (b is MonoBehaviour mb) CallMessage(mb, "OnEnable", null);
        }
        internal static void CallDisable(Behaviour b)
        {
            if (!b.enableCalled) return;
            b.enableCalled = false;
            if (b is MonoBehaviour mb) CallMessage(mb, "OnDisable", null);
        }

        internal static void Propagate(GameObject g, bool active)
        {
            if (g.activeSelfValue != true && active) return;
            if (active)
            {
                foreach (Component c in g.components.ToArray()) Awaken(c);
            }
            else
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is Behaviour b && b.enabled) CallDisable(b);
                    if (c is MonoBehaviour mb) foreach (Coroutine r in mb.coroutines.ToArray()) StopCoroutine(r);
                }
            }
            foreach (Transform child in g.transform.children.ToArray())
                if (child.go.activeSelfValue && !child.destroyed) Propagate(child.go, active);
        }

        // A built scene's components see the objects its fields pointed at: a null serialized field
        // of a component type, or a GameObject or art, is given a blank one. A field hidden from the
        // inspector is not one the scene sets.
        static void FillSceneFields(Component c)
        {
            // Unity leaves a reference field the scene never assigned as null; this stub fills it
            // with a new blank child object, component or asset, so code run here never sees such
            // a field null.
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Host).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(HideInInspector)) || f.IsInitOnly) continue;
                    Type ft = f.FieldType;
                    if (f.GetValue(c) is Object o && o) continue;
                    if (ft == typeof(GameObject)) f.SetValue(c, Blank(c, f.Name));
                    else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(Component) && ft != typeof(Behaviour) && ft != typeof(MonoBehaviour))
                        f.SetValue(c, typeof(Transform).IsAssignableFrom(ft) ? Blank(c, f.Name).transform : Blank(c, f.Name).AddComponent(ft));
                    else if (ft == typeof(Sprite) || ft == typeof(Texture) || ft == typeof(Texture2D) || ft == typeof(Material) || ft == typeof(AudioClip))
                        f.SetValue(c, Activator.CreateInstance(ft, true));
                }
            }
        }
        static GameObject Blank(Component owner, string name)
        {
            GameObject g = new GameObject(name);
            g.inScene = true;
            g.transform.SetParent(owner.transform, false);
            return g;
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methodCache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition);
            methodCache[key] = found;
            return found;
        }

        /// <summary>Calls a message method by name, whatever its access; false when there is none.</summary>
        internal static bool CallMessage(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = arg != null ? FindMethod(mb.GetType(), name, 1) ?? FindMethod(mb.GetType(), name, 0) : FindMethod(mb.GetType(), name, 0) ?? FindMethod(mb.GetType(), name, 1);
            if (m == null) return false;
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new[] { arg ?? DefaultOf(m.GetParameters()[0].ParameterType) };
                object result = m.Invoke(mb, args);
                // Any message that returns an enumerator is run as a coroutine here, Update and
                // Awake included, while Unity does not run Update as a coroutine.
                if (result is IEnumerator e && mb.isActiveAndEnabled) StartCoroutine(mb, e, name);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex, mb); }
            return true;
        }
        static object DefaultOf(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, methodName = methodName, root = routine };
            c.stack.Push(routine);
            owner.coroutines.Add(c);
            routines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            c.done = true;
            c.owner.coroutines.Remove(c);
            routines.Remove(c);
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitFor)
            {
                case null: return true;
                case WaitForSeconds w: return Time.time >= c.resumeAt;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case AsyncOperation a: return a.isDone;
                case Coroutine inner: return inner.done;
                default: return true;
            }
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex, c.owner); more = false; c.stack.Clear(); }
                if (c.done) return;
                if (!more)
                {
                    if (c.stack.Count > 0) c.stack.Pop();
                    if (c.stack.Count == 0) { StopCoroutine(c); return; }
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitFor = cur;
                if (cur is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        // ---- invokes ----
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate) =>
            invokes.Add(new InvokeEntry { target = mb, method = method, at = Time.time + time, rate = rate });
        internal static void CancelInvoke(MonoBehaviour mb, string method) => invokes.RemoveAll(e => e.target == (object)mb && (method == null || e.method == method));
        internal static bool IsInvoking(MonoBehaviour mb, string method) => invokes.Any(e => e.target == (object)mb && (method == null || e.method == method));

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t) => destroys.Add(new PendingDestroy { obj = obj, at = Time.time + t });

        internal static void DestroyNow(Object obj) => DestroyNow(obj, true);
        static void DestroyNow(Object obj, bool callbacks)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                if (callbacks && g.activeInHierarchy) Propagate(g, false);
                foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.go, callbacks);
                foreach (Component c in g.components.ToArray()) DestroyComponent(c, callbacks);
                g.transform.parentValue?.children.Remove(g.transform);
                g.transform.parentValue = null;
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (obj is Component c)
            {
                // Here destroying a Transform destroys its whole GameObject; Unity refuses to
                // destroy a Transform and logs an error instead.
                if (c is Transform) DestroyNow(c.go, callbacks);
                else { if (callbacks && c is Behaviour b && b.enabled && c.go.activeInHierarchy) CallDisable(b); DestroyComponent(c, callbacks); c.go.components.Remove(c); }
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool callbacks)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                foreach (Coroutine r in mb.coroutines.ToArray()) StopCoroutine(r);
                CancelInvoke(mb, null);
                if (callbacks && mb.awoken) CallMessage(mb, "OnDestroy", null);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        // ---- quit ----
        internal static void Quit()
        {
            QuitRequested = true;
            // Quitting here only sets the flag and sends OnApplicationQuit at once to every
            // behaviour, and frames can still be stepped afterwards, where a built Unity player
            // closes.
            foreach (MonoBehaviour mb in behaviours.ToArray()) CallMessage(mb, "OnApplicationQuit", null);
        }

        // ---- instantiate: a deep copy of the object and its components' fields ----
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = (Object)CloneShallow(original);
                copy.ResetAfterClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(src, map);
            clone.name = src.name + "(Clone)";
            // References inside the copied tree point at the copies.
            foreach (var pair in map)
                if (pair.Value is Component cc && !(cc is Transform)) Remap(cc, map);
            if (parent != null) clone.transform.SetParent(parent, false);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            bool wasBuilding = Building;
            if (clone.activeInHierarchy && !Building) Propagate(clone, true);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name);
            g.activeSelfValue = src.activeSelfValue;
            g.tag = src.tag; g.layer = src.layer; g.inScene = src.inScene;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            if (src.transform is RectTransform sr && g.transform is RectTransform gr) { gr.sizeDelta = sr.sizeDelta; gr.anchorMin = sr.anchorMin; gr.anchorMax = sr.anchorMax; gr.pivot = sr.pivot; }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                // MemberwiseClone copies every field, private and unserialized ones too, and
                // leaves the copy sharing any array or list that Remap does not rebuild, such as a
                // List<int>; Unity's Instantiate copies only serialized fields and gives the copy
                // its own lists.
                Component copy = (Component)CloneShallow(c);
                copy.ResetAfterClone();
                g.AttachExisting(copy);
                if (copy is MonoBehaviour mb) behaviours.Add(mb);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cg = CloneTree(child.go, map);
                cg.transform.parentValue = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object CloneShallow(object o) => memberwise.Invoke(o, null);

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "go" && t.Assembly == typeof(Host).Assembly) continue;
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object m)) f.SetValue(c, m);
                    else if (v is Object[] arr && arr.Any(x => x is Object xo && map.ContainsKey(xo)))
                    {
                        Array copy = (Array)arr.Clone();
                        for (int i = 0; i < arr.Length; i++) if (arr[i] is Object xo && map.TryGetValue(xo, out Object xm)) copy.SetValue(xm, i);
                        f.SetValue(c, copy);
                    }
                    else if (v is IList list && !(v is Array) && f.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
                    {
                        IList copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in list) copy.Add(item is Object io && map.TryGetValue(io, out Object im) ? im : item);
                        f.SetValue(c, copy);
                    }
                }
            }
        }
    }
}
