// Stand-in for Stan's Assets' SA.Common.Pattern.Singleton<T> (one lazily made instance; a plain class here, not a scene object).
namespace SA.Common.Pattern
{
	public abstract class Singleton<T> where T : class, new()
	{
		static T instance;
		public static T Instance => instance ??= new T();
	}
}
