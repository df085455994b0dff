using System;
using UnityEngine;

/// <summary>
/// Inspector hint on a field of a prefab: whether an instance may override its value. At run time
/// it only holds its argument.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class PreFabOverrideAttribute : PropertyAttribute
{
	public readonly bool allowOverride;

	public PreFabOverrideAttribute(bool allowOverride)
	{
		this.allowOverride = allowOverride;
	}
}
