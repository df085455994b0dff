/*
 * On map start, hides the sewers demon, records map entry and restores the lever-door navmesh
 * obstacles from quest helper states. It also switches the start door's damage immunity depending
 * on which player becomes active.
 */
using UnityEngine;
using UnityEngine.AI;

public class ch4_sewers_mapscript : MapScript
{
	public override void Start ()
	{
		base.Start ();
		// Start runs the base setup, then OnEnter, then OnPostEnter.
		OnEnter ();
		OnPostEnter ();
	}

	public static void OnEnter ()
	{
		Script.actor.enableActor (false, "sewers_demon");
		ScriptShadows.map_entering ("#2560");
		Script.quest.setQuestHelperState ("travel_check", 10);

		//// Doors that open with levers
		string leverFormat = "ch4_sew_lever_{0}";
		string obstacleFormat = "navmesh_obstacle_{0}";
		// Lever N (1 to 7) drives obstacle N. For example, ch4_sew_lever_3 at 1 enables
		// navmesh_obstacle_3, at 2 disables it, and at -1 leaves it unchanged.
		for (int index = 1 ; index <= 7 ; index++) {
			string leverName = string.Format(leverFormat, index);
			string obstacleName = string.Format(obstacleFormat, index);

			int leverState = Script.quest.getQuestHelperState(leverName);	
			if (leverState == -1) {
				continue;
			} 


			bool isObstacleEnabled = leverState == 1; 

			Helper obstacleHelper = Game.Instance.GetHelper(obstacleName);

			// A missing helper or missing NavMeshObstacle skips that index.
			if (obstacleHelper != null) {
				NavMeshObstacle obstacle = obstacleHelper.GetComponent<NavMeshObstacle>();
				if (obstacle) {
					obstacle.enabled = isObstacleEnabled;
				}
			}
		}
		///// End of doors that open with levers
	}

	public static void OnPostEnter () {
	}

	public override void OnPlayersChanged(PlayerController oldPlayer, PlayerController newPlayer) {
		base.OnPlayersChanged(oldPlayer, newPlayer);
		// Only ironclad_meta can damage ch4_sew_doorstart, with the door's minimum health set to
		// 0. Any other new player re-adds damage immunity.
		if (newPlayer.uniqueName == "ironclad_meta") {
			Script.actor.setActorMinimumHealthPercentage ("ch4_sew_doorstart", 0.0f);
			Script.actor.removeImunity ("ch4_sew_doorstart", Actor.ImmunityType.Damage);
		} else {
			Script.actor.addImunity ("ch4_sew_doorstart", Actor.ImmunityType.Damage);
		}
	}
}
