/*
 * Reads one custom attribute from an enum member by reflection; Kind uses this to get the kind
 * declared on an effect attribute type. SingleOrDefault gives null when the attribute is absent
 * and throws when there are several.
 */
using System.Linq;
using UnityEngine;
using System;

public static class RPGAttributeTypeExtensions
{
    public static TAttribute GetAttribute<TAttribute>(this Enum value)
        where TAttribute : Attribute
    {
        var type = value.GetType();
        var name = Enum.GetName(type, value);
        return type.GetField(name)
            .GetCustomAttributes(false)
            .OfType<TAttribute>()
            .SingleOrDefault();
    }

    public static RPGEffectAttribute.RPGAttributeKind Kind(this RPGEffectAttribute.RPGAttributeType type)
    {
        var a = GetAttribute<RPGEffectAttribute.RPGAttributeDescription>(type);
        return a.kind;
    }
}
