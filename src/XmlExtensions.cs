/*
 * XmlNode extension helpers: typed readers that return the attribute value or the given default,
 * and writers that create child elements and attributes. Errors are caught and logged instead of
 * thrown, so callers get a default or null rather than an exception.
 */
using UnityEngine;
using System;
using System.Xml;

public static class XmlExtensions
{
	#region Read XML

	public static string GetStringAttributeValue(this XmlNode aNode, string anAttributeName, string aDefaultValue = "")
	{
		string resValue = aDefaultValue;

		try
		{
			// A missing attribute makes the indexer return null, so .Value throws; the catch logs
			// a warning and the default is returned.
			if (aNode.Attributes != null)
			{
				resValue = aNode.Attributes[anAttributeName].Value;
			}
		}
		catch(Exception e)
		{
			XTDDebug.LogWarning(e.ToString());
		}

		return resValue;
	}

	public static bool GetBoolAttributeValue(this XmlNode aNode, string anAttributeName, bool aDefaultValue = false)
	{
		bool resValue = aDefaultValue;

		try
		{
			if (aNode.Attributes != null)
			{
				// bool.Parse accepts "true" or "false" in any letter case; anything else logs and
				// falls back to the default.
				resValue = bool.Parse(aNode.Attributes[anAttributeName].Value);
			}
		}
		catch (Exception e)
		{
			XTDDebug.LogWarning(e.ToString());
		}

		return resValue;
	}

	public static int GetIntAttributeValue(this XmlNode aNode, string anAttributeName, int aDefaultValue = 0)
	{
		int resValue = aDefaultValue;

		try
		{
			if (aNode.Attributes != null)
			{
				// Uses the current culture; overflow or non-numeric text ends in the default.
				resValue = int.Parse(aNode.Attributes[anAttributeName].Value);
			}
		}
		catch(Exception e)
		{
			XTDDebug.LogWarning(e.ToString());
		}

		return resValue;
	}

	public static uint GetUintAttributeValue(this XmlNode aNode, string anAttributeName, uint aDefaultValue = 0)
	{
		uint resValue = aDefaultValue;
		
		try
		{
			if (aNode.Attributes != null)
			{
				// A negative number such as "-1" overflows uint and also yields the default.
				resValue = uint.Parse(aNode.Attributes[anAttributeName].Value);
			}
		}
		catch(Exception e)
		{
			XTDDebug.LogWarning(e.ToString());
		}

		return resValue;
	}

	public static long GetLongAttributeValue(this XmlNode aNode, string anAttributeName, long aDefaultValue = 0)
	{
		long resValue = aDefaultValue;

		try
		{
			if (aNode.Attributes != null)
			{
				resValue = long.Parse(aNode.Attributes[anAttributeName].Value);
			}
		}
		catch (Exception e)
		{
			XTDDebug.LogWarning(e.ToString());
		}

		return resValue;
	}

	public static float GetFloatAttributeValue(this XmlNode aNode, string anAttributeName, float aDefaultValue = 0.0f)
	{
		float resValue = aDefaultValue;

		try
		{
			if (aNode.Attributes != null)
			{
				// Parsed with the invariant culture, so "1.5" reads the same on a comma-decimal
				// locale.
				resValue = float.Parse(aNode.Attributes[anAttributeName].Value, System.Globalization.CultureInfo.InvariantCulture);
			}
		}
		catch(Exception e)
		{
			XTDDebug.LogWarning(e.ToString());
		}

		return resValue;
	}

	public static object GetEnumAttributeValue(this XmlNode aNode, Type enumType, string anAttributeName, object aDefaultValue = null)
	{
		object resValue = aDefaultValue;

		try
		{
			if (aNode.Attributes != null)
			{
				// Names match case-sensitively; the caller must cast the boxed result, and
				// failures are logged as exceptions rather than warnings.
				resValue = Enum.Parse(enumType, aNode.Attributes[anAttributeName].Value);
			}
		}
		catch(Exception e)
		{
			XTDDebug.LogException(e);
		}
		
		return resValue;
	}

	#endregion


	#region Write XML

	public static XmlNode AddChildNode(this XmlDocument aDocument, string aNodeName)
	{
		try
		{
			XmlNode resNode = aDocument.CreateElement(aNodeName);
			// Appends directly to the document, so a second call adds a second root element, which
			// throws and returns null.
			aDocument.AppendChild(resNode);
			return resNode;
		}
		catch (Exception e)
		{
			XTDDebug.LogWarning(e.ToString());
		}

		return null;
	}

	public static XmlNode AddChildNode(this XmlNode aNode, string aNodeName)
	{
		try
		{
			// An XmlDocument has no OwnerDocument, so calling this on a document typed as XmlNode
			// returns null; the XmlDocument overload handles that case.
			if (aNode.OwnerDocument == null)
			{
				return null;
			}

			XmlNode resNode = aNode.OwnerDocument.CreateElement(aNodeName);
			aNode.AppendChild(resNode);
			return resNode;
		}
		catch(Exception e)
		{
			XTDDebug.LogWarning(e.ToString());
		}

		return null;
	}

	public static void AddAttribute(this XmlNode aNode, string anAttributeName, string aValue)
	{
		try
		{
			if (aNode.OwnerDocument == null)
			{
				return;
			}

			XmlAttribute attribute = aNode.OwnerDocument.CreateAttribute(anAttributeName);
			attribute.Value = aValue;

			if (aNode.Attributes != null)
			{
				// Appending an attribute whose name already exists replaces the old one.
				aNode.Attributes.Append(attribute);
			}
		}
		catch (Exception e)
		{
			XTDDebug.LogWarning(e.ToString());
		}
	}

	#endregion
}
