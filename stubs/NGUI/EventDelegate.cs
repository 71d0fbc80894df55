// Stand-in for NGUI's EventDelegate (outside library): a callback, or a MonoBehaviour and the name
// of one of its methods, kept in the lists that widgets run on their events.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField]
	MonoBehaviour mTarget;
	[SerializeField]
	string mMethodName;
	public bool oneShot;
	[NonSerialized]
	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
		mTarget = call.Target as MonoBehaviour;
		mMethodName = call.Method.Name;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	/// <summary>Runs the callback, unless its MonoBehaviour has been destroyed.</summary>
	public bool Execute()
	{
		if (!ReferenceEquals(mTarget, null) && mTarget == null)
		{
			return false;
		}
		if (mCallback == null && mTarget != null)
		{
			// Named in a prefab, or copied by Instantiate: found again by name.
			MethodInfo method = FindMethod(mTarget.GetType(), mMethodName);
			if (method != null)
			{
				mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, method);
			}
		}
		if (mCallback == null)
		{
			return false;
		}
		mCallback();
		return true;
	}

	bool Matches(Callback call)
	{
		return mCallback != null ? mCallback == call : mTarget == call.Target as MonoBehaviour && mTarget != null && mMethodName == call.Method.Name;
	}

	/// <summary>Runs each one in order, dropping the one-shot ones; a callback may change the list.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			try
			{
				del.Execute();
			}
			catch (Exception exception)
			{
				Debug.LogException(exception);
			}
			if (i < list.Count && list[i] == del)
			{
				if (del.oneShot)
				{
					list.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		return Add(list, callback);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	/// <summary>A callback already in the list is not added twice.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		EventDelegate del = list.Find(d => d.Matches(callback));
		if (del == null)
		{
			del = new EventDelegate(callback) { oneShot = oneShot };
			list.Add(del);
		}
		return del;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		int index = list != null ? list.FindIndex(d => d.Matches(callback)) : -1;
		if (index >= 0)
		{
			list.RemoveAt(index);
		}
		return index >= 0;
	}

	/// <summary>For the engine stand-in's prefab reader: "path:Method", an object by its path below the
	/// prefab's root (empty for the root) and a method without parameters of one of its MonoBehaviours.</summary>
	static EventDelegate Parse(string text, GameObject root)
	{
		int colon = text.LastIndexOf(':');
		string path = colon > 0 ? text.Substring(0, colon) : "";
		Transform found = path.Length == 0 ? root.transform : root.transform.Find(path);
		if (found != null)
		{
			foreach (MonoBehaviour behaviour in found.GetComponents<MonoBehaviour>())
			{
				if (FindMethod(behaviour.GetType(), text.Substring(colon + 1)) != null)
				{
					return new EventDelegate(behaviour, text.Substring(colon + 1));
				}
			}
		}
		throw new FormatException("No method for the EventDelegate '" + text + "'");
	}

	/// <summary>A method without parameters, of any access, declared by the type or a base.</summary>
	static MethodInfo FindMethod(Type type, string name)
	{
		for (; type != null; type = type.BaseType)
		{
			MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (method != null)
			{
				return method;
			}
		}
		return null;
	}
}
