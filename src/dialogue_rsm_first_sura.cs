/*ENCODING:west-europe*/
public class dialogue_rsm_first_sura
{
   // ---------- Tasks ----------

   public static void Start()
   {
      // Controls and menu opening are both disabled while the player walks to the helper point.
      // Start01 releases the menu after 2.50s, but controls stay off until End calls
      // enable_controls.
      ScriptShadows.disable_controls();

      GuiMain.Instance.disableMenuOpening = true;

      Script.actor.movePlayerTo("ch5_rsm_first_sura_player_helper", null, false, true);

      Script.CallWithDelay(2.50f, Start01);
   }

   public static void Start01()
   {
      GuiMain.Instance.disableMenuOpening = false;

      // The controlled character is chosen in this order: falon_meta if enabled, else darius_meta,
      // else the main character, but only in the dreamworld. If none of these applies, no switch
      // happens.
      if( ScriptShadows.is_enabled_player("falon_meta") )
         ScriptShadows.switch_to_player("falon_meta", true);
      else if( ScriptShadows.is_enabled_player("darius_meta") )
         ScriptShadows.switch_to_player("darius_meta", true);
      else if( Game.isDreamworld )
         ScriptShadows.switch_to_main_char();

      Script.actor.actorLookatPlayer("ch5_rsm_first_sura_01");
      Script.actor.playerLookatActor("ch5_rsm_first_sura_01");

      // This branch depends on is_learned_player, not on the is_enabled_player checks above, so
      // the switched character and the dialogue path are decided separately.
      if( ScriptShadows.is_learned_player("falon_meta") )
      {
         ScriptShadows.dialogue_init_add_question("#100058", "#12250", "#111", Falon01);
         ScriptShadows.follow_player();
      }
      else
      {
         ScriptShadows.dialogue_init_add_question("#100057", "#12255", "#111", Darius01);
         ScriptShadows.follow_player();
      }
   }

   // ---------- Darius and Falon dialogues ----------

   public static void Darius01()
   {
      Script.actor.actorLookatPlayer("ch5_rsm_first_sura_01");
      Script.actor.playerLookatActor("ch5_rsm_first_sura_01");

      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init_add_question("#100057", "#12256", "#111", Darius02);
   }

   public static void Darius02()
   {
      ScriptShadows.follow_actor("ch5_rsm_first_sura_01");
      ScriptShadows.dialogue_init_add_question("#100084", "#12257", "#111", Darius03);
   }

   public static void Darius03()
   {
      ScriptShadows.follow_player();
      // Both the Darius and the Falon paths end with option #21001 rather than #111, and both lead
      // to End.
      ScriptShadows.dialogue_init_add_question("#100057", "#12258", "#21001", End);
   }

   public static void Falon01()
   {
      Script.actor.actorLookatPlayer("ch5_rsm_first_sura_01");
      Script.actor.playerLookatActor("ch5_rsm_first_sura_01");

      ScriptShadows.follow_actor("ch5_rsm_first_sura_01");
      ScriptShadows.dialogue_init_add_question("#100084", "#12251", "#111", Falon02);
   }

   public static void Falon02()
   {
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init_add_question("#100058", "#12252", "#111", Falon03);
   }

   public static void Falon03()
   {
      ScriptShadows.follow_actor("ch5_rsm_first_sura_01");
      ScriptShadows.dialogue_init_add_question("#100084", "#12253", "#111", Falon04);
   }

   public static void Falon04()
   {
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init_add_question("#100058", "#12254", "#21001", End);
   }

   public static void End()
   {
      // After the dialogue closes, all three ch5_rsm_first_sura actors are made hostile and the
      // quest helper moves to state 2. Only then do controls return.
      Script.dialogue.endDialogue(true);

      Script.actor.makeHostile("ch5_rsm_first_sura_01", true);
      Script.actor.makeHostile("ch5_rsm_first_sura_02", true);
      Script.actor.makeHostile("ch5_rsm_first_sura_03", true);

      Script.quest.setQuestHelperState("ch5_rsm_first_sura_start", 2);

      ScriptShadows.enable_controls();
   }
}
