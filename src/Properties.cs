/*
 * Builds settings objects from XML: Load creates a T and has it deserialize the root element read
 * through ResourcesManager.
 */
using UnityEngine;
using System;
using System.Xml;

public static class Properties
{
	//--------------------------------------
	// PUBLIC STATIC METHODS
	//--------------------------------------

	public static T Load<T>(string aFileName) where T : IXmlSerializable, new()
	{
		T obj = new T();
		obj.Deserialize(LoadFromXml(aFileName));
		return obj;
	}


	//--------------------------------------
	// PRIVATE STATIC METHODS
	//--------------------------------------

	private static XmlElement LoadFromXml(string aFileName)
	{
		if (String.IsNullOrEmpty(aFileName))
		{
			// An empty name or any load or parse failure yields null, which Load still passes to
			// Deserialize.
			return null;
		}

		try
		{
			XTDDebug.LogSystem(string.Format("Loading properties from \"{0}\"", GetFullPath(aFileName)));

			XmlDocument document = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched while parsing.
			document.XmlResolver = null;
			document.LoadXml(ResourcesManager.GetProperties(aFileName).text);

			return document.DocumentElement;
		}
		catch (Exception e)
		{
			XTDDebug.LogException(e);
		}

		return null;
	}

	private static string GetFullPath(string aFileName)
	{
		// Used only for the log message; the text itself comes from
		// ResourcesManager.GetProperties.
		return string.Format("{0}/{1}.xml", ResourcesManager.FULL_RESOURCES_PROPERTIES_PATH, aFileName);
	}
}
