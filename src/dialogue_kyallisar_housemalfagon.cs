/*
 * Plays a short conversation whose opening depends on which player is enabled, then loads the
 * ch4_house_malfagon level. Kalig and eria share the KaligEvia chain and the archer takes the
 * Jasker chain. In both chains, the quest helper state ch3kirihome decides whether an extra line
 * is inserted; both chains insert the same one. End may send a network event before closing the
 * dialogue and changing level.
 */
using UnityEngine;
using FullSerializer;
using Ionic.Zlib;

public static class dialogue_kyallisar_housemalfagon
{


      public static void Start ()
    {
      
      ScriptShadows.follow_player ();

      // Checked in this order; if none of the three players is enabled, no line and no reply are
      // added, so End is never reached from this start.
      if (ScriptShadows.is_enabled_player ("Kalig"))
      {
        ScriptShadows.dialogue_init ("#100027", "#14100");
        ScriptShadows.dialogue_add_question ("#111", "KaligEvia01");
      }
      else if (ScriptShadows.is_enabled_player ("eria"))
      {
        ScriptShadows.dialogue_init ("#100001", "#14101");
        // eria gets her own opening line but then joins the same chain as Kalig.
        ScriptShadows.dialogue_add_question ("#111", "KaligEvia01");
      }
      else if (ScriptShadows.is_enabled_player ("archer"))
      {
        ScriptShadows.dialogue_init ("#100022", "#14104");
        ScriptShadows.dialogue_add_question ("#111", "Jasker01");
      }

 
    }//Start
//--------------------------

      public static void KaligEvia01 ()
    {

       ScriptShadows.follow_player ();       
       ScriptShadows.dialogue_init ("#100043", "#14102");

       // With ch3kirihome at 2 the chain runs 01, 02, 03; otherwise 02 is skipped, so state 1 goes
       // straight from KaligEvia01 to KaligEvia03.
       if (Script.quest.getQuestHelperState ("ch3kirihome") == 2)
       {
         ScriptShadows.dialogue_add_question ("#111", "KaligEvia02");
       }
       else
       {
         ScriptShadows.dialogue_add_question ("#111", "KaligEvia03");
       }
  
    }//KaligEvia01
//-----------
      public static void KaligEvia02 ()
    {

       ScriptShadows.follow_player ();       
       ScriptShadows.dialogue_init ("#100043", "#14106");    
       ScriptShadows.dialogue_add_question ("#111", "KaligEvia03");
  
      }//KaligEvia02
//--------------

      public static void KaligEvia03 ()
    {

       ScriptShadows.follow_player ();       
       ScriptShadows.dialogue_init ("#100043", "#14103");       
       ScriptShadows.dialogue_add_question ("#111", "End");
  
      }//KaligEvia03
//--------------
      public static void Jasker01 ()
    {

       ScriptShadows.follow_player ();       
       ScriptShadows.dialogue_init ("#100043", "#14105");

       // Same branch as in KaligEvia01, here choosing between Jasker02 and Jasker03.
       if (Script.quest.getQuestHelperState ("ch3kirihome") == 2)
       {
         ScriptShadows.dialogue_add_question ("#111", "Jasker02");
       }
       else
       {
         ScriptShadows.dialogue_add_question ("#111", "Jasker03");
       }
  
      }//Jasker01

//-----------
      public static void Jasker02 ()
    {

       ScriptShadows.follow_player ();       
       ScriptShadows.dialogue_init ("#100043", "#14106");
       ScriptShadows.dialogue_add_question ("#111", "Jasker03");
  
      }//Jasker02
//--------------

      public static void Jasker03 ()
    {

       ScriptShadows.follow_player ();    
       ScriptShadows.dialogue_init ("#100022", "#14107");    
       ScriptShadows.dialogue_add_question ("#111", "End");

      }//Jasker03
//--------------

      public static void End ()
    {

      // The event is sent only for the archer with ch3kirihome at 2, the same case that showed
      // Jasker02. Kalig or eria with that state send nothing.
      if (ScriptShadows.is_enabled_player ("archer") && Script.quest.getQuestHelperState ("ch3kirihome") == 2)
      {
        ShadowNetwork.SendEvent (ShadowNetwork.EventType.RESTORE_HOUSE_MALFAGON, NetworkManager.EventValueOp.Add);
      }
      
      Script.dialogue.endDialogue (true);
      // Every path ends here, so the level always loads, and only after the dialogue has been
      // closed.
      ScriptShadows.load_level ("ch4_house_malfagon", "ch4_hm_travelpoint_kyallisar_flag", true);

     }//End
//---------------------
}
