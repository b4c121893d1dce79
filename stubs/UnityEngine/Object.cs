// Stand-in for UnityEngine.Object: names, the "destroyed equals null" rule, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Declares no members, unlike Unity's HideFlags, which names flags such as HideAndDontSave;
    /// hideFlags here only stores whatever value is set.
    /// </summary>
    [Flags]
    public enum HideFlags { }

    public class Object
    {
        static int s_nextId = 1;
        internal int m_InstanceID = s_nextId++;
        internal bool m_Destroyed;
        string m_Name = "";
        public HideFlags hideFlags { get; set; }
        internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.m_InstanceID = s_nextId++; return o; }

        public string name
        {
            get { if (this is Component c) return c.gameObject != null ? c.gameObject.name : ""; return m_Name; }
            set { if (this is Component c) { if (c.gameObject != null) c.gameObject.name = value; } else m_Name = value ?? ""; }
        }

        public override int GetHashCode() => m_InstanceID;
        public override bool Equals(object other) => other is Object o ? this == o : (other == null && !IsAlive(this));
        public override string ToString() => $"{name} ({GetType().FullName})";

        internal static bool IsAlive(Object o) => (object)o != null && !o.m_Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = !IsAlive(a), bn = !IsAlive(b);
            if (an && bn) return true;
            if (an || bn) return false;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => IsAlive(o);

        // ---- Instantiate ----
        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, true, position, rotation);

        // ---- Destroy ----
        public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
        public static void DestroyObject(Object obj) => Engine.Destroy(obj, 0f);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            // Marks the root of the target's hierarchy even when the target is a child, whereas
            // Unity applies DontDestroyOnLoad only to root objects and warns otherwise.
            go.transform.root.gameObject.m_DontDestroy = true;
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object FindObjectOfType(Type type) => Engine.FindObjects(type, false).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type) => Engine.FindObjects(type, false).ToArray();
    }
}
