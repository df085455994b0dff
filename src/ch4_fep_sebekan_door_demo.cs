using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Chapter 4 - Fallen Empire, Sebekan brigand key demo
/// This script is the object of the locked door, which you must use the key on
/// </summary>
public class ch4_fep_sebekan_door_demo : ObjectScript {
    public string obstacleName = string.Empty;
    public string fxHelperName = string.Empty;

    /// <summary>
    /// Not used
    /// </summary>
    public override void OnHit(float damage) {
    }

    /// <summary>
    /// Not used
    /// </summary>
    public override void OnDeath() {
    }

    /// <summary>
    /// This object has to be interacted with for it to happen
    /// </summary>
	public override void OnInteract() {
		// Has the key equipped / Quest helper state is the same as the state that indicates the player has the key equipped
		if( ScriptShadows.has_item("special_brigandkey") ||
            Script.quest.getQuestHelperState("ch4_fep_brigand_key_get") == 2) {
            // Open door
            Script.fx.spawnFX("fx_camp_gate_open_spawner", fxHelperName, false);
            Script.cutscene.playObjectAnimation(m_object.uniqueName, "open", true);
            Script.obj.makeInteractable(m_object, false);
            // The obstacle is cleared later, after the open animation has had time to play.
            Game.DoCoroutine(ObstacleRemove()); 

            // Set quest helper states
            Script.quest.setQuestHelperState("ch4_fep_brigand_key_get", 2);
            // Quest hasn't been updated? Update it to 1
            if (Script.quest.getQuestHelperState("ch4_fep_brigand_key_use") < 1) {
                Script.quest.setQuestHelperState("ch4_fep_brigand_key_use", 1);
            // Quest is in correct state, remove item from inventory
            } else if(Script.quest.getQuestHelperState("ch4_fep_brigand_key_use") == 1) {
                Script.quest.setQuestHelperState("ch4_fep_brigand_key_use", 2);
                if (ScriptShadows.has_item("special_brigandkey")) {
                    ScriptShadows.remove_item("special_brigandkey", 1);
                }
            } else {
                if (ScriptShadows.has_item("special_brigandkey")) {
                    ScriptShadows.remove_item("special_brigandkey", 1);
                }
            }
		}
	}

    /// <summary>
    /// Removes the door's NavMesh obstacle once the door has opened
    /// </summary>
    public IEnumerator ObstacleRemove() {
        // 1.5 seconds lets the open animation clear the doorway before the path becomes walkable.
        yield return new WaitForSeconds(1.5f);
        Script.actor.setNavMeshObstacleEnabled(obstacleName, false);
    }
}
