// Stand-in for the Unity engine (UnityEngine.MonoBehaviour and the yield instructions): message methods found
// by name on the class and its bases, coroutines and Invoke, driven by UnityEngine.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, live, started;

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; break; }
            return methods[(type, name)] = m;
        }

        // Calls a message method if the class has one; an exception is logged and the caller goes on.
        internal bool Send(string message, object arg = null)
        {
            var m = Find(GetType(), message);
            if (m == null) return false;
            var ps = m.GetParameters();
            try { m.Invoke(this, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        // Awake the first time the object is active, then OnEnable/OnDisable as active and enabled change.
        internal void Sync(bool active)
        {
            if (destroyed || go.asset) return;
            if (!active) Host.StopRoutines(this);
            if (active && !awoken)
            {
                awoken = true;
                Host.behaviours.Add(this);
                Send("Awake");
                if (destroyed) return;
                active = go.activeInHierarchy;
            }
            bool want = active && on && awoken;
            if (want == live) return;
            live = want;
            Send(want ? "OnEnable" : "OnDisable");
        }

        internal void Teardown()
        {
            if (live) { live = false; Send("OnDisable"); }
            Host.StopRoutines(this);
            Host.CancelInvokes(this, null);
            if (awoken) Send("OnDestroy");
            Host.behaviours.Remove(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Host.Start(this, routine);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

        public void Invoke(string methodName, float time)
        {
            var m = Find(GetType(), methodName);
            if (m == null || m.GetParameters().Length != 0) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
            else Host.invokes.Add(new Host.Call { owner = this, name = methodName, method = m, due = Time.time + time, frame = Time.frameCount });
        }
        public void CancelInvoke(string methodName) { Host.CancelInvokes(this, methodName); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal double until;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal float prog;
        public virtual bool isDone { get { return done; } }
        public virtual float progress { get { return done ? 1f : prog; } }
        protected internal void SetProgress(float value) { prog = value; }
        protected internal void Complete() { done = true; prog = 1f; }
    }
}
