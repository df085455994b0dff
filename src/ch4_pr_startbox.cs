/*
 * Starts the prison opening once, on the first player entry. It freezes the player and blocks
 * cutscene skipping. It switches to the dreamworld with no transition and spawns the prison
 * effect. Dialogue is scheduled after 2 seconds through ScriptShadows.wait. FadeIn raises the
 * sleep post-effect strength to 1 after one second. Dialogue gives back controls and skipping and
 * opens the torture dialogue.
 */
using UnityEngine;
using System.Collections;

public class ch4_pr_startbox : Trigger
{
	bool m_entered = false;
	UnityEngine.PostProcessing.ColorGradingModel.Settings cg;

	public void OnTriggerEnter(Collider col)
    {
		if (IsPlayerTag(col) && !m_entered)
		{
			m_entered = true;
			Script.actor.stopPlayer();
			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();
			// wait is given this class name and the method name "Dialogue", which is why Dialogue
			// is public static.
			ScriptShadows.wait(2f, "ch4_pr_startbox", "Dialogue");
			Game.Instance.SwitchToDreamworld(false, LorvoZa.ImageEffects.DreamWorldPostFX.TransitionMode.None);
			Game.DoCoroutine(FadeIn());

			Script.fx.spawnFX("fx_prison_spawner", "fx_prison_helper", "fx_prison", false);
        }

    }

	public IEnumerator FadeIn()
	{
		yield return new WaitForSeconds(1f);
		LorvoZa.ImageEffects.PostFX.sleepStrength = 1f;
	}

	public static void Dialogue()
	{
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.start_dialogue("dialogue_kyallisar_torture", true);
	}
}
