/*
 * Stages an encounter with the shade_anger actor for quest main3_13_1. At quest state 5, Start
 * plays a win scene that leads to Finish; otherwise it plays a start scene that leads to
 * ShadeStart_01. ShadeStart_01 offers EndStart at state 1, and at any other state it goes through
 * ShadeStart_02 to EndAgain. Each End coroutine hides the shade, closes the dialogue and then
 * writes main3_13_1.
 */
using System.Collections.Generic;

public class dialogue_shadeanger
{
    public dialogue_shadeanger()
    {
    }

    public static void Start()
    {
        
        // Only the start path hides the dialogue and locks controls and cutscene skip.
        // ShadeStart_01 undoes all three, so the two must stay paired; the win path leaves input
        // as it is.
        if(Script.quest.getQuestState("main3_13_1")==5)
        {
            Game.DoCoroutine(showWinShade(0.0f));            
        }
        else
        {
            Script.dialogue.hideDialogue();
            ScriptShadows.disable_controls();
            ScriptShadows.disable_cutscene_skip();                                    
            Game.DoCoroutine(showStartShade(0.0f));
        }
    }
    /// <summary>
    /// In the win scene, the camera and the player's facing are set before the show effect. The
    /// shade then fades in over 1 s, and the closing line appears after the fade.
    /// </summary>
    private static System.Collections.IEnumerator showWinShade(float delay) 
    {
        yield return new UnityEngine.WaitForSeconds(delay);
        ScriptShadows.follow_actor("ch3_shade_camera");
        ScriptShadows.player_look_at("shade_anger");
        Script.fx.spawnFXOnActor("fx_shade_show", "shade_anger");
        yield return new UnityEngine.WaitForSeconds(0f);
        Script.actor.fadeIn("shade_anger", 1f);
        yield return new UnityEngine.WaitForSeconds(1f);
        Script.actor.enableActor(true, "shade_anger");
        ScriptShadows.dialogue_init(@"#100090", @"#11621");
        ScriptShadows.dialogue_add_question(@"#111", "Finish");
    }
    
    private static System.Collections.IEnumerator showStartShade(float delay) 
    {
        // With delay 0, the effect plays at once, the player turns after 0.5 s and the fade-in
        // takes 1 s. ScriptShadows.wait then calls ShadeStart_01 by class and method name 1 s
        // later, about 2.5 s in all.
        yield return new UnityEngine.WaitForSeconds(delay);
        ScriptShadows.follow_actor("ch3_shade_camera");
        Script.fx.spawnFXOnActor("fx_shade_show", "shade_anger");
        yield return new UnityEngine.WaitForSeconds(0.5f);
        ScriptShadows.player_look_at("shade_anger");
        Script.actor.fadeIn("shade_anger", 1f);
        yield return new UnityEngine.WaitForSeconds(1f);
        ScriptShadows.enable_actor("shade_anger");        
        ScriptShadows.wait(1f, "dialogue_shadeanger", "ShadeStart_01");        
    }
    
    public static void ShadeStart_01()
    {        
        ScriptShadows.show_dialogue();
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        // State 1 gets a single line and EndStart. Any other value, including the 2 and 4 written
        // by the End coroutines, gets the two-line route to EndAgain.
        if(Script.quest.getQuestState("main3_13_1")==1)
        {
            ScriptShadows.dialogue_init(@"#100090", @"#11618");
            ScriptShadows.dialogue_add_question(@"#111", "EndStart");
        }
        else
        {
            ScriptShadows.dialogue_init(@"#100090", @"#11619");
            ScriptShadows.dialogue_add_question(@"#111", "ShadeStart_02");
        }
    }
    public static void ShadeStart_02()
    {
        ScriptShadows.dialogue_init(@"#100090", @"#11620");
        ScriptShadows.dialogue_add_question(@"#111", "EndAgain");
    }
    
    public static void Finish()
    {
        ScriptShadows.dialogue_init(@"#100090", @"#11622");
        ScriptShadows.dialogue_add_question(@"#111", "EndFinish");
        
    }
    
    public static void EndStart()
    {        
        Game.DoCoroutine(EndStartCo(0.0f));
    }
    /// <summary>
    /// The three End coroutines share one exit sequence: hide effect, 0.5 s, 1 s fade-out, disable
    /// the actor, close the dialogue. They differ only in what they write to main3_13_1: 2, 4, or
    /// finished at 5.
    /// </summary>
    public static System.Collections.IEnumerator EndStartCo(float delay) 
    {
        yield return new UnityEngine.WaitForSeconds(delay);
        Script.fx.spawnFXOnActor("fx_shade_hide", "shade_anger");
        yield return new UnityEngine.WaitForSeconds(0.5f);
        Script.actor.fadeOut("shade_anger", 1f);
        yield return new UnityEngine.WaitForSeconds(1f);
        ScriptShadows.disable_actor("shade_anger");
        Script.dialogue.endDialogue(true);
        Script.quest.setQuestState("main3_13_1", 2);
        Script.quest.setQuestActive("main3_13_1", true);
    }
    public static void EndAgain()
    {        
        Game.DoCoroutine(EndAgainCo(0.0f));
    }
    public static System.Collections.IEnumerator EndAgainCo(float delay) 
    {
        yield return new UnityEngine.WaitForSeconds(delay);
        Script.fx.spawnFXOnActor("fx_shade_hide", "shade_anger");
        yield return new UnityEngine.WaitForSeconds(0.5f);
        Script.actor.fadeOut("shade_anger", 1f);
        yield return new UnityEngine.WaitForSeconds(1f);
        ScriptShadows.disable_actor("shade_anger");
        Script.dialogue.endDialogue(true);
        Script.quest.setQuestState("main3_13_1", 4);
        Script.quest.setQuestActive("main3_13_1", true);
    }
    public static void EndFinish()
    {        
        Game.DoCoroutine(EndFinishCo(0.0f));
    }
    public static System.Collections.IEnumerator EndFinishCo(float delay) 
    {
        yield return new UnityEngine.WaitForSeconds(delay);
        Script.fx.spawnFXOnActor("fx_shade_hide", "shade_anger");
        yield return new UnityEngine.WaitForSeconds(0.5f);
        Script.actor.fadeOut("shade_anger", 1f);
        yield return new UnityEngine.WaitForSeconds(1f);
        ScriptShadows.disable_actor("shade_anger");
        Script.dialogue.endDialogue(true);
        // Finishing at 5 sets the state that Start checks for the win path.
        Script.quest.setQuestFinished("main3_13_1", 5);
        ScriptShadows.add_exp(20000);
        // ch3_ziggurattrials moves from 1, 3 or 5 to the next even value; any other value is left
        // unchanged.
        if(Script.quest.getQuestHelperState("ch3_ziggurattrials")==1)
        {
            Script.quest.setQuestHelperState("ch3_ziggurattrials", 2);
        }
        else if(Script.quest.getQuestHelperState("ch3_ziggurattrials")==3)
        {
            Script.quest.setQuestHelperState("ch3_ziggurattrials", 4);
        }
        else if(Script.quest.getQuestHelperState("ch3_ziggurattrials")==5)
        {
            Script.quest.setQuestHelperState("ch3_ziggurattrials", 6);
        }
        
    }
}
