// Stand-in for Unity's Android Java bridge: there is no Java VM here, so calls do nothing and return
// empty values (an empty AndroidJavaObject, "" or 0), but for the phone's API level (Build.VERSION.SDK_INT, 26)
// and its package manager's installed packages (StandInHost.InstalledPackages: getInstalledPackages, size, get, packageName).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        object value;   // a list's package names, or a package's name
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        static T Of<T>(string className, object value) => (T)(object)new AndroidJavaObject(className) { value = value };
        static T Empty<T>()
        {
            if (typeof(T) == typeof(string)) return (T)(object)"";
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject("");
            if (typeof(T).IsArray) return (T)(object)Array.CreateInstance(typeof(T).GetElementType(), 0);
            return default;
        }
        public T Call<T>(string methodName, params object[] args) => methodName switch
        {
            "getInstalledPackages" => Of<T>("java.util.List", StandInHost.InstalledPackages.ToArray()),
            "size" when value is string[] names => (T)(object)names.Length,
            "get" when value is string[] names => Of<T>("android.content.pm.PackageInfo", names[(int)args[0]]),
            _ => Empty<T>()
        };
        public T Get<T>(string fieldName) => fieldName == "packageName" && value is string name ? (T)(object)name : Empty<T>();
        public T GetStatic<T>(string fieldName) => className == "android.os.Build$VERSION" && fieldName == "SDK_INT" ? (T)(object)26 : Empty<T>();
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
