using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Quaternion in a form the save serialisers write field by field; converts to and from
/// Quaternion.
/// </summary>
[Serializable]
public struct SerializableQuaternion
{
	[XmlAttribute("x")]
	public float x;

	[XmlAttribute("y")]
	public float y;

	[XmlAttribute("z")]
	public float z;

	[XmlAttribute("w")]
	public float w;

	public SerializableQuaternion(float rX, float rY, float rZ, float rW)
	{
		x = rX;
		y = rY;
		z = rZ;
		w = rW;
	}

	public static implicit operator Quaternion(SerializableQuaternion rValue)
	{
		return new Quaternion(rValue.x, rValue.y, rValue.z, rValue.w);
	}

	public static implicit operator SerializableQuaternion(Quaternion rValue)
	{
		return new SerializableQuaternion(rValue.x, rValue.y, rValue.z, rValue.w);
	}
}
