/*
 * On its first interaction, fades to black, swaps the active party to their meta variants and
 * fades back. Controls and menu opening stay blocked throughout. m_interacted stops repeat starts
 * for the lifetime of this instance; it is a plain field, not a quest state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch4_sew_soul_return : ObjectScript
{
	private bool m_interacted = false;

	public override void OnInteract ()
	{
        if (m_interacted)
            return;

        m_interacted = true;
		Game.DoCoroutine(ReturnSouls());
	}

	IEnumerator ReturnSouls ()
	{
        ScriptShadows.disable_controls();
        GuiMain.Instance.disableMenuOpening = true;
        // The bark is shown before the fade starts, so it plays over the darkening screen.
        Script.showBark(Game.player, 12730, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK, 0.0f, 1f, null, null);
		yield return new WaitForSeconds(1.5f); // Wait for the fade

		// rat_meta is also unlearned. falon_meta and darius_meta are disabled here so that exactly
		// one of them is re-enabled below.
		ScriptShadows.disable_player("rat_meta");
        ScriptShadows.unlearn_player("rat_meta");
		ScriptShadows.disable_player("falon_meta");
		ScriptShadows.disable_player("darius_meta");

        // Only the first match in the order Kalig, eria, archer gets its meta form enabled.
        if (ScriptShadows.is_learned_player("Kalig")) {
            ScriptShadows.enable_player("kalig_meta", false);
        } else if (ScriptShadows.is_learned_player("eria")) {
           ScriptShadows.enable_player("evia_meta", false);
        } else if (ScriptShadows.is_learned_player("archer")) {
            ScriptShadows.enable_player("jasker_meta", false);
        }


        // If falon_meta is learned it is enabled; otherwise darius_meta is.
        if (ScriptShadows.is_learned_player("falon_meta")) {
            ScriptShadows.enable_player("falon_meta", false);
        }
        else {
            ScriptShadows.enable_player("darius_meta", false);
        }

        Script.quest.setQuestHelperState("ch4_sew_cenobox_once", 2);
		yield return new WaitForSeconds(0.5f);

        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 0.0f, 1f, null, null);
		yield return new WaitForSeconds(1f);
        // Menu opening and controls come back only after the fade back to the game has had its
        // second.
        GuiMain.Instance.disableMenuOpening = false;
        ScriptShadows.enable_controls();
	}

	public override void OnHit (float damage)
	{
	}

	public override void OnDeath ()
	{
	}

}
