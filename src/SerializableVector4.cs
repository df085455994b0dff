using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Vector4 in a form the save serialisers write field by field; converts to and from Vector4.
/// </summary>
[Serializable]
public struct SerializableVector4
{
	[XmlAttribute("x")]
	public float x;

	[XmlAttribute("y")]
	public float y;

	[XmlAttribute("z")]
	public float z;

	[XmlAttribute("w")]
	public float w;

	public SerializableVector4(float rX, float rY, float rZ, float rW)
	{
		x = rX;
		y = rY;
		z = rZ;
		w = rW;
	}

	public static implicit operator Vector4(SerializableVector4 rValue)
	{
		return new Vector4(rValue.x, rValue.y, rValue.z, rValue.w);
	}

	public static implicit operator SerializableVector4(Vector4 rValue)
	{
		return new SerializableVector4(rValue.x, rValue.y, rValue.z, rValue.w);
	}
}
