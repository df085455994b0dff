/*
 * Passive skill that only holds unlock requirements: a level, a prerequisite talent, attribute
 * values and the classes that may not take it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TalentRPGSkill:PassiveRPGSkill
{
	[System.Serializable]
	public struct AttributeSettings
	{
		public RPGAttribute.RPGAttributeType attributeType;
		public int value;
	}
	[Header("Tallent Conditions")] // category
	public int levelConditions;
	public TalentRPGSkill talentConditions;
	public List<AttributeSettings> attributeConditions = new List<AttributeSettings>();
	public PlayerController.CharacterClass[] invalidClassList = new PlayerController.CharacterClass[0];
}
