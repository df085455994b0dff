/*ENCODING:west-europe*/
public class dialogue_rsm_first_sura_after
{
   // ---------- Dialogues ----------

   public static void Start()
   {
      // Start01 runs 1.00s later. Both of its branches open with the same speaker and text, and
      // only the next step depends on jasker_meta.
      Script.CallWithDelay(1.00f, Start01);
   }

   public static void Start01()
   {
      if( ScriptShadows.is_learned_player("jasker_meta") )
      {
         ScriptShadows.dialogue_init_add_question("#100058", "#12259", "#111", Jasker01);
         ScriptShadows.follow_player();
      }
      else
      {
         ScriptShadows.dialogue_init_add_question("#100058", "#12259", "#111", Falon01);
         ScriptShadows.follow_player();
      }
   }

   // ---------- Dialogues : Jasker ----------

   public static void Jasker01()
   {
      // Every step in this file uses follow_player, even for the #100022, #100043 and #100049
      // lines.
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init_add_question("#100022", "#12260", "#111", Jasker02);
   }

   public static void Jasker02()
   {
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init_add_question("#100058", "#12261", "#111", Jasker03);
   }

   public static void Jasker03()
   {
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init_add_question("#100043", "#12262", "#111", Jasker04);
   }

   public static void Jasker04()
   {
      ScriptShadows.follow_player();
      // Jasker04 and Falon03 both end with option #21001 into End, so the two paths share one
      // exit.
      ScriptShadows.dialogue_init_add_question("#100058", "#12263", "#21001", End);
   }

   // ---------- Dialogues : Falon ----------

   public static void Falon01()
   {
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init_add_question("#100049", "#12264", "#111", Falon02);
   }

   public static void Falon02()
   {
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init_add_question("#100058", "#12265", "#111", Falon03);
   }

   public static void Falon03()
   {
      ScriptShadows.follow_player();
      ScriptShadows.dialogue_init_add_question("#100058", "#12266", "#21001", End);
   }

   public static void End()
   {
      // End calls enable_controls although nothing in this file disables them. It sets main4_12Y
      // to state 3, the same quest that dialogue_red_smoke_camp finishes with 4.
      Script.dialogue.endDialogue(true);

      ScriptShadows.enable_controls();

      Script.quest.setQuestState("main4_12Y", 3);
   }
}
