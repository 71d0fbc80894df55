// Stand-in for UnityEngine.GameObject (engine outside code): components, activity, tag and layer,
// Find and SendMessage. A prefab loaded from Resources is an asset: it gets no messages until it
// is instantiated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool dontDestroyOnLoad;
		bool activeFlag = true;

		/// <summary>
		/// Any string is accepted here, while Unity throws when a tag is set that is not defined in
		/// the tag list.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, params Type[] componentTypes) : this(name, false)
		{
			foreach (Type type in componentTypes)
			{
				AddComponent(type);
			}
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			var newTransform = new Transform();
			newTransform.gameObject = this;
			components.Add(newTransform);
			if (!asset)
			{
				Engine.Register(this);
			}
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeFlag; }
		}

		public bool activeInHierarchy
		{
			get { return !destroyed && !isAsset && activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == activeFlag)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			if (!value && wasActive)
			{
				Engine.Deactivate(this);
			}
			activeFlag = value;
			if (value && activeInHierarchy)
			{
				Engine.Activate(this);
			}
		}

		public bool CompareTag(string aTag)
		{
			// This only compares strings, while Unity reports an error for a tag that is not
			// defined.
			return tag == aTag;
		}

		#region Components

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			var component = (Component)Activator.CreateInstance(componentType, true);
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy)
			{
				Engine.Awaken(component);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		}

		public T[] GetComponents<T>()
		{
			return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			CollectInChildren(found, includeInactive);
			return found.ToArray();
		}

		void CollectInChildren<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeFlag)
			{
				return;
			}
			found.AddRange(GetComponents<T>());
			foreach (Transform child in transform.children.ToList())
			{
				child.gameObject.CollectInChildren(found, includeInactive);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform current = transform; current != null; current = current.parent)
			{
				T found = current.gameObject.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		#endregion

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component component in components.ToList())
			{
				if (component is MonoBehaviour)
				{
					received |= Engine.Call(component, methodName, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		/// <summary>An active object by name, or by a path of names separated by '/' (from a root when it starts with '/').</summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject root in Engine.SceneObjects().Where(o => o.transform.parent == null && o.activeInHierarchy))
			{
				GameObject found = FindByPath(root, path, !name.StartsWith("/"));
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		static GameObject FindByPath(GameObject current, string[] path, bool anywhere)
		{
			if (current.name == path[0])
			{
				GameObject found = path.Length == 1 ? current : current.transform.Find(string.Join("/", path.Skip(1)))?.gameObject;
				if (found != null && found.activeInHierarchy)
				{
					return found;
				}
			}
			if (!anywhere)
			{
				return null;
			}
			foreach (Transform child in current.transform.children.Where(c => c.gameObject.activeInHierarchy))
			{
				GameObject found = FindByPath(child.gameObject, path, true);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		internal override void DestroyNow()
		{
			Engine.DestroyGameObject(this);
		}
	}
}
