/// <summary>
/// Runs a short scene that makes wasp the active player, then ends by advancing main3_7 and saving.
/// Main_02 hides the dialogue, locks controls, equips two items, bans woodman_meta and sets a bit
/// in the WOODY_WASP network event. It then waits 1.5 s for Main_03, which restores the dialogue
/// and controls.
/// </summary>
public class dialogue_spasm_sting
{
    public static void Start ()
	{
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#10973");
        ScriptShadows.dialogue_add_question("#111", "Main_01");
    }
	public static void Main_01 ()
	{
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#10974");
        ScriptShadows.dialogue_add_question("#111", "Main_02");
    }
	public static void Main_02 ()
	{
		ScriptShadows.disable_controls();
		Script.dialogue.hideDialogue();
		Game.player.ActivateVisualEffect(VisualEffectType.Poison, false, false);
		ScriptShadows.learn_player("wasp");
		ScriptShadows.force_enable_player("wasp");
		ScriptShadows.switch_to_player("wasp", true);
		ScriptShadows.heal_player("wasp");
		ScriptShadows.add_item("wasp_body_01", "wasp_meta", Game.player, true);
		ScriptShadows.add_item("wasp_pincer_01", "wasp_meta", Game.player, true);
		Script.player.banPlayer("woodman_meta");
        int eventValue = ShadowNetwork.GetEventValue(ShadowNetwork.EventType.WOODY_WASP);
        // OR sets the 2 bit and keeps the others. For example, 4 becomes 6, and a value that
        // already holds 2 stays the same.
        ShadowNetwork.SendEvent(ShadowNetwork.EventType.WOODY_WASP, NetworkManager.EventValueOp.Replace, eventValue | 2);
		ScriptShadows.wait(1.5f, "dialogue_spasm_sting", "Main_03");
    }
	public static void Main_03 ()
	{
		ScriptShadows.show_dialogue();
		ScriptShadows.enable_controls();
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#10975");
        ScriptShadows.dialogue_add_question("#111", "End");
		ScriptShadows.enable_dreamswitch(false);
		// Switching stays off from this step onward, and ch3sting is set to 2 before End runs.
		ScriptShadows.enable_playerswitch(false);
		Script.quest.setQuestHelperState("ch3sting", 2);
    }
    public static void End ()
	{
		Script.dialogue.endDialogue(true);
		Script.quest.setQuestState("main3_7", 2);
		Script.quest.setQuestActive("main3_7", true);

		// Saves only after main3_7 has been set and activated, so the save includes those changes.
		ScriptShadows.savegame();
    }
}
