/*
 * Abstract SkillScript base that adds only a public duration for subclasses.
 */
using UnityEngine;

public abstract class ChanneledRPGSkillController:SkillScript
{
	public float duration;
	
	public ChanneledRPGSkillController() : base(){}
}
