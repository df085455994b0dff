/*
 * Actor script that plays one bark the first time a hit leaves lifePercent at or below 0.50. On
 * death it locks player controls, plays a death bark, switches the music to common and opens the
 * dialogue_surka_dead dialogue. Both barks choose their line by whether the player has learned
 * falon_meta.
 */
using UnityEngine;

public class ch5_surka : ActorScript
{
    private bool m_barkSaid = false;

    public override void OnInteract()
    {
    }

    public override void OnHit(float damage)
    {
        // m_barkSaid limits this to one bark per instance: a later hit that leaves 0.30 still
        // passes the life test but is stopped here.
        if (m_actor.lifePercent <= 0.50f && !m_barkSaid)
        {
            m_barkSaid = true;

            if (ScriptShadows.is_learned_player("falon_meta"))
            {
                Script.showBark(m_actor, 21814, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
            }
            else
            {
                Script.showBark(m_actor, 21813, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
            }

        }
    }

    public override void OnDeath()
    {
        // Controls are disabled here, and nothing in this script enables them again.
        ScriptShadows.disable_controls();

        float dialoguewait = 0f;

        if (ScriptShadows.is_learned_player("falon_meta"))
        {
            dialoguewait = Script.showBark(m_actor, 21817, 1f, false, false, VoiceoverManager.Priority.High, null, true, true);
        }
        else
        {
            dialoguewait = Script.showBark(m_actor, 21815, 1f, false, false, VoiceoverManager.Priority.High, null, true, true);
        }

        MusicPlayer.Play("common");

        Script.CallWithDelay(0, Dialog);
    }

    public static void Dialog()
    {
        Script.dialogue.startDialogue("dialogue_surka_dead", true, true);
    }
}
