/// <summary>
/// Runs a scripted conversation between the player and pr_krenze as a chain of static steps. Each
/// step sets the camera target, shows one line with dialogue_init, and offers the single answer
/// "#111", whose target is the name of the next step. Lines alternate between speaker "#100043",
/// with the camera on the player, and "#100005", with the camera on pr_krenze. After Main07, TPAway
/// hides the dialogue and chains timed steps through ScriptShadows.wait, which takes the class and
/// method names as strings, so renaming any step breaks the chain.
/// </summary>
public static class dialogue_krenzecarissa_start{
   public static void Start()
  {
    ScriptShadows.look_at_player("pr_krenze");
    ScriptShadows.player_look_at("pr_krenze");
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100043","#62003");
    ScriptShadows.dialogue_add_question("#111","Main01");
  }
   public static void Main01()
  {
    // Stops the aura that pr_rsm_startbox started just before this dialogue opened.
    ScriptShadows.stop_particle("OUTLAW_JozkovaAura");
    ScriptShadows.follow_actor("pr_krenze");
    ScriptShadows.dialogue_init("#100005","#62004");
    ScriptShadows.dialogue_add_question("#111","Main02");
  }
   public static void Main02()
  {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100043","#62005");
    ScriptShadows.dialogue_add_question("#111","Main03");
  }
   public static void Main03()
  {
    ScriptShadows.follow_actor("pr_krenze");
    ScriptShadows.dialogue_init("#100005","#62006");
    ScriptShadows.dialogue_add_question("#111","Main04");
  }
   public static void Main04()
  {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100043","#62007");
    ScriptShadows.dialogue_add_question("#111","Main05");
  }
   public static void Main05()
  {
    ScriptShadows.follow_actor("pr_krenze");
    ScriptShadows.dialogue_init("#100005","#62008");
    ScriptShadows.dialogue_add_question("#111","Main06");
  }
   public static void Main06()
  {
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100043","#62009");
    ScriptShadows.dialogue_add_question("#111","Main07");
  }
   public static void Main07()
  {
    ScriptShadows.follow_actor("pr_krenze");
    ScriptShadows.dialogue_init("#100005","#62010");
    ScriptShadows.dialogue_add_question("#111","TPAway");
  }
   public static void TPAway()
  {
    Script.dialogue.hideDialogue();
    ScriptShadows.start_particle("krenze_hideoutCS_ball");
    // TPAway, Main08a, Main08b and Main08 are each one second apart, so the ball particle plays
    // for about two seconds before pr_krenze is disabled. The next line appears about three
    // seconds after TPAway.
    ScriptShadows.wait(1f, "dialogue_krenzecarissa_start", "Main08a");
  }
   public static void Main08a()
  {
    ScriptShadows.wait(1f, "dialogue_krenzecarissa_start", "Main08b");
  }
   public static void Main08b()
  {
    ScriptShadows.stop_particle("OUTLAW_AuraVPozadi");
    ScriptShadows.disable_actor("pr_krenze");
    ScriptShadows.wait(1f, "dialogue_krenzecarissa_start", "Main08");
  }
   public static void Main08()
  {
    // Brings back the dialogue window that TPAway hid.
    ScriptShadows.show_dialogue();
    ScriptShadows.follow_player();
    ScriptShadows.dialogue_init("#100043","#62011");
    ScriptShadows.dialogue_add_question("#111","End");
  }
   public static void End()
  {
    Script.dialogue.endDialogue(true);
    // Moves main0_1 past 1, so pr_rsm_startbox cannot fire again. On later loads,
    // prologue_mapstart.OnEnter then shows the same map name that MapName shows here.
    Script.quest.setQuestState("main0_1",2);
    ScriptShadows.wait(1f, "dialogue_krenzecarissa_start", "MapName");
  }
   public static void MapName()
  {
    ScriptShadows.map_entering("#2538");
  }
}
