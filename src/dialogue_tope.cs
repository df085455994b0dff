/// <summary>
/// Runs the conversation with ch1_ht_tope for the dispute_side1_106 side quest. Start checks helper
/// states and the quest stage in a fixed order and opens the matching branch. Most later steps set
/// the follow target to the speaker, show one line and add options whose second argument names the
/// next method. Player lines are picked per character by three independent is_player checks.
/// Outcomes go into helper states (dialogue_tope_intro, ch1toperefused, ch1tope, ch1topecomplete)
/// and into the quest stage, which the next call to Start reads to choose its branch; Done03 pays
/// the reward and finishes the quest.
/// </summary>
public class dialogue_tope
{
	/// <summary>
	/// The first match wins, in this order: the intro, a completed quest, stage 5 (reward), stages
	/// 4 or 7, an earlier refusal, and last a default. The intro runs only once because it sets
	/// dialogue_tope_intro to 2 at once. Example: after VeryWell02 sets stage 3 with no refusal
	/// recorded, nothing above matches, so Start falls to the default and MojStav02 repeats #9126.
	/// </summary>
	public static void Start ()
	{
		if (Script.quest.getQuestHelperState( "dialogue_tope_intro") == 1)
		{
			ScriptShadows.follow_actor("ch1_ht_tope");
			if (ScriptShadows.is_player("Kalig")){
				ScriptShadows.dialogue_init("#100070","#9100");
			}
			if (ScriptShadows.is_player("eria")){
				ScriptShadows.dialogue_init("#100070","#9101");
			}
			if (ScriptShadows.is_player("archer")){
				ScriptShadows.dialogue_init("#100070","#9102");
			}
			ScriptShadows.dialogue_add_question("#111","TopeIntro02");
			Script.quest.setQuestHelperState("dialogue_tope_intro",2);
		}
		else if (Script.quest.getQuestHelperState( "ch1topecomplete") == 2)
		{
			ScriptShadows.follow_actor("ch1_ht_tope");
			ScriptShadows.dialogue_init("#100070","#9128");
			ScriptShadows.dialogue_add_question("#111","End");
		}
		else if (Script.quest.getQuestState( "dispute_side1_106") == 5)
		{
			ScriptShadows.follow_actor("ch1_ht_tope");
			ScriptShadows.dialogue_init("#100070","#9129");
			ScriptShadows.dialogue_add_question("#111","Done02");
		}
		else if (Script.quest.getQuestState( "dispute_side1_106") == 4 || Script.quest.getQuestState( "dispute_side1_106") == 7)
		{
			ScriptShadows.follow_actor("ch1_ht_tope");
			ScriptShadows.dialogue_init("#100070","#9134");
			ScriptShadows.dialogue_add_question("#111","End");
		}
		else if (Script.quest.getQuestHelperState( "ch1toperefused") == 2)
		{
			// A refusal is revisited only once ch1dione is 2, which leads to the barrel offer
			// through Barrel02; otherwise Tope gives #9127 and the talk ends.
			if (Script.quest.getQuestHelperState( "ch1dione") == 2)
			{
				ScriptShadows.follow_player();
				if (ScriptShadows.is_player("Kalig")){
					ScriptShadows.dialogue_init("#100027","#9122");
				}
				if (ScriptShadows.is_player("eria")){
					ScriptShadows.dialogue_init("#100001","#9123");
				}
				if (ScriptShadows.is_player("archer")){
					ScriptShadows.dialogue_init("#100022","#9124");
				}
				ScriptShadows.dialogue_add_question("#111","Barrel02");
			}
			else
			{
				ScriptShadows.follow_actor("ch1_ht_tope");
				ScriptShadows.dialogue_init("#100070","#9127");
				ScriptShadows.dialogue_add_question("#111","End");
			}
		}
		else
		{
			// Uses the same per-character player lines as Barrel01, but this default path leads to
			// MojStav02 and changes no state.
			ScriptShadows.follow_player();
			if (ScriptShadows.is_player("Kalig")){
				ScriptShadows.dialogue_init("#100027","#9122");
			}
			if (ScriptShadows.is_player("eria")){
				ScriptShadows.dialogue_init("#100001","#9123");
			}
			if (ScriptShadows.is_player("archer")){
				ScriptShadows.dialogue_init("#100022","#9124");
			}
			ScriptShadows.dialogue_add_question("#111","MojStav02");
		}
	}
	
