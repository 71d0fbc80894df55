// Part of the engine stand-in: reads a prefab written as plain XML (the Unity editor's own format
// is not used): <GameObject name tag layer active> (layer a number or a layer name) with one
// element for each component, named after its type, whose attributes set its serialized fields,
// and child <GameObject> elements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace UnityEngine
{
	static class PrefabReader
	{
		internal static GameObject Read(string xml)
		{
			var document = new XmlDocument();
			document.LoadXml(xml);
			var fields = new List<KeyValuePair<Component, XmlAttribute>>();
			GameObject root = ReadObject(document.DocumentElement, fields);
			// Component fields are set only once the whole tree is built, so an attribute can
			// refer by path to an object that appears later in the XML. An attribute that names no
			// serialized field of the component throws FormatException.
			foreach (KeyValuePair<Component, XmlAttribute> pair in fields)
			{
				FieldInfo field = Cloner.SerializedFields(pair.Key.GetType()).FirstOrDefault(f => f.Name == pair.Value.Name);
				if (field == null)
				{
					throw new FormatException(pair.Key.GetType().Name + " has no serialized field " + pair.Value.Name);
				}
				field.SetValue(pair.Key, Parse(pair.Value.Value, field.FieldType, root));
			}
			return root;
		}

		static GameObject ReadObject(XmlElement element, List<KeyValuePair<Component, XmlAttribute>> fields)
		{
			var gameObject = new GameObject(element.GetAttribute("name"), true);
			if (element.HasAttribute("tag"))
			{
				gameObject.tag = element.GetAttribute("tag");
			}
			if (element.HasAttribute("layer"))
			{
				int layer;
				gameObject.layer = int.TryParse(element.GetAttribute("layer"), NumberStyles.Integer, CultureInfo.InvariantCulture, out layer) ? layer : LayerMask.NameToLayer(element.GetAttribute("layer"));
			}
			if (element.HasAttribute("active"))
			{
				gameObject.SetActive(bool.Parse(element.GetAttribute("active")));
			}
			foreach (XmlElement child in element.ChildNodes.OfType<XmlElement>())
			{
				if (child.Name == "GameObject")
				{
					ReadObject(child, fields).transform.SetParent(gameObject.transform, false);
					continue;
				}
				Type type = FindType(child.Name);
				Component component = type == typeof(Transform) ? gameObject.transform : gameObject.AddComponent(type);
				foreach (XmlAttribute attribute in child.Attributes)
				{
					if (type == typeof(Transform))
					{
						typeof(Transform).GetField(attribute.Name).SetValue(component, Parse(attribute.Value, typeof(Transform).GetField(attribute.Name).FieldType, gameObject));
					}
					else if (attribute.Name == "enabled" && component is Behaviour)
					{
						((Behaviour)component).enabledFlag = bool.Parse(attribute.Value);
					}
					else
					{
						fields.Add(new KeyValuePair<Component, XmlAttribute>(component, attribute));
					}
				}
			}
			return gameObject;
		}

		static Type FindType(string name)
		{
			Type found = AppDomain.CurrentDomain.GetAssemblies()
				.Select(a => a.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t)))
				.FirstOrDefault(t => t != null);
			if (found == null)
			{
				throw new FormatException("No component type " + name);
			}
			return found;
		}

		static object Parse(string text, Type type, GameObject root)
		{
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type itemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				string[] parts = text.Length == 0 ? new string[0] : text.Split(';');
				var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
				foreach (string part in parts)
				{
					list.Add(Parse(part.Trim(), itemType, root));
				}
				if (!type.IsArray)
				{
					return list;
				}
				Array array = Array.CreateInstance(itemType, list.Count);
				list.CopyTo(array, 0);
				return array;
			}
			if (type == typeof(string))
			{
				return text;
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, text);
			}
			if (type == typeof(bool))
			{
				return bool.Parse(text);
			}
			if (type.IsPrimitive)
			{
				return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
			}
			float[] numbers = type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Color)
				? text.Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray() : null;
			if (type == typeof(Vector2))
			{
				return new Vector2(numbers[0], numbers[1]);
			}
			if (type == typeof(Vector3))
			{
				return new Vector3(numbers[0], numbers[1], numbers[2]);
			}
			if (type == typeof(Vector4))
			{
				return new Vector4(numbers[0], numbers[1], numbers[2], numbers[3]);
			}
			if (type == typeof(Color))
			{
				return new Color(numbers[0], numbers[1], numbers[2], numbers.Length > 3 ? numbers[3] : 1f);
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				// An object reference is a path below the prefab root, searched with
				// Transform.Find, and empty text means the root itself. A path that finds nothing
				// falls through to a Resources asset loaded by that text.
				Transform found = text.Length == 0 ? root.transform : root.transform.Find(text);
				if (found != null)
				{
					return type == typeof(GameObject) ? (object)found.gameObject : found.GetComponent(type);
				}
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				Object asset = Resources.Load(text, type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) ? typeof(GameObject) : type);
				if (asset is GameObject && typeof(Component).IsAssignableFrom(type))
				{
					return ((GameObject)asset).GetComponent(type);
				}
				return asset;
			}
			// A type of outside code that reads itself (NGUI's EventDelegate: "path:Method").
			MethodInfo reader = type.GetMethod("Parse", BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(string), typeof(GameObject) }, null);
			if (reader != null)
			{
				return reader.Invoke(null, new object[] { text, root });
			}
			throw new FormatException("Can't read a " + type.Name + " from '" + text + "'");
		}
	}
}
