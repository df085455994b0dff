/*
 * Holds one serializable character attribute value built from a base, earned level-up points,
 * per-level growth, and an additive and a multiplicative modifier. ResetModifiers clears the
 * modifiers and sets the level, while the base and the earned points are kept.
 */
using UnityEngine;
using System;

[Serializable]
public class RPGAttribute {
	
	public enum RPGAttributeType {
		Strength,
		Agility,
		Endurance,
		Willpower
	}
	
	public float _per_level;
	[HideInInspector]
	public float _level_up_bonus;

	public int _level;
	
	[HideInInspector]
	public float _add;
	public float _base = 10f;
	[HideInInspector]
	public float _multiply = 1f;
	
	public RPGAttribute() {
	}
	
	public float value { 
		get { 
			// For example, base 10, bonus 1, per_level 2, level 3, add 0 and multiply 1.5 gives
			// (10+1+4+0)*1.5 = 22.5. Level 1 adds no growth.
			return (_base 
				+ _level_up_bonus
				+ (_per_level * (_level - 1) )
				+ _add) * _multiply;
		} 
	}
	
	public int points {
		get { return Mathf.CeilToInt(_level_up_bonus); }
		set { _level_up_bonus = value;}
	}
	
	public void ResetModifiers(int level = 1) {
		_add = 0;
		_multiply = 1;
		_level = level;
	}
	
	public void LevelUpBonus() {
		_level_up_bonus += 1;
	}

	public void LevelDown() {
		_level_up_bonus -= 1;
	}
	
	public float GetModifier(float modifier_value) {
		return value * modifier_value;
	}

	public float GetManaRegenModifier(float modifier_value) {
		return ((value / 2f)) * modifier_value;
	}
}
