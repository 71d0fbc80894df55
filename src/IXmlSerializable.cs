/*
 * Contract for types that write their state into, and read it back from, an XmlNode.
 */
using System.Xml;

public interface IXmlSerializable
{
	void Serialize(XmlNode anXmlNode);
	void Deserialize(XmlNode anXmlNode);
}
