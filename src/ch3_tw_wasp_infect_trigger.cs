/*
 * When the player enters while ch3darkspasm is 1, this sets the state to 2, so the cutscene runs
 * only once, and starts InfectCutscene. The camera focuses on the player, and a wasp is spawned
 * and sent to the player; Attack makes it sting on arrival. After 3 s the wasp dies and the poison
 * effect starts; 2 s later the sting dialogue opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch3_tw_wasp_infect_trigger : Trigger {
public virtual void OnTriggerEnter(Collider col) {
	if (!IsPlayerTag(col)) { return; }
	if (Script.quest.getQuestHelperState("ch3darkspasm") == 1) {
		Script.quest.setQuestHelperState("ch3darkspasm", 2);
		Game.DoCoroutine(InfectCutscene());
	}
}
public IEnumerator InfectCutscene() {
	Script.camera.cameraTransition(Game.player.gameObject, 1.0f, 4.0f, 1.0f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
	// The wasp is set to exist in both worlds, to follow, to drop no souls and to die by
	// animation.
	Actor wasp = Script.actor.spawner.spawn("ch3_tw_wasp_infect_spawn_helper", "thorn_wasp_spawner", "thorn_wasp_infect_cs");
	wasp.ignoreOcclusion = true;
	wasp.switcherType = WorldType.BOTH;
	AIController ai = wasp as AIController;
	ai.aiType = AIController.AIType.Following;
	wasp.dropSouls = false;
	ai.deathType = PawnController.DeathType.Animation;

	yield return new WaitForSeconds(1);
	if (wasp is AIController) {
		(wasp as AIController).manualMoveStopingDistance = 2.0f;
	}
	Script.actor.moveToPlayer("thorn_wasp_infect_cs", Attack);
	Script.fx.spawnFXOnActor("fx_inf_wasp_spawn_spawner", "thorn_wasp_infect_cs");
	yield return new WaitForSeconds(3);
	wasp.Kill(null);
	Game.player.ActivateVisualEffect(VisualEffectType.Poison, true);
	yield return new WaitForSeconds(2);
	wasp.ignoreOcclusion = false;

	Script.dialogue.startDialogue("dialogue_spasm_sting", true, true);
}
public void Attack() {
	Script.actor.actorLookatPlayer("thorn_wasp_infect_cs");
	Script.actor.actorLookatPlayer("thorn_wasp_infect_cs");
	Script.actor.stopActor("thorn_wasp_infect_cs");
	Script.actor.cast("thorn_wasp_infect_cs", "wasp_inf_sting", Game.player.gameObject);	
}
}
