/*
 * When the player enters and "ch3_dur_trap_zone" holds any value other than 1, sets it back to 1
 * and turns off the blade, pendulum and fireball traps that the activate trigger turns on.
 */
using UnityEngine;

public class ch3_dur_trap_deactivate : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			if (Script.quest.getQuestHelperState("ch3_dur_trap_zone") != 1)
			{
				Script.quest.setQuestHelperState("ch3_dur_trap_zone", 1);
				Script.enableHelper("ch3_dur_blade_trap_01", false);
				Script.enableHelper("ch3_dur_blade_trap_02", false);
				Script.enableHelper("puzzle_pendulum", false);
				Script.actor.enableActor(false, "fireball_trap_01");
				Script.actor.enableActor(false, "fireball_trap_02");
			}
		}
	}
}
