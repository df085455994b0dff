/*
 * Plays a linear dialogue at the sarcophagus: Start leads to Main01, each MainNN leads to the
 * next, and Main24 leads to End. Each step shows one text id and registers the next method by name
 * as the callback for the single answer. Main19 to Main21 also change quests, grant experience and
 * give items, and End closes the dialogue and autosaves.
 */
using UnityEngine;

public class dialogue_evia_sarcophafus
{
	public static void Start()
	{
		// Only Start calls follow_actor, so every later step stays on it_hrobka.
		ScriptShadows.follow_actor("it_hrobka");

		ScriptShadows.dialogue_init("#100001", "#4130");
		ScriptShadows.dialogue_add_question("#111", "Main01");
	}

	/// <summary>
	/// Step MainNN shows text id #41 followed by 30 + NN; for example, Main07 shows #4137 and links
	/// to Main08.
	/// </summary>
	public static void Main01()
	{
		ScriptShadows.dialogue_init("#100001", "#4131");
		ScriptShadows.dialogue_add_question("#111", "Main02");
	}

	public static void Main02()
	{
		ScriptShadows.dialogue_init("#100001", "#4132");
		ScriptShadows.dialogue_add_question("#111", "Main03");
	}

	public static void Main03()
	{
		ScriptShadows.dialogue_init("#100001", "#4133");
		ScriptShadows.dialogue_add_question("#111", "Main04");
	}

	public static void Main04()
	{
		ScriptShadows.dialogue_init("#100001", "#4134");
		ScriptShadows.dialogue_add_question("#111", "Main05");
	}

	public static void Main05()
	{
		ScriptShadows.dialogue_init("#100001", "#4135");
		ScriptShadows.dialogue_add_question("#111", "Main06");
	}

	public static void Main06()
	{
		ScriptShadows.dialogue_init("#100001", "#4136");
		ScriptShadows.dialogue_add_question("#111", "Main07");
	}

	public static void Main07()
	{
		ScriptShadows.dialogue_init("#100001", "#4137");
		ScriptShadows.dialogue_add_question("#111", "Main08");
	}

	public static void Main08()
	{
		ScriptShadows.dialogue_init("#100001", "#4138");
		ScriptShadows.dialogue_add_question("#111", "Main09");
	}

	public static void Main09()
	{
		ScriptShadows.dialogue_init("#100001", "#4139");
		ScriptShadows.dialogue_add_question("#111", "Main10");
	}

	public static void Main10()
	{
		ScriptShadows.dialogue_init("#100001", "#4140");
		ScriptShadows.dialogue_add_question("#111", "Main11");
	}

	public static void Main11()
	{
		ScriptShadows.dialogue_init("#100001", "#4141");
		ScriptShadows.dialogue_add_question("#111", "Main12");
	}

	public static void Main12()
	{
		ScriptShadows.dialogue_init("#100001", "#4142");
		ScriptShadows.dialogue_add_question("#111", "Main13");
	}

	public static void Main13()
	{
		ScriptShadows.dialogue_init("#100001", "#4143");
		ScriptShadows.dialogue_add_question("#111", "Main14");
	}

	public static void Main14()
	{
		ScriptShadows.dialogue_init("#100001", "#4144");
		ScriptShadows.dialogue_add_question("#111", "Main15");
	}

	public static void Main15()
	{
		ScriptShadows.dialogue_init("#100001", "#4145");
		ScriptShadows.dialogue_add_question("#111", "Main16");
	}

	public static void Main16()
	{
		ScriptShadows.dialogue_init("#100001", "#4146");
		ScriptShadows.dialogue_add_question("#111", "Main17");
	}

	public static void Main17()
	{
		ScriptShadows.dialogue_init("#100001", "#4147");
		ScriptShadows.dialogue_add_question("#111", "Main18");
	}

	public static void Main18()
	{
		ScriptShadows.dialogue_init("#100001", "#4148");
		ScriptShadows.dialogue_add_question("#111", "Main19");
	}

	public static void Main19()
	{
		ScriptShadows.dialogue_init("#100001", "#4149");
		ScriptShadows.dialogue_add_question("#111", "Main20");

		// These effects run when this step is shown, not when the player answers it, so they
		// happen as soon as the dialogue reaches Main19.
		Script.quest.setQuestFinished("main1_4B", 6);
		// main1_3 is made active here, one step before Main20 sets it to state 6.
		Script.quest.setQuestActive("main1_3", true);
		ScriptShadows.add_exp(100);

		Script.quest.setQuestState("main1_5B", 2);
	}

	public static void Main20()
	{
		ScriptShadows.dialogue_init("#100001", "#4150");
		ScriptShadows.dialogue_add_question("#111", "Main21");

		// Main20 hands over key05 and moves main1_3 to state 6 at the same time.
		ScriptShadows.add_item("key05");

		Script.quest.setQuestState("main1_3", 6);
	}

	public static void Main21()
	{
		ScriptShadows.dialogue_init("#100001", "#4151");
		ScriptShadows.dialogue_add_question("#111", "Main22");

		// The staff is given as soon as Main21 is shown.
		ScriptShadows.add_item("special_imperialstave");
	}

	public static void Main22()
	{
		ScriptShadows.dialogue_init("#100001", "#4152");
		ScriptShadows.dialogue_add_question("#111", "Main23");
	}

	public static void Main23()
	{
		ScriptShadows.dialogue_init("#100001", "#4153");
		ScriptShadows.dialogue_add_question("#111", "Main24");
	}

	public static void Main24()
	{
		ScriptShadows.dialogue_init("#100001", "#4154");
		ScriptShadows.dialogue_add_question("#111", "End");
	}

	public static void End()
	{
		Script.dialogue.endDialogue();

		// The autosave runs after endDialogue, so it includes the items and quest changes made in
		// Main19 to Main21.
		ScriptShadows.autosave(false);
	}
}
