// The stand-in's host side (not a Unity API): what the example and the tests use to drive the engine.
// Scenes are registered builders; frames run with a fixed step; input, platform and the places on disk
// are set here; OpenURL/Quit calls and exceptions thrown by scripts are recorded here.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class StandInHost
    {
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, float> s_AnimLengths = new Dictionary<string, float>();
        static readonly Dictionary<string, string> s_AnimExits = new Dictionary<string, string>();
        static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();
        static string s_PersistentDataPath;

        /// Scene names in registration order (their build indexes).
        public static List<string> SceneNames { get; } = new List<string>();
        /// Length of one frame, in seconds (Time.unscaledDeltaTime of every frame that RunFrames/RunSeconds run).
        public static float FrameTime { get; set; } = 0.02f;
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// The machine's locale at the start (ja: Japanese, ko: Korean, else English); English after Reset.
        public static SystemLanguage SystemLanguage { get; set; } = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
        {
            "ja" => SystemLanguage.Japanese, "ko" => SystemLanguage.Korean, _ => SystemLanguage.English
        };
        public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// The Android packages installed on the phone: STANDIN_ANDROID_PACKAGES (names, comma-separated) at the start; none after Reset.
        public static List<string> InstalledPackages { get; } = (Environment.GetEnvironmentVariable("STANDIN_ANDROID_PACKAGES") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
        /// Where Resources.Load looks (default: the Resources folder beside the program, else src/Assets/Resources above it).
        public static string ResourcesPath { get; set; } = DefaultResourcesPath();
        /// Application.persistentDataPath; changing it makes PlayerPrefs read that folder's file afresh.
        public static string PersistentDataPath
        {
            get => s_PersistentDataPath ??= Environment.GetEnvironmentVariable("STANDIN_DATA") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "NemoHeroesProgress");
            set { s_PersistentDataPath = value; PlayerPrefs.Forget(); }
        }

        public static List<string> OpenedUrls { get; } = new List<string>();
        public static int QuitCount { get; set; }
        public static bool QuitRequested => QuitCount > 0;
        /// Exceptions thrown by scripts' life-cycle methods, messages, invokes and coroutines (each also printed once to stderr).
        public static List<Exception> Exceptions { get; } = new List<Exception>();
        /// Resources paths that found no file and gave a blank placeholder.
        public static List<string> BlankLoads { get; } = new List<string>();

        static string DefaultResourcesPath() => Path.Combine(AppContext.BaseDirectory, "Resources");

        // ---------------- scenes ----------------
        public static void RegisterScene(string name, Action build)
        {
            if (!SceneNames.Contains(name)) SceneNames.Add(name);
            s_Scenes[name] = build;
        }
        /// Loads a registered scene now (outside a frame); SceneManager.LoadScene from scripts loads at the end of the frame.
        public static void LoadScene(string name)
        {
            if (!s_Scenes.ContainsKey(name)) throw new ArgumentException($"scene '{name}' is not registered");
            SceneManagement.SceneManager.Load(name, SceneManagement.LoadSceneMode.Single);
        }
        public static string ActiveScene => SceneManagement.SceneManager.GetActiveScene().name;

        /// Gives every serialized GameObject/Component field left empty under root a blank child object
        /// (and empty strings, arrays, lists, [Serializable] objects); Awake/OnEnable wait until all are set.
        public static void FillBlankReferences(GameObject root) => Prefabs.FillBlankReferences(root);

        // ---------------- frames ----------------
        public static void Step() => Step(FrameTime);
        public static void Step(float deltaTime)
        {
            if (Engine.s_InFrame) throw new InvalidOperationException("Step called from inside a frame");
            Engine.Frame(deltaTime);
        }
        public static void RunFrames(int frames) { for (int i = 0; i < frames; i++) Step(FrameTime); }
        public static void RunFrames(int frames, float deltaTime) { for (int i = 0; i < frames; i++) Step(deltaTime); }
        /// Runs frames of FrameTime until `seconds` of unscaled time have passed.
        public static void RunSeconds(float seconds)
        {
            int n = Math.Max(0, (int)Math.Round(seconds / FrameTime));
            RunFrames(n);
        }
        /// Runs frames until the condition holds (checked before each frame) or maxSeconds have passed; tells which.
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!condition())
            {
                if (Time.unscaledTime >= end) return false;
                Step(FrameTime);
            }
            return true;
        }
        /// Queues an action to run at the start of the next frame, on the frame loop (safe from any thread).
        public static void Post(Action action) => s_Posted.Enqueue(action);
        internal static void RunPosted()
        {
            int n = s_Posted.Count;
            while (n-- > 0 && s_Posted.TryDequeue(out var a))
                try { a(); } catch (Exception e) { Engine.ReportException(e); }
        }
        /// Calls a message (e.g. "OnApplicationPause" with true, "OnApplicationQuit") on every active script.
        public static void SendToAll(string message, object argument = null)
        {
            if (message == "OnApplicationQuit") Application.RaiseQuitting();
            Engine.SendToAll(message, argument);
        }

        /// The other products' stand-ins in this assembly forget their state here on Reset.
        internal static event Action Resetting;

        /// Destroys every object without callbacks and resets time, input, screen, random, scenes loaded,
        /// Resources' cache, records, platform, language, reachability, installed packages and frame time; PlayerPrefs are read again
        /// from their file. Registered scenes, ResourcesPath and PersistentDataPath stay.
        public static void Reset()
        {
            Platform = RuntimePlatform.LinuxPlayer; SystemLanguage = SystemLanguage.English;
            InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; FrameTime = 0.02f; InstalledPackages.Clear();
            Engine.ResetAll();
            Time.Reset(); Input.Reset(); Screen.Reset(); Random.Reset(); Resources.Reset(); PlayerPrefs.Forget();
            SceneManagement.SceneManager.s_Pending.Clear();
            SceneManagement.SceneManager.s_Active = new SceneManagement.Scene { m_Index = -1 };
            while (s_Posted.TryDequeue(out _)) { }
            OpenedUrls.Clear(); QuitCount = 0; Exceptions.Clear(); BlankLoads.Clear();
            s_AnimLengths.Clear(); s_AnimExits.Clear();
            Resetting?.Invoke();
            Application.targetFrameRate = -1;
            AudioListener.pause = false;
        }

        // ---------------- animation ----------------
        public static void SetAnimationLength(string stateName, float seconds) => s_AnimLengths[stateName] = seconds;
        /// The animator controllers' transitions with exit time: a state that ends moves on to `next`.
        public static void SetAnimationExit(string stateName, string next) => s_AnimExits[stateName] = next;
        internal static string AnimationExit(string stateName) => s_AnimExits.TryGetValue(stateName, out var n) ? n : null;
        internal static float AnimationLength(string stateName) => stateName != null && s_AnimLengths.TryGetValue(stateName, out var l) ? l : 1f;

        // ---------------- input (each call queues one frame's change, applied at the start of a frame) ----------------
        public static void PressKey(KeyCode key) => Input.s_Queue.Enqueue(() => Input.Press(key));
        public static void ReleaseKey(KeyCode key) => Input.s_Queue.Enqueue(() => Input.Release(key));
        /// Key down on the next frame, up on the frame after.
        public static void TapKey(KeyCode key) { PressKey(key); ReleaseKey(key); }
        /// The touches seen from the next frame on (until changed).
        public static void SetTouches(params Touch[] touches) => Input.s_Queue.Enqueue(() => Input.SetTouches(touches));
        /// One finger down (with mouse button 0) on the next frame, up on the frame after, gone after that.
        public static void Tap(Vector2 position)
        {
            Input.s_Queue.Enqueue(() => { Input.SetTouches(new[] { new Touch { position = position, phase = TouchPhase.Began } }); Input.SetMouse(position); Input.Press(KeyCode.Mouse0); });
            Input.s_Queue.Enqueue(() => { Input.SetTouches(new[] { new Touch { position = position, phase = TouchPhase.Ended } }); Input.Release(KeyCode.Mouse0); });
            Input.s_Queue.Enqueue(() => Input.SetTouches(null));
        }
    }
}
