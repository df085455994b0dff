/*
 * Plays a fixed, linear conversation between the NPC and whichever party member is active, one
 * step per reply. Each step calls dialogue_init to show a line. It then calls
 * dialogue_add_question with a reply whose second argument is the name of the next method in this
 * class. So Start, Start01 to Start04 and End run in that order, and renaming a method breaks the
 * string in the step before it.
 */
using UnityEngine;
using FullSerializer;
using Ionic.Zlib;

public static class dialogue_kyallisar_evangerinn
{

      public static void Start ()
    {
      
      ScriptShadows.player_look_at ("ch4_lk_winch_playerlookbox");
      ScriptShadows.follow_actor ("evanger_npc");
      ScriptShadows.dialogue_init ("#100043", "#12614");
      ScriptShadows.dialogue_add_question ("#111", "Start01");

    }//Start
	
      public static void Start01 ()
    {

      // Picks the line by which of three players is enabled, checked in this order. If none is
      // enabled, no dialogue_init runs, but the reply leading to Start02 is still added.
      if (ScriptShadows.is_enabled_player ("Kalig"))
      {
        ScriptShadows.dialogue_init ("#100027", "#12615");
      }
      else if (ScriptShadows.is_enabled_player ("eria"))
      {
        ScriptShadows.dialogue_init ("#100001", "#12616");
      }
      else if (ScriptShadows.is_enabled_player ("archer"))
      {
        ScriptShadows.dialogue_init ("#100022", "#12617");
      }

      ScriptShadows.dialogue_add_question ("#111", "Start02");

    }//Start01

	
      public static void Start02 ()
    {
      
      ScriptShadows.follow_player ();
      ScriptShadows.dialogue_init ("#100043", "#12618");     
      ScriptShadows.dialogue_add_question ("#111", "Start03");

    }//Start02
	
      public static void Start03 ()
    {
      
      ScriptShadows.follow_player ();

      // Same three-way check as Start01, each branch with its own line.
      if (ScriptShadows.is_enabled_player ("Kalig"))
      {
        ScriptShadows.dialogue_init ("#100027", "#12619");
      }
      else if (ScriptShadows.is_enabled_player ("eria"))
      {
        ScriptShadows.dialogue_init ("#100001", "#12621");
      }
      else if (ScriptShadows.is_enabled_player ("archer"))
      {
        ScriptShadows.dialogue_init ("#100022", "#12623");
      }

      ScriptShadows.dialogue_add_question ("#111", "Start04");

    }//Start03
	
      public static void Start04 ()
    {
      
      ScriptShadows.follow_player ();

      if (ScriptShadows.is_enabled_player ("Kalig"))
      {
        ScriptShadows.dialogue_init ("#100027", "#12620");
      }
      else if (ScriptShadows.is_enabled_player ("eria"))
      {
        ScriptShadows.dialogue_init ("#100001", "#12622");
      }
      else if (ScriptShadows.is_enabled_player ("archer"))
      {
        ScriptShadows.dialogue_init ("#100022", "#12624");
      }

      // Final step; its reply leads to End, which closes the dialogue with no quest change.
      ScriptShadows.dialogue_add_question ("#111", "End");

    }//Start04
//--------------------------------------------------------------------------
//----------------------
//----------------------
//----------------------
      public static void End ()
    {
      
      Script.dialogue.endDialogue (true);

    }//End()

}
