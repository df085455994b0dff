/*
 * Runs a gate that only the "ironclad" player can damage and that opens on its third counted hit.
 * The "skullgate_counter" helper state counts the hits from 1 to 4; at 4 the gate is killed and
 * the opening steps run. OnDeath repeats the same opening steps for any death while the counter is
 * still below 4, so the passage opens either way. Opening makes the gate non-interactive and
 * non-attackable, removes its collision obstacle, moves quest "main1_7" to 19, enables the camp
 * travel point and the optional fail-safe exit, and shows a popup for each enabled hero.
 */
using UnityEngine;


public class lc_skullagate : ObjectScript
{
    /// <summary>
    /// Optional scene object, turned on when the gate opens; it is skipped when it is not assigned.
    /// </summary>
    public GameObject failSafeMapExitObj;

    public override void Start()
    {
        base.Start();
    }

    public override void OnDamageAttempt( Actor source, float damage, GameObject damager, DamageConfig cfg )
    {
        // Damage reaches the base handling only for the "ironclad" player, and any other player's
        // hits are dropped here.
        if ( ScriptShadows.is_player( "ironclad" ) )
        {
            base.OnDamageAttempt( source, damage, damager, cfg );
        }
    }

    public override void OnHit(float damage)
    {
        if (ScriptShadows.is_player("ironclad"))
        {
            // Each hit moves the counter up by one, so a gate at 1 opens on the third hit (1→2,
            // 2→3, 3→4). Counter values outside 1 to 3 leave the gate unchanged.
            if ( Script.quest.getQuestHelperState( "skullgate_counter" ) == 1 )
            {
                Script.quest.setQuestHelperState( "skullgate_counter", 2 );
            }
            else if ( Script.quest.getQuestHelperState( "skullgate_counter" ) == 2 )
            {
                Script.quest.setQuestHelperState( "skullgate_counter", 3 );
            }
            else if ( Script.quest.getQuestHelperState( "skullgate_counter" ) == 3 )
            {
                Script.quest.setQuestHelperState( "skullgate_counter", 4 );
                m_object.Kill();
                ScriptShadows.disable_interaction("skull_gate");
                Script.obj.makeAttackable("skull_gate", false);
                ScriptShadows.remove_obstacle("lc_skullgate_kolizia");
                Script.quest.setQuestState("main1_7", 19);
                Script.actor.enableActor(true, "lc_travelpoint_camp");
                if(failSafeMapExitObj)
                {
                    failSafeMapExitObj.SetActive(true);
                }
                // Each check is separate, so every enabled hero gets a popup and several can show
                // at once.
                if ( ScriptShadows.is_enabled_player( "Kalig" ) ) { ScriptShadows.add_player_popup( "#3752", 3f, VoiceoverManager.Priority.High, null, true); }
                if ( ScriptShadows.is_enabled_player( "eria" ) ) { ScriptShadows.add_player_popup( "#3753", 3f, VoiceoverManager.Priority.High, null, true); }
                if ( ScriptShadows.is_enabled_player( "archer" ) ) { ScriptShadows.add_player_popup( "#3754", 3f, VoiceoverManager.Priority.High, null, true); }
            }
        }
    }

    public override void OnDeath()
    {
        // The < 4 guard skips these steps when the hit path has already set the counter to 4, so
        // the gate does not open twice.
        if ( Script.quest.getQuestHelperState( "skullgate_counter" ) < 4 )
        {
            Script.quest.setQuestHelperState( "skullgate_counter", 4 );
            ScriptShadows.disable_interaction("skull_gate");
            Script.obj.makeAttackable("skull_gate", false);
            ScriptShadows.remove_obstacle("lc_skullgate_kolizia");
            Script.quest.setQuestState("main1_7", 19);
            Script.actor.enableActor(true, "lc_travelpoint_camp");
            if ( failSafeMapExitObj )
            {
                failSafeMapExitObj.SetActive( true );
            }
            if ( ScriptShadows.is_enabled_player( "Kalig" ) ) { ScriptShadows.add_player_popup( "#3752", 3f, VoiceoverManager.Priority.High, null, true); }
            if ( ScriptShadows.is_enabled_player( "eria" ) ) { ScriptShadows.add_player_popup( "#3753", 3f, VoiceoverManager.Priority.High, null, true); }
            if ( ScriptShadows.is_enabled_player( "archer" ) ) { ScriptShadows.add_player_popup( "#3754", 3f, VoiceoverManager.Priority.High, null, true); }
        }
    }

    /// <summary>
    /// Left empty, so interacting with the gate does nothing.
    /// </summary>
    public override void OnInteract()
    {
    }
}
