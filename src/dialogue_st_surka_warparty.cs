/*ENCODING:west-europe*/
public class dialogue_st_surka_warparty
{
   // ---------- Dialogues ----------

   public static void Start()
   {
      // The quest state picks the path: side5_102X above 1, for example 2, gives the Darius lines
      // with ch5_renegade_sura_01, while 1 or 0 gives the Falon lines.
      if( Script.quest.getQuestState("side5_102X") > 1 )
      {
         ScriptShadows.follow_actor("ch5_renegade_sura_01");
         ScriptShadows.dialogue_init("#100104", "#12346");
         ScriptShadows.dialogue_add_question("#111", "Darius01");
      }
      else
      {
         ScriptShadows.follow_player();
         ScriptShadows.dialogue_init("#100058", "#12359");
         ScriptShadows.dialogue_add_question("#111", "Falon01");
      }
   }

   public static void Darius01()
   {
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init("#100057", "#12347");
      ScriptShadows.dialogue_add_question("#111", "Darius02");
   }

   public static void Darius02()
   {
      ScriptShadows.follow_actor("ch5_renegade_sura_01");
      ScriptShadows.dialogue_init("#100104", "#12348");
      ScriptShadows.dialogue_add_question("#111", "Darius03");
   }

   public static void Darius03()
   {
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init("#100057", "#12349");
      ScriptShadows.dialogue_add_question("#111", "End");
   }

   public static void Falon01()
   {
      ScriptShadows.follow_actor("ch5_renegade_sura_01");
      ScriptShadows.dialogue_init("#100104", "#12360");
      ScriptShadows.dialogue_add_question("#111", "Falon02");
   }

   public static void Falon02()
   {
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init("#100058", "#12361");
      ScriptShadows.dialogue_add_question("#111", "End");
   }

   public static void End()
   {
      // All three renegades are made hostile before any of them is told to attack the player.
      Script.dialogue.endDialogue(true);

      Script.actor.makeHostile("ch5_renegade_sura_01", true);
      Script.actor.makeHostile("ch5_renegade_sura_02", true);
      Script.actor.makeHostile("ch5_renegade_sura_03", true);
      Script.actor.attackPlayer("ch5_renegade_sura_01");
      Script.actor.attackPlayer("ch5_renegade_sura_02");
      Script.actor.attackPlayer("ch5_renegade_sura_03");

      // The quest updated here is chosen by falon_meta, not by the side5_102X state that Start
      // branched on. Which quest moves to 6, and which helper to 2, is therefore decided
      // independently of the lines that were shown.
      if( ScriptShadows.is_learned_player("falon_meta") )
      {
         Script.quest.setQuestState("side5_103Y", 6);
         Script.quest.setQuestHelperState("ch5betrayal", 2);
      }
      else
      {
         Script.quest.setQuestState("side5_102X", 6);
         Script.quest.setQuestHelperState("ch5DangerousAlliance", 2);
      }

      // The barrier effect, its sound spawn, the nav mesh obstacles and the gate close all switch
      // on as the fight begins, and nothing in this file reverses them.
      Script.fx.enableFX(true, "fx_barrier_magic_sura_fight");
      Script.fx.spawnFX("sfx_magicbarrier_in_spawner", "fx_barrier_magic_sura_fight_helper", false);

      Script.actor.setNavMeshObstacleEnabled("upper_fight_obstacles", true);

      Script.playHelperAnimation("first_camp_gate", "close");
   }
}
