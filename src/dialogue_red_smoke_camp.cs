/*ENCODING:west-europe*/
public class dialogue_red_smoke_camp
{
   // ---------- Dialogues ----------

   public static void Start()
   {
      ScriptShadows.follow_player();

      // This form takes the text and the next method in one call, with the next method passed as a
      // delegate, so the compiler checks that Start01 exists.
      ScriptShadows.dialogue_init_add_question("#100058", "#12319", "#111", Start01);
   }

   public static void Start01()
   {
      ScriptShadows.follow_player();

      ScriptShadows.dialogue_init_add_question("#100058", "#11800", "#111", KorshakSpawn);
   }

   public static void KorshakSpawn()
   {
      // The iterator body runs only when Game.DoCoroutine drives it. Calling KorshakSpawnCo() on
      // its own creates the iterator but runs none of its steps.
      Game.DoCoroutine(KorshakSpawnCo());
   }

   public static System.Collections.IEnumerator KorshakSpawnCo()
   {
      // The dialogue stays hidden while Korshak is teleported to the gate spawn and walks to the
      // move point, 0.50s plus 2.50s. Start02 then shows it again.
      Script.dialogue.hideDialogue();

      Script.camera.cameraFollow("ch5_korshak_gate_move_point");

      Script.actor.actorTeleport("ch5_korshak", "ch5_korshak_gate_spawn_point");

      yield return new UnityEngine.WaitForSeconds(0.50f);

      Script.actor.moveTo("ch5_korshak", "ch5_korshak_gate_move_point", null);

      yield return new UnityEngine.WaitForSeconds(2.50f);

      Script.actor.actorLookatPlayer("ch5_korshak");

      Script.actor.playerLookatActor("ch5_korshak");

      Start02();
   }

   public static void Start02()
   {
      Script.dialogue.showDialogue();

      ScriptShadows.follow_actor("ch5_korshak");

      ScriptShadows.dialogue_init_add_question("#100079", "#11801", "#111", Start03);
   }

   public static void Start03()
   {
      ScriptShadows.follow_player();

      ScriptShadows.dialogue_init_add_question("#100058", "#11802", "#111", Start04);
   }

   public static void Start04()
   {
      ScriptShadows.follow_actor("ch5_korshak");

      ScriptShadows.dialogue_init_add_question("#100079", "#11803", "#111", GateOpen);
   }

   public static void GateOpen()
   {
      Game.DoCoroutine(GateOpenCo());
   }

   public static System.Collections.IEnumerator GateOpenCo()
   {
      Script.dialogue.hideDialogue();

      Script.camera.cameraFollow("ch5_rsm_travelpoint_camp_out_flag");

      // Korshak walks back toward the gate spawn point for 1.00s before the gate effect and open
      // animation play. After 2.00s more he is teleported into the camp.
      Script.actor.moveTo("ch5_korshak", "ch5_korshak_gate_spawn_point", null);

      yield return new UnityEngine.WaitForSeconds(1.00f);

      Script.fx.spawnFX("fx_rsc_gate_open_spawner", "rsm_rsc_gate_fx_helper", false);

      Script.playHelperAnimation("sura_camp_gate", "open");

      yield return new UnityEngine.WaitForSeconds(2.00f);

      Script.actor.actorTeleport("ch5_korshak", "ch5_korshak_camp_point");

      End();
   }

   public static void End()
   {
      // GateOpenCo left the dialogue hidden, so it is shown again before endDialogue. The autosave
      // is taken after main4_12Y is finished with 4.
      Script.dialogue.showDialogue();

      Script.dialogue.endDialogue(true);

      Script.quest.setQuestFinished("main4_12Y", 4);

      ScriptShadows.autosave(false);
   }
}
