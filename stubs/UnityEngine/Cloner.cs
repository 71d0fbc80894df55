// Part of the engine stand-in: Instantiate's copy of a GameObject tree, with the serialized field
// values of its components (public or [SerializeField]); references into the copied tree point at
// the copies, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		internal static GameObject Clone(GameObject source, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
				}
			}
			copy.transform.SetParent(parent, false);
			foreach (GameObject gameObject in map.Values.OfType<GameObject>())
			{
				gameObject.isAsset = false;
				Engine.Register(gameObject);
			}
			Engine.Activate(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, true);
			copy.tag = source.tag;
			copy.layer = source.layer;
			if (!source.activeSelf)
			{
				copy.SetActive(false);
			}
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component component in source.components.Where(c => !(c is Transform)))
			{
				var componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
				componentCopy.gameObject = copy;
				copy.components.Add(componentCopy);
				map[component] = componentCopy;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		/// <summary>The fields Unity serializes, from the class down to (not into) MonoBehaviour.</summary>
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type current = type; current != null && current != typeof(MonoBehaviour) && current != typeof(Behaviour) && current != typeof(Component) && current != typeof(object); current = current.BaseType)
			{
				foreach (FieldInfo field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsNotSerialized && !field.IsInitOnly && IsSerializable(field.FieldType))
					{
						yield return field;
					}
				}
			}
		}

		static bool IsSerializable(Type type)
		{
			if (type.IsArray)
			{
				return IsSerializable(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializable(type.GetGenericArguments()[0]);
			}
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
				|| (type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && !type.IsGenericType && !type.IsInterface);
		}

		static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map)
		{
			if (source is Behaviour)
			{
				((Behaviour)target).enabledFlag = ((Behaviour)source).enabledFlag;
			}
			foreach (FieldInfo field in SerializedFields(type))
			{
				field.SetValue(target, CopyValue(field.GetValue(source), map, 0));
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
			{
				return value;
			}
			var unityObject = value as Object;
			if (!ReferenceEquals(unityObject, null))
			{
				Object copy;
				return map.TryGetValue(unityObject, out copy) ? copy : value;
			}
			var array = value as Array;
			if (array != null)
			{
				Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					arrayCopy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
				}
				return arrayCopy;
			}
			var list = value as IList;
			if (list != null)
			{
				var listCopy = (IList)Activator.CreateInstance(list.GetType());
				foreach (object item in list)
				{
					listCopy.Add(CopyValue(item, map, depth));
				}
				return listCopy;
			}
			// Nested plain objects are cut off to null below this depth here, while Unity stops at
			// a serialization depth of 10.
			if (depth > 7)
			{
				return null;
			}
			object instance = RuntimeHelpers.GetUninitializedObject(value.GetType());
			// Every non-[NonSerialized] field of a nested object is copied here, private ones
			// without SerializeField included, while Unity copies only public or [SerializeField]
			// fields.
			foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsNotSerialized))
			{
				field.SetValue(instance, CopyValue(field.GetValue(value), map, depth + 1));
			}
			return instance;
		}
	}
}
