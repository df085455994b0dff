/*
 * Handles use of the bastion gate from outside. With "darius" learned, it first runs an
 * availability check and switches to darius_meta. The first opening (helper ch5bastionopen at 1)
 * finishes main4_12X, grants experience and shows a popup before the gate opens; later uses open
 * it at once. Both coroutines open the gate, lift its obstacle and walk the player to an inside
 * point. OnMoveFinish then closes the gate, removes fifteen characters from the map roster, sets
 * ch5_in_bastion to 2 and autosaves once. Without "darius", the gate becomes non-interactable and
 * popups play.
 */
using System.Collections.Generic;

public class ch5_border_bastion_gate : ObjectScript
{
    bool _autosaved = false;

    public override void OnInteract()
    {
        if (ScriptShadows.is_learned_player("darius"))
        {
            // check player availability with possible fallbacks
            List<Utils.PlayableCharacters> fallback = new List<Utils.PlayableCharacters>() { Utils.PlayableCharacters.Darius };
            // Returns without opening anything when the check fails; Darius is the only fallback
            // passed.
            if (!ScriptShadows.checkPlayerAvailability(true, fallback))
                return;

            if (!ScriptShadows.is_player("darius_meta"))
            {
                ScriptShadows.switch_to_player( "darius_meta", false );
            }

            // Moving the helper to 2 here makes this reward branch run once; any later use takes
            // BastionOpen.
            if (Script.quest.getQuestHelperState("ch5bastionopen") == 1)
            {
                Script.quest.setQuestHelperState("ch5bastionopen", 2);
				Script.quest.setQuestFinished( "main4_12X", 4 );                

                ScriptShadows.disable_controls();
                ScriptShadows.add_exp(300000);

                Game.DoCoroutine(BastionOpenBarks());
            }
            else
            {
                // Controls are disabled before either coroutine and only re-enabled in
                // OnMoveFinish, so the walk to the point runs under script control.
                ScriptShadows.disable_controls();
                Game.DoCoroutine(BastionOpen());
            }
        }
        else
        {
            // Interaction is switched off before the popups; nothing in this class switches it
            // back on.
            Script.obj.makeInteractable( m_object, false );

            ScriptShadows.add_player_popup( "#12910", 2f, VoiceoverManager.Priority.High );

            ScriptShadows.add_player_popup( "#12911", 2f, VoiceoverManager.Priority.High );

            if (ScriptShadows.is_learned_player("jasker_meta"))
            {
                ScriptShadows.add_player_popup( "#12912", 2f, VoiceoverManager.Priority.High );
            }
            else
            {
                ScriptShadows.add_player_popup( "#12913", 2f, VoiceoverManager.Priority.High );
            }
        }
    }

    public System.Collections.IEnumerator BastionOpenBarks()
    {
        yield return new UnityEngine.WaitForSeconds(0.5f);

        GuiMain.Instance.disableMenuOpening = true;

        // The wait is the popup's returned value plus one second; for example, 2.5 becomes a 3.5 s
        // wait before the gate opens.
        float attention = ScriptShadows.add_player_popup("#12979", 2f, VoiceoverManager.Priority.High) + 1.0f;

        yield return new UnityEngine.WaitForSeconds(attention);

        Script.fx.spawnFX("fx_bastion_gate_open", "ch5_bastion_gate_fx_point");

        Script.playHelperAnimation("ch5_border_bastion_gate_left", "open");
        Script.playHelperAnimation("ch5_border_bastion_gate_right", "open");
        Script.actor.setNavMeshObstacleEnabled("ch5_border_bastion_gate_obstacle", false);

        yield return new UnityEngine.WaitForSeconds(2f);

        // OnMoveFinish runs when the player reaches the point, and menu opening stays disabled
        // until then.
        Script.actor.movePlayerTo("ch5_bastion_player_point", OnMoveFinish, true, true);
    }

    public System.Collections.IEnumerator BastionOpen()
    {
        yield return new UnityEngine.WaitForSeconds(0.5f);

        GuiMain.Instance.disableMenuOpening = true;

        Script.fx.spawnFX("fx_bastion_gate_open", "ch5_bastion_gate_fx_point");

        Script.playHelperAnimation( "ch5_border_bastion_gate_left", "open" );
        Script.playHelperAnimation( "ch5_border_bastion_gate_right", "open" );
        Script.actor.setNavMeshObstacleEnabled( "ch5_border_bastion_gate_obstacle", false );

        yield return new UnityEngine.WaitForSeconds(2f);

        Script.actor.movePlayerTo("ch5_bastion_player_point", OnMoveFinish, true, true);
    }

    public void OnMoveFinish()
    {
        GuiMain.Instance.disableMenuOpening = false;

        // The obstacle is restored before the gates close, so the closed gate blocks paths again.
        Script.actor.setNavMeshObstacleEnabled( "ch5_border_bastion_gate_obstacle", true );

        Script.playHelperAnimation("ch5_border_bastion_gate_left", "close");
        Script.playHelperAnimation("ch5_border_bastion_gate_right", "close");
        Script.fx.spawnFX("fx_bastion_gate_close", "ch5_bastion_gate_fx_point");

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

        ScriptShadows.enable_controls();
        MusicPlayer.Play("common_inside");

        // ch5_border_defences_mapscript reads 2 on map start and removes the same characters
        // again.
        Script.quest.setQuestHelperState("ch5_in_bastion", 2);

        // Only the first completed entry through this instance autosaves; the flag lives only on
        // this instance.
        if (!_autosaved)
        {
            _autosaved = true;
            ScriptShadows.autosave(false);
        }
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
