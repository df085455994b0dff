/*
 * A phantom that may reset the cooldown of its summoning_rift_relocate skill, so it can relocate
 * again sooner. This can happen when it is hit and after it finishes casting any other skill, each
 * time with a skillResetChance percent roll.
 */
using System;
using FullSerializer;
using UnityEngine;

public class summoning_rift_phantom : ActorScript
{
    public int skillResetChance = 50;
    
	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
        // Range(0, 100) gives 0 to 99, so a chance of 50 succeeds on 50 of 100 values; 0 never
        // resets and 100 or more always does.
        int rand = UnityEngine.Random.Range(0, 100);
        if (rand < skillResetChance)
        {
            RPGActor rpg_actor = m_actor;
            if (rpg_actor != null)
            {
                // Only the first skill with the relocate name has its cooldown reset.
                for (int i = 0; i < rpg_actor.skills.list.Count; ++i)
                {
                    if (rpg_actor.skills.list[i].skill.name == "summoning_rift_relocate")
                    {
                        rpg_actor.ResetCooldown(rpg_actor.skills.list[i].skill);
                        break;
                    }
                }
            }
        }
	}

	public override void OnDeath()
	{
	}

    public override void OnCastFinished(RPGActor source, ActiveRPGSkill skill)
    {
        base.OnCastFinished(source, skill);

        // Skipping the relocate skill's own casts keeps it from refreshing itself.
        if (skill.name != "summoning_rift_relocate")
        {
            int randomRoll = UnityEngine.Random.Range(0, 100);
            if (randomRoll < skillResetChance)
            {
                RPGActor rpg_actor = m_actor;
                if (rpg_actor != null)
                {
                    for (int i = 0; i < rpg_actor.skills.list.Count; ++i)
                    {
                        if (rpg_actor.skills.list[i].skill.name == "summoning_rift_relocate")
                        {
                            rpg_actor.ResetCooldown(rpg_actor.skills.list[i].skill);
                            break;
                        }
                    }
                }
            }
        }
    }
}
