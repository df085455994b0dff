/*
 * When the player enters while "ch3_dur_trap_zone" is 1, sets it to 2 and enables both blade
 * traps, the pendulum and both fireball traps, so later entries do nothing until the zone is reset
 * to 1.
 */
using UnityEngine;

public class ch3_dur_trap_activate : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col)) 
		{
			if (Script.quest.getQuestHelperState("ch3_dur_trap_zone") == 1)
			{
				Script.quest.setQuestHelperState("ch3_dur_trap_zone", 2);
				Script.enableHelper("ch3_dur_blade_trap_01", true);
				Script.enableHelper("ch3_dur_blade_trap_02", true);
				Script.enableHelper("puzzle_pendulum", true);
				Script.actor.enableActor(true, "fireball_trap_01");
				Script.actor.enableActor(true, "fireball_trap_02");
			}
		}
	}
}
