// Stand-in for UnityEngine.Component and Behaviour (engine outside code): the link to the
// GameObject and the enabled flag with its OnEnable/OnDisable messages.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectField;

		public GameObject gameObject
		{
			get { return gameObjectField; }
			internal set { gameObjectField = value; }
		}

		public Transform transform
		{
			get { return gameObjectField.transform; }
		}

		public override string name
		{
			get { return gameObjectField.name; }
			set { gameObjectField.name = value; }
		}

		public string tag
		{
			get { return gameObjectField.tag; }
			set { gameObjectField.tag = value; }
		}

		public T GetComponent<T>()
		{
			return gameObjectField.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return gameObjectField.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return gameObjectField.GetComponents<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return gameObjectField.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return gameObjectField.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return gameObjectField.GetComponentInParent<T>();
		}

		public bool CompareTag(string aTag)
		{
			return gameObjectField.CompareTag(aTag);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObjectField.SendMessage(methodName, value, options);
		}

		/// <summary>Run by the Engine for the engine's own components when their object becomes active or inactive.</summary>
		internal virtual void ObjectActivated()
		{
		}

		internal virtual void ObjectDeactivated()
		{
		}

		internal override void DestroyNow()
		{
			if (this is Transform)
			{
				// This throws here, while Unity logs this message as an error and leaves the
				// Transform in place.
				throw new InvalidOperationException("Can't destroy Transform component of '" + name + "'.");
			}
			Engine.DestroyComponent(this);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField]
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (value == enabledFlag)
				{
					return;
				}
				enabledFlag = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledFlag && gameObject.activeInHierarchy; }
		}
	}
}
