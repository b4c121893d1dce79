// Stand-in for UnityEngine.Animator: keeps the state last played and its normalized time, advanced by the
// frame loop (a state lasts 1 s unless StandInHost.SetAnimationLength says otherwise, and moves on at its end where
// StandInHost.SetAnimationExit says so); parameters are kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { UnscaledTime = 2 }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_Length;
        public bool IsName(string name) => name != null && (name == m_Name || name == "Base Layer." + m_Name || (m_Name != null && name.EndsWith("." + m_Name)));
        public float length => m_Length;
    }

    public sealed class Animator : Behaviour
    {
        static readonly List<WeakReference<Animator>> s_All = new List<WeakReference<Animator>>();
        string m_State = "";
        float m_Time;

        public Animator() { lock (s_All) s_All.Add(new WeakReference<Animator>(this)); }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        /// <summary>
        /// The layer argument is ignored here, and only the text after the last dot names the
        /// state, unlike Unity, which plays the state on the given layer.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            stateName = stateName ?? "";
            int dot = stateName.LastIndexOf('.');
            if (dot >= 0) stateName = stateName.Substring(dot + 1);
            if (float.IsNegativeInfinity(normalizedTime)) { if (stateName != m_State) m_Time = 0f; }
            else m_Time = normalizedTime;
            m_State = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
            => new AnimatorStateInfo { m_Name = m_State, m_Length = StandInHost.AnimationLength(m_State) };

        /// <summary>
        /// Parameter values are dropped here, so they never trigger transitions, unlike Unity,
        /// which stores them on the controller where they can drive transitions.
        /// </summary>
        public void SetFloat(string name, float value) { }
        public void SetBool(string name, bool value) { }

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
