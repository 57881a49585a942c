// Stand-in for the Unity engine's player loop: the host API that example/ and the tests drive (run frames,
// press a key, pause, post work from other threads, reset), and the frame loop behind the messages
// (OnWillRenderObject once a frame for objects with a Renderer), coroutines, Invoke and Destroy.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        internal class Call { public MonoBehaviour owner; public string name; public System.Reflection.MethodInfo method; public double due; public int frame; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Call> invokes = new List<Call>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        internal static int mainThread = Thread.CurrentThread.ManagedThreadId;

        public static bool QuitRequested { get; internal set; }
        public static event Action OnReset;

        public static void Post(Action a) { posted.Enqueue(a); }

        public static void PressKey(KeyCode k) { lock (keysPressed) keysPressed.Add(k); }

        public static void Pause(bool paused)
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.go.activeInHierarchy) b.Send("OnApplicationPause", paused);
        }

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }

        public static bool RunUntil(Func<bool> done, int maxFrames = 6000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                Frame();
            }
            return done();
        }

        public static void Frame()
        {
            mainThread = Thread.CurrentThread.ManagedThreadId;
            Time.Advance();
            lock (keysPressed) { keysDown.UnionWith(keysPressed); keysPressed.Clear(); }
            while (posted.TryDequeue(out var a)) Guard(a);

            for (int pass = 0; pass < 10; pass++)
            {
                var fresh = behaviours.Where(b => b.live && !b.started).ToArray();
                if (fresh.Length == 0) break;
                foreach (var b in fresh)
                    if (b.live && !b.started) { b.started = true; b.Send("Start"); }
            }
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it on a fixed
            // timestep, so zero or several times in one frame.
            Each("FixedUpdate");
            Each("Update");

            foreach (var c in invokes.ToArray())
                if (c.frame < Time.frameCount && Time.now >= c.due && invokes.Remove(c) && !c.owner.destroyed)
                    Guard(() => c.method.Invoke(c.owner, null));
            foreach (var r in routines.ToArray())
                if (!r.done && !(r.wait is WaitForEndOfFrame) && Ready(r)) Step(r);

            Each("LateUpdate");
            // Sent once a frame to every such behaviour whatever its visibility, whereas Unity
            // sends OnWillRenderObject for each camera that renders the object and not at all when
            // none does.
            foreach (var b in behaviours.ToArray())
                if (b.live && b.started && !b.destroyed && MonoBehaviour.Find(b.GetType(), "OnWillRenderObject") != null && b.GetComponent<Renderer>() != null)
                    b.Send("OnWillRenderObject");
            // OnGUI is called once per frame here, whereas Unity calls it once for each GUI event,
            // so usually several times a frame.
            Each("OnGUI");

            foreach (var r in routines.ToArray())
                if (!r.done && r.wait is WaitForEndOfFrame) Step(r);
            routines.RemoveAll(r => r.done);
            foreach (var d in doomed.ToArray())
                if (d.Value <= Time.now && doomed.Remove(d)) d.Key.DestroyNow();
            if (QuitRequested)
                foreach (var g in objects.ToArray()) if (g.transform.p == null) g.DestroyNow();
            keysDown.Clear();
        }

        static void Each(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (b.live && b.started && !b.destroyed) b.Send(message);
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e is System.Reflection.TargetInvocationException t ? t.InnerException : e); }
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (doomed.Any(d => ReferenceEquals(d.Key, obj))) return;
            doomed.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Coroutine { owner = owner };
            r.stack.Push(body);
            routines.Add(r);
            Step(r);
            return r;
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (var r in routines) if (r.owner == owner) r.done = true;
        }

        internal static void CancelInvokes(MonoBehaviour owner, string name)
        {
            invokes.RemoveAll(c => ReferenceEquals(c.owner, owner) && (name == null || c.name == name));
        }

        static bool Ready(Coroutine r)
        {
            if (r.frame >= Time.frameCount) return false;
            switch (r.wait)
            {
                case WaitForSeconds _: return Time.now >= r.until;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case AsyncOperation op: return op.isDone;
                case Coroutine c: return c.done;
                default: return true;
            }
        }

        // Runs the coroutine to its next yield; a yielded IEnumerator runs nested, to its end, first.
        static void Step(Coroutine r)
        {
            while (!r.done)
            {
                if (r.owner.destroyed) { r.done = true; return; }
                var top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { r.done = true; Debug.LogException(e); return; }
                if (!more)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0) r.done = true;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { r.stack.Push(nested); continue; }
                r.wait = y;
                r.frame = Time.frameCount;
                if (y is WaitForSeconds w) r.until = Time.now + w.seconds;
                return;
            }
        }

        public static void Reset()
        {
            for (int pass = 0; pass < 5 && objects.Count > 0; pass++)
                foreach (var g in objects.OrderBy(o => o.transform.p == null ? 0 : 1).ToArray()) Guard(g.DestroyNow);
            objects.Clear(); behaviours.Clear(); invokes.Clear(); routines.Clear(); doomed.Clear();
            while (posted.TryDequeue(out _)) { }
            lock (keysPressed) keysPressed.Clear();
            keysDown.Clear();
            QuitRequested = false;
            Time.Clear();
            Application.Clear();
            Camera.all.Clear();
            OnReset?.Invoke();
        }
    }
}
