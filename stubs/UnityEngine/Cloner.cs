// Object.Instantiate for the stand-in: clones a GameObject hierarchy with its components' fields.
// Values are copied shallowly; references to objects inside the cloned hierarchy (also inside arrays, lists,
// dictionaries and [Serializable] classes of serialized fields) point to the clones; delegates are not copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = original is Material mat ? new Material(mat) : original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component src, Component dst)>();
            GameObject root;
            Engine.s_Defer++;
            try
            {
                root = CloneTree(srcGo, map, pairs);
                root.name = srcGo.name + "(Clone)";
                foreach (var (src, dst) in pairs) CopyFields(src, dst, false, map, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
                var t = root.transform;
                if (parent != null) Engine.Reparent(t, parent);
                if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
                else if (parent != null && worldStays)
                {
                    var src = srcGo.transform;
                    t.position = src.position; t.rotation = src.rotation;
                }
            }
            finally { Engine.s_Defer--; }
            if (Engine.s_Defer == 0) Engine.ActivateTree(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer; go.tag = src.tag; go.isStatic = src.isStatic; go.hideFlags = src.hideFlags;
            map[src] = go;
            var st = src.transform; var dt = go.transform;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            map[st] = dt;
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var d = Engine.AddComponentRaw(go, c.GetType());
                if (c is Behaviour b) ((Behaviour)d).m_Enabled = b.m_Enabled;
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (var child in st.m_Children.ToArray())
            {
                if (child.gameObject.m_Destroyed) continue;
                var cc = CloneTree(child.gameObject, map, pairs);
                cc.transform.RawSetParent(dt);
            }
            return go;
        }

        /// readonly fields keep what the new object's constructor gave them, unless it was made without one
        static void CopyFields(object src, object dst, bool uninitialized, Dictionary<object, object> map, Dictionary<object, object> seen)
        {
            // Every instance field is copied here, private and [NonSerialized] ones included,
            // unlike Unity's Instantiate, which copies only serialized fields and leaves the rest
            // at what the clone's constructor and field initializers give.
            foreach (var f in SerialFields.InstanceFields(src.GetType()))
            {
                if ((f.IsInitOnly && !uninitialized) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                f.SetValue(dst, CloneValue(f.GetValue(src), SerialFields.IsSerialized(f), map, seen));
            }
        }

        static object CloneValue(object v, bool serialized, Dictionary<object, object> map, Dictionary<object, object> seen)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || v is string || type.IsValueType || v is Delegate || v is Type) return v;
            if (seen.TryGetValue(v, out var done)) return done;
            if (v is Array arr)
            {
                if (arr.Rank != 1) return v;
                var na = Array.CreateInstance(type.GetElementType(), arr.Length);
                seen[v] = na;
                for (int i = 0; i < arr.Length; i++) na.SetValue(CloneValue(arr.GetValue(i), serialized, map, seen), i);
                return na;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                seen[v] = nl;
                foreach (var e in (IList)v) nl.Add(CloneValue(e, serialized, map, seen));
                return nl;
            }
            // Dictionaries are cloned here, while Unity's serializer does not serialize Dictionary
            // fields, so a clone made by Unity keeps whatever its own initializer made.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var nd = (IDictionary)Activator.CreateInstance(type);
                seen[v] = nd;
                foreach (DictionaryEntry e in (IDictionary)v) nd[CloneValue(e.Key, false, map, seen)] = CloneValue(e.Value, serialized, map, seen);
                return nd;
            }
            if (serialized && type.IsDefined(typeof(SerializableAttribute), false) && !(v is IEnumerable))
            {
                var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                object n = ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
                seen[v] = n;
                CopyFields(v, n, ctor == null, map, seen);
                return n;
            }
            return v;
        }
    }

    internal static class SerialFields
    {
        const BindingFlags Decl = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        static bool IsEngineBase(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);

        /// Instance fields of the type and its bases, up to (not including) the engine's own base classes.
        internal static FieldInfo[] InstanceFields(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out var a)) return a;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && !IsEngineBase(t); t = t.BaseType) list.AddRange(t.GetFields(Decl));
                return s_Fields[type] = list.ToArray();
            }
        }

        /// What Unity's serializer would keep: public or [SerializeField], not [NonSerialized], not readonly.
        internal static bool IsSerialized(FieldInfo f)
            => !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
               && !typeof(Delegate).IsAssignableFrom(f.FieldType);
    }
}
