/*
 * Plays a timed exchange of popups between the player and "werewolf_anarchist_secret" when the
 * player enters while helper state "ch3_hidden_entrancebark" is 1. Each static step shows one
 * popup and schedules the next by class and method name through ScriptShadows.wait, so those names
 * must match these methods. Midway, the chain raises quest "main3_9" to at least 4.
 */
using UnityEngine;

public class ch3_hf_startboxsecret : Trigger
{
	public ch3_hf_startboxsecret()
	{
	}

	public void OnTriggerEnter(Collider col)
	{
		if(IsPlayerTag(col) && Script.quest.getQuestHelperState("ch3_hidden_entrancebark") == 1)
		{
			ScriptShadows.wait(1.5f, "ch3_hf_startboxsecret", "BarkStart");
			// Moving the state off 1 keeps later entries from starting a second chain.
			Script.quest.setQuestHelperState("ch3_hidden_entrancebark", 2);
		}
	}

	public static void BarkStart()
	{
		ScriptShadows.add_player_popup("#11566", 3f, VoiceoverManager.Priority.High, null, true);
		ScriptShadows.wait(3.5f, "ch3_hf_startboxsecret", "Bark");
	}

	public static void Bark()
	{
		ScriptShadows.add_actor_popup("werewolf_anarchist_secret", "#11567", 3f);
		ScriptShadows.wait(3.5f, "ch3_hf_startboxsecret", "Bark2");
	}

	public static void Bark2()
	{
		ScriptShadows.add_player_popup("#11568", 3f, VoiceoverManager.Priority.High, null, true);
		if(Script.quest.getQuestState("main3_9") < 4)
		{
			Script.quest.setQuestState("main3_9", 4);
		}
		// For "Zaar" the chain ends here, and the "ch3demon" helper states set in DemonBark02 are
		// left as they were.
		if(!ScriptShadows.is_player("Zaar"))
		{
			ScriptShadows.wait(3.5f, "ch3_hf_startboxsecret", "DemonBark01");
		}
	}

	public static void DemonBark01()
	{
		ScriptShadows.add_actor_popup("werewolf_anarchist_secret", "#11569", 3f);
		ScriptShadows.wait(3.5f, "ch3_hf_startboxsecret", "DemonBark02");
	}

    public static void DemonBark02()
    {
        ScriptShadows.add_actor_popup("werewolf_anarchist_secret", "#11570", 3f);
        Script.quest.setQuestHelperState("ch3demon", 2);
        Script.quest.setQuestHelperState("ch3demonhidden", 2);
    }
}
