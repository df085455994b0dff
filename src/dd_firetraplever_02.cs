/*
 * Pulling the lever while dd_traplever02_done is at 1 marks it 2, animates the lever and makes it
 * non-interactable. It then runs a camera cutscene that turns off traps dd_trap02 and 04 and the
 * upper flamethrower sound.
 */
using System.Collections;
using UnityEngine;

public class dd_firetraplever_02 : ObjectScript
{
	public dd_firetraplever_02()
	{
	}

	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("dd_traplever02_done") == 1)
		{
			Script.quest.setQuestHelperState("dd_traplever02_done", 2);
			Script.cutscene.playObjectAnimation("dd_firetraplever_02", "pull");
			Script.obj.makeInteractable("dd_firetraplever_02", interactable: false);
			Game.DoCoroutine(TrapDisableCs());
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public IEnumerator TrapDisableCs()
	{
		yield return new WaitForSeconds(1f);
		Script.camera.cameraTransition("trap_camera_point", 1f, 2.5f, 0.5f, 0.5f);
		yield return CutsceneWait.WaitForSeconds(1.5f);
		ScriptShadows.disable_RPG("dd_trap02");
		ScriptShadows.disable_RPG("dd_trap04");
		Script.fx.spawnFX("fx_trap_flamethrower_stop_spawner", "flamethrower_stop_helper");
		Script.fx.enableFX(enable: false, "sfx_upper_trap_flamethrower");
		yield return new WaitForSeconds(2.5f);
		// This mirrors the check in the other lever's cutscene; the save follows only once both
		// lever states are 2.
		if (Script.quest.getQuestHelperState("dd_traplever01_done") == 2 && Script.quest.getQuestHelperState("dd_traplever02_done") == 2)
		{
			ScriptShadows.autosave(false);
		}
	}
}
