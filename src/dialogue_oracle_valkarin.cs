/*ENCODING:west-europe*/
public class dialogue_oracle_valkarin
{
   // ---------- Dialogues ----------

   public static void Start()
   {
      // Start turns ch5_valkarin and the player to face each other and queues one option whose
      // second argument, Intro01, is the method of this class that continues the talk. Every step
      // below chains the same way, so renaming a method means updating the string that points to
      // it.
      Script.actor.actorLookatPlayer("ch5_valkarin");
      Script.actor.playerLookatActor("ch5_valkarin");
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60019");
      ScriptShadows.dialogue_add_question("#111", "Intro01");
   }

   public static void Intro01()
   {
      Script.actor.actorLookatPlayer("ch5_valkarin");
      Script.actor.playerLookatActor("ch5_valkarin");
      // In this file every #100061 line is shown with follow_actor on ch5_valkarin, and every
      // other speaker's line is shown with follow_player.
      ScriptShadows.follow_player();

      // The falon_meta check picks both speaker and text: learned gives #100058 with #60021,
      // otherwise #100057 with #60020. Intro02 repeats the same check to decide whether the two Y
      // steps run, so the branches match as long as the learned state does not change between
      // these steps.
      if( ScriptShadows.is_learned_player("falon_meta") )
         ScriptShadows.dialogue_init("#100058", "#60021");
      else
         ScriptShadows.dialogue_init("#100057", "#60020");

      ScriptShadows.dialogue_add_question("#111", "Intro02");
   }

   public static void Intro02()
   {
      Script.actor.actorLookatPlayer("ch5_valkarin");
      Script.actor.playerLookatActor("ch5_valkarin");
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60022");

      // Learned falon_meta inserts Intro02Y1 and Intro02Y2 before Intro03; otherwise the talk goes
      // straight to Intro03, so both paths meet there.
      if( ScriptShadows.is_learned_player("falon_meta") )
         ScriptShadows.dialogue_add_question("#111", "Intro02Y1");
      else
         ScriptShadows.dialogue_add_question("#111", "Intro03");
   }

   public static void Intro02Y1()
   {
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init("#100058", "#60023");
      ScriptShadows.dialogue_add_question("#111", "Intro02Y2");
   }

