// Stand-in for Unity's player loop: calls the MonoBehaviour messages in Unity's order, runs coroutines,
// Invoke timers, simple 2D/3D rigidbody gravity and delayed Destroy. The host (the start, or a test)
// drives it with Tick(deltaTime). Plain C# written for this project, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        internal static float _time, _unscaledTime, _fixedTime;
        internal static float _deltaTime, _unscaledDeltaTime;
        internal static bool _inFixed;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get { return _inFixed ? fixedDeltaTime : _deltaTime; } }
        public static float unscaledDeltaTime { get { return _unscaledDeltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get { return _inFixed ? _fixedTime : _time; } }
        public static float unscaledTime { get { return _unscaledTime; } }
        /// <summary>
        /// Advances only when Tick is called, not with wall-clock time as in Unity, and always
        /// equals unscaledTime.
        /// </summary>
        public static float realtimeSinceStartup { get { return _unscaledTime; } }
        public static int frameCount { get; internal set; }
    }

    public static class EngineLoop
    {
        public sealed class Invocation
        {
            internal string method;
            internal float due;
        }

        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, float due)> _pendingDestroy = new List<(Object, float)>();
        static readonly List<Coroutine> _endOfFrame = new List<Coroutine>();
        static float _fixedAccumulator;

        internal static IEnumerable<GameObject> SceneObjects() { return _objects.Where(g => !g._destroyed).ToArray(); }
        /// <summary>Every live GameObject of the scene, in creation order (for the host's screen dump).</summary>
        public static GameObject[] AllGameObjects() { return SceneObjects().ToArray(); }

        internal static void Register(GameObject go)
        {
            if (!go._isAsset) _objects.Add(go);
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            catch (Exception e) { Report(e); }
        }
        static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Debug.LogException(e);
        }

        static void Call(MonoBehaviour mb, string name)
        {
            foreach (var m in Messages.All(mb.GetType(), name))
            {
                if (m.GetParameters().Length != 0) continue;
                Guard(() =>
                {
                    var r = m.Invoke(mb, null);
                    if (r is IEnumerator e && name == "Start") StartCoroutine(mb, e, name);
                });
                return;
            }
        }

        // ---- activation ----
        internal static void Added(Component c)
        {
            var go = c.gameObject;
            if (go._isAsset || !(c is MonoBehaviour mb)) return;
            _behaviours.Add(mb);
            if (go.activeInHierarchy) { go._wasActive = true; Wake(mb); }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb._destroyed) return;
            if (!mb._awoken) { mb._awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb._onEnabled && !mb._destroyed && mb.gameObject.activeInHierarchy) { mb._onEnabled = true; Call(mb, "OnEnable"); }
        }
        static void Sleep(MonoBehaviour mb)
        {
            if (mb._onEnabled) { mb._onEnabled = false; Call(mb, "OnDisable"); }
        }

        /// <summary>Applies a change of activeInHierarchy to the object and its children.</summary>
        internal static void RefreshActive(GameObject go)
        {
            if (go._isAsset || go._destroyed) return;
            bool now = go.activeInHierarchy;
            if (now != go._wasActive)
            {
                go._wasActive = now;
                foreach (var c in go._components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb._destroyed) continue;
                    if (now) Wake(mb);
                    else { Sleep(mb); foreach (var co in mb._coroutines.ToArray()) co.Stop(); }
                }
            }
            foreach (var child in go.transform._children.ToArray()) RefreshActive(child.gameObject);
        }

        internal static void RefreshEnabled(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || b.gameObject == null || b.gameObject._isAsset) return;
            if (!mb.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(mb); else Sleep(mb);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is GameObject g && g._isAsset || obj is Component c && c.gameObject != null && c.gameObject._isAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            _pendingDestroy.Add((obj, Time._time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform._children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go._components.ToArray()) DestroyComponent(c);
                go._destroyed = true;
                go.transform._destroyed = true;
                if (go.transform._parent != null) go.transform._parent._children.Remove(go.transform);
                _objects.Remove(go);
            }
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component. Destroy the GameObject instead.");
            else if (obj is Component comp)
            {
                DestroyComponent(comp);
                comp.gameObject?.RemoveComponent(comp);
            }
            else obj._destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            if (c is Transform) return;
            if (c is MonoBehaviour mb)
            {
                Sleep(mb);
                if (mb._awoken) Call(mb, "OnDestroy");
                foreach (var co in mb._coroutines.ToArray()) co.Stop();
                mb._invokes.Clear();
                _behaviours.Remove(mb);
            }
            c._destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, name);
            owner._coroutines.Add(co);
            Step(co);
            return co;
        }

        /// <summary>Runs the coroutine until its next yield, and decides when it resumes.</summary>
        static void Step(Coroutine co)
        {
            while (!co._done)
            {
                var top = co._stack.Peek();
                bool moved = false;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); co.Stop(); return; }
                if (co._done) return;
                if (!moved)
                {
                    co._stack.Pop();
                    if (co._stack.Count == 0) { co.Finish(); return; }
                    continue;
                }
                var y = top.Current;
                // a CustomYieldInstruction (WWW) is waited on from the next frame, as Unity does, not run as a nested routine
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co._stack.Push(nested); continue; }
                co._wait = y;
                co._waitStart = Time._time;
                co._waitFrame = Time.frameCount;
                if (y is WaitForEndOfFrame) _endOfFrame.Add(co);
                return;
            }
        }

        static bool Ready(Coroutine co, bool fixedPhase)
        {
            var w = co._wait;
            switch (w)
            {
                case null: return !fixedPhase && Time.frameCount > co._waitFrame;
                case WaitForFixedUpdate _: return fixedPhase;
                case WaitForEndOfFrame _: return false;
                case WaitForSeconds s: return !fixedPhase && Time._time >= co._waitStart + s.m_Seconds;
                case Coroutine other: return !fixedPhase && other._done;
                case CustomYieldInstruction c: return !fixedPhase && Time.frameCount > co._waitFrame && !c.keepWaiting;
                case AsyncOperation a: return !fixedPhase && a.isDone;
                default: return !fixedPhase && Time.frameCount > co._waitFrame;
            }
        }

        static void ResumeCoroutines(bool fixedPhase)
        {
            foreach (var mb in _behaviours.ToArray())
                foreach (var co in mb._coroutines.ToArray())
                    if (!co._done && !mb._destroyed && Ready(co, fixedPhase)) { co._wait = null; Step(co); }
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string method, float time)
        {
            mb._invokes.Add(new Invocation { method = method, due = Time._time + time });
        }
        static void RunInvokes()
        {
            foreach (var mb in _behaviours.ToArray())
            {
                foreach (var inv in mb._invokes.ToArray())
                {
                    if (mb._destroyed || Time._time < inv.due || !mb._invokes.Contains(inv)) continue;
                    mb._invokes.Remove(inv);
                    if (!Messages.Invoke(mb, inv.method, null, false))
                        Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + inv.method + " couldn't be called.");
                }
            }
        }

        // ---- frame ----
        static MonoBehaviour[] Live() { return _behaviours.Where(b => !b._destroyed && b.enabled && b._awoken && b.gameObject.activeInHierarchy).ToArray(); }

        static void Each(string message)
        {
            foreach (var mb in Live())
                if (!mb._destroyed && mb.enabled && mb.gameObject.activeInHierarchy && mb._started) Call(mb, message);
        }

        /// <summary>Runs one frame of the given real duration, in Unity's order.</summary>
        public static void Tick(float dt)
        {
            Time.frameCount++;
            Time._unscaledDeltaTime = dt;
            Time._unscaledTime += dt;
            Time._deltaTime = dt * Time.timeScale;
            Time._time += Time._deltaTime;

            foreach (var mb in Live())
                if (!mb._started && !mb._destroyed && mb.enabled && mb.gameObject.activeInHierarchy) { mb._started = true; Call(mb, "Start"); }

            _fixedAccumulator += Time._deltaTime;
            // There is no cap on fixed steps per frame, unlike Unity's Time.maximumDeltaTime, so
            // one large dt runs every step that fits: dt 1 with fixedDeltaTime 0.02 gives 50
            // FixedUpdate passes in one Tick.
            while (_fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                Time._fixedTime += Time.fixedDeltaTime;
                Time._inFixed = true;
                try
                {
                    Each("FixedUpdate");
                    Physics2D.Step(Time.fixedDeltaTime);
                    ResumeCoroutines(true);
                }
                finally { Time._inFixed = false; }
            }

            Each("Update");
            ResumeCoroutines(false);
            RunInvokes();
            Each("LateUpdate");

            foreach (var co in _endOfFrame.ToArray())
            {
                _endOfFrame.Remove(co);
                if (!co._done && co._wait is WaitForEndOfFrame) { co._wait = null; Step(co); }
            }

            foreach (var p in _pendingDestroy.ToArray())
            {
                if (p.due > Time._time) continue;
                _pendingDestroy.Remove(p);
                if (!p.obj._destroyed) DestroyNow(p.obj);
            }
        }

        /// <summary>Sends OnApplicationPause/OnApplicationQuit to every live behaviour, as the device does.</summary>
        public static void SendApplicationMessage(string message, object value = null)
        {
            foreach (var mb in Live()) Messages.Invoke(mb, message, value, false);
        }

        /// <summary>Destroys every object and resets the clocks and the static state that the engine holds.</summary>
        public static void Reset()
        {
            foreach (var go in _objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            _objects.Clear();
            _behaviours.Clear();
            _pendingDestroy.Clear();
            _endOfFrame.Clear();
            _fixedAccumulator = 0f;
            Time._time = Time._unscaledTime = Time._fixedTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
        }
    }

    // ---- yield instructions ----
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// A new operation already counts as done, unlike Unity's, which is done only once its work
        /// completes; Ready checks no frame for it, so a coroutine that yields it in Start,
        /// FixedUpdate or Update can resume in that same Tick.
        /// </summary>
        public bool isDone { get; internal set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly string _name;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal object _wait;
        internal float _waitStart;
        internal int _waitFrame;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            _owner = owner;
            _name = name;
            _stack.Push(routine);
        }
        internal void Stop() { Finish(); }
        internal void Finish()
        {
            _done = true;
            _owner._coroutines.Remove(this);
        }
    }
}
