// The stand-in's own engine core (not a Unity API): object registry, life cycle in Unity's order,
// coroutines, Invoke, deferred Destroy, SendMessage, exceptions. Driven by StandInHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static int s_BuildingAsset;   // > 0: new GameObjects belong to a prefab asset
        internal static int s_Defer;           // > 0: Awake/OnEnable wait for the end of a scene build or clone

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly List<(Object obj, float time)> s_DelayedDestroy = new List<(Object, float)>();
        internal static bool s_InFrame;

        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void ResetAll()
        {
            foreach (var go in s_Objects.ToArray()) { go.m_Destroyed = true; foreach (var c in go.m_Components) c.m_Destroyed = true; }
            foreach (var mb in s_Behaviours) mb.m_Destroyed = true;
            s_Objects.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear();
            s_PendingDestroy.Clear(); s_DelayedDestroy.Clear();
            s_BuildingAsset = 0; s_Defer = 0; s_InFrame = false;
        }

        internal static void Register(GameObject go) { if (!go.m_IsAsset) s_Objects.Add(go); }
        internal static IEnumerable<GameObject> SceneObjects() => s_Objects.Where(g => !g.m_Destroyed).ToArray();

        // ---------------- reflection ----------------
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue(key, out var m)) return m;
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                {
                    m = t.GetMethods(Inst).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == paramCount && !x.IsGenericMethodDefinition);
                    if (m != null) break;
                }
                s_Methods[key] = m;
                return m;
            }
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { ReportException(e); return null; }
        }

        /// The life-cycle methods a script type declares (found once per type).
        internal sealed class Hooks
        {
            public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy;
            static readonly Dictionary<Type, Hooks> s_Cache = new Dictionary<Type, Hooks>();
            internal static Hooks Of(Type t)
            {
                lock (s_Cache)
                {
                    if (s_Cache.TryGetValue(t, out var h)) return h;
                    return s_Cache[t] = new Hooks
                    {
                        Awake = FindMethod(t, "Awake", 0), OnEnable = FindMethod(t, "OnEnable", 0), Start = FindMethod(t, "Start", 0),
                        FixedUpdate = FindMethod(t, "FixedUpdate", 0), Update = FindMethod(t, "Update", 0), LateUpdate = FindMethod(t, "LateUpdate", 0),
                        OnDisable = FindMethod(t, "OnDisable", 0), OnDestroy = FindMethod(t, "OnDestroy", 0),
                    };
                }
            }
        }

        /// Calls a life-cycle method (no arguments); an IEnumerator result becomes a coroutine.
        internal static void Call(MonoBehaviour mb, MethodInfo m)
        {
            // Any life-cycle method returning an IEnumerator becomes a coroutine here, while Unity
            // runs Start that way but rejects Update, FixedUpdate and LateUpdate declared as
            // coroutines.
            if (m == null) return;
            var r = Invoke(m, mb, Array.Empty<object>());
            if (r is IEnumerator e) StartCoroutine(mb, e);
        }

        static readonly HashSet<string> s_Reported = new HashSet<string>();
        /// Prints a script's exception to stderr as Unity logs it (message and the script's stack), once per distinct text.
        internal static void ReportException(Exception e)
        {
            if (e is TargetInvocationException tie && tie.InnerException != null) e = tie.InnerException;
            StandInHost.Exceptions.Add(e);
            var lines = (e.StackTrace ?? "").Split('\n').Select(l => l.TrimEnd('\r'))
                .TakeWhile(l => !l.Contains(" System.Reflection.") && !l.Contains(" InvokeStub_") && !l.Contains(" UnityEngine.Engine."));
            string text = e.GetType().FullName + ": " + e.Message + "\n" + string.Join("\n", lines);
            if (e.InnerException != null) text += "\n ---> " + e.InnerException.GetType().FullName + ": " + e.InnerException.Message;
            // An exception text already printed is not printed again, though it is still added to
            // StandInHost.Exceptions, whereas Unity logs each occurrence.
            lock (s_Reported) if (!s_Reported.Add(text)) return;
            Console.Error.WriteLine(text);
        }

        // ---------------- components and activation ----------------
        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError($"AddComponent: '{type}' is not a component type");
                return null;
            }
            if (type == typeof(Transform)) return go.transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (t != null && !t.IsAbstract && go.GetComponent(t) == null) AddComponent(go, t);
            var c = AddComponentRaw(go, type);
            if (c is MonoBehaviour mb && s_Defer == 0 && !go.m_IsAsset && go.activeInHierarchy)
            {
                Awaken(mb);
                if (!mb.m_Destroyed && mb.m_Enabled && go.activeInHierarchy && !mb.m_OnEnabled) { mb.m_OnEnabled = true; Call(mb, mb.m_Hooks.OnEnable); }
            }
            return c;
        }

        internal static Component AddComponentRaw(GameObject go, Type type)
        {
            var c = go.AttachRaw(type);
            if (c is MonoBehaviour mb && !go.m_IsAsset) s_Behaviours.Add(mb);
            return c;
        }

        static void Awaken(MonoBehaviour mb)
        {
            if (mb.m_Awoken) return;
            mb.m_Awoken = true;
            Call(mb, mb.m_Hooks.Awake);
        }

        /// Awake and OnEnable for every component of an active hierarchy that has not had them yet.
        internal static void ActivateTree(GameObject go)
        {
            if (s_Defer > 0 || go.m_IsAsset || go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                if (!go.activeInHierarchy) return;
                Awaken(mb);
                if (!mb.m_Destroyed && mb.m_Enabled && !mb.m_OnEnabled && go.activeInHierarchy) { mb.m_OnEnabled = true; Call(mb, mb.m_Hooks.OnEnable); }
            }
            foreach (var child in go.transform.m_Children.ToArray()) ActivateTree(child.gameObject);
        }

        /// OnDisable for every enabled component of a hierarchy that has gone inactive; its coroutines stop.
        static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                StopCoroutines(mb, _ => true);
                if (mb.m_OnEnabled) { mb.m_OnEnabled = false; Call(mb, mb.m_Hooks.OnDisable); }
            }
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) DeactivateTree(child.gameObject);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_ActiveSelf == value || go.m_Destroyed) return;
            bool was = go.activeInHierarchy;
            go.m_ActiveSelf = value;
            bool now = go.activeInHierarchy;
            if (go.m_IsAsset || was == now) return;
            if (now) ActivateTree(go); else DeactivateTree(go);
        }

        internal static void Reparent(Transform t, Transform parent)
        {
            var go = t.gameObject;
            bool was = go.activeInHierarchy;
            t.RawSetParent(parent);
            bool now = go.activeInHierarchy;
            if (go.m_IsAsset || was == now) return;
            if (now) ActivateTree(go); else DeactivateTree(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.gameObject == null || mb.gameObject.m_IsAsset || mb.m_Destroyed) return;
            if (!mb.gameObject.activeInHierarchy || !mb.m_Awoken) return;
            if (mb.m_Enabled && !mb.m_OnEnabled) { mb.m_OnEnabled = true; Call(mb, mb.m_Hooks.OnEnable); }
            else if (!mb.m_Enabled && mb.m_OnEnabled) { mb.m_OnEnabled = false; Call(mb, mb.m_Hooks.OnDisable); }
        }

        // ---------------- destroy ----------------
        internal static void Destroy(Object obj, float t)
        {
            if (!Object.IsAlive(obj)) return;
            if (t > 0f) { s_DelayedDestroy.Add((obj, Time.time + t)); return; }
            if (obj is GameObject g) { if (g.m_PendingDestroy) return; g.m_PendingDestroy = true; }
            if (!s_PendingDestroy.Contains(obj)) s_PendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && !go.m_IsAsset) DeactivateTree(go);
                var all = new List<GameObject>();
                CollectTree(go, all);
                foreach (var g in all)
                    foreach (var c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && !mb.m_Destroyed) { if (mb.m_OnEnabled) { mb.m_OnEnabled = false; Call(mb, mb.m_Hooks.OnDisable); } if (mb.m_Awoken) { mb.m_Awoken = false; Call(mb, mb.m_Hooks.OnDestroy); } }
                go.transform.RawSetParent(null);
                foreach (var g in all)
                {
                    foreach (var c in g.m_Components) KillComponent(c);
                    g.m_Destroyed = true;
                    s_Objects.RemoveRef(g);
                }
            }
            else if (obj is Component comp)
            {
                if (comp is Transform) { Debug.LogError("Destroying the Transform component is not allowed."); return; }
                if (comp is MonoBehaviour mb)
                {
                    if (mb.m_OnEnabled) { mb.m_OnEnabled = false; Call(mb, mb.m_Hooks.OnDisable); }
                    if (mb.m_Awoken) { mb.m_Awoken = false; Call(mb, mb.m_Hooks.OnDestroy); }
                }
                KillComponent(comp);
                comp.gameObject?.m_Components.RemoveRef(comp);
            }
            else obj.m_Destroyed = true;
        }

        static void CollectTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var c in go.transform.m_Children.ToArray()) CollectTree(c.gameObject, all);
        }

        static void KillComponent(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, _ => true);
                s_Behaviours.RemoveRef(mb);
            }
        }

        internal static void FlushDestroys()
        {
            for (int i = 0; i < s_DelayedDestroy.Count; i++)
                if (s_DelayedDestroy[i].time <= Time.time) { Destroy(s_DelayedDestroy[i].obj, 0f); s_DelayedDestroy.RemoveAt(i--); }
            while (s_PendingDestroy.Count > 0)
            {
                var list = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        // ---------------- find ----------------
        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject))
                return SceneObjects().Where(g => includeInactive || g.activeInHierarchy);
            // Other Object types, such as assets, give an empty result here, while Unity's find
            // functions also return loaded objects of those types.
            if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
                return SceneObjects().Where(g => includeInactive || g.activeInHierarchy)
                    .SelectMany(g => g.Live.Where(type.IsInstanceOfType)).Cast<Object>().ToArray();
            return Array.Empty<Object>();
        }

        // ---------------- messages ----------------
        internal static bool SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool found = false;
            if (go != null && go.activeInHierarchy)
            {
                foreach (var c in go.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                    MethodInfo m = null;
                    if (hasValue)
                    {
                        m = FindMethod(mb.GetType(), name, 1);
                        if (m != null && value != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) m = null;
                    }
                    object[] args = Array.Empty<object>();
                    if (m != null) args = new[] { value };
                    else m = FindMethod(mb.GetType(), name, 0);
                    if (m == null) continue;
                    found = true;
                    var r = Invoke(m, mb, args);
                    if (r is IEnumerator e) StartCoroutine(mb, e);
                }
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {name} has no receiver!");
            return found;
        }

        // ---------------- coroutines ----------------
        internal enum Phase { Update, Fixed, EndOfFrame }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (!Object.IsAlive(mb) || mb.gameObject == null || !mb.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{mb?.name}' is inactive!");
                return null;
            }
            var co = new Coroutine(mb, routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (var co in s_Coroutines.ToArray())
                if (co.m_Owner == mb && !co.m_Done && which(co)) Finish(co);
        }

        static void Finish(Coroutine co) { co.m_Done = true; s_Coroutines.Remove(co); }

        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                var top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { ReportException(e); Finish(co); return; }
                if (co.m_Done) return;     // stopped from inside
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        Finish(co);
                        // a coroutine that waits for this one goes on at once, as in Unity
                        foreach (var waiter in s_Coroutines.ToArray()) if (!waiter.m_Done && waiter.m_Wait == co && Object.IsAlive(waiter.m_Owner) && waiter.m_Owner.gameObject.activeInHierarchy) Step(waiter);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                co.m_Wait = y;
                co.m_WaitFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.m_WaitUntil = Time.time + w.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, Phase phase)
        {
            switch (co.m_Wait)
            {
                case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
                case WaitForFixedUpdate _: return phase == Phase.Fixed;
                case WaitForSeconds _: return phase == Phase.Update && Time.frameCount > co.m_WaitFrame && Time.time >= co.m_WaitUntil;
                case Coroutine other: return phase == Phase.Update && other.m_Done;
                case AsyncOperation op: return phase == Phase.Update && op.isDone;
                default: return phase == Phase.Update && Time.frameCount > co.m_WaitFrame;
            }
        }

        internal static void RunCoroutines(Phase phase)
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                var mb = co.m_Owner;
                if (!Object.IsAlive(mb) || !mb.gameObject.activeInHierarchy) { Finish(co); continue; }
                if (Ready(co, phase)) Step(co);
            }
        }

        // ---------------- the frame ----------------
        static bool Runnable(MonoBehaviour mb) => !mb.m_Destroyed && mb.m_Started && mb.m_Enabled && mb.gameObject.activeInHierarchy;

        internal static void Frame(float dt)
        {
            s_InFrame = true;
            try
            {
                Time.Advance(dt);
                Input.BeginFrame();
                StandInHost.RunPosted();

                foreach (var mb in s_Behaviours.ToArray())
                    if (!mb.m_Destroyed && !mb.m_Started && mb.m_Awoken && mb.m_Enabled && mb.gameObject.activeInHierarchy)
                    { mb.m_Started = true; Call(mb, mb.m_Hooks.Start); }

                while (Time.NextFixedStep())
                {
                    foreach (var mb in s_Behaviours.ToArray()) if (mb.m_Hooks.FixedUpdate != null && Runnable(mb)) Call(mb, mb.m_Hooks.FixedUpdate);
                    RunCoroutines(Phase.Fixed);
                }
                Time.EndFixed();

                foreach (var mb in s_Behaviours.ToArray()) if (mb.m_Hooks.Update != null && Runnable(mb)) Call(mb, mb.m_Hooks.Update);
                RunCoroutines(Phase.Update);
                Animator.TickAll(Time.deltaTime);
                foreach (var mb in s_Behaviours.ToArray()) if (mb.m_Hooks.LateUpdate != null && Runnable(mb)) Call(mb, mb.m_Hooks.LateUpdate);
                FlushDestroys();
                RunCoroutines(Phase.EndOfFrame);
                FlushDestroys();
                SceneManagement.SceneManager.RunPendingLoads();
            }
            finally { s_InFrame = false; }
        }

        internal static void SendToAll(string name, object arg)
        {
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy) continue;
                var m = arg != null ? FindMethod(mb.GetType(), name, 1) : null;
                if (m != null) Invoke(m, mb, new[] { arg });
                else if ((m = FindMethod(mb.GetType(), name, 0)) != null) Invoke(m, mb, Array.Empty<object>());
            }
        }
    }
}

namespace UnityEngine
{
    internal static class ListExtensions
    {
        /// Removes by identity: Unity's Object.Equals calls all destroyed objects equal.
        internal static void RemoveRef<T>(this List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }
    }
}
