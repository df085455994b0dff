using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// RPG skills that cast effect on summons
/// </summary>
public class CastOnSummonsRPGSkill : ActiveRPGSkill
{
    [Header("Cast on Summons")]
	public RPGEffect effect;				//RPG Effect, generally a status effect (eg. buff/debuff)
	public bool onlyOnAiControllers = true;

	// -------------------------------------------------------------------------
	// Summary:
	//     Method that actually casts the skill using a chosen caster and target.
	//
	// Parameters:
	//   caster:
	//     The actor that will cast the spell.
	//   target:
	//     The target of the spell.
	//
	// Returns:
	//     True if the spell was succesfully cast.
	public override bool Cast(Actor caster, Transform target)
	{
		base.Cast(caster, target);

		// Cast the effect.
		if (caster && effect)
		{
			// The list gathers summons without duplicates. With onlyOnAiControllers set, non-AI
			// spawns are skipped.
			List <Actor> actors = new List<Actor> ();
			PawnController pc = caster as PawnController;
			PlayerController player = caster as PlayerController;
			// A player caster buffs the summons of every player instance, not only its own.
			if (player) {
				PlayerController[] players = PlayerManager.playerInstances;
				for (int i = 0; i < players.Length; i++) {
					if (players [i] != null && players [i].ActiveSummonSkills != null && players [i].ActiveSummonSkills.Count > 0) {
						for (int j = 0; j < players [i].ActiveSummonSkills.Count; j++) {
							for (int k = 0; k < players [i].ActiveSummonSkills [j].Spawns.Count; k++) {
								Actor actor = players [i].ActiveSummonSkills [j].Spawns [k];
								if (!actors.Contains (actor)) {
									if (onlyOnAiControllers) {
										AIController ai = actor as AIController;
										if (!ai) {
											continue;
										}
									}
									actors.Add (actor);
								}
							}
						}
					}
				}
			} else if (pc && pc.ActiveSummonSkills != null && pc.ActiveSummonSkills.Count > 0) {
				for (int j = 0; j < pc.ActiveSummonSkills.Count; j++) {
					for (int k = 0; k < pc.ActiveSummonSkills [j].Spawns.Count; k++) {
						Actor actor = pc.ActiveSummonSkills [j].Spawns [k];
						if (!actors.Contains (actor)) {
							if (onlyOnAiControllers) {
								AIController ai = actor as AIController;
								if (!ai) {
									continue;
								}
							}
							actors.Add (actor);
						}
					}
				}
			}
			if (actors.Count > 0)
            {
				for (int i = 0; i < actors.Count; i++)
                {
					// The source falls back to this skill's object. caster is already non-null
					// inside this block.
					actors[i].AddRPGEffect(effect, caster != null ? caster.gameObject : this.gameObject);
				}
			}
		}

		return true;
	}

	public override void InstantEffects(ref List<RPGEffect> list)
	{
	}
}
