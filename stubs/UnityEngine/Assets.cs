// Stand-ins for Unity's asset types (TextAsset, textures, materials, shaders, fonts, sprites, audio clips,
// animator controllers) and WWW's URL escaping. Art is blank here: these only keep what is set on them.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] m_Bytes = Array.Empty<byte>();
        public TextAsset() { }
        public string text
        {
            get
            {
                var b = m_Bytes;
                if (b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF) return Encoding.UTF8.GetString(b, 3, b.Length - 3);
                return Encoding.UTF8.GetString(b);
            }
        }
        public override string ToString() => text;
    }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        /// <summary>
        /// The size and format are ignored, and Apply and ReadPixels do nothing here; Unity's
        /// Texture2D keeps the pixels that ReadPixels copies from the active render target.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
        public void Apply() { }
        public void ReadPixels(Rect source, int destX, int destY) { }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        public Material() { }
        public Material(Material source)
        {
            if (source == null) return;
            shader = source.shader; name = source.name;
        }
        public Shader shader { get; set; }
        public void SetColor(string name, Color value) { }
        public void SetFloat(string name, float value) { }
    }

    public class Font : Object
    {
        public Font() { }
    }

    public sealed class AudioClip : Object { }

    public class RuntimeAnimatorController : Object { }

    public class WWW
    {
        public static string EscapeURL(string s) => EscapeURL(s, Encoding.UTF8);
        public static string EscapeURL(string s, Encoding e) => s == null ? null : System.Web.HttpUtility.UrlEncode(s, e);
    }
}
