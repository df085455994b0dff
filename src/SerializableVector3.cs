using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Vector3 in a form the save serialisers write field by field; converts to and from Vector3.
/// </summary>
[Serializable]
public struct SerializableVector3
{
	[XmlAttribute("x")]
	public float x;

	[XmlAttribute("y")]
	public float y;

	[XmlAttribute("z")]
	public float z;

	public SerializableVector3(float rX, float rY, float rZ)
	{
		x = rX;
		y = rY;
		z = rZ;
	}

	public static implicit operator Vector3(SerializableVector3 rValue)
	{
		return new Vector3(rValue.x, rValue.y, rValue.z);
	}

	public static implicit operator SerializableVector3(Vector3 rValue)
	{
		return new SerializableVector3(rValue.x, rValue.y, rValue.z);
	}
}
