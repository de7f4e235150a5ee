// Stand-in for NGUI's EventDelegate and NGUITools: plain C# written for this project from the game's
// calls and the host's needs, not NGUI's code. An EventDelegate is either a C# callback or an
// inspector-style call (target behaviour + method name + parameters), kept in serialized fields so that
// Instantiate copies it with the target remapped into the copy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    /// <summary>An argument of an inspector-style call: the object itself, or one of its fields/properties.</summary>
    [Serializable]
    public class Parameter
    {
        public Object obj;
        public string field;
        [NonSerialized] object mValue;
        [NonSerialized] bool mIsRaw;

        public Parameter() { }
        public Parameter(Object obj, string field) { this.obj = obj; this.field = field; }
        public Parameter(object value) { mValue = value; mIsRaw = true; }

        public object value
        {
            get
            {
                if (mIsRaw) return mValue;
                if (string.IsNullOrEmpty(this.field) || obj == null) return obj;
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                var f = obj.GetType().GetField(this.field, flags);
                if (f != null) return f.GetValue(obj);
                var p = obj.GetType().GetProperty(this.field, flags);
                return p == null ? null : p.GetValue(obj, null);
            }
            set { mValue = value; mIsRaw = true; obj = value as Object; }
        }
    }

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [SerializeField] Parameter[] mParameters;
    public bool oneShot;

    [NonSerialized] Callback mCallback;
    [NonSerialized] MethodInfo mMethod;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mCallback = null; mMethod = null; } }
    public string methodName { get { return mMethodName; } set { mMethodName = value; mCallback = null; mMethod = null; } }

    /// <summary>The call's arguments; made to fit the method's parameter count when the method is known.</summary>
    public Parameter[] parameters
    {
        get
        {
            var m = Method();
            int n = m == null ? (mParameters == null ? 0 : mParameters.Length) : m.GetParameters().Length;
            if (mParameters == null || mParameters.Length != n)
            {
                var old = mParameters ?? new Parameter[0];
                mParameters = new Parameter[n];
                for (int i = 0; i < n; i++) mParameters[i] = i < old.Length ? old[i] : new Parameter();
            }
            return mParameters;
        }
        set { mParameters = value; }
    }

    public bool isValid
    {
        get { return mCallback != null || mTarget != null && !string.IsNullOrEmpty(mMethodName); }
    }

    /// <summary>Valid, and its target (if it has one) is a live, enabled behaviour.</summary>
    public bool isEnabled
    {
        get
        {
            object owner = mCallback != null ? mCallback.Target : mTarget;
            if (owner is Behaviour b) return b != null && b.enabled;
            if (owner is Object o) return o != null;
            return isValid;
        }
    }

    public void Set(Callback call)
    {
        Clear();
        if (call == null) return;
        mCallback = call;
        // A named method of a behaviour is also kept by name, so that a copy made by Instantiate calls its own copy.
        if (call.Target is MonoBehaviour mb && !call.Method.Name.Contains("<"))
        {
            mTarget = mb;
            mMethodName = call.Method.Name;
        }
    }

    public void Set(MonoBehaviour target, string methodName)
    {
        Clear();
        mTarget = target;
        mMethodName = methodName;
    }

    public void Clear()
    {
        mTarget = null;
        mMethodName = null;
        mParameters = null;
        mCallback = null;
        mMethod = null;
    }

    MethodInfo Method()
    {
        if (mMethod != null && mMethod.DeclaringType.IsInstanceOfType(mTarget)) return mMethod;
        mMethod = null;
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return null;
        int wanted = mParameters == null ? -1 : mParameters.Length;
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        var all = new List<MethodInfo>();
        for (var t = mTarget.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            all.AddRange(t.GetMethods(flags).Where(m => m.Name == mMethodName && !m.IsGenericMethodDefinition));
        mMethod = all.FirstOrDefault(m => m.GetParameters().Length == wanted)
               ?? all.FirstOrDefault(m => m.GetParameters().Length == 0)
               ?? all.FirstOrDefault();
        return mMethod;
    }

    /// <summary>Calls the delegate; true if something was called.</summary>
    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        var m = Method();
        if (m == null)
        {
            if (mTarget != null && !string.IsNullOrEmpty(mMethodName))
                Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType().Name);
            return false;
        }
        var ps = m.GetParameters();
        object[] args = null;
        if (ps.Length > 0)
        {
            args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                object v = mParameters != null && i < mParameters.Length && mParameters[i] != null ? mParameters[i].value : null;
                args[i] = Convert(v, ps[i]);
            }
        }
        try { m.Invoke(mTarget, args); }
        catch (TargetInvocationException e) when (e.InnerException != null) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        return true;
    }

    static object Convert(object v, ParameterInfo p)
    {
        var t = p.ParameterType;
        if (v == null || v is Object o && o == null)
            return p.HasDefaultValue ? p.DefaultValue : t.IsValueType ? Activator.CreateInstance(t) : null;
        if (t.IsInstanceOfType(v)) return v;
        if (v is Component c && typeof(Component).IsAssignableFrom(t)) return c.GetComponent(t);
        if (v is GameObject g && typeof(Component).IsAssignableFrom(t)) return g.GetComponent(t);
        if (v is Component c2 && t == typeof(GameObject)) return c2.gameObject;
        if (t.IsEnum) return Enum.ToObject(t, v);
        return System.Convert.ChangeType(v, t);
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return !isValid;
        if (obj is Callback cb) return mCallback != null ? mCallback.Equals(cb) : mTarget == (cb.Target as Object) && mMethodName == cb.Method.Name;
        if (obj is EventDelegate d)
        {
            if (mCallback != null && d.mCallback != null) return mCallback.Equals(d.mCallback);
            return mTarget == d.mTarget && mMethodName == d.mMethodName;
        }
        return false;
    }
    public override int GetHashCode() { return (mMethodName ?? "").GetHashCode(); }
    public override string ToString()
    {
        if (mTarget != null) return mTarget.GetType().Name + "." + mMethodName;
        return mCallback != null ? mCallback.Method.Name : "[delegate]";
    }

    // ---- lists ----
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var del in list.ToArray())
        {
            if (del == null || !list.Contains(del)) continue;
            if (del.isEnabled) del.Execute();
            if (del.oneShot) list.Remove(del);
        }
    }

    public static bool IsValid(List<EventDelegate> list) { return list != null && list.Any(d => d != null && d.isValid); }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        var del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }
    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        list.Add(del);
    }
    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        var found = list.FirstOrDefault(d => d != null && d.Equals(callback));
        if (found != null) return found;
        var del = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(del);
        return del;
    }
    public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev.oneShot); }
    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return;
        if (list.Any(d => d != null && d.Equals(ev))) return;
        ev.oneShot = oneShot;
        list.Add(ev);
    }
    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        var found = list.FirstOrDefault(d => d != null && d.Equals(callback));
        return found != null && list.Remove(found);
    }
    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null) return false;
        var found = list.FirstOrDefault(d => d != null && d.Equals(ev));
        return found != null && list.Remove(found);
    }
}

public static class NGUITools
{
    /// <summary>A new empty object under the parent, at its origin, on its layer.</summary>
    public static GameObject AddChild(GameObject parent)
    {
        var go = new GameObject();
        Place(go, parent);
        return go;
    }

    /// <summary>A copy of the prefab under the parent, at its origin with no rotation and unit scale, on its layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab);
        Place(go, parent);
        return go;
    }

    static void Place(GameObject go, GameObject parent)
    {
        if (go == null || parent == null) return;
        var t = go.transform;
        t.SetParent(parent.transform, false);
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
    public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

    /// <summary>The first T on the object or one of its parents, active or not.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (var t = go == null ? null : go.transform; t != null; t = t.parent)
        {
            var c = t.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }
    public static T FindInParents<T>(Transform trans) where T : Component { return trans == null ? null : FindInParents<T>(trans.gameObject); }
}
