// Stand-in for NGUI's EventDelegate and NGUITools: plain C# written for this project from the game's
// calls and the host's needs, not NGUI's code. An EventDelegate is an inspector-style call (target
// behaviour + method name + parameters), kept in serialized fields so that Instantiate copies it with the
// target remapped into the copy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Calls a method, chosen by name on a target behaviour through reflection, and converts each
/// stored argument to that method's parameter type. Lists of these calls run in order, skipping
/// disabled targets, and NGUITools finds a component on an object or its parents.
/// </summary>
[Serializable]
public class EventDelegate
{
    /// <summary>An argument of an inspector-style call: an object.</summary>
    [Serializable]
    public class Parameter
    {
        public Object obj;

        public Parameter() { }

        /// <summary>
        /// This value is just the stored object, and there is no setter; NGUI's Parameter can also
        /// hold a plain value or read a named field or property of obj.
        /// </summary>
        public object value
        {
            get { return obj; }
        }
    }

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [SerializeField] Parameter[] mParameters;

    [NonSerialized] MethodInfo mMethod;

    public EventDelegate() { }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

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
    }

    public bool isValid
    {
        get { return mTarget != null && !string.IsNullOrEmpty(mMethodName); }
    }

    /// <summary>Valid, and its target (if it has one) is a live, enabled behaviour.</summary>
    public bool isEnabled
    {
        get
        {
            object owner = mTarget;
            if (owner is Behaviour b) return b != null && b.enabled;
            if (owner is Object o) return o != null;
            return isValid;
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
        if (obj is EventDelegate d)
        {
            return mTarget == d.mTarget && mMethodName == d.mMethodName;
        }
        return false;
    }
    public override int GetHashCode() { return (mMethodName ?? "").GetHashCode(); }
    public override string ToString()
    {
        if (mTarget != null) return mTarget.GetType().Name + "." + mMethodName;
        return "[delegate]";
    }

    // ---- lists ----
    public static void Execute(List<EventDelegate> list)
    {
        // Unlike NGUI, there is no oneShot flag, so a delegate is never removed from the list
        // after it runs.
        if (list == null) return;
        foreach (var del in list.ToArray())
        {
            if (del == null || !list.Contains(del)) continue;
            if (del.isEnabled) del.Execute();
        }
    }
}

public static class NGUITools
{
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
}
