// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (engine outside code): Android's
// Java bridge. The player is never Android (see Application.platform), so there is no Java to
// reach: making one throws, as the game calls them only on Android.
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
