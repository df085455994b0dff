/// <summary>
/// Runs a short scene that makes Woodman the active player, then ends by advancing main3_6 and
/// saving. Main_02 hides the dialogue, locks controls, equips three items, bans wasp_meta and sets
/// a bit in the WOODY_WASP network event. It then waits 1.5 s for Main_03, which restores the
/// dialogue and controls.
/// </summary>
public class dialogue_spasm_spores
{
    public static void Start ()
	{
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#10970");
        ScriptShadows.dialogue_add_question("#111", "Main_01");
    }
	public static void Main_01 ()
	{
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#10971");
        ScriptShadows.dialogue_add_question("#111", "Main_02");
    }
	public static void Main_02 ()
	{
		ScriptShadows.disable_controls();
		Script.dialogue.hideDialogue();
		Game.player.ActivateVisualEffect(VisualEffectType.Poison, false, false);
		ScriptShadows.learn_player("Woodman");
		ScriptShadows.force_enable_player("Woodman");
		// Woodman is learned and force-enabled before the switch, and is healed and equipped after
		// it.
		ScriptShadows.switch_to_player("Woodman", true);
		ScriptShadows.heal_player("Woodman");
		ScriptShadows.add_item("wood_body_01", "woodman_meta", Game.player, true);
		ScriptShadows.add_item("wood_hands_01", "woodman_meta", Game.player, true);
		ScriptShadows.add_item("heavy_blunt_14 ", "woodman_meta", Game.player, true);
		Script.player.banPlayer("wasp_meta");
        int eventValue = ShadowNetwork.GetEventValue(ShadowNetwork.EventType.WOODY_WASP);
        // OR sets the 4 bit and keeps the others. For example, 2 becomes 6, and a value that
        // already holds 4 stays the same.
        ShadowNetwork.SendEvent(ShadowNetwork.EventType.WOODY_WASP, NetworkManager.EventValueOp.Replace, eventValue | 4);
		ScriptShadows.wait(1.5f, "dialogue_spasm_spores", "Main_03");
    }
	public static void Main_03 ()
	{
		ScriptShadows.show_dialogue();
		ScriptShadows.enable_controls();
		ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#10972");
        ScriptShadows.dialogue_add_question("#111", "End");
		// Dream and player switching are turned off in the same step that offers the answer to
		// End.
		ScriptShadows.enable_dreamswitch(false);
		ScriptShadows.enable_playerswitch(false);
		Script.quest.setQuestHelperState("ch3spores", 2);
    }
    public static void End ()
	{
		Script.dialogue.endDialogue(true);
		Script.quest.setQuestState("main3_6", 2);
		Script.quest.setQuestActive("main3_6", true);

		// Saves only after the quest changes above, so the save includes them.
		ScriptShadows.savegame();
    }
}
