using System;
using UnityEngine;

/// <summary>
/// Inspector hint: the field is shown only when another field (propertyName) meets the condition.
/// At run time it only holds its arguments.
/// </summary>
[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
public class ShowWhenAttribute : PropertyAttribute
{
	public enum Condition
	{
		Equals,
		NotEquals,
		Greater,
		AnyOf,
	}

	public readonly string propertyName;
	public readonly Condition condition;
	/// <summary>
	/// The values compared with the field: one for Equals, NotEquals and Greater, the
	/// candidates for AnyOf (an array argument counts as its elements).
	/// </summary>
	public readonly object[] values;

	protected ShowWhenAttribute()
	{
		values = new object[0];
	}

	/// <summary>
	/// Shown when the named field is true or set.
	/// </summary>
	public ShowWhenAttribute(string propertyName)
	{
		this.propertyName = propertyName;
		condition = Condition.Equals;
		values = new object[] { true };
	}

	public ShowWhenAttribute(string propertyName, Condition condition, object value)
	{
		this.propertyName = propertyName;
		this.condition = condition;
		values = value is Array array ? ToObjects(array) : new object[] { value };
	}

	public ShowWhenAttribute(string propertyName, Condition condition, params object[] values)
	{
		this.propertyName = propertyName;
		this.condition = condition;
		this.values = values ?? new object[0];
	}

	private static object[] ToObjects(Array array)
	{
		var result = new object[array.Length];
		for (int i = 0; i < array.Length; i++)
			result[i] = array.GetValue(i);
		return result;
	}
}