	/// <summary>
	/// Kalig skips TopeIntro03 and goes straight to TopeIntro04; TopeIntro03 has lines only for
	/// eria and archer.
	/// </summary>
	public static void TopeIntro02 ()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig")){
			ScriptShadows.dialogue_init("#100027","#9103");
			ScriptShadows.dialogue_add_question("#111","TopeIntro04");
		}
		if (ScriptShadows.is_player("eria")){
			ScriptShadows.dialogue_init("#100001","#9104");
			ScriptShadows.dialogue_add_question("#111","TopeIntro03");
		}
		if (ScriptShadows.is_player("archer")){
			ScriptShadows.dialogue_init("#100022","#9105");
			ScriptShadows.dialogue_add_question("#111","TopeIntro03");
		}
	}
	
	public static void TopeIntro03 ()
	{
		ScriptShadows.follow_actor("ch1_ht_tope");
		if (ScriptShadows.is_player("eria")){
			ScriptShadows.dialogue_init("#100070","#9106");
		}
		if (ScriptShadows.is_player("archer")){
			ScriptShadows.dialogue_init("#100070","#9107");
		}
		ScriptShadows.dialogue_add_question("#111","TopeIntro04");
	}
	
	public static void TopeIntro04 ()
	{
		ScriptShadows.follow_actor("ch1_ht_tope");
		ScriptShadows.dialogue_init("#100070","#9108");
		ScriptShadows.dialogue_add_question("#111","TopeIntro05");
	}
	
	public static void TopeIntro05 ()
	{
		ScriptShadows.follow_actor("ch1_ht_tope");
		ScriptShadows.dialogue_init("#100070","#9109");
		ScriptShadows.dialogue_add_question("#111","TopeIntro06");
	}
	
	public static void TopeIntro06 ()
	{
		ScriptShadows.follow_actor("ch1_ht_tope");
		ScriptShadows.dialogue_init("#100070","#9110");
		ScriptShadows.dialogue_add_question("#111","TopeChoice");
	}
	
	/// <summary>
	/// Tope's offer: VeryWell01 is always available, and the second option depends on ch1dione,
	/// NoChance01 while it is 1 and Barrel01 for any other value.
	/// </summary>
	public static void TopeChoice ()
	{
		ScriptShadows.follow_actor("ch1_ht_tope");
		ScriptShadows.dialogue_init("#100070","#9111");
		ScriptShadows.dialogue_add_question("#9112","VeryWell01");
		if (Script.quest.getQuestHelperState( "ch1dione") == 1)
		{
			ScriptShadows.dialogue_add_question("#9113","NoChance01");
		}
		else
		{
			ScriptShadows.dialogue_add_question("#9114","Barrel01");
		}
	}
	
	public static void VeryWell01 ()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig")){
			ScriptShadows.dialogue_init("#100027","#9115");
		}
		if (ScriptShadows.is_player("eria")){
			ScriptShadows.dialogue_init("#100001","#9116");
		}
		if (ScriptShadows.is_player("archer")){
			ScriptShadows.dialogue_init("#100022","#9117");
		}
		ScriptShadows.dialogue_add_question("#111","VeryWell02");
	}
	
	/// <summary>
	/// Accepting records ch1tope 2, moves the quest to stage 3 and enables interaction with
	/// ht_ghostquest_barrel.
	/// </summary>
	public static void VeryWell02 ()
	{
		ScriptShadows.follow_actor("ch1_ht_tope");
		ScriptShadows.dialogue_init("#100070","#9118");
		ScriptShadows.dialogue_add_question("#111","End");
		Script.quest.setQuestHelperState( "ch1tope",2);
		if (Script.quest.getQuestHelperState( "ch1dione") == 1)
		{
			Script.quest.setQuestState( "dispute_side1_106",3);
		}
		else
		{
			Script.quest.setQuestState( "dispute_side1_106",3);
		}
		ScriptShadows.enable_interaction("ht_ghostquest_barrel");
	}
	
	/// <summary>
	/// A refusal ends the talk and sets ch1toperefused to 2, so the next Start takes the refusal
	/// branch.
	/// </summary>
	public static void NoChance01 ()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig")){
			ScriptShadows.dialogue_init("#100027","#9119");
		}
		if (ScriptShadows.is_player("eria")){
			ScriptShadows.dialogue_init("#100001","#9120");
		}
		if (ScriptShadows.is_player("archer")){
			ScriptShadows.dialogue_init("#100022","#9121");
		}
		ScriptShadows.dialogue_add_question("#111","End");
		Script.quest.setQuestHelperState( "ch1toperefused",2);
	}
	
	/// <summary>
	/// If a refusal is already recorded, Barrel02 adds Tope's #9125 line before Barrel03; otherwise
	/// this goes straight to Barrel03.
	/// </summary>
	public static void Barrel01 ()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig")){
			ScriptShadows.dialogue_init("#100027","#9122");
		}
		if (ScriptShadows.is_player("eria")){
			ScriptShadows.dialogue_init("#100001","#9123");
		}
		if (ScriptShadows.is_player("archer")){
			ScriptShadows.dialogue_init("#100022","#9124");
		}
		if (Script.quest.getQuestHelperState( "ch1toperefused") == 2)
		{
			ScriptShadows.dialogue_add_question("#111","Barrel02");
		}
		else{
			ScriptShadows.dialogue_add_question("#111","Barrel03");
		}
	}
	
	public static void Barrel02 ()
	{
		ScriptShadows.follow_actor("ch1_ht_tope");
		ScriptShadows.dialogue_init("#100070","#9125");
		ScriptShadows.dialogue_add_question("#111","Barrel03");
	}
	
	/// <summary>
	/// Barrel outcome: the same ch1tope flag and barrel interaction as VeryWell02, but quest stage
	/// 6 instead of 3.
	/// </summary>
	public static void Barrel03 ()
	{
		ScriptShadows.follow_actor("ch1_ht_tope");
		ScriptShadows.dialogue_init("#100070","#9126");
		ScriptShadows.dialogue_add_question("#111","End");
		Script.quest.setQuestHelperState( "ch1tope",2);
		Script.quest.setQuestState( "dispute_side1_106",6);
		ScriptShadows.enable_interaction("ht_ghostquest_barrel");
	}
	
	/// <summary>
	/// Shows the same #9126 line as Barrel03 without touching any state, so it repeats on every
	/// later default visit.
	/// </summary>
	public static void MojStav02 ()
	{
		ScriptShadows.follow_actor("ch1_ht_tope");
		ScriptShadows.dialogue_init("#100070","#9126");
		ScriptShadows.dialogue_add_question("#111","End");
	}
	
	public static void Done02 ()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig")){
			ScriptShadows.dialogue_init("#100027","#9130");
		}
		if (ScriptShadows.is_player("eria")){
			ScriptShadows.dialogue_init("#100001","#9131");
		}
		if (ScriptShadows.is_player("archer")){
			ScriptShadows.dialogue_init("#100022","#9132");
		}
		ScriptShadows.dialogue_add_question("#111","Done03");
	}
	
	/// <summary>
	/// Sets ch1topecomplete to 2, so Start shows only #9128 from now on, adds 150 experience and 33
	/// gold, and finishes the quest with 9 as the second argument.
	/// </summary>
	public static void Done03 ()
	{
		ScriptShadows.follow_actor("ch1_ht_tope");
		ScriptShadows.dialogue_init("#100070","#9133");
		ScriptShadows.dialogue_add_question("#111","End");
		Script.quest.setQuestHelperState( "ch1topecomplete",2);
		ScriptShadows.add_exp(150);
		ScriptShadows.add_gold(33);
		Script.quest.setQuestFinished( "dispute_side1_106", 9) ;
	}
	
	/// <summary>
	/// The End option of every branch; closes the dialogue with true as its argument.
	/// </summary>
	public static void End ()
	{
		Script.dialogue.endDialogue(true);
	}
}
