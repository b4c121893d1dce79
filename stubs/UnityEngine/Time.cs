// Stand-in for UnityEngine.Time: advanced only by the frame loop (StandInHost), never by the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        static double s_Time, s_UnscaledTime, s_Real, s_FixedTime;   // double: no drift over long runs
        static float s_DeltaTime, s_Unscaled;
        static bool s_InFixed;
        public static int frameCount { get; private set; }
        /// <summary>
        /// Accepts any value, where Unity refuses a timeScale outside 0 to 100.
        /// </summary>
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float time => (float)(s_InFixed ? s_FixedTime : s_Time);
        public static float deltaTime => s_InFixed ? fixedDeltaTime : s_DeltaTime;
        public static float unscaledDeltaTime => s_Unscaled;
        public static float unscaledTime => (float)s_UnscaledTime;
        public static float realtimeSinceStartup => (float)s_Real;

        internal static void Reset()
        {
            s_Time = s_UnscaledTime = s_Real = s_FixedTime = 0;
            s_DeltaTime = s_Unscaled = 0f;
            frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; s_InFixed = false;
        }
        internal static void Advance(float dt)
        {
            frameCount++;
            s_Unscaled = dt;
            s_DeltaTime = Mathf.Min(dt, maximumDeltaTime) * timeScale;
            s_Time += s_DeltaTime;
            s_UnscaledTime += dt;
            s_Real += dt;
        }
        internal static bool NextFixedStep()
        {
            if (fixedDeltaTime <= 0f || s_FixedTime + fixedDeltaTime > s_Time + 1e-6) return false;
            s_FixedTime += fixedDeltaTime;
            s_InFixed = true;
            return true;
        }
        internal static void EndFixed() { s_InFixed = false; }
    }
}
