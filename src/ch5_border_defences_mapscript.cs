/// <summary>
/// Map script for the border defences. Start plays "common" music and removes fifteen characters
/// from the roster when ch5_in_bastion is 2. It also sets the ice gate travel point and the arena
/// entrance from quest states. After travel, a step delayed by 0.5 s shows one of two map-entering
/// popups and picks music, both chosen by the same bastion state. On player death it opens the
/// death menu for one quest case.
/// </summary>
public class ch5_border_defences_mapscript : MapScript
{
	public override void Start()
	{
		base.Start();

        MusicPlayer.Play("common");

        // in bastion?
        if (Script.quest.getQuestHelperState("ch5_in_bastion") == 2)
        {
            // Base
            ScriptShadows.disable_map_player("kalig_meta");
            ScriptShadows.disable_map_player("evia_meta");
            ScriptShadows.disable_map_player("jasker_meta");
            ScriptShadows.disable_map_player("ishkai_meta");

            // Advanced
            ScriptShadows.disable_map_player("zaar_meta");
            ScriptShadows.disable_map_player("ironclad_meta");
            ScriptShadows.disable_map_player("sebekan_meta");
            ScriptShadows.disable_map_player("woodman_meta");
            ScriptShadows.disable_map_player("wasp_meta");
            ScriptShadows.disable_map_player("carissa_meta");

            // Expert
            ScriptShadows.disable_map_player("falon_meta");
            ScriptShadows.disable_map_player("shadowhand_meta");
            ScriptShadows.disable_map_player("draconite_meta");
            ScriptShadows.disable_map_player("necromancer_meta");
            ScriptShadows.disable_map_player("chromaton_meta");
        }

        //ice gate travel point
        if (Script.quest.getQuestHelperState("ch5bastionicegate") == 2)
            Script.obj.makeInteractable("ch5_mb_travelpoint_ic", true);
        else
            Script.obj.makeInteractable("ch5_mb_travelpoint_ic", false);

        // arena
        if (Script.quest.getQuestState("main5_5") >= 2)
        {
            Script.obj.makeInteractable( "ch5_border_arena_entrance_gate", false );
            // Once main5_5 is at least 2, the gate can no longer be used. The path stays open
            // while main5_4X is below 9; for example, 8 leaves the obstacle off and 9 turns it on.
            if (Script.quest.getQuestState("main5_4X") < 9)
                Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_entrance_obstacle", false);
            else
                Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_entrance_obstacle", true);
        }
        else
        {
            Script.obj.makeInteractable( "ch5_border_arena_entrance_gate", true );
            Script.actor.setNavMeshObstacleEnabled( "ch5_border_arena_entrance_obstacle", true );
        }
	}

    public override void StartAfterTravel()
    {
        base.StartAfterTravel();

		// The delayed step runs after Start. When the player is inside the bastion, its music
		// choice replaces the "common" music that Start played.
		Game.DoCoroutine( DelayedMapEntering() );
    }
    
    public System.Collections.IEnumerator DelayedMapEntering()
    {
        yield return new UnityEngine.WaitForSeconds(0.5f);
        
        // map popup
        if (Script.quest.getQuestHelperState("ch5_in_bastion") == 2)
        {
            ScriptShadows.map_entering( "#200861" );
            MusicPlayer.Play("common_inside");
        }
        else
        {
            ScriptShadows.map_entering( "#200860" );
            MusicPlayer.Play("common");
        }
    }

    public override void OnPlayerDeath( PlayerController player )
    {
        base.OnPlayerDeath( player );

        // The death menu opens after 0.2 s only when main5_4Y is exactly 4 and the dying character
        // is falon_meta. Every other case gets only the base handling.
        if ( Script.quest.getQuestState( "main5_4Y" ) == 4 && player.uniqueName == "falon_meta" )
            Game.DoCoroutine( Game.OpenDeathMenuWithDelay( 0.2f ) );
    }
}
