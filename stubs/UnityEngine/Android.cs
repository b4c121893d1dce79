// Stand-in for Unity's Android Java bridge: there is no Java VM here, so calls do nothing and return
// empty values (an empty AndroidJavaObject, "" or 0), but for the phone's API level (Build.VERSION.SDK_INT, 26).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        static T Empty<T>()
        {
            if (typeof(T) == typeof(string)) return (T)(object)"";
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject("");
            if (typeof(T).IsArray) return (T)(object)Array.CreateInstance(typeof(T).GetElementType(), 0);
            return default;
        }
        public T Call<T>(string methodName, params object[] args) => Empty<T>();
        public T Get<T>(string fieldName) => Empty<T>();
        public T GetStatic<T>(string fieldName) => className == "android.os.Build$VERSION" && fieldName == "SDK_INT" ? (T)(object)26 : Empty<T>();
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
