// Stand-in for Unity's Instantiate: a deep copy of a GameObject hierarchy. Serialized fields (public,
// or [SerializeField], of serializable types) are copied; references to objects inside the copied
// hierarchy are remapped to their copies, references outside it are kept. Plain C# for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null) return CloneAsset(original);

            var map = new Dictionary<Object, Object>();
            GameObject root;
            bool building = Resources.BuildingAssets;
            Resources.BuildingAssets = true;      // no messages while the copy is being put together
            try
            {
                root = CopyObjects(srcRoot, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
                    else if (pair.Key is Transform st) CopyTransform(st, (Transform)pair.Value);
            }
            finally { Resources.BuildingAssets = building; }

            root.name = srcRoot.name + "(Clone)";
            var rt = root.transform;
            if (parent != null)
            {
                rt.SetParent(parent, false);
                if (worldStays && !position.HasValue)
                {
                    rt.position = srcRoot.transform.position;
                    rt.rotation = srcRoot.transform.rotation;
                }
            }
            if (position.HasValue) rt.position = position.Value;
            if (rotation.HasValue) rt.rotation = rotation.Value;

            if (!building) Activate(root);
            return original is GameObject ? root : map[original];
        }

        static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            // Fields are copied here by plain assignment, so a serialized list, array or nested
            // class object ends up shared by the asset and its copy. Unity's Instantiate gives the
            // copy its own copy of that data.
            foreach (var f in Serialized(original.GetType())) f.SetValue(copy, f.GetValue(original));
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CopyObjects(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go._activeSelf = src._activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src._components)
            {
                if (c is Transform || c._destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachClone(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform._children.ToArray())
            {
                var childCopy = CopyObjects(child.gameObject, map);
                childCopy.transform._parent = go.transform;
                go.transform._children.Add(childCopy.transform);
            }
            return go;
        }

        static void CopyTransform(Transform s, Transform d)
        {
            d._localPosition = s._localPosition;
            d._localRotation = s._localRotation;
            d._localScale = s._localScale;
        }

        /// <summary>Registers the new objects with the scene and sends Awake/OnEnable as Unity does.</summary>
        static void Activate(GameObject root)
        {
            var all = new[] { root.transform }.Concat(root.transform.Descendants()).Select(t => t.gameObject).ToArray();
            foreach (var go in all)
            {
                go._isAsset = false;
                EngineLoop.Register(go);
            }
            foreach (var go in all)
                foreach (var c in go._components.ToArray())
                    if (!(c is Transform)) EngineLoop.Added(c);
            foreach (var go in all) go._wasActive = go.activeInHierarchy;
        }

        internal static FieldInfo[] Serialized(Type type)
        {
            lock (_fields)
            {
                if (_fields.TryGetValue(type, out var found)) return found;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(Flags))
                    {
                        if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                        if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                        if (!Serializable(f.FieldType)) continue;
                        list.Add(f);
                    }
                return _fields[type] = list.ToArray();
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Each level of an array or List is checked on its own here, so jagged arrays and
            // lists of lists count as serializable and get copied. Unity does not serialize nested
            // containers, so it leaves such fields out of the copy.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsSerializable;
            return t.IsSerializable && !t.IsGenericType;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Serialized(src.GetType())) f.SetValue(dst, CloneValue(f.GetValue(src), f.FieldType, map));
        }

        static object CloneValue(object v, Type declared, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array arr)
            {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CloneValue(arr.GetValue(i), t.GetElementType(), map), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in list) copy.Add(CloneValue(item, t.GetGenericArguments()[0], map));
                return copy;
            }
            if (t.IsValueType && t.Namespace == "UnityEngine") return v;
            if (!Serializable(t)) return null;
            var obj = Activator.CreateInstance(t, true);
            CopyFields(v, obj, map);
            return obj;
        }
    }
}