   public static void Intro02Y2()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60024");
      ScriptShadows.dialogue_add_question("#111", "Intro03");
   }

   public static void Intro03()
   {
      // Control moves to carissa before her first line, and from here on each #100043 line is
      // shown with follow_player.
      ScriptShadows.switch_to_player("carissa", false);
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init("#100043", "#60025");
      ScriptShadows.dialogue_add_question("#111", "Intro04");
   }

   public static void Intro04()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60026");
      // This is the first choice: #60027 leads into the Easy steps and #60028 into the Scrying
      // steps. Both three-step paths end at Tired01, so later steps do not depend on which option
      // was picked.
      ScriptShadows.dialogue_add_question("#60027", "Easy01");
      ScriptShadows.dialogue_add_question("#60028", "Scrying01");
   }

   public static void Easy01()
   {
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init("#100043", "#60029");
      ScriptShadows.dialogue_add_question("#111", "Easy02");
   }

   public static void Easy02()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60030");
      ScriptShadows.dialogue_add_question("#111", "Easy03");
   }

   public static void Easy03()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60031");
      // Easy03 and Scrying03 both continue to Tired01; changing one target without the other
      // splits the conversation.
      ScriptShadows.dialogue_add_question("#111", "Tired01");
   }

   public static void Scrying01()
   {
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init("#100043", "#60032");
      ScriptShadows.dialogue_add_question("#111", "Scrying02");
   }

   public static void Scrying02()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60033");
      ScriptShadows.dialogue_add_question("#111", "Scrying03");
   }

   public static void Scrying03()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60034");
      ScriptShadows.dialogue_add_question("#111", "Tired01");
   }

   public static void Tired01()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60035");
      ScriptShadows.dialogue_add_question("#111", "Tired02");
   }

   public static void Tired02()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60036");
      ScriptShadows.dialogue_add_question("#111", "Tired03");
   }

   public static void Tired03()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60037");
      ScriptShadows.dialogue_add_question("#111", "Tired04");
   }

   public static void Tired04()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60038");
      ScriptShadows.dialogue_add_question("#111", "Tired05");
   }

   public static void Tired05()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60039"); 
      // This is the second choice: #60040 goes through Arranged01 and Arranged02, and #60041
      // through Deserve01 and Deserve02. Both rejoin at Talk01.
      ScriptShadows.dialogue_add_question("#60040", "Arranged01");
      ScriptShadows.dialogue_add_question("#60041", "Deserve01");
   }

   public static void Arranged01()
   {
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init("#100043", "#60042");
      ScriptShadows.dialogue_add_question("#111", "Arranged02");
   }

   public static void Arranged02()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60043"); 
      ScriptShadows.dialogue_add_question("#111", "Talk01");
   }

   public static void Deserve01()
   {
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init("#100043", "#60044");
      ScriptShadows.dialogue_add_question("#111", "Deserve02");
   }

   public static void Deserve02()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60045");
      ScriptShadows.dialogue_add_question("#111", "Talk01");
   }

   public static void Talk01()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60046");
      ScriptShadows.dialogue_add_question("#111", "Talk02");
   }
   
   public static void Talk02()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60047");
      ScriptShadows.dialogue_add_question("#111", "Talk03");
   }

   public static void Talk03()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60048");
      ScriptShadows.dialogue_add_question("#111", "Talk04");
   }

   public static void Talk04()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60049");
      // This is the third choice: #60050 runs Happy01 to Happy03 and #60051 runs Enchant01 to
      // Enchant03. Both reach End01, but only the Enchant path changes karma.
      ScriptShadows.dialogue_add_question("#60050", "Happy01");
      ScriptShadows.dialogue_add_question("#60051", "Enchant01");
   }

   public static void Happy01()
   {
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init("#100043", "#60052");
      ScriptShadows.dialogue_add_question("#111", "Happy02");
   }

   public static void Happy02()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60053"); 
      ScriptShadows.dialogue_add_question("#111", "Happy03");
   }

   public static void Happy03()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60054");
      ScriptShadows.dialogue_add_question("#111", "End01");
   }

   public static void Enchant01()
   {
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init("#100043", "#60055");
      ScriptShadows.dialogue_add_question("#111", "Enchant02");
      // increaseMercy runs each time Enchant01 is entered, after its option is queued. Picking
      // #60051 in Talk04 is therefore the only way this conversation raises mercy.
      Script.karma.increaseMercy();
   }

   public static void Enchant02()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60056"); 
      ScriptShadows.dialogue_add_question("#111", "Enchant03");
   }

   public static void Enchant03()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60057");
      ScriptShadows.dialogue_add_question("#111", "End01");
   }

   public static void End01()
   {
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init("#100043", "#60058"); 
      ScriptShadows.dialogue_add_question("#111", "End02");
   }

   public static void End02()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60059");
      ScriptShadows.dialogue_add_question("#111", "End03");
   }

   public static void End03()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60060");
      ScriptShadows.dialogue_add_question("#111", "End04");
   }

   public static void End04()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60061");
      ScriptShadows.dialogue_add_question("#111", "End05");
   }

   public static void End05()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60062");
      ScriptShadows.dialogue_add_question("#111", "End06");
   }

   public static void End06()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60063");
      ScriptShadows.dialogue_add_question("#111", "End07");
   }

   public static void End07()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60064");
      ScriptShadows.dialogue_add_question("#111", "End08");
   }

   public static void End08()
   {
      ScriptShadows.follow_actor("ch5_valkarin");
      ScriptShadows.dialogue_init("#100061", "#60065");
      // This last option leads to End, which closes the conversation and sets up the fight, so no
      // lines follow this step.
      ScriptShadows.dialogue_add_question("#111", "End");
   }

   public static void End()
   {
      // The dialogue is closed before the fight is set up. Quest main5_6 moves to state 2 here,
      // and dialogue_oracle_valkarin_outro finishes it with 3.
      Script.dialogue.endDialogue(true);

      Script.quest.setQuestState("main5_6", 2);

      // Both ch5_valkarin and ch5_valkarin_devourer are made hostile, so the fight has two
      // opponents.
      Script.actor.makeHostile("ch5_valkarin", true);

      Script.actor.makeHostile("ch5_valkarin_devourer", true);

      MusicPlayer.Play("bossfight_valkarin");

      // Both actors receive the same 0.73f value, which as a fraction is 73 percent of full
      // health. The two stay in step only if both values are edited together.
      Script.actor.setActorMinimumHealthPercentage("ch5_valkarin", 0.73f);

      Script.actor.setActorMinimumHealthPercentage("ch5_valkarin_devourer", 0.73f);

      // The nav mesh obstacle and the barrier effect spawned at valkarin_bf_barrier_helper are
      // switched on together as the fight begins. This script only ever turns them on.
      Script.actor.setNavMeshObstacleEnabled("valkarin_bf_obstacle", true);

      Script.fx.spawnFX("fx_valkarin_barrier_spawner", "valkarin_bf_barrier_helper", "fx_valkarin_barrier", false);
   }
}
