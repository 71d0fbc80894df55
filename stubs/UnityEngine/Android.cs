// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (engine outside code): Android's
// Java bridge. There is no Java to reach, even where the host sets the platform to Android: making
// one throws.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args)
		{
			throw NotOnAndroid(className);
		}

		internal static Exception NotOnAndroid(string className)
		{
			return new PlatformNotSupportedException("Java class " + className + " is reachable only on Android; this player runs on " + Application.platform + ".");
		}

		public T Call<T>(string methodName, params object[] args)
		{
			throw NotOnAndroid(methodName);
		}

		public void Call(string methodName, params object[] args)
		{
			throw NotOnAndroid(methodName);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			throw NotOnAndroid(methodName);
		}

		public T GetStatic<T>(string fieldName)
		{
			throw NotOnAndroid(fieldName);
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
