/// <summary>
/// Runs a short dialogue chain with the actor ch2_un_kiri: Start opens it with a question naming
/// KiriOutro09, which records quest helper states and offers a question naming End, which closes
/// the dialogue and autosaves.
/// </summary>
public class dialogue_kiri_bsp
{
	public static void Start()
	{
		ScriptShadows.player_look_at("ch2_un_kiri");
		ScriptShadows.look_at_player("ch2_un_kiri");
		ScriptShadows.follow_actor("ch2_un_kiri");
		ScriptShadows.dialogue_init("#100055", "#6615");
		ScriptShadows.dialogue_add_question("#111", "KiriOutro09");
	}

	public static void KiriOutro09()
	{
		ScriptShadows.follow_actor("ch2_un_kiri");
		ScriptShadows.dialogue_init("#100055", "#6616");
		ScriptShadows.dialogue_add_question("#111", "End");
		Script.quest.setQuestHelperState("ch2_kiri_teleporthet", 3);
		// Stores the current game time cast to int, dropping any fraction.
		Script.quest.setQuestHelperState("ch2kiritalkbsprestart", (int)GameStats.currentGameTime);
		Script.quest.setQuestHelperState("ch2kirifreed", 2);
	}

	public static void End()
	{
		Script.dialogue.endDialogue(true);
		ScriptShadows.autosave(false);
	}
}
