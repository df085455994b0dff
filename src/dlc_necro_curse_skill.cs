/*
 * Keeps at most one active curse through the static Instance: a second Cast is refused while one
 * exists, and removal or destruction clears the slot.
 */
using UnityEngine;

public class dlc_necro_curse_skill : CastOnSelfRPGSkill {

	public static dlc_necro_curse_skill Instance;

	public override bool Cast(Actor caster, Transform target)
	{
		if (Instance != null)
			return false;
		Instance = this;
		return base.Cast(caster, target);		
	}

	public void RemoveCurse()
	{
		RemoveFromScene();
	}

	protected override void RemoveFromScene()
	{
		Instance = null;
		base.RemoveFromScene();
	}

	public void OnDestroy()
	{
		Instance = null;
	}
}
