// Stand-in for the Unity engine (not rebuilt): the Java bridge of Android players; there is no Android here, so calls do nothing and return defaults (a Java object asked for is a blank one, a Java string an empty one); a static call is logged as not made.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		private readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		public void Call(string methodName, params object[] args)
		{
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return AndroidJavaObject.Blank<T>();
		}

		private static T Blank<T>()
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(null) : typeof(T) == typeof(string) ? (T)(object)string.Empty : default(T);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaClass: no Android, " + this.className + "." + methodName + " not called");
		}

		public T GetStatic<T>(string fieldName)
		{
			return AndroidJavaObject.Blank<T>();
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
