// Stand-in for UnityEngine.Animator: keeps the state last played and its normalized time, advanced by the
// frame loop (a state lasts 1 s unless StandInHost.SetAnimationLength says otherwise, and moves on at its end where
// StandInHost.SetAnimationExit says so); parameters are kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_NormalizedTime, m_Length, m_Speed;
        public bool IsName(string name) => name != null && (name == m_Name || name == "Base Layer." + m_Name || (m_Name != null && name.EndsWith("." + m_Name)));
        public bool IsTag(string tag) => false;
        public float normalizedTime => m_NormalizedTime;
        public float length => m_Length;
        public float speed => m_Speed;
        public float speedMultiplier => 1f;
        public bool loop => false;
        public int fullPathHash => Animator.StringToHash("Base Layer." + m_Name);
        public int shortNameHash => Animator.StringToHash(m_Name ?? "");
        public int nameHash => fullPathHash;
        public int tagHash => 0;
    }

    public sealed class Animator : Behaviour
    {
        static readonly List<WeakReference<Animator>> s_All = new List<WeakReference<Animator>>();
        readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        readonly Dictionary<int, string> m_HashNames = new Dictionary<int, string>();
        string m_State = "";
        float m_Time;

        public Animator() { lock (s_All) s_All.Add(new WeakReference<Animator>(this)); }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public bool isInitialized => true;
        public int layerCount => 1;
        public bool fireEvents { get; set; } = true;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name ?? "") h = (h ^ c) * 16777619;
                return h;
            }
        }
        int Hash(string name) { int h = StringToHash(name); m_HashNames[h] = name; return h; }

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            stateName = stateName ?? "";
            int dot = stateName.LastIndexOf('.');
            if (dot >= 0) stateName = stateName.Substring(dot + 1);
            if (float.IsNegativeInfinity(normalizedTime)) { if (stateName != m_State) m_Time = 0f; }
            else m_Time = normalizedTime;
            m_State = stateName;
        }
        public void Play(int stateNameHash) => Play(stateNameHash, -1, float.NegativeInfinity);
        public void Play(int stateNameHash, int layer) => Play(stateNameHash, layer, float.NegativeInfinity);
        public void Play(int stateNameHash, int layer, float normalizedTime) => Play(m_HashNames.TryGetValue(stateNameHash, out var n) ? n : stateNameHash.ToString(), layer, normalizedTime);
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity)
            => Play(stateName, layer, float.IsNegativeInfinity(fixedTime) ? fixedTime : fixedTime / StandInHost.AnimationLength(stateName));
        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName, -1, float.NegativeInfinity);
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) => Play(stateName, layer, float.NegativeInfinity);
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) => Play(stateName, layer, normalizedTimeOffset);
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) => Play(stateHashName, layer, normalizedTimeOffset);
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) => Play(stateName, -1, float.NegativeInfinity);
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer) => Play(stateName, layer, float.NegativeInfinity);
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer, float fixedTimeOffset) => Play(stateName, layer, float.NegativeInfinity);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
            => new AnimatorStateInfo { m_Name = m_State, m_NormalizedTime = m_Time, m_Length = StandInHost.AnimationLength(m_State), m_Speed = speed };
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;
        public bool IsInTransition(int layerIndex) => false;
        public bool HasState(int layerIndex, int stateID) => true;
        public float GetLayerWeight(int layerIndex) => layerIndex == 0 ? 1f : 0f;
        public void SetLayerWeight(int layerIndex, float weight) { }
        public string GetLayerName(int layerIndex) => "Base Layer";
        public int GetLayerIndex(string layerName) => layerName == "Base Layer" ? 0 : -1;

        public void SetFloat(string name, float value) => m_Floats[Hash(name)] = value;
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => m_Floats[Hash(name)] = value;
        public void SetFloat(int id, float value) => m_Floats[id] = value;
        public float GetFloat(string name) => GetFloat(Hash(name));
        public float GetFloat(int id) => m_Floats.TryGetValue(id, out var v) ? v : 0f;
        public void SetInteger(string name, int value) => m_Ints[Hash(name)] = value;
        public void SetInteger(int id, int value) => m_Ints[id] = value;
        public int GetInteger(string name) => GetInteger(Hash(name));
        public int GetInteger(int id) => m_Ints.TryGetValue(id, out var v) ? v : 0;
        public void SetBool(string name, bool value) => m_Bools[Hash(name)] = value;
        public void SetBool(int id, bool value) => m_Bools[id] = value;
        public bool GetBool(string name) => GetBool(Hash(name));
        public bool GetBool(int id) => m_Bools.TryGetValue(id, out var v) && v;
        public void SetTrigger(string name) => m_Bools[Hash(name)] = true;
        public void SetTrigger(int id) => m_Bools[id] = true;
        public void ResetTrigger(string name) => m_Bools[Hash(name)] = false;
        public void ResetTrigger(int id) => m_Bools[id] = false;

        public void Rebind() { m_State = ""; m_Time = 0f; }
        public void Update(float deltaTime) => Advance(deltaTime);
        public void StopPlayback() { }
        public void StartPlayback() { }

        void Advance(float dt)
        {
            m_Time += dt * speed / Mathf.Max(1e-4f, StandInHost.AnimationLength(m_State));
            // the controller's transition with exit time, as the host declared it
            if (m_Time >= 1f && StandInHost.AnimationExit(m_State) is string next) { m_State = next; m_Time = 0f; }
        }

        internal static void TickAll(float dt)
        {
            Animator[] list;
            lock (s_All)
            {
                s_All.RemoveAll(w => !w.TryGetTarget(out var a) || a.m_Destroyed);
                list = new Animator[s_All.Count];
                for (int i = 0; i < list.Length; i++) s_All[i].TryGetTarget(out list[i]);
            }
            foreach (var a in list)
            {
                if (a == null || a.m_Destroyed || !a.enabled || a.gameObject == null || a.gameObject.m_IsAsset || !a.gameObject.activeInHierarchy) continue;
                a.Advance(a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : dt);
            }
        }
    }

}
