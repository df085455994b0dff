/*ENCODING:west-europe*/
public class dialogue_oracle_valkarin_outro
{
   // ---------- Dialogues ----------

   public static void Start()
   {
      // Finishing main5_6 with 3 follows the state 2 that the fight dialogue set. The falon_meta
      // check then picks speaker #100058 or #100057 in the same way as that dialogue.
      ScriptShadows.follow_player();
      Script.quest.setQuestFinished("main5_6", 3);

      if( ScriptShadows.is_learned_player("falon_meta") )
         ScriptShadows.dialogue_init("#100058", "#60001");
      else
         ScriptShadows.dialogue_init("#100057", "#60002");

      ScriptShadows.dialogue_add_question("#111", "Death01");
   }

   public static void Death01()
   {
      // This hides the dialogue, spawns the teleport effect, and after 0.50s hands off to
      // Death01A. Death01A calls Death02 after another 1.50s, so the next line appears 2.00s after
      // this step.
      Script.dialogue.hideDialogue();
      Script.fx.spawnFX("fx_krenze_teleport_spawner", "krenze_spawn_point", false);
      Script.CallWithDelay(0.50f, Death01A);
   }

   public static void Death01A()
   {
      // fadeIn, enableActor and the teleport all run in one call, placing ch6_krenze at
      // krenze_spawn_point, where Death01 spawned the effect.
      Script.actor.fadeIn("ch6_krenze", 1.00f);
      Script.actor.enableActor(true, "ch6_krenze");
      Script.actor.actorTeleport("ch6_krenze", "krenze_spawn_point");
      Script.CallWithDelay(1.50f, Death02);
   }

   public static void Death02()
   {
      Script.actor.actorLookatPlayer("ch6_krenze");
      Script.actor.playerLookatActor("ch6_krenze");
      // show_dialogue undoes the hideDialogue from Death01 before new lines are queued.
      ScriptShadows.show_dialogue();
      ScriptShadows.follow_actor("ch6_krenze");
      ScriptShadows.dialogue_init("#100042", "#60003");
      ScriptShadows.dialogue_add_question("#111", "Death03");
   }

   public static void Death03()
   {
      ScriptShadows.follow_actor("ch6_krenze");
      ScriptShadows.dialogue_init("#100042", "#60004");
      ScriptShadows.dialogue_add_question("#111", "Death04");
   }

   public static void Death04()
   {
      ScriptShadows.follow_actor("ch6_krenze");
      ScriptShadows.dialogue_init("#100042", "#60005");
      ScriptShadows.dialogue_add_question("#111", "Death05");
   }

   public static void Death05()
   {
      ScriptShadows.follow_actor("ch6_krenze");
      ScriptShadows.dialogue_init("#100042", "#60006");
      // Options #60007 and #60008 each lead through one player line and then to Death06, so the
      // choice changes only that line.
      ScriptShadows.dialogue_add_question("#60007", "Death05A");
      ScriptShadows.dialogue_add_question("#60008", "Death05B");
   }

   public static void Death05A()
   {
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init("#100043", "#60009"); 
      ScriptShadows.dialogue_add_question("#111", "Death06");
   }

   public static void Death05B()
   {
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init("#100043", "#60010");
      ScriptShadows.dialogue_add_question("#111", "Death06");
   }

   public static void Death06()
   {
      ScriptShadows.follow_actor("ch6_krenze");
      ScriptShadows.dialogue_init("#100042", "#60011"); 
      ScriptShadows.dialogue_add_question("#111", "Death08");
   }

   public static void Death08()
   {
      ScriptShadows.follow_actor("ch6_krenze");
      ScriptShadows.dialogue_init("#100042", "#60013");
      ScriptShadows.dialogue_add_question("#111", "Death09");
   }

   public static void Death09()
   {
      ScriptShadows.follow_actor("ch6_krenze");
      ScriptShadows.dialogue_init("#100042", "#60014"); 
      ScriptShadows.dialogue_add_question("#111", "Death10");
   }

   public static void Death10()
   {
      ScriptShadows.follow_player();

      // kalig_meta takes precedence over evia_meta in this if-else chain. The jasker_meta check is
      // separate and runs after either one. For example, a player who has learned both kalig_meta
      // and jasker_meta gets two dialogue_init calls in this step, #60015 then #60017.
      if( ScriptShadows.is_learned_player("kalig_meta") )
         ScriptShadows.dialogue_init("#100027", "#60015");
      else if( ScriptShadows.is_learned_player("evia_meta") )
         ScriptShadows.dialogue_init("#100001", "#60016");

      if ( ScriptShadows.is_learned_player("jasker_meta") )
         ScriptShadows.dialogue_init("#100022", "#60017");

      ScriptShadows.dialogue_add_question("#111", "Death11");
   }

   public static void Death11()
   {
      ScriptShadows.follow_actor("ch6_krenze");
      ScriptShadows.dialogue_init("#100042", "#60018");
      ScriptShadows.dialogue_add_question("#111", "End");
   }

   public static void End()
   {
      ShadowNetwork.SendEvent(ShadowNetwork.EventType.WE_DESERVE_TO_DIE, NetworkManager.EventValueOp.Add);

      Script.dialogue.endDialogue(true);

      // The map script is cast with "as", so this step requires it to be a ch5_oracle_mapscript.
      // Any other type yields null, and the StartTravelogue call then throws
      // NullReferenceException.
      Game.DoCoroutine((Game.Instance.mapScript as ch5_oracle_mapscript).StartTravelogue());
   }
}
