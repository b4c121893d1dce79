// Stand-in for NGUI's EventDelegate (headless).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// A call by method name on a MonoBehaviour (non-public and inherited methods too), with parameter values, as NGUI keeps it.
[Serializable]
public class EventDelegate
{
    [Serializable]
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;
        [NonSerialized] object mValue;

        public Parameter() { }
        public Parameter(object val) { mValue = val; }

        public object value
        {
            get
            {
                if (mValue != null) return mValue;
                if (obj != null && !string.IsNullOrEmpty(this.field))
                {
                    Type t = obj.GetType();
                    PropertyInfo p = t.GetProperty(this.field);
                    if (p != null) return p.GetValue(obj, null);
                    FieldInfo f = t.GetField(this.field);
                    if (f != null) return f.GetValue(obj);
                }
                if (obj != null) return obj;
                return null;
            }
            set { mValue = value; }
        }
    }

    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [SerializeField] Parameter[] mParameters;
    public bool oneShot = false;

    [NonSerialized] Callback mRawCallback;
    [NonSerialized] MethodInfo mMethod;
    [NonSerialized] bool mCached;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mRawCallback = null; mCached = false; } }
    public string methodName { get { return mMethodName; } set { mMethodName = value; mRawCallback = null; mCached = false; } }
    public Parameter[] parameters { get { if (!mCached) Cache(); return mParameters; } }
    public bool isValid { get { return mRawCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }

    void Set(MonoBehaviour target, string methodName)
    {
        mTarget = target; mMethodName = methodName; mRawCallback = null; mParameters = null; mCached = false;
    }

    void Set(Callback call)
    {
        MonoBehaviour mb = call == null ? null : call.Target as MonoBehaviour;
        if (mb != null) Set(mb, call.Method.Name);
        else { mTarget = null; mMethodName = null; mRawCallback = call; mCached = false; }
    }

    // Finds the method on the target's type or a base type; sizes `parameters` from its parameters. Prefab files name
    // a target by its object only, so when the target's type lacks the method, another component on that object
    // that has it becomes the target (where NGUI would only log an error).
    void Cache()
    {
        mCached = true;
        mMethod = null;
        if (mRawCallback != null || mTarget == null || string.IsNullOrEmpty(mMethodName)) return;
        mMethod = FindMethod(mTarget.GetType());
        if (mMethod == null)
            foreach (MonoBehaviour mb in mTarget.GetComponents<MonoBehaviour>())
                if ((mMethod = FindMethod(mb.GetType())) != null) { mTarget = mb; break; }
        if (mMethod == null) { Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType()); return; }
        if (mMethod.ReturnType != typeof(void))
        {
            Debug.LogError(mTarget.GetType() + "." + mMethodName + " must have a 'void' return type.");
            mMethod = null;
            return;
        }
        ParameterInfo[] info = mMethod.GetParameters();
        if (info.Length == 0) { mParameters = null; return; }
        if (mParameters == null || mParameters.Length != info.Length)
        {
            mParameters = new Parameter[info.Length];
            for (int i = 0; i < info.Length; ++i) mParameters[i] = new Parameter();
        }
    }

    MethodInfo FindMethod(Type type)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        MethodInfo found = null;
        for (; type != null && found == null; type = type.BaseType)
            foreach (MethodInfo m in type.GetMethods(flags))
                if (m.Name == mMethodName && (found == null || (mParameters != null && m.GetParameters().Length == mParameters.Length))) found = m;
        return found;
    }

    public bool Execute()
    {
        if (!mCached) Cache();
        if (mRawCallback != null) { mRawCallback(); return true; }
        if (mMethod == null || mTarget == null) return false;
        object[] args = null;
        if (mParameters != null && mParameters.Length > 0)
        {
            args = new object[mParameters.Length];
            for (int i = 0; i < args.Length; ++i) args[i] = mParameters[i].value;
        }
        try { mMethod.Invoke(mTarget, args); }
        catch (ArgumentException ex)
        {
            // NGUI only logs this failed call; this stub also adds the exception to
            // StandInHost.Exceptions.
            StandInHost.Exceptions.Add(ex);
            Debug.LogError("Failed to call " + this + ": " + ex.Message);
        }
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return !isValid;
        if (obj is Callback call)
        {
            if (call.Equals(mRawCallback)) return true;
            return mTarget == (call.Target as MonoBehaviour) && string.Equals(mMethodName, call.Method.Name);
        }
        EventDelegate del = obj as EventDelegate;
        if (del == null) return false;
        if (mRawCallback != null || del.mRawCallback != null) return Equals(mRawCallback, del.mRawCallback);
        return mTarget == del.mTarget && string.Equals(mMethodName, del.mMethodName);
    }

    public override int GetHashCode() { return 0; }

    public override string ToString()
    {
        if (mRawCallback != null) return "[delegate]";
        return mTarget != null ? mTarget.GetType().Name + "/" + mMethodName : null;
    }

    // Runs each entry; an exception in one is logged (as NGUI does; here also kept in StandInHost.Exceptions) and the
    // rest still run. One-shot entries are removed.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                try { del.Execute(); }
                catch (Exception ex)
                {
                    Exception inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                    StandInHost.Exceptions.Add(inner);
                    Debug.LogException(inner);
                }
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot) { list.RemoveAt(i); continue; }
            }
            ++i;
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate d in list) if (d != null && d.Equals(callback)) return d;
        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev.oneShot); }

    // Adds a copy (target, method, the same Parameter objects), unless an equal entry (same target and method) is there.
    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (ev.mRawCallback != null || ev.target == null || string.IsNullOrEmpty(ev.methodName))
        {
            Add(list, ev.mRawCallback, oneShot);
            return;
        }
        if (list == null) return;
        foreach (EventDelegate d in list) if (d != null && d.Equals(ev)) return;
        EventDelegate copy = new EventDelegate(ev.target, ev.methodName);
        copy.oneShot = oneShot;
        if (ev.mParameters != null && ev.mParameters.Length > 0) copy.mParameters = (Parameter[])ev.mParameters.Clone();
        list.Add(copy);
    }
}
