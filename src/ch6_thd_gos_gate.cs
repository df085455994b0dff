/*
 * In chapter 6, with kalig_meta learned and quest main6_3A below 4, the gate starts the fight
 * dialogue as the main character if Kalig is available, and locks itself.
 */
using System.Collections.Generic;

public class ch6_thd_gos_gate : ObjectScript
{
	public override void OnInteract()
	{
		if (ScriptShadows.is_learned_player("kalig_meta") && Script.quest.getQuestHelperState("currentchapter") == 6 && Script.quest.getQuestState("main6_3A") < 4)
		{
			List<Utils.PlayableCharacters> list = new List<Utils.PlayableCharacters>();
			list.Add(Utils.PlayableCharacters.Kalig);
			if (ScriptShadows.checkPlayerAvailability(true, list))
			{
				ScriptShadows.switch_to_main_char();
				Script.obj.makeInteractable("ch6_thd_gos_gate", false);
				Script.dialogue.startDialogue("dialogue_blinddemon_fight_start");
			}
		}
		else
		{
			// Outside those conditions the gate barks once and stops being interactable.
			Script.showBark(m_object.uniqueName, 706);
			Script.obj.makeInteractable(m_object, false);
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
