/// <summary>
/// Runs the talk with Marib for the knife_side1_107 quest. Start picks one of four openings from
/// the quest state and the inventory, and each answer names the next method to run. The intro chain
/// sets the quest to state 2, and handing over a special_silkknife leads to MaribDone02, which
/// finishes the quest with state 4 and pays the reward.
/// </summary>
public class dialogue_marib{
	
	public static void Start(){
		ScriptShadows.follow_actor( "ch1_ht_marib" );
		
		// The order of checks matters. The intro plays only at helper state 1 and moves the state
		// to 2, so it runs once. The finished check comes before the item check, so no knife is
		// taken after state 4.
		if(Script.quest.getQuestHelperState("dialogue_marib_intro")==1)
		{
			ScriptShadows.follow_actor("ch1_ht_marib");
			ScriptShadows.dialogue_init("#100069","#6765");
			ScriptShadows.dialogue_add_question("#111","MaribIntro02");
			Script.quest.setQuestHelperState("dialogue_marib_intro",2);
		}
		else if(Script.quest.getQuestState("knife_side1_107")==4)
		{
			ScriptShadows.follow_actor("ch1_ht_marib");
			ScriptShadows.dialogue_init("#100069","#6770");
			ScriptShadows.dialogue_add_question("#111","End");
		}
		else if(ScriptShadows.has_item("special_silkknife"))
		{
			// One knife is taken as soon as this line opens, before MaribDone02 grants 100
			// experience and 100 gold.
			ScriptShadows.remove_item("special_silkknife",1);
			ScriptShadows.follow_actor("ch1_ht_marib");
			ScriptShadows.dialogue_init("#100069","#6771");
			ScriptShadows.dialogue_add_question("#111","MaribDone02");
		}
		else
		{
			ScriptShadows.follow_actor("ch1_ht_marib");
			ScriptShadows.dialogue_init("#100069","#6769");
			ScriptShadows.dialogue_add_question("#111","End");
		}
		
	}
	
	public static void MaribIntro02()
	{
		ScriptShadows.follow_actor("ch1_ht_marib");
		ScriptShadows.dialogue_init("#100069","#6766");
		ScriptShadows.dialogue_add_question("#111","MaribIntro03");
		
	}
	public static void MaribIntro03()
	{
		ScriptShadows.follow_actor("ch1_ht_marib");
		ScriptShadows.dialogue_init("#100069","#6767");
		ScriptShadows.dialogue_add_question("#111","MaribIntro04");
		
	}
	
	public static void MaribIntro04()
	{
		ScriptShadows.follow_actor("ch1_ht_marib");
		ScriptShadows.dialogue_init("#100069","#6768");
		ScriptShadows.dialogue_add_question("#111","End");
		Script.quest.setQuestState("knife_side1_107",2);
	}
	
	public static void MaribDone02()
	{
		ScriptShadows.follow_actor("ch1_ht_marib");
		ScriptShadows.dialogue_init("#100069","#6772");
		ScriptShadows.dialogue_add_question("#111","End");
		Script.quest.setQuestFinished("knife_side1_107",4);
		ScriptShadows.add_exp(100);
		ScriptShadows.add_gold(100);
	}
	

	
    public static void End() {
        Script.dialogue.endDialogue(true);

    }
}
