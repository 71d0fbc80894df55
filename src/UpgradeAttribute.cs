using System.Xml;

// abstract class represents an upgrade attribute
// has action and value
// implements serialization/deserialization of the class attributes.
// implements IXmlSerializable
public abstract class UpgradeAttribute : IXmlSerializable
{
	// action type (if as example is defined as Increase, Amount will be added to attribute's value
	public UpgradeActionTypes action;
	// upgrade parametr that participates according to a strategy
	public float value;

	protected UpgradeAttribute()
	{

	}

	/// <summary>
	/// Applies this attribute to a tower value; e.g. with value 5, input 10 gives 15 for Increase,
	/// 5 for Reduce and 5 for Set.
	/// </summary>
	public float Calculate(float anAttributeValue)
	{
		switch(action)
		{
			case UpgradeActionTypes.Increase:
				return anAttributeValue + value;
			case UpgradeActionTypes.Reduce:
				return anAttributeValue - value;
			case UpgradeActionTypes.Set:
				return value;
		}
		// Any other action leaves the input unchanged.
		return anAttributeValue;
	}

	#region IXmlSerializable members
	public void Serialize(XmlNode anXmlNode)
	{
		if (anXmlNode == null) return;

		anXmlNode.AddAttribute("action", action.ToString());
		// Written with the current culture's number format, so reading it back relies on
		// GetFloatAttributeValue parsing the same format.
		anXmlNode.AddAttribute("value", value.ToString());
	}

	public void Deserialize(XmlNode anXmlNode)
	{
		if (anXmlNode == null) return;

		action = (UpgradeActionTypes)anXmlNode.GetEnumAttributeValue(typeof(UpgradeActionTypes), "action");
		// A missing "value" attribute gives 0, which makes Increase and Reduce no-ops.
		value = anXmlNode.GetFloatAttributeValue("value", 0);
	}
	#endregion
}
