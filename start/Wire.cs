// The start: the host's part of Unity's job. Wire completes a component as Unity's inspector and
// scene loading would: every serialized field that is still empty gets Unity's default (strings "",
// empty arrays and lists, new [Serializable] objects), and every empty field of an object type gets
// a child object of its own named after the field (a GameObject, a Transform, or a child carrying
// that component, itself wired in turn). Objects named in Shared are used instead of new children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Wire
{
    const int MaxDepth = 4;
    static readonly Assembly GameAssembly = typeof(ZGUIManager).Assembly;

    /// <summary>Scene objects that a field of their type points at, instead of a new child.</summary>
    public static readonly Dictionary<Type, Component> Shared = new Dictionary<Type, Component>();

    public static GameObject Child(Transform parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component { return (T)Add(go, typeof(T), 0); }

    static Component Add(GameObject go, Type type, int depth)
    {
        var c = go.GetComponent(type) ?? go.AddComponent(type);
        if (depth == 0) Share(c);
        if (c is NGUILabelChange change)
        {
            change._item = change._item ?? new NGUILabelChangeItem();
            change._item.Label = go.GetComponent<UILabel>() ?? go.AddComponent<UILabel>();
        }
        Fill(c, go.transform, depth);
        return c;
    }

    /// <summary>A game component that the scene makes itself is the one that fields of its type point at.</summary>
    public static void Share(Component c)
    {
        if (!Resources.BuildingAssets && c.GetType().Assembly == GameAssembly && !Shared.ContainsKey(c.GetType())) Shared[c.GetType()] = c;
    }

    /// <summary>Fills the empty serialized fields of a component or a [Serializable] object.</summary>
    public static void Fill(object target, Transform host, int depth = 0)
    {
        for (var t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
        {
            bool game = t.Assembly == GameAssembly;
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsNotSerialized || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                if (!game && !(target is UIInput && f.Name == "label")) continue;
                var value = f.GetValue(target);
                if (value is IList list && !(value is Array a && a.Rank != 1)) FillElements(list, f.FieldType, f.Name, host, depth);
                if (value is Object o ? o != null : value != null) continue;
                // what the inspector hides, the scene cannot set: only Unity's defaults
                if (f.GetCustomAttribute<HideInInspector>() != null && (typeof(Object).IsAssignableFrom(f.FieldType) || depth >= MaxDepth)) continue;
                var made = Make(f.FieldType, f.Name, host, depth);
                if (made != null) f.SetValue(target, made);
            }
        }
    }

    /// <summary>Serialized arrays and lists of [Serializable] objects hold an instance in every slot.</summary>
    static void FillElements(IList list, Type type, string field, Transform host, int depth)
    {
        var element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
        if (element == null || element.IsValueType || typeof(Object).IsAssignableFrom(element) || !element.IsSerializable || element.GetConstructor(Type.EmptyTypes) == null) return;
        for (int i = 0; i < list.Count; i++)
            if (list[i] == null) list[i] = Make(element, field + i, host, depth);
    }

    public static string NameOf(string field) { return field.TrimStart('_'); }

    static object Make(Type type, string field, Transform host, int depth)
    {
        if (type == typeof(string)) return "";
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
        if (typeof(Delegate).IsAssignableFrom(type)) return null;
        if (depth >= MaxDepth) return null;
        if (type == typeof(GameObject)) return Child(host, NameOf(field)).gameObject;
        if (type == typeof(Transform)) return Child(host, NameOf(field)).transform;
        if (typeof(Component).IsAssignableFrom(type))
        {
            if (Shared.TryGetValue(type, out var shared)) return shared;
            // characters, blocks and gauges are made by the game's code, not placed under a panel
            if (type.IsAbstract || type == typeof(Camera) || typeof(ZGCharacter).IsAssignableFrom(type) || typeof(ZGBlock).IsAssignableFrom(type) || type == typeof(ZGMonsterHpGauge)) return null;
            return Add(Child(host, NameOf(field)), type, depth + 1);
        }
        if (!type.IsValueType && !type.IsAbstract && type.IsSerializable && !typeof(Object).IsAssignableFrom(type)
            && type.GetConstructor(Type.EmptyTypes) != null)
        {
            var obj = Activator.CreateInstance(type);
            var holder = Child(host, NameOf(field)).transform;
            Fill(obj, holder, depth + 1);
            if (holder.childCount == 0) Object.DestroyImmediate(holder.gameObject);
            return obj;
        }
        return null;
    }

    /// <summary>Sets a field by name (public or not), as the inspector would.</summary>
    public static void Set(object target, string field, object value)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, value); return; }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }
}
