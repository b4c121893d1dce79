// Stand-ins for Unity's built-in components the game touches: Camera, Light, audio, colliders, Renderer;
// RenderSettings and LayerMask.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        float m_Aspect = -1f;
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float aspect { get => m_Aspect > 0f ? m_Aspect : (float)pixelWidth / Mathf.Max(1, pixelHeight); set => m_Aspect = value; }
        public int pixelWidth => (int)(Screen.width * rect.width);
        public int pixelHeight => (int)(Screen.height * rect.height);

        static readonly List<Camera> s_All = new List<Camera>();
        public Camera() { lock (s_All) s_All.Add(this); }
        static IEnumerable<Camera> Enabled()
        {
            lock (s_All)
            {
                s_All.RemoveAll(c => c.m_Destroyed || c.gameObject == null || c.gameObject.m_Destroyed);
                return s_All.Where(c => c.enabled && !c.gameObject.m_IsAsset && c.gameObject.activeInHierarchy).ToArray();
            }
        }
        /// <summary>
        /// With no enabled camera tagged MainCamera, this falls back to the first enabled camera,
        /// whereas Unity's Camera.main gives null then.
        /// </summary>
        public static Camera main => Enabled().FirstOrDefault(c => c.gameObject.CompareTag("MainCamera")) ?? Enabled().FirstOrDefault();

        float HalfHeight(float z) => orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (p - t.position);
            float z = local.z;
            float hh = HalfHeight(z), hw = hh * aspect;
            if (hh == 0f) return new Vector3(0.5f, 0.5f, z);
            return new Vector3(local.x / hw * 0.5f + 0.5f, local.y / hh * 0.5f + 0.5f, z);
        }
    }

    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static Color ambientLight { get; set; } = Color.gray;
        public static Color ambientSkyColor { get => ambientLight; set => ambientLight = value; }
        public static float ambientIntensity { get; set; } = 1f;
        public static Material skybox { get; set; }
    }

    [Serializable]
    public struct LayerMask
    {
        static readonly string[] s_Builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        static readonly List<string> s_Names = new List<string>();
        int m_Mask;
        public static implicit operator LayerMask(int i) => new LayerMask { m_Mask = i };
        /// <summary>
        /// A name that is not built in gets the next free layer from 8 on the first request, up to
        /// 24 names, unlike Unity, which returns -1 for any layer name not defined in the project
        /// settings.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = Array.IndexOf(s_Builtin, layerName);
            if (i >= 0) return i;
            lock (s_Names)
            {
                i = s_Names.IndexOf(layerName);
                if (i < 0) { if (s_Names.Count >= 24) return -1; s_Names.Add(layerName); i = s_Names.Count - 1; }
                return 8 + i;
            }
        }
    }

    // ---------------- audio ----------------
    public sealed class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
        public void Pause() { }
    }

    // ---------------- colliders (nothing collides headless) ----------------
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class Collider2D : Behaviour { }

    // ---------------- renderers (nothing is drawn headless) ----------------
    public class Renderer : Component
    {
        Material[] m_Materials = Array.Empty<Material>();
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get => m_Materials.Length > 0 ? m_Materials[0] : null; set => m_Materials = value != null ? new[] { value } : Array.Empty<Material>(); }
        /// <summary>
        /// This returns the shared material itself, so edits reach every renderer using it, unlike
        /// Unity, where this property hands each renderer its own copy.
        /// </summary>
        public Material material
        {
            get { if (m_Materials.Length == 0) m_Materials = new[] { new Material() }; return m_Materials[0]; }
            set => sharedMaterial = value;
        }
    }
}
