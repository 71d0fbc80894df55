// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (engine outside code): Android's
// Java bridge with no Java behind it. It logs each class or object made, each call and each static
// field read; where an object is asked for it hands back a new stand-in named after what gave it, a
// static string field gives its qualified name, and anything else the type's default.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		string className;

		AndroidJavaObject()
		{
		}

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Debug.Log("Java: new " + GetType().Name + " " + className + "(" + string.Join(", ", args) + ")");
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return Given<T>(className + "." + methodName);
		}

		public void Call(string methodName, params object[] args)
		{
			Debug.Log("Java: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Call<T>(methodName, args);
		}

		public T GetStatic<T>(string fieldName)
		{
			Debug.Log("Java: get " + className + "." + fieldName);
			return typeof(T) == typeof(string) ? (T)(object)(className + "." + fieldName) : Given<T>(className + "." + fieldName);
		}

		static T Given<T>(string name)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject { className = name } : default(T);
		}

		public override string ToString()
		{
			return className;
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
