/*
 * Runs a linear escort conversation whose wording depends on whether the player has learned
 * darius_meta. Every step rechecks that flag. With it, the talk takes four steps (Start to
 * Start03, then End); without it, six (through Start04 and Start05). End ends the dialogue and
 * sets quest main6_4C to state 3 or 4 by the same flag.
 */
using UnityEngine;

public static class dialogue_escort {

    public static void Start()
    {
		ScriptShadows.follow_player();
		if (ScriptShadows.is_learned_player("darius_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100022","#19200","#111",Start01);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100058","#19300","#111",Start01);
		}
    }
	
	public static void Start01()
    {
		ScriptShadows.follow_player();
		if (ScriptShadows.is_learned_player("darius_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100057","#19201","#111",Start02);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100022","#19301","#111",Start02);	
		}
    }
	
	public static void Start02()
    {
		ScriptShadows.follow_player();
		if (ScriptShadows.is_learned_player("darius_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100022","#19202","#111",Start03);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100022","#19302","#111",Start03);
		}
    }
	
	public static void Start03()
    {
		ScriptShadows.follow_player();
		if (ScriptShadows.is_learned_player("darius_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100057","#19203","#21001",End);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100058","#19303","#111",Start04);
		}
    }
	
	public static void Start04()
    {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100022","#19304","#111",Start05);
    }
	
	public static void Start05()
    {
		ScriptShadows.dialogue_init_add_question("#100058","#19305","#21001",End);
    }
	
	public static void End(){
		Script.dialogue.endDialogue(true);
		// The null check keeps End from failing when no quest is active. main6_4C is activated
		// only when the active quest is main6_3C, but its state is set in both cases.
		if (QuestManager.activeQuest!=null && QuestManager.activeQuest.id=="main6_3C")
		{
		Script.quest.setQuestActive("main6_4C", true);
		}
		if (ScriptShadows.is_learned_player("darius_meta"))
		{
			Script.quest.setQuestState("main6_4C", 3);
		}
		else
		{
			Script.quest.setQuestState("main6_4C", 4);
		}
	}
}
