/*
 * Stores a float range whose current value starts at the midpoint and changes only when Randomize
 * draws a new one.
 */
using UnityEngine;

[System.Serializable]
public class RandomFloat {
	public float from;
	public float to;
	protected float m_value;

	public RandomFloat(float min, float max) {
		from = min;
		to = max;
		m_value = (min + max) / 2;
	}
	
	public float Randomize() {
		m_value = Random.Range(from, to);
		return m_value;
	}

	public float value {
		get {
			return m_value;
		}
	}
}
