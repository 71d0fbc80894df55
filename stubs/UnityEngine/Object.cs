// Stand-in for UnityEngine.Object (engine outside code): names, Instantiate, end-of-frame Destroy,
// DontDestroyOnLoad, FindObjectOfType, and Unity's rule that a destroyed object equals null.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int lastInstanceId;

		readonly int instanceId = ++lastInstanceId;
		string objectName = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID()
		{
			return instanceId;
		}

		/// <summary>
		/// This gives the short type name, as in "Cube (GameObject)". Unity gives the full one, as
		/// in "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public override bool Equals(object other)
		{
			return this == other as Object;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public static implicit operator bool(Object exists)
		{
			return !ReferenceEquals(exists, null) && !exists.destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = !x;
			bool yNull = !y;
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		#region Instantiate

		public static Object Instantiate(Object original)
		{
			return Instantiate(original, null);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original, null);
			Transform copyTransform = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			copyTransform.position = position;
			copyTransform.rotation = rotation;
			return copy;
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			if (!original)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			GameObject copy = Cloner.Clone(source, parent);
			if (original is GameObject)
			{
				return copy;
			}
			return copy.components[source.components.IndexOf((Component)original)];
		}

		#endregion

		#region Destroy

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float delay)
		{
			if (obj)
			{
				Engine.ScheduleDestroy(obj, delay);
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj)
			{
				obj.DestroyNow();
			}
		}

		internal virtual void DestroyNow()
		{
			destroyed = true;
		}

		/// <summary>
		/// This walks up to the root and marks it, so a child works too. Unity only accepts root
		/// objects and logs a warning for a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject root = target is GameObject ? (GameObject)target : ((Component)target).gameObject;
			while (root.transform.parent != null)
			{
				root = root.transform.parent.gameObject;
			}
			root.dontDestroyOnLoad = true;
		}

		#endregion

		#region Find

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject gameObject in Engine.SceneObjects())
			{
				if (!gameObject.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(gameObject))
				{
					found.Add(gameObject);
				}
				found.AddRange(gameObject.components.Where(c => type.IsInstanceOfType(c)));
			}
			return found.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}

		#endregion
	}
}
