using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The armour table: how much of each damage type gets through each armour type, read from the
/// "damage" properties file. A pair the file leaves out lets all damage through. What gets through
/// is then divided by the armour value (1 by default), so lowering a mob's armour raises the damage
/// it takes and an armour aura lowers it.
/// </summary>
public static class DamageManager
{
	private const string PROPS_FILE_NAME = "damage";
	public const float DEFAULT_FACTOR = 1f;
	public const float MIN_ARMOR_VALUE = 0.1f;

	private static readonly Dictionary<DamageTypes, Dictionary<ArmorTypes, float>> factorsDictionary = new Dictionary<DamageTypes, Dictionary<ArmorTypes, float>>();

	static DamageManager()
	{
		Load();
	}

	/// <summary>
	/// Shape: &lt;damage type="Pierce"&gt;&lt;armor type="Red" factor="0.5"/&gt;&lt;/damage&gt;. A failure is
	/// logged and leaves the pairs read before it.
	/// </summary>
	public static void Load()
	{
		factorsDictionary.Clear();
		try
		{
			XTDDebug.LogSystem("Loading Damage Table...");
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			document.LoadXml(ResourcesManager.GetProperties(PROPS_FILE_NAME).text);

			foreach (XmlNode damageNode in document.DocumentElement.SelectNodes("damage"))
			{
				DamageTypes damageType = (DamageTypes)Enum.Parse(typeof(DamageTypes), damageNode.Attributes["type"].Value);
				Dictionary<ArmorTypes, float> factors;
				if (!factorsDictionary.TryGetValue(damageType, out factors))
				{
					factors = new Dictionary<ArmorTypes, float>();
					factorsDictionary[damageType] = factors;
				}

				foreach (XmlNode armorNode in damageNode.SelectNodes("armor"))
				{
					ArmorTypes armorType = (ArmorTypes)Enum.Parse(typeof(ArmorTypes), armorNode.Attributes["type"].Value);
					factors[armorType] = armorNode.GetFloatAttributeValue("factor", DEFAULT_FACTOR);
				}
			}
		}
		catch (Exception e)
		{
			XTDDebug.LogException(e);
		}
	}

	public static float GetDamageFactor(DamageTypes aDamageType, ArmorTypes anArmorType)
	{
		Dictionary<ArmorTypes, float> factors;
		float factor;
		if (factorsDictionary.TryGetValue(aDamageType, out factors) && factors.TryGetValue(anArmorType, out factor))
		{
			return factor;
		}

		return DEFAULT_FACTOR;
	}

	/// <summary>
	/// The damage a hit deals: e.g. 10 Pierce on Red armour of value 2 with factor 0.5 gives 2.5.
	/// Armour below MIN_ARMOR_VALUE counts as MIN_ARMOR_VALUE.
	/// </summary>
	public static float CalculateDamage(float aDamage, DamageTypes aDamageType, ArmorTypes anArmorType, float anArmorValue)
	{
		return aDamage * GetDamageFactor(aDamageType, anArmorType) / Mathf.Max(anArmorValue, MIN_ARMOR_VALUE);
	}
}
