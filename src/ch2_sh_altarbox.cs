/*
 * Starts the famulus cutscene the first time the player enters while "ch2shrinestartcutscene" is
 * 1. It stops the player, locks controls, cutscene skipping and saving, and sets the helper to 2
 * before the coroutine starts. The coroutine switches to a meta character if the player is in the
 * dream world, fades, and points the camera at the famulus. It then fades back, restores controls
 * and skipping, and opens the entry dialogue. OnEnterOnce separately hides two magic fields and
 * disables interaction on four prison barriers.
 */
using System.Collections;
using UnityEngine;

public class ch2_sh_altarbox : Trigger
{

    bool m_switched;
    public ch2_sh_altarbox()
	{

	}

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			if (Script.quest.getQuestHelperState("ch2shrinestartcutscene") == 1)
			{
			    Script.actor.stopPlayer();
                ScriptShadows.disable_controls();
			    ScriptShadows.disable_cutscene_skip();

                // The helper is advanced immediately, so re-entering during the 0.2 s delay or the
                // cutscene does not start a second one.
                Script.quest.setQuestHelperState("ch2shrinestartcutscene", 2);
				ScriptShadows.disable_save();

                Script.CallCourutineWithDelay(famulusCutscene(0.2f));
			}
		}
	}

    public IEnumerator famulusCutscene(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Kalig is checked first, then eria. Any other case, including when neither is enabled,
        // falls back to jasker_meta, followed by a 1 s wait before the fade.
        if (ScriptShadows.is_dreamworld())
        {
            if (ScriptShadows.is_enabled_player("Kalig"))
            {
                ScriptShadows.switch_to_player("kalig_meta", false);
            }
            else if (ScriptShadows.is_enabled_player("eria"))
            {
                ScriptShadows.switch_to_player("evia_meta", false);
            }
            else
            {
                ScriptShadows.switch_to_player("jasker_meta", false);
            }

            m_switched = true;
            yield return new WaitForSeconds(1f);
        }

        // Timeline after any switch: fade at once, camera moves after 1 s, fade back after 2 s,
        // and controls and the dialogue return after 3 s.
        ScriptShadows.fade_in(0.3F, 1F);
        yield return new WaitForSeconds(1);
        ScriptShadows.follow_actor("ch2_sh_famulus");
        ScriptShadows.look_at_player("ch2_sh_famulus");
        yield return new WaitForSeconds(1);
        ScriptShadows.fade_out(0F, 1F);
        yield return new WaitForSeconds(1);
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.start_dialogue("dialogue_famulus_enter", true);        
    }

    public void OnEnterOnce()
    {
        ScriptShadows.hide_object("979 MagicFieldBlue");
        ScriptShadows.hide_object("978 MagicFieldBlue");
        ScriptShadows.disable_interaction("1004 prison_barrier");
        ScriptShadows.disable_interaction("976 prison_barrier");
        ScriptShadows.disable_interaction("203 prison_barrier");
        ScriptShadows.disable_interaction("1003 prison_barrier");
    }
}
