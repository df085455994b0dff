/*
 * Runs the drinking conversation with the NPC as a small state machine stored in quest helper
 * states. Start reads ch4drinkdone and then ch4drink to pick an entry point. The step methods,
 * chained by reply names, move ch4drink from 1 to 4 and finally set ch4drinkdone to 2, so each
 * later talk starts at a different branch. The two drink rounds end through coroutines that close
 * the dialogue, play a timed effect and change scene. Every other path ends in End.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FullSerializer;
using Ionic.Zlib;

public static class dialogue_kyallisar_evangerinn2
{

      public static void Start ()
    {
      
      // Checked before ch4drink, so once DrinkDone_02 has set this to 2, only the random-line
      // branch runs. If no state below matches, for example ch4drink at 0 or above 4, Start shows
      // nothing and adds no reply.
      if (Script.quest.getQuestHelperState ("ch4drinkdone") == 2)
      { 
        
        ScriptShadows.follow_actor ("evanger_npc");
        ScriptShadows.player_look_at ("evanger_npc");
        ScriptShadows.look_at_player ("evanger_npc");

        // Integer Range excludes its upper bound, so RandomInt is 1, 2 or 3 with equal chance, and
        // exactly one of the three ifs below fires.
        int RandomInt = UnityEngine.Random.Range (1, 4);

        if (RandomInt == 1)
        {
          ScriptShadows.dialogue_init ("#100060", "#11735");
        }	
        if (RandomInt == 2)
        {
          ScriptShadows.dialogue_init ("#100060", "#11736");
        }	
        if (RandomInt == 3)
        {
          ScriptShadows.dialogue_init ("#100060", "#11737");
        }

        ScriptShadows.dialogue_add_question ("#21001", "End");
      
      }
      else if (Script.quest.getQuestHelperState ("ch4drink") == 1)
      {
      
        // State 1 opens the intro chain Intro_01 to Intro_04, which moves ch4drink to 2 at its
        // last step.
        ScriptShadows.follow_player ();
        ScriptShadows.dialogue_init ("#100043", "#11705");
        ScriptShadows.dialogue_add_question ("#111", "Intro_01");
      
      }
      else if (Script.quest.getQuestHelperState ("ch4drink") == 2)
      {
      
        ScriptShadows.follow_actor ("evanger_npc");
        ScriptShadows.dialogue_init ("#100060", "#11722");
      
        // State 2 offers the first drink or putting the tar topic off. The baron reply appears
        // only while ch4tar is still 1, and both LaterTar103_01 and Drink102_02 set ch4tar to 2,
        // which hides it on later visits.
        ScriptShadows.dialogue_add_question ("#11710", "Drink102_01");
        ScriptShadows.dialogue_add_question ("#11711", "LaterTar103_01");
      
        if (Script.quest.getQuestHelperState ("ch4tar") == 1)
        {
          ScriptShadows.dialogue_add_question ("#11712", "LaterBaron104_01");
        }
      
      }
      else if (Script.quest.getQuestHelperState ("ch4drink") == 3)
      {
      
        ScriptShadows.follow_actor ("evanger_npc");
        ScriptShadows.player_look_at ("evanger_npc");
        ScriptShadows.look_at_player ("evanger_npc");

        ScriptShadows.dialogue_init ("#100060", "#11723");
      
        // State 3, reached after the first drink: Drink107 and Drink108 are two routes into the
        // second round, and both end in End_DrinkSecond.
        ScriptShadows.dialogue_add_question ("#11724", "Drink107_01");
        ScriptShadows.dialogue_add_question ("#11725", "Drink108_01");
        ScriptShadows.dialogue_add_question ("#11711", "LaterTar103_01");

        if (Script.quest.getQuestHelperState ("ch4tar") == 1)
        {
          ScriptShadows.dialogue_add_question ("#11712", "LaterBaron104_01");
        }
      
      }
      else if (Script.quest.getQuestHelperState ("ch4drink") == 4)
      {
      
        ScriptShadows.follow_actor ("evanger_npc");
        ScriptShadows.player_look_at ("evanger_npc");
        ScriptShadows.look_at_player ("evanger_npc");

        ScriptShadows.dialogue_init ("#100060", "#11731");
      
        // State 4 leads into the closing chain that marks the whole errand done.
        ScriptShadows.dialogue_add_question ("#111", "DrinkDone_01");
      
      }

    }//Start

//------------------------------------------------------
      public static void Intro_01 ()
    {
      
      ScriptShadows.follow_actor ("evanger_npc");
      ScriptShadows.player_look_at ("evanger_npc");
      ScriptShadows.look_at_player ("evanger_npc");
      ScriptShadows.dialogue_init ("#100060", "#11706");

      ScriptShadows.dialogue_add_question ("#111", "Intro_02");

    }//Intro_01()
//-------------------------------------------------

      public static void Intro_02 ()
    {
      
      ScriptShadows.follow_player ();
      ScriptShadows.dialogue_init ("#100043", "#11707");

      ScriptShadows.dialogue_add_question ("#111", "Intro_03");

    }//Intro_02()

//-------------------------------------------------

      public static void Intro_03 ()
    {
      
      ScriptShadows.follow_actor ("evanger_npc");
      ScriptShadows.dialogue_init ("#100060", "#11708");

      ScriptShadows.dialogue_add_question ("#111", "Intro_04");

    }//Intro_03()

//-------------------------------------------------

      public static void Intro_04 ()
    {
      
      ScriptShadows.follow_actor ("evanger_npc");
      ScriptShadows.dialogue_init ("#100060", "#11709");

      ScriptShadows.dialogue_add_question ("#11710", "Drink102_01");
      ScriptShadows.dialogue_add_question ("#11711", "LaterTar103_01");
      // Unlike Start's state 2 branch, this adds the baron reply without checking ch4tar.
      ScriptShadows.dialogue_add_question ("#11712", "LaterBaron104_01");

      // Set after the replies are queued, so the next Start call lands in the state 2 branch
      // whichever reply is picked now.
      Script.quest.setQuestHelperState ("ch4drink", 2);
    }//Intro_04()

//------------------------------------------------------
      public static void Drink102_01 ()
    {
      
      ScriptShadows.follow_player ();
      ScriptShadows.dialogue_init ("#100043", "#11713");

      ScriptShadows.dialogue_add_question ("#111", "Drink102_02");

    }//Drink102_01()
//-------------------------------------------------

      public static void Drink102_02 ()
    {
      
      ScriptShadows.follow_actor ("evanger_npc");
      ScriptShadows.player_look_at ("evanger_npc");
      ScriptShadows.look_at_player ("evanger_npc");
      ScriptShadows.dialogue_init ("#100060", "#11714");

      ScriptShadows.dialogue_add_question ("#111", "End_DrinkFIrst");

      // Setting ch4tar to 2 here hides the baron reply from now on and makes DrinkDone_02 show its
      // first line.
      Script.quest.setQuestHelperState ("ch4tar", 2);

      Script.quest.setQuestHelperState ("ch4drink", 3);
      Script.quest.setQuestHelperState ("ch4drinkdialog", 2);
    
    }//Drink102_02()

//-------------------------------------------------

      public static void LaterTar103_01 ()
    {
      
      ScriptShadows.follow_player ();
      ScriptShadows.dialogue_init ("#100043", "#11720");

      ScriptShadows.dialogue_add_question ("#111", "End");

      Script.quest.setQuestHelperState ("ch4tar", 2);

    }//LaterTar103_01()
//-------------------------------------------------
      public static void LaterBaron104_01 ()
    {
      
      ScriptShadows.follow_player ();
      ScriptShadows.dialogue_init ("#100043", "#11721");

      // Changes no state, so while ch4tar stays 1 this reply keeps being offered on later visits.
      ScriptShadows.dialogue_add_question ("#111", "End");



    }//LaterBaron104_01()

//------------------------------------------------- 2nd round

      public static void Drink107_01 ()
    {
      
      ScriptShadows.follow_player ();
      ScriptShadows.dialogue_init ("#100043", "#11726");

      ScriptShadows.dialogue_add_question ("#111", "Drink107_02");

    }//Drink107_01()
//-------------------------------------------------

      public static void Drink107_02 ()
    {
      
      ScriptShadows.follow_actor ("evanger_npc");
      ScriptShadows.player_look_at ("evanger_npc");
      ScriptShadows.look_at_player ("evanger_npc");
      ScriptShadows.dialogue_init ("#100060", "#11727");

      ScriptShadows.dialogue_add_question ("#111", "Drink107_03");

    }//Drink107_02()

//-------------------------------------------------

      public static void Drink107_03 ()
    {
      
      ScriptShadows.follow_actor ("evanger_npc");
      ScriptShadows.dialogue_init ("#100060", "#11730");

      ScriptShadows.dialogue_add_question ("#111", "End_DrinkSecond");

      // Both second-round routes set these same two states, so Start moves to state 4 either way.
      Script.quest.setQuestHelperState ("ch4drink", 4);
      Script.quest.setQuestHelperState ("ch4drinkdialog", 4);
    
    }//Drink107_03()

//-------------------------------------------------

      public static void Drink108_01 ()
    {
      
      ScriptShadows.follow_player ();
      ScriptShadows.dialogue_init ("#100043", "#11728");

      ScriptShadows.dialogue_add_question ("#111", "Drink108_02");

    }//Drink108_01()

//-------------------------------------------------

      public static void Drink108_02 ()
    {
      
      ScriptShadows.follow_actor ("evanger_npc");
      ScriptShadows.player_look_at ("evanger_npc");
      ScriptShadows.look_at_player ("evanger_npc");
      ScriptShadows.dialogue_init ("#100060", "#11729");

      ScriptShadows.dialogue_add_question ("#111", "Drink108_03");

    }//Drink108_02()

//-------------------------------------------------

      public static void Drink108_03 ()
    {
      
      ScriptShadows.follow_actor ("evanger_npc");
      ScriptShadows.dialogue_init ("#100060", "#11730");

      ScriptShadows.dialogue_add_question ("#111", "End_DrinkSecond");

      Script.quest.setQuestHelperState ("ch4drink", 4);
      Script.quest.setQuestHelperState ("ch4drinkdialog", 4);

      // Only this route costs 10 gold and raises charity; both happen after the reply to
      // End_DrinkSecond is queued.
      ScriptShadows.spend_gold (10);
      Script.karma.increaseCharity ();    
    }//Drink108_03()

//-------------------------------------------------

      public static void DrinkDone_01 ()
    {
      
      ScriptShadows.follow_actor ("evanger_npc");
      ScriptShadows.player_look_at ("evanger_npc");
      ScriptShadows.look_at_player ("evanger_npc");
      ScriptShadows.dialogue_init ("#100060", "#11732");

      ScriptShadows.dialogue_add_question ("#111", "DrinkDone_02");

    }//DrinkDone_01()

//-------------------------------------------------

      public static void DrinkDone_02 ()
    {
      
      ScriptShadows.follow_player ();

      // ch4tar is 2 if the player took the first drink or put off the tar topic; in every other
      // case the second line is shown.
      if (Script.quest.getQuestHelperState ("ch4tar") == 2)
      {

        ScriptShadows.dialogue_init ("#100043", "#11733");
      
      }
      else
      {
      
        ScriptShadows.dialogue_init ("#100043", "#11734");
      
      }

      ScriptShadows.dialogue_add_question ("#111", "End");

      // From here on, every Start call takes the random-line branch.
      Script.quest.setQuestHelperState ("ch4drinkdone", 2);

    }//DrinkDone_02()

//-------------------------------------------------

      public static void End ()
    {
      
      Script.dialogue.endDialogue (true);
      // Ordinary endings turn saving back on here; the two drink endings do it inside their
      // coroutines instead.
      ScriptShadows.enable_save ();
      
  
    }//End

//-------------------------------------------------

      public static void End_DrinkFIrst ()
    {

      // Runs the scene as a coroutine so it can wait between steps; with a delay of 0 the first
      // wait adds no real pause.
      Game.DoCoroutine (drinkNo1Cs (0));

    }

    static IEnumerator drinkNo1Cs (float delay)
    {
      yield return new WaitForSeconds (delay);
      
      // The dialogue is closed first, then player controls and cutscene skipping are turned off
      // for the rest of the sequence.
      Script.dialogue.endDialogue (true);

      ScriptShadows.disable_controls ();
      ScriptShadows.disable_cutscene_skip ();

      ScriptShadows.fade_in (20, 1);
      yield return new WaitForSeconds (1);

      Script.fx.spawnFX ("sfx_drinking_scene_4.5s_spawner", "sfx_drinking_scene_4.5s_spawner", false);

      // The effect gets 4 seconds after the 1-second fade wait, so about 5 seconds pass between
      // the fade starting and the level load.
      yield return new WaitForSeconds (4);

      ScriptShadows.enable_save ();
      // Saving is turned back on just before the level change, which ends the sequence.
      ScriptShadows.load_level ("ch4_lower_kyallisar", "ch4_lk_drinkingplace_flag", false);

    }

//----

      public static void End_DrinkSecond ()
    {
      
      Game.DoCoroutine (drinkNo2Cs (0));

    }


    static IEnumerator drinkNo2Cs (float delay)
    {
      yield return new WaitForSeconds (delay);
      
      Script.dialogue.endDialogue (true);

      ScriptShadows.disable_controls ();
      ScriptShadows.disable_cutscene_skip ();

      ScriptShadows.fade_in (20, 1);
      yield return new WaitForSeconds (1);

      Script.fx.spawnFX ("sfx_drinking_scene_6s_spawner", "sfx_drinking_scene_6s_spawner", false);

      // This round waits 1 then 5 seconds, about 6 seconds from the fade to the scene change.
      yield return new WaitForSeconds (5);

      ScriptShadows.enable_save ();

      // Calls Game.Instance.ChangeScene directly instead of load_level, passing an empty string
      // and extra flags whose effect is set by that method.
      Game.Instance.ChangeScene ("ch4_kyallisar", "ch4_kya_drinkingplace_flag", false, true, string.Empty, true, false);

    }

}
