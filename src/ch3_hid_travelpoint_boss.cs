/*
 * Moves the player into the boss arena when this travel point is used; if "kalig_meta" is learned,
 * Kalig must be available or nothing happens. Before quest "main3_9" reaches 5, the move is an
 * autosaved cutscene ending in "dialogue_graa". After that, it is a plain fade and teleport to
 * another flag that hands control back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch3_hid_travelpoint_boss : ObjectScript
{
    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
        if (ScriptShadows.is_learned_player("kalig_meta"))
        {
            List<Utils.PlayableCharacters> selectedPlayables = new List<Utils.PlayableCharacters>{ Utils.PlayableCharacters.Kalig };
            if(!ScriptShadows.checkPlayerAvailability(true, selectedPlayables))
            {
                return;
            }
        }
        Game.DoCoroutine(CoroutineMoveToBossArena(0.0f));
    }

    public static IEnumerator CoroutineMoveToBossArena(float delay)
    {
        yield return new WaitForSeconds(delay);
        Script.dialogue.hideDialogue();
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        if (Script.quest.getQuestState("main3_9") < 5)
        {
            // Switches out of the dreamworld first, so the main character is the one teleported.
            if(ScriptShadows.is_dreamworld())
            {
                ScriptShadows.switch_to_main_char();
            }
            yield return new WaitForSeconds(1f);
            // The save is taken before the teleport, and waiting on VikingSerialization's pending
            // operations lets it finish before the fade begins.
            ScriptShadows.autosave(false);
            yield return VikingSerialization.WaitForAsyncOps();
            GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK, 1.0f, 1.0f);

            yield return new WaitForSeconds(1.0f);

            ScriptShadows.teleport_player("ch3_hfb_travelpoint_hidden_flag");
            Script.camera.cameraFollowPlayerInstantly();

            GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 1.0f, 1.0f);
            yield return new WaitForSeconds(2.0f);

            // This branch hands over to the dialogue with controls and cutscene skip still
            // disabled.
            ScriptShadows.start_dialogue("dialogue_graa", true);
        }
        else
        {
            GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK, 1.0f, 1.0f);            
            yield return new WaitForSeconds(1.0f);

            ScriptShadows.teleport_player("ch3_hfb_travelpoint_hidden_flag_normal");
            Script.camera.cameraFollowPlayerInstantly();

            GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 1.0f, 1.0f);
            yield return new WaitForSeconds(1.5f);                  
            ScriptShadows.enable_controls();
            ScriptShadows.enable_cutscene_skip();
        }
    }
}
