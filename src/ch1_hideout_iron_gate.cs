/*
 * Opens the hideout iron gate when one of three characters is available. Unless quest main1_6 is
 * in state 2, it then saves and walks the player into the Krenze dialogue. Open plays both gate
 * halves, clears the collision obstacle and disables interaction. StartFight autosaves, waits for
 * the save to finish, blocks further saves and sends the player to the dialogue spot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch1_hideout_iron_gate : ObjectScript {
	
	public override void OnDeath()
	{
	}
	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		List<Utils.PlayableCharacters> characters = new List<Utils.PlayableCharacters>()
		{
			Utils.PlayableCharacters.Evia, 
			Utils.PlayableCharacters.Jasker, 
			Utils.PlayableCharacters.Kalig
		};
		if (ScriptShadows.checkPlayerAvailability(true, characters))
		{
			Open();
		}
	}

	void Open()
	{
		Script.fx.spawnFX("iron_gate_open_fx_spawner", "gate_a_r");
		Helper helper = Script.getHelper("gate_a_r");
		if(helper)
		{
			ObjectAnimator animator = helper.GetComponent<ObjectAnimator>();
			if (animator) {
				animator.PlayAnimation("open", true);
			}
		}
		
		Helper helper2 = Script.getHelper("gate_a_l");
		if(helper2)
		{
			ObjectAnimator animator = helper2.GetComponent<ObjectAnimator>();
			if (animator) {
				animator.PlayAnimation("open", true);
			}
		}

		ScriptShadows.remove_obstacle("ch1_h_irongate_kolizia");
		Script.obj.makeInteractable(m_object, false);

		if (Script.quest.getQuestState("main1_6") != 2)
		{
			Game.player.SetIgnoreInput(true);
			Game.DoCoroutine(StartFight());
		}
	}

	IEnumerator StartFight()
	{
		Script.autosave();
		GuiMain.Instance.disableMenuOpening = true;
		// Saves are disabled only after the autosave has finished, so that save holds the state
		// from before the fight.
		while (!VikingSerialization.IsSavingDone())
		{
			yield return new WaitForEndOfFrame();
		}
		ScriptShadows.disable_save();
		yield return new WaitForSeconds(1.0f);
		ScriptShadows.switch_to_main_char();

		Script.actor.movePlayerTo("player_dialogue_krenze_stand_helper", StartDialogue, true);
	}

	void StartDialogue()
	{
		ScriptShadows.start_dialogue("dialogue_krenze_start4.lua", true);
	}
}
