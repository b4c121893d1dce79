// Stand-in for Stan's Assets' SA.Common.Pattern.Singleton<T> (one lazily made instance; a plain class here, not a scene
// object; a new one after StandInHost.Reset, as in a new process).
namespace SA.Common.Pattern
{
	public abstract class Singleton<T> where T : class, new()
	{
		static T instance;
		static Singleton() => UnityEngine.StandInHost.Resetting += () => instance = null;
		public static T Instance => instance ??= new T();
	}
}
