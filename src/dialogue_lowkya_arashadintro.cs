/*
 * Plays a two-page greeting with ch4_ht_arashad. The first line depends on which of Kalig, eria or
 * archer is enabled, tested in that order so the first match wins, and on whether the lost-cargo
 * helper state is 2. Start01 then picks a second line by enabled player in the same way and leads
 * to End, which closes the dialogue.
 */
using UnityEngine;

public class dialogue_lowkya_arashadintro
{
	public static void Start()
	{
		ScriptShadows.follow_actor("ch4_ht_arashad");
		ScriptShadows.player_look_at("ch4_ht_arashad");
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			if (Script.quest.getQuestHelperState("ch2lostcargodone") == 2)
			{
				ScriptShadows.dialogue_init("#100027", "#2323");
			}
			else
			{
				ScriptShadows.dialogue_init("#100027", "#2324");
			}
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			if (Script.quest.getQuestHelperState("ch2lostcargodone") == 2)
			{
				// For eria the line also depends on charity: state 2 in either ch1charity or
				// ch2charity counts. Combined with the lost-cargo check, this gives four possible
				// lines.
				if (Script.quest.getQuestHelperState("ch1charity") == 2 || Script.quest.getQuestHelperState("ch2charity") == 2)
				{
					ScriptShadows.dialogue_init("#100001", "#2325");
				}
				else
				{
					ScriptShadows.dialogue_init("#100001", "#2326");
				}
			}
			else if (Script.quest.getQuestHelperState("ch1charity") == 2 || Script.quest.getQuestHelperState("ch2charity") == 2)
			{
				ScriptShadows.dialogue_init("#100001", "#2327");
			}
			else
			{
				ScriptShadows.dialogue_init("#100001", "#2328");
			}
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			if (Script.quest.getQuestHelperState("ch2lostcargodone") == 2)
			{
				ScriptShadows.dialogue_init("#100022", "#2329");
			}
			else
			{
				ScriptShadows.dialogue_init("#100022", "#2330");
			}
		}
		ScriptShadows.dialogue_add_question("#111", "Start01");
	}

	public static void Start01()
	{
		ScriptShadows.follow_actor("ch4_ht_arashad");
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100043", "#2313");
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100043", "#2314");
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100043", "#2315");
		}
		ScriptShadows.dialogue_add_question("#111", "End");
	}

	public static void End()
	{
		Script.dialogue.endDialogue(true);
	}
}
