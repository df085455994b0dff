/*
 * Plays one of two fixed conversations, chosen by whether the archer player is enabled, then
 * updates the main quest. Each step shows a line and queues a single reply whose second argument
 * names the next method in this class. The archer path runs JaskerFalon_02 to 07. The other path
 * runs CarissaFalon_02 to 05. In both, the first dialogue_init argument alternates between two
 * values from step to step, and both chains finish in End.
 */
using UnityEngine;
using FullSerializer;
using Ionic.Zlib;

public class dialogue_kyallisar_falonsoul
{

  /// <summary>
  /// The class is not static and has an empty constructor, but every step is static, so none needs
  /// an instance.
  /// </summary>
  public dialogue_kyallisar_falonsoul()
  {
  }

      public static void Start ()
    {
      
      ScriptShadows.follow_player ();

      // Any case other than the archer being enabled, including no player enabled, takes the
      // Carissa chain.
      if (ScriptShadows.is_enabled_player ("archer"))
      {
        ScriptShadows.dialogue_init ("#100022", "#14108");
        ScriptShadows.dialogue_add_question ("#111", "JaskerFalon_02");
      }
      else
      {
        ScriptShadows.dialogue_init ("#100043", "#14115");
        ScriptShadows.dialogue_add_question ("#111", "CarissaFalon_02");
      }

    }//Start
//--------------------------
      public static void JaskerFalon_02 ()
    {

       // Same pattern throughout the chain: shift the view to the player, show one line, queue one
       // reply naming the next step.
       ScriptShadows.follow_player ();
       ScriptShadows.dialogue_init ("#100058", "#14109");
       ScriptShadows.dialogue_add_question ("#111", "JaskerFalon_03");
  
    }//JaskerFalon_02
//----

      public static void JaskerFalon_03 ()
    {

       ScriptShadows.follow_player ();
       ScriptShadows.dialogue_init ("#100022", "#14110");
       ScriptShadows.dialogue_add_question ("#111", "JaskerFalon_04");
  
    }//JaskerFalon_03
//----

      public static void JaskerFalon_04 ()
    {

       ScriptShadows.follow_player ();
       ScriptShadows.dialogue_init ("#100058", "#14111");
       ScriptShadows.dialogue_add_question ("#111", "JaskerFalon_05");
  
    }//JaskerFalon_04
//----

      public static void JaskerFalon_05 ()
    {

       ScriptShadows.follow_player ();
       ScriptShadows.dialogue_init ("#100022", "#14112");
       ScriptShadows.dialogue_add_question ("#111", "JaskerFalon_06");
  
    }//JaskerFalon_05
//----

      public static void JaskerFalon_06 ()
    {

       ScriptShadows.follow_player ();
       ScriptShadows.dialogue_init ("#100058", "#14113");
       ScriptShadows.dialogue_add_question ("#111", "JaskerFalon_07");
  
    }//JaskerFalon_06
//----

      public static void JaskerFalon_07 ()
    {

       ScriptShadows.follow_player ();
       ScriptShadows.dialogue_init ("#100022", "#14114");
       // Last Jasker step; its reply leads to the shared End.
       ScriptShadows.dialogue_add_question ("#111", "End");
  
    }//JaskerFalon_07
//--------------------------

      public static void CarissaFalon_02 ()
    {

       ScriptShadows.follow_player ();
       ScriptShadows.dialogue_init ("#100058", "#14116");
       ScriptShadows.dialogue_add_question ("#111", "CarissaFalon_03");
  
    }//CarissaFalon_02

//---

      public static void CarissaFalon_03 ()
    {

       ScriptShadows.follow_player ();
       ScriptShadows.dialogue_init ("#100043", "#14117");
       ScriptShadows.dialogue_add_question ("#111", "CarissaFalon_04");
  
    }//CarissaFalon_03
//---

      public static void CarissaFalon_04 ()
    {

       ScriptShadows.follow_player ();
       ScriptShadows.dialogue_init ("#100058", "#14118");
       ScriptShadows.dialogue_add_question ("#111", "CarissaFalon_05");
  
    }//CarissaFalon_04
//---

      public static void CarissaFalon_05 ()
    {

       ScriptShadows.follow_player ();
       ScriptShadows.dialogue_init ("#100043", "#14119");
       // Last Carissa step; it also leads to the shared End, so quest progress is the same on both
       // paths.
       ScriptShadows.dialogue_add_question ("#111", "End");
  
    }//CarissaFalon_05
//--------------------------


      public static void End ()
    {
      
      Script.dialogue.endDialogue (true);

      // Reached from both chains, so main4_4 moves to state 6 and is made active whichever
      // conversation played. These are set after the dialogue is closed.
      Script.quest.setQuestState ("main4_4", 6);
      Script.quest.setQuestActive ("main4_4", true);


    }//End

}
