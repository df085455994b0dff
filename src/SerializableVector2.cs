/*
 * Stores a Vector2 as two float fields that XML serialization writes as x and y attributes.
 * Implicit conversions in both directions let it be used where Vector2 is expected, and ToString
 * prints "[x, y]".
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public struct SerializableVector2 
{
    [XmlAttribute("x")]
    public float x;

    [XmlAttribute("y")]
    public float y;

    public SerializableVector2(Vector2 v)
    {
        this.x = v.x;
        this.y = v.y;
    }

    public SerializableVector2(float rX, float rY)
    {
        this.x = rX;
        this.y = rY;
    }

    public override string ToString()
    {
        return String.Format("[{0}, {1}]", this.x, this.y);
    }

    public static implicit operator Vector2(SerializableVector2 rValue)
    {
        return new Vector2(rValue.x, rValue.y);
    }

    public static implicit operator SerializableVector2(Vector2 rValue)
    {
        return new SerializableVector2(rValue.x, rValue.y);
    }
}
