/// <summary>
/// Plays a conversation with nemek_enemy as a chain of static steps, each setting up a line and an
/// answer naming the next method. SpareNemek_05 grants an item and exp, finishes main3_10A, and
/// picks the KaligEndA or KaligEndB path from main3_11A before possibly raising that state. Both
/// paths hide the dialogue, fade, remove nemek_enemy while controls are locked, fade back and
/// resume. They differ in line count and wait length. End raises a helper counter and finishes
/// main3_9 once the counter reaches 5.
/// </summary>
public class dialogue_sparenemek
{
	public static void Start ()
	{
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100027", "#11518");
        ScriptShadows.dialogue_add_question("#111", "SpareNemek_01");
    }
	public static void SpareNemek_01 ()
	{
		ScriptShadows.follow_actor("nemek_enemy");
        ScriptShadows.dialogue_init("#100041", "#11519");
        ScriptShadows.dialogue_add_question("#111", "SpareNemek_02");
    }
	public static void SpareNemek_02 ()
	{
		ScriptShadows.follow_actor("nemek_enemy");
        ScriptShadows.dialogue_init("#100041", "#11520");
        ScriptShadows.dialogue_add_question("#111", "SpareNemek_03");
    }
	public static void SpareNemek_03 ()
	{
		ScriptShadows.follow_actor("nemek_enemy");
        ScriptShadows.dialogue_init("#100041", "#11521");
        ScriptShadows.dialogue_add_question("#111", "SpareNemek_04");
    }
	public static void SpareNemek_04 ()
	{
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100027", "#11522");
        ScriptShadows.dialogue_add_question("#111", "SpareNemek_05");
    }
	public static void SpareNemek_05 ()
	{
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100027", "#11523");

        // The path is chosen before main3_11A is raised below. A state of 3 or more goes to
        // KaligEndA, and 2 or less goes to KaligEndB.
        if (Script.quest.getQuestState("main3_11A") > 2) ScriptShadows.dialogue_add_question("#111", "KaligEndA_01");
		if (Script.quest.getQuestState("main3_11A") <= 2) ScriptShadows.dialogue_add_question("#111", "KaligEndB_01");
		ScriptShadows.add_item("special_steelsignet", string.Empty, null, false);
		Script.quest.setQuestFinished("main3_10A", 4);
		ScriptShadows.add_exp(10000UL);

		// Raises main3_11A to at least 2 without ever lowering it: 0 becomes 2, while 2 and 4 stay
		// as they are. Because this runs after the branch above, it does not change the path just
		// picked.
		if (Script.quest.getQuestState("main3_11A") < 2) Script.quest.setQuestState("main3_11A", 2);
    }
	public static void KaligEndA_01 ()
	{
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100027", "#11524");
        ScriptShadows.dialogue_add_question("#111", "KaligEndA_02");
    }
	public static void KaligEndA_02 ()
	{
		ScriptShadows.follow_actor("nemek_enemy");
        ScriptShadows.dialogue_init("#100041", "#11525");
        ScriptShadows.dialogue_add_question("#111", "KaligEndA_03");
    }
	public static void KaligEndA_03 ()
	{
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100027", "#11526");
        ScriptShadows.dialogue_add_question("#111", "KaligEndA_04");
    }
	public static void KaligEndA_04 ()
	{
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100027", "#11527");
        ScriptShadows.dialogue_add_question("#111", "KaligEndA_05");
    }
	public static void KaligEndA_05 ()
	{
		ScriptShadows.follow_actor("nemek_enemy");
        ScriptShadows.dialogue_init("#100041", "#11528");
        ScriptShadows.dialogue_add_question("#111", "KaligEndA_06");
    }
	public static void KaligEndA_06 ()
	{
		// Stops the player, locks controls and skip, calls fade_in, and waits 2 s before
		// KaligEndA_07.
		Script.dialogue.hideDialogue();
		Script.actor.stopPlayer();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.fade_in(0f, 1f);
		ScriptShadows.wait(2.0f, "dialogue_sparenemek", "KaligEndA_07");
    }
	public static void KaligEndA_07 ()
	{
		ScriptShadows.follow_player();
		// nemek_enemy is disabled and destroyed between fade_in and fade_out, while controls are
		// still locked.
		ScriptShadows.disable_actor("nemek_enemy");
		ScriptShadows.destroy_enemy("nemek_enemy");
		ScriptShadows.fade_out(0f, 1f);
		ScriptShadows.wait(2.0f, "dialogue_sparenemek", "KaligEndA_08");
    }
	public static void KaligEndA_08 ()
	{
		// Restores the dialogue, controls and skip that KaligEndA_06 turned off.
		ScriptShadows.show_dialogue();
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100027", "#11529");
        ScriptShadows.dialogue_add_question("#111", "End");
    }
	public static void KaligEndB_01 ()
	{
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100027", "#11530");
        ScriptShadows.dialogue_add_question("#111", "KaligEndB_02");
    }
	public static void KaligEndB_02 ()
	{
		ScriptShadows.follow_actor("nemek_enemy");
        ScriptShadows.dialogue_init("#100041", "#11531");
        ScriptShadows.dialogue_add_question("#111", "KaligEndB_03");
    }
	public static void KaligEndB_03 ()
	{
		Script.dialogue.hideDialogue();
		Script.actor.stopPlayer();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		// The same sequence as KaligEndA_06, with 1.5 s waits instead of 2 s.
		ScriptShadows.fade_in(0f, 1f);
		ScriptShadows.wait(1.5f, "dialogue_sparenemek", "KaligEndB_04");
    }
	public static void KaligEndB_04 ()
	{
		ScriptShadows.follow_player();
		ScriptShadows.disable_actor("nemek_enemy");
		ScriptShadows.destroy_enemy("nemek_enemy");
		ScriptShadows.fade_out(0f, 1f);
		ScriptShadows.wait(1.5f, "dialogue_sparenemek", "KaligEndB_05");
    }
	public static void KaligEndB_05 ()
	{
		ScriptShadows.show_dialogue();
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100027", "#11532");
        ScriptShadows.dialogue_add_question("#111", "KaligEndB_06");
    }
	public static void KaligEndB_06 ()
	{
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100027", "#11533");
        ScriptShadows.dialogue_add_question("#111", "End");
    }
    public static void End ()
	{
		Script.dialogue.endDialogue(true);
		// The counter is incremented first, so the value read on the following lines already
		// includes this conversation.
		Script.quest.setQuestHelperState("ch3_hidden_weranarchist_counter", Script.quest.getQuestHelperState("ch3_hidden_weranarchist_counter")+1);
		// Passes the current main3_9 state together with the new count and the target of 5.
		Script.quest.setQuestCounter("main3_9", Script.quest.getQuestState("main3_9"), Script.quest.getQuestHelperState("ch3_hidden_weranarchist_counter"), 5);
		// Example: a counter of 4 becomes 5, which finishes main3_9 with 7 and adds 10000 exp. A
		// counter of 2 becomes 3, which sets main3_9 to 6.
		if (Script.quest.getQuestHelperState("ch3_hidden_weranarchist_counter") >= 5)
		{
			Script.quest.setQuestFinished("main3_9", 7);
			ScriptShadows.add_exp(10000UL);
		}
		else
		{
			Script.quest.setQuestState("main3_9", 6);
		}
	}
}
