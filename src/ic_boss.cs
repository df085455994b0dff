/*
 * When the helper "ch5_ic_before_bf_helper" is found, this sets up the Aknush fight. It removes
 * the frozen gate obstacle, sets side5_105 to 2 (the state ch5_ic_hellgate_box checks), teleports
 * the player to that helper and enables ch5_aknush.
 */
using UnityEngine;

public class ic_boss {
	public void Start() {
		if (Script.getHelper("ch5_ic_before_bf_helper"))
		{
			Script.actor.setNavMeshObstacleEnabled("frozen_gate_obstacle", false);
			Script.quest.setQuestState("side5_105", 2);
			Script.actor.actorTeleport(Game.player, "ch5_ic_before_bf_helper");
			Script.actor.enableActor(true, "ch5_aknush");
		}
	}
}
