// Stand-in for the Unity engine (not available here): the player loop that a host (the start or a
// test) drives. It keeps every object, calls the lifecycle methods in Unity's order, runs
// coroutines, animators, particle systems, pointer events and the UI layout on a fixed time step,
// and collects the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class StandInEngine
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Behaviour> pendingStart = new List<Behaviour>();
        static readonly Queue<Action> mainThread = new Queue<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static bool loading;
        public static int frame;
        public static bool quitRequested;
        public static readonly List<string> log = new List<string>();

        /// <summary>Empties the world: a fresh process, as far as the engine is concerned.</summary>
        public static void Reset()
        {
            // What the last run left behind is gone: static references to it now compare equal to null.
            foreach (GameObject go in objects) go.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear(); components.Clear(); coroutines.Clear(); destroyQueue.Clear();
            pendingStart.Clear(); mainThread.Clear(); log.Clear();
            frame = 0; quitRequested = false; loading = false;
            Time.Advance(0);
            Input.Reset();
            RenderTexture.active = null;
            Social.Active = null;
            PlayerPrefs.Reload();
            Random.Reseed();
        }

        /// <summary>Objects created between BeginLoad and EndLoad wake together, as a loaded scene does.</summary>
        public static void BeginLoad() { loading = true; }

        public static void EndLoad()
        {
            loading = false;
            foreach (GameObject go in objects.ToList())
                if (go.activeInHierarchy) ActivateComponents(go);
            FlushDestroyed();
        }

        internal static void Register(Component c) { components.Add(c); }

        /// <summary>Runs an action on the main thread at the start of the next frame.</summary>
        public static void Post(Action action) { lock (mainThread) mainThread.Enqueue(action); }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        internal static void Invoke(Component target, MethodInfo method, params object[] args)
        {
            try
            {
                object result = method.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Call(Component target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m != null) Invoke(target, m, args);
        }

        internal static void ActivateComponent(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
                if (!b || !b.gameObject.activeInHierarchy) return;
                pendingStart.Add(b);
            }
            if (b.enabled) Enable(b);
        }

        static void ActivateComponents(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                if (go.activeInHierarchy) ActivateComponent(c);
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            ActivateComponents(go);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                if (c is Behaviour b && b.awoken && b.enabled) Disable(b);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void Enable(Behaviour b)
        {
            if (b is Animator animator) animator.Rebind();
            Call(b, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            Call(b, "OnDisable");
            foreach (Coroutine co in coroutines)
                if (co.owner == b && !b.gameObject.activeInHierarchy) co.done = true;
        }

        internal static void SendToBehaviours(GameObject go, string message)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb && mb && mb.isActiveAndEnabled) Call(mb, message);
        }

        /// <summary>Sends a message such as OnApplicationPause to every live MonoBehaviour.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour mb && mb && mb.awoken) Call(mb, message, args);
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Step()
        {
            frame++;
            Time.Advance(frame);
            WWW.WaitForRequests();
            List<Action> actions;
            lock (mainThread) { actions = mainThread.ToList(); mainThread.Clear(); }
            foreach (Action a in actions) a();

            Input.BeginFrame();
            EventSystems.EventSystem.Process();

            foreach (Behaviour b in pendingStart.ToList())
            {
                if (!b) { pendingStart.Remove(b); continue; }
                if (!b.isActiveAndEnabled) continue;
                pendingStart.Remove(b);
                Call(b, "Start");
            }
            // Only Start and Update run in this loop; Unity also calls FixedUpdate and LateUpdate
            // each frame, and none of them are called here.
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour mb && mb && mb.awoken && mb.isActiveAndEnabled && !pendingStart.Contains(mb))
                    Call(mb, "Update");

            foreach (Coroutine co in coroutines.ToList())
                if (!co.done && Ready(co)) Step(co);
            coroutines.RemoveAll(co => co.done);

            foreach (Component c in components.ToList())
            {
                if (c is Animator animator && animator && animator.isActiveAndEnabled) animator.Advance(Time.deltaTime);
                else if (c is ParticleSystem ps && ps && ps.gameObject.activeInHierarchy) ps.Advance(Time.deltaTime);
            }
            FlushDestroyed();
            // The canvases' layout rebuild before drawing: each layout group works out its cells.
            foreach (Component c in components.ToList())
                if (c is UI.LayoutGroup layout && layout && layout.isActiveAndEnabled) layout.CalculateLayoutInputHorizontal();

            if (quitRequested)
            {
                Broadcast("OnApplicationQuit");
                PlayerPrefs.Save();
            }
        }

        /// <summary>Whether anything is still under way: a coroutine, an answer to deliver, a clip playing out.</summary>
        public static bool Busy
        {
            get
            {
                lock (mainThread) if (mainThread.Count > 0) return true;
                if (coroutines.Any(co => !co.done)) return true;
                return components.OfType<Animator>().Any(a => a && a.isActiveAndEnabled && a.runtimeAnimatorController != null
                    && !a.GetCurrentAnimatorStateInfo(0).loop && a.GetCurrentAnimatorStateInfo(0).normalizedTime < 1);
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !quitRequested; i++) Step();
        }

        static bool Ready(Coroutine co)
        {
            if (co.yieldFrame >= frame) return false;
            switch (co.waitFor)
            {
                case WaitForSeconds _: return Time.timeAsDouble + 1e-9 >= co.resumeTime;
                case WWW w: return w.isDone;
                case Coroutine inner: return inner.done;
                default: return true;
            }
        }

        /// <summary>Runs a coroutine until it yields something to wait for, or ends.</summary>
        internal static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = yielded;
                co.yieldFrame = frame;
                if (yielded is WaitForSeconds wait) co.resumeTime = Time.timeAsDouble + wait.seconds;
                return;
            }
        }

        static void FlushDestroyed()
        {
            foreach (Object o in destroyQueue.ToList())
            {
                if (o is GameObject go) DestroyTree(go);
                else if (o is Component c && c)
                {
                    // A destroyed component gets OnDisable but no OnDestroy here, whereas Unity
                    // sends OnDestroy to each behaviour that has awoken.
                    if (c is Behaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Disable(b);
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                    components.Remove(c);
                }
                else o.destroyed = true;
            }
            destroyQueue.Clear();
        }

        /// <summary>
        /// The tree is removed without calling OnDestroy on any of its behaviours, unlike Unity,
        /// which sends OnDestroy to each awoken behaviour of a destroyed object.
        /// </summary>
        static void DestroyTree(GameObject go)
        {
            if (!go) return;
            if (go.activeInHierarchy) Deactivate(go);
            foreach (Transform child in go.transform.children.ToList()) DestroyTree(child.gameObject);
            go.transform.parentTransform?.children.Remove(go.transform);
            foreach (Component c in go.components) { c.destroyed = true; components.Remove(c); }
            foreach (Coroutine co in coroutines) if (co.owner != null && co.owner.gameObject == go) co.done = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>Every GameObject in hierarchy order (roots in creation order, then depth first).</summary>
        public static IEnumerable<GameObject> HierarchyOrder()
        {
            foreach (GameObject root in objects.Where(o => o && o.transform.parent == null).ToList())
                foreach (GameObject go in Walk(root)) yield return go;
        }

        static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Walk(child.gameObject)) yield return g;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { StandInEngine.log.Add(message?.ToString()); }
        public static void LogError(object message) { StandInEngine.log.Add("Error: " + message); }
        public static void LogException(Exception exception) { StandInEngine.log.Add("Exception: " + exception); }
    }
}
