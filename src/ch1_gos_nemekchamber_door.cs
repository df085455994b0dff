/*
 * Handles the chamber door. When the player holds the Nemek key and uses the door, the key is
 * consumed, both door leaves play their open animation with a sound, and the door stops being
 * interactable. After 0.3 seconds RemoveKolizia clears the door's navmesh obstacle. If Kalig is
 * enabled, it also stops the player, locks controls and saving, and walks the player to a point.
 */
using UnityEngine;

public class ch1_gos_nemekchamber_door : ObjectScript
{
    public override void OnHit(float damage)
    {
        
    }
    
    public override void OnDeath()
    {

    }
    
    public override void OnInteract()
    {
		if(ScriptShadows.has_item("special_nemekkey"))
		{
            // Kalig must be available only when kalig_meta has been learned. If
            // checkPlayerAvailability returns false, the method returns before the key is removed,
            // so nothing changes.
            if(ScriptShadows.is_learned_player("kalig_meta"))
            {
                System.Collections.Generic.List<Utils.PlayableCharacters> m_charactersToSelect = new System.Collections.Generic.List<Utils.PlayableCharacters>();
                m_charactersToSelect.Add(Utils.PlayableCharacters.Kalig);

                if(ScriptShadows.checkPlayerAvailability(true, m_charactersToSelect) == false)
                {
                    return;
                }
            }
	        
	        ScriptShadows.remove_item("special_nemekkey",1);    
	        
	        Script.playHelperAnimation("nemek_chamber_door_left","open");
	        Script.playHelperAnimation("nemek_chamber_door_right","open");
	        
	        Script.fx.spawnFX("sfx_metal_door_open_1sec","sfx_metal_door_open_1sec",false);
	        Script.obj.makeInteractable("nemek_chamber_door",false);
	        
	        Script.CallWithDelay(0.3f,RemoveKolizia);
		}
    }

    /// <summary>
    /// Static so it can be handed to CallWithDelay without an instance. This method does not give
    /// controls or saving back.
    /// </summary>
    public static void RemoveKolizia()
    {
        Script.actor.setNavMeshObstacleEnabled("nemek_chamber_kolizia",false);
        if(ScriptShadows.is_enabled_player("Kalig"))
        {
	        Script.actor.stopPlayer();
	        ScriptShadows.disable_controls();
	        ScriptShadows.disable_save();

	        ScriptShadows.move_player_to("ch1_gos_kaligpoint");
        }
    }
}
