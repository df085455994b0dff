/*
 * Records one RPGEffect together with the GameObject it came from, two time values, a source
 * category and per-attribute float periods.
 */
using System.Collections.Generic;
using UnityEngine;

public class RPGEffectStatus {
	public GameObject source;
	public RPGEffect effect;

	public float timeLeft;
	public float timeObtained;

	public enum RPGEffectSource {
		Undefined, 
		Skill,
		Skill_buff,
		Item,
		Skill_debuff
	}
	public RPGEffectSource effectSource;
	public Dictionary<RPGEffectAttribute, float> periods = new Dictionary<RPGEffectAttribute, float>();
}
