/*
 * Marks a field for custom inspector drawing; it takes no arguments.
 */
using UnityEngine;

public class ImmunityAttribute : PropertyAttribute
{
	public ImmunityAttribute()
	{
	}
}
