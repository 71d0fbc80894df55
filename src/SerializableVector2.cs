using System;
using UnityEngine;

/// <summary>
/// A Vector2 that serializers can write field by field; converts to and from Vector2.
/// </summary>
[Serializable]
public class SerializableVector2
{
	public float x;
	public float y;

	public SerializableVector2()
	{
	}

	public SerializableVector2(float aX, float aY)
	{
		x = aX;
		y = aY;
	}

	public static implicit operator Vector2(SerializableVector2 aVector)
	{
		return aVector == null ? Vector2.zero : new Vector2(aVector.x, aVector.y);
	}

	public static implicit operator SerializableVector2(Vector2 aVector)
	{
		return new SerializableVector2(aVector.x, aVector.y);
	}
}
