using System;
using UnityEngine;

/// <summary>
/// A Vector3 that serializers can write field by field; converts to and from Vector3.
/// </summary>
[Serializable]
public class SerializableVector3
{
	public float x;
	public float y;
	public float z;

	public SerializableVector3()
	{
	}

	public SerializableVector3(float aX, float aY, float aZ)
	{
		x = aX;
		y = aY;
		z = aZ;
	}

	public static implicit operator Vector3(SerializableVector3 aVector)
	{
		return aVector == null ? Vector3.zero : new Vector3(aVector.x, aVector.y, aVector.z);
	}

	public static implicit operator SerializableVector3(Vector3 aVector)
	{
		return new SerializableVector3(aVector.x, aVector.y, aVector.z);
	}
}
