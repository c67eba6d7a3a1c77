// Stand-in for the Unity player loop, driven by the host: one call to Frame() runs one frame at a fixed frame time.
// Order: Start, fixed step (WaitForFixedUpdate), Update, due Invokes, due coroutines, animations, LateUpdate,
// WaitForEndOfFrame, then deferred Destroy. An exception in a callback is printed and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const int NextFrame = 0, Seconds = 1, Fixed = 2, EndOfFrame = 3;

        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public float due;
            public int frame;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool inEndOfFrame;

        /// <summary>Where print, the scripts' messages and exceptions go.</summary>
        public static TextWriter Log { get; set; } = Console.Out;
        /// <summary>Unscaled seconds of one frame.</summary>
        public static float FrameTime { get; set; } = 1f / 60f;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Every GameObject not destroyed, in creation order.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>Forgets the whole scene and every clock, for a fresh start in the same process.</summary>
        public static void Reset()
        {
            objects.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); destroyQueue.Clear();
            QuitRequested = false;
            Time.Reset();
            Animation.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null || m.GetParameters().Length != 0) return;
            try
            {
                object r = m.Invoke(mb, null);
                if (r is IEnumerator e) Start(mb, e, null);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e) => Log.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        internal static void Register(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (mb.gameObject.activeInHierarchy) Awake(mb);
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            // OnEnable is never sent by this stub, neither here after Awake nor when an object is
            // activated or a behaviour enabled; Unity calls it after Awake and on each later
            // enabling.
            Call(mb, "Awake");
        }

        // Awake runs for every behaviour below that has become active and has not woken yet.
        internal static void Activated(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb) Awake(mb);
            foreach (Transform child in go.transform) Activated(child.gameObject);
        }

        // Coroutines end when their object, or a parent, is deactivated.
        internal static void Deactivated(GameObject go)
        {
            foreach (Coroutine r in routines) if (r.owner.transform.IsChildOf(go.transform)) r.done = true;
            routines.RemoveAll(r => r.done);
        }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Log.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine r = new Coroutine { owner = owner, routine = routine, name = name };
            routines.Add(r);
            Step(r);
            return r;
        }

        internal static void Stop(MonoBehaviour owner, string name)
        {
            foreach (Coroutine r in routines) if (ReferenceEquals(r.owner, owner) && r.name == name) r.done = true;
        }

        // Runs the coroutine to its next yield and records what it waits for.
        static void Step(Coroutine r)
        {
            bool more;
            try { more = r.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more || r.done) { r.done = true; routines.Remove(r); return; }
            r.frame = Time.frameCount;
            switch (r.routine.Current)
            {
                case WaitForSeconds w: r.kind = Seconds; r.due = Time.time + w.seconds; break;
                case WaitForFixedUpdate _: r.kind = Fixed; break;
                case WaitForEndOfFrame _: r.kind = EndOfFrame; if (inEndOfFrame) r.frame++; else r.frame--; break;
                // Any other yielded value, including another IEnumerator or a Coroutine, only
                // waits one frame here. Unity would run a yielded IEnumerator as a nested
                // coroutine and wait until it, or the yielded Coroutine, finishes.
                default: r.kind = NextFrame; break;
            }
        }

        static void Resume(Func<Coroutine, bool> due)
        {
            foreach (Coroutine r in routines.Where(due).ToArray()) if (!r.done) Step(r);
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Time.Advance(FrameTime);
            int frame = Time.frameCount;
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && Live(mb)) { mb.started = true; Call(mb, "Start"); }
            // No FixedUpdate message is sent, and WaitForFixedUpdate coroutines resume once per
            // frame. Unity calls FixedUpdate and runs zero or more fixed steps per frame,
            // depending on the elapsed time.
            Resume(r => r.kind == Fixed && r.frame < frame);
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.started && Live(mb)) Call(mb, "Update");
            foreach (Invocation i in invokes.Where(i => i.due <= Time.time && i.frame < frame).OrderBy(i => i.due).ToArray())
            {
                invokes.Remove(i);
                if (i.owner.destroyed) continue;
                try { i.method.Invoke(i.owner, null); }
                catch (TargetInvocationException e) { Report(e.InnerException); }
            }
            Resume(r => r.frame < frame && (r.kind == NextFrame || r.kind == Seconds && r.due <= Time.time));
            Animation.AdvanceAll(Time.deltaTime);
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.started && Live(mb)) Call(mb, "LateUpdate");
            inEndOfFrame = true;
            Resume(r => r.kind == EndOfFrame && r.frame < frame);
            inEndOfFrame = false;
            foreach (Object o in destroyQueue.ToArray()) Destroy(o);
            destroyQueue.Clear();
            routines.RemoveAll(r => r.done);
            Input.EndFrame();
        }

        /// <summary>
        /// No OnDisable or OnDestroy message reaches the destroyed behaviours here, whereas Unity
        /// calls both.
        /// </summary>
        static void Destroy(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform) Destroy(child.gameObject);
                Deactivated(go);
                go.transform.parent = null;
                foreach (Component c in go.components) c.destroyed = true;
                objects.Remove(go);
                behaviours.RemoveAll(b => ReferenceEquals(b.gameObject, go));
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour mb) { behaviours.Remove(mb); routines.RemoveAll(r => ReferenceEquals(r.owner, mb)); }
            }
            o.destroyed = true;
        }

        /// <summary>Runs the frames of that many unscaled seconds, or until the game quits.</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / FrameTime); n > 0 && !QuitRequested; n--) Frame();
        }
    }
}
