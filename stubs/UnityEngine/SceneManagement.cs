// Stand-in for UnityEngine.SceneManagement: a scene is a builder that the host registered under its name
// (StandInHost.RegisterScene). Loading destroys the current scene's objects (not DontDestroyOnLoad ones)
// and runs the builder; Awake/OnEnable of the new objects run after the builder, Start on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single is defined, unlike Unity, which also has Additive; Load still has code for a
    /// mode other than Single.
    /// </summary>
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        internal string m_Name;
        internal int m_Index;
        public string name => m_Name;
        public int buildIndex => m_Index;
        public bool IsValid() => m_Name != null;
        /// <summary>
        /// Ignores which Scene it is called on, so every Scene value returns the same roots from
        /// Engine.SceneObjects, whereas Unity returns only the roots that belong to that scene.
        /// </summary>
        public GameObject[] GetRootGameObjects() => Engine.SceneObjects().Where(g => g.transform.parent == null).ToArray();
        /// <summary>
        /// Scenes compare by name alone here, where Unity compares an internal scene handle.
        /// </summary>
        public static bool operator ==(Scene a, Scene b) => a.m_Name == b.m_Name;
        public static bool operator !=(Scene a, Scene b) => a.m_Name != b.m_Name;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => m_Name?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        internal static Scene s_Active = new Scene { m_Name = null, m_Index = -1 };
        internal sealed class Pending { public string name; public LoadSceneMode mode; public AsyncOperation op; public int frame; }
        internal static readonly List<Pending> s_Pending = new List<Pending>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => s_Active;

        internal static int IndexOf(string name) => StandInHost.SceneNames.IndexOf(name);
        static string NameOf(int index) => index >= 0 && index < StandInHost.SceneNames.Count ? StandInHost.SceneNames[index] : null;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(NameOf(sceneBuildIndex) ?? sceneBuildIndex.ToString(), LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!Check(sceneName)) return;
            s_Pending.Add(new Pending { name = sceneName, mode = mode, frame = -1 });
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Check(sceneName)) return null;
            var op = new AsyncOperation();
            s_Pending.Add(new Pending { name = sceneName, mode = mode, op = op, frame = Time.frameCount });
            return op;
        }

        static bool Check(string name)
        {
            if (IndexOf(name) >= 0) return true;
            Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
            return false;
        }

        /// End of frame: synchronous loads at once, asynchronous ones once a later frame has begun.
        internal static void RunPendingLoads()
        {
            foreach (var p in s_Pending.ToArray())
            {
                if (p.op != null)
                {
                    if (Time.frameCount <= p.frame) continue;
                    // As in Unity, an asynchronous load whose activation is held back stays at
                    // progress 0.9 until allowSceneActivation becomes true.
                    p.op.m_Progress = 0.9f;
                    if (!p.op.allowSceneActivation) continue;
                }
                s_Pending.Remove(p);
                Load(p.name, p.mode);
                p.op?.Complete();
            }
        }

        internal static void Load(string name, LoadSceneMode mode)
        {
            var old = s_Active;
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in Engine.SceneObjects().Where(g => g.transform.parent == null && !g.m_DontDestroy).ToArray())
                    Engine.DestroyNow(go);
                Engine.FlushDestroys();
                if (old.IsValid()) Raise(() => sceneUnloaded?.Invoke(old));
                s_Active = new Scene { m_Name = name, m_Index = IndexOf(name) };
            }
            Engine.s_Defer++;
            try { StandInHost.s_Scenes[name](); }
            catch (Exception e) { Engine.ReportException(e); }
            finally { Engine.s_Defer--; }
            foreach (var go in Engine.SceneObjects().Where(g => g.transform.parent == null).ToArray()) Engine.ActivateTree(go);
            if (mode == LoadSceneMode.Single) Raise(() => activeSceneChanged?.Invoke(old, s_Active));
            Raise(() => sceneLoaded?.Invoke(s_Active, mode));
            Engine.SendToAll("OnLevelWasLoaded", s_Active.buildIndex);
        }
        static void Raise(Action a) { try { a(); } catch (Exception e) { Engine.ReportException(e); } }
    }
}
