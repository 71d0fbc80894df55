using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

/// <summary>
/// Writes objects to files and reads them back with Json.NET. A type's own Json markup decides
/// what is written; a [Serializable] class without it keeps all its fields. Type names are written
/// where the declared type is object or a base class, so the root object and the game actions and
/// events come back as what they were.
/// </summary>
public static class XTDSerializer
{
	private static JsonSerializerSettings settings;

	/// <summary>
	/// Prepares the serializer settings; the other methods call it when nobody has yet.
	/// </summary>
	public static void SetEnvironmentVariables()
	{
		if (settings != null)
		{
			return;
		}

		settings = new JsonSerializerSettings();
		settings.TypeNameHandling = TypeNameHandling.Auto;
		settings.TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple;
		settings.ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor;
		settings.ContractResolver = new ContractResolver();
		settings.Formatting = Formatting.Indented;
	}

	public static void SerializeObjectToFile(object anObject, string aPath)
	{
		try
		{
			SetEnvironmentVariables();
			File.WriteAllText(aPath, JsonConvert.SerializeObject(anObject, typeof(object), settings));
		}
		catch (Exception e)
		{
			XTDDebug.LogException(e);
		}
	}

	/// <summary>
	/// Null when the file is missing or cannot be read as what was written.
	/// </summary>
	public static object DeserializeObjectFromFile(string aPath)
	{
		if (!File.Exists(aPath))
		{
			return null;
		}

		try
		{
			return Deserialize(File.ReadAllText(aPath));
		}
		catch (Exception e)
		{
			XTDDebug.LogException(e);
		}

		return null;
	}

	/// <summary>
	/// Reads the properties file of that name (bundle first, then Resources), as the other
	/// properties are read. Null when it is missing or unreadable; never throws.
	/// </summary>
	public static object DeserializeObjectFromPropertyFileOld(string aFileName)
	{
		try
		{
			TextAsset textAsset = ResourcesManager.GetProperties(aFileName);
			if (textAsset != null)
			{
				return Deserialize(textAsset.text);
			}
		}
		catch (Exception e)
		{
			XTDDebug.LogException(e);
		}

		return null;
	}

	private static object Deserialize(string aText)
	{
		SetEnvironmentVariables();
		return JsonConvert.DeserializeObject(aText, typeof(object), settings);
	}

	/// <summary>
	/// Keeps all fields of [Serializable] classes. Json.NET refuses a virtual [OnDeserialized]
	/// method (GameAction's): such a class gets its fields without Json.NET's callbacks, and the
	/// method is called here, reaching the most derived override.
	/// </summary>
	private class ContractResolver : DefaultContractResolver
	{
		public ContractResolver()
		{
			IgnoreSerializableAttribute = false;
		}

		protected override JsonObjectContract CreateObjectContract(Type anObjectType)
		{
			try
			{
				return base.CreateObjectContract(anObjectType);
			}
			catch (JsonException)
			{
				JsonObjectContract contract = new JsonObjectContract(anObjectType);
				contract.MemberSerialization = MemberSerialization.Fields;
				if (!anObjectType.IsAbstract)
				{
					contract.DefaultCreator = () => Activator.CreateInstance(anObjectType, true);
				}
				foreach (JsonProperty property in CreateProperties(anObjectType, MemberSerialization.Fields))
				{
					contract.Properties.AddProperty(property);
				}

				for (Type type = anObjectType; type != null; type = type.BaseType)
				{
					foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (method.IsDefined(typeof(OnDeserializedAttribute), false))
						{
							contract.OnDeserializedCallbacks.Add((anObject, aContext) => method.Invoke(anObject, new object[] { aContext }));
							return contract;
						}
					}
				}
				return contract;
			}
		}
	}
}
