// Stand-in for UnityEngine.Application, Screen, Handheld and their enums.
// Platform, language and reachability come from StandInHost; OpenURL and Quit are recorded there, not done.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }
    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage
    {
        English = 10, Japanese = 22, Korean = 23
    }
    public enum AndroidActivityIndicatorStyle { Large = 0 }

    public static class Application
    {
        public static event Action quitting;

        public static RuntimePlatform platform => StandInHost.Platform;
        public static SystemLanguage systemLanguage => StandInHost.SystemLanguage;
        public static NetworkReachability internetReachability => StandInHost.InternetReachability;
        public static string persistentDataPath => StandInHost.PersistentDataPath;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void OpenURL(string url) => StandInHost.OpenedUrls.Add(url);
        public static void Quit() { StandInHost.QuitCount++; }

        public static int loadedLevel => SceneManagement.SceneManager.GetActiveScene().buildIndex;
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        public static AsyncOperation LoadLevelAsync(string name) => SceneManagement.SceneManager.LoadSceneAsync(name);

        internal static void RaiseQuitting() { try { quitting?.Invoke(); } catch (Exception e) { Engine.ReportException(e); } }
    }

    [Serializable]
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        static int s_Width = 720, s_Height = 1280;
        internal static void Reset()
        {
            s_Width = 720; s_Height = 1280; sleepTimeout = SleepTimeout.SystemSetting;
        }
        public static int width => s_Width;
        public static int height => s_Height;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        /// <summary>
        /// Always 60 Hz and the size last set; Unity reports the display's mode here.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = s_Width, height = s_Height, refreshRate = 60 };
        /// <summary>
        /// Applies at once and ignores fullscreen; Unity applies it when the frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { s_Width = width; s_Height = height; }
    }

    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }
}
