/// <summary>
/// Plays the prologue ending, which pr_rsm_end starts. Lines from valkarin_npc and evanger_npc lead
/// into a timed cutscene: evanger_npc walks to a marker, turns to the player and attacks, and
/// carissa_meta plays its death trigger. Each step schedules the next through ScriptShadows.wait by
/// class and method name. Main03 then empties carissa's and the common inventory, removes carissa
/// and hands control to spirit, and Main04 loads the first chapter map.
/// </summary>
public static class dialogue_prologue_end{
   public static void Start()
  {
    ScriptShadows.player_look_at("valkarin_npc");
    ScriptShadows.follow_actor("valkarin_npc");
    ScriptShadows.dialogue_init("#100061","#15300");
    ScriptShadows.dialogue_add_question("#111","Main01");
  }
   public static void Main01()
  {
    ScriptShadows.follow_actor("evanger_npc");
    ScriptShadows.dialogue_init("#100060","#15301");
    ScriptShadows.dialogue_add_question("#111","Main02");
  }
   public static void Main02()
  {
    Script.dialogue.hideDialogue();
    ScriptShadows.move_to("evanger_npc","pr_rsm_evangerbox");
    // Controls, cutscene skipping and saving are locked before the attack. Skipping is allowed
    // again only in Main03, after the death trigger has fired.
    ScriptShadows.disable_controls();
    ScriptShadows.disable_cutscene_skip();
    ScriptShadows.disable_save();
    ScriptShadows.wait(1f, "dialogue_prologue_end", "OtocenieEvangera");
  }
   public static void OtocenieEvangera()
  {
    ScriptShadows.look_at_player("evanger_npc");
    ScriptShadows.wait(0.3f, "dialogue_prologue_end", "Main03Vlozka01");
  }
   public static void Main03Vlozka01()
  {
    ScriptShadows.fade_in(0f,1f);
    Script.actor.setTrigger("evanger_npc","attack");
    ScriptShadows.wait(0.5f, "dialogue_prologue_end", "Main03Vlozka02");
  }
   public static void Main03Vlozka02()
  {
    ScriptShadows.start_particle("fx_evanger_carrisakill01");
    Script.actor.setTrigger("carissa_meta","death");
    ScriptShadows.hide_game_interface();
    ScriptShadows.wait(1f, "dialogue_prologue_end", "Main03");
  }
   public static void Main03()
  {
    ScriptShadows.hide_game_interface();
    Script.dialogue.endDialogue(true);
    ScriptShadows.disable_controls();
    ScriptShadows.enable_cutscene_skip();
    // The inventories are emptied before carissa is disabled and unlearned. Spirit is then enabled
    // and switched to, so the next scene begins with spirit in control.
    ScriptShadows.clear_inventory("carissa");
    ScriptShadows.clear_common_inventory();
    ScriptShadows.disable_player("carissa");
    ScriptShadows.disable_player("carissa");
    ScriptShadows.unlearn_player("carissa");
    ScriptShadows.enable_player("spirit",false);
    ScriptShadows.switch_to_player("spirit",false);
    ScriptShadows.hide_game_interface();
    ScriptShadows.wait(1f, "dialogue_prologue_end", "Main04");
  }
   public static void Main04()
  {
     // Loads ch1_sacred_tombs at the spawn point start_flag.
     Game.Instance.ChangeScene("ch1_sacred_tombs", "start_flag", false, false, string.Empty, false, false);
  }
}
