/*
 * Stages an encounter with the shade_doubt actor for quest main3_13_3. At quest state 4, Start
 * goes straight to the closing line and Finish with no scene. Otherwise it hides the dialogue,
 * locks controls and skip, plays the show coroutine, and after ScriptShadows.wait runs two lines
 * that lead to EndStart. EndStart and EndFinish fade the shade out before writing the quest state.
 */
using System.Collections.Generic;

public class dialogue_shadedoubt
{
    public dialogue_shadedoubt()
    {
    }

    public static void Start()
    {
        // EndFinishCo passes 4 to setQuestFinished, so a finished quest skips the show scene.
        if(Script.quest.getQuestState("main3_13_3")==4)
        {
            ScriptShadows.dialogue_init(@"#100090", @"#11634");
            ScriptShadows.dialogue_add_question(@"#111", "Finish");
        }
        else
        {
            Script.dialogue.hideDialogue();
            ScriptShadows.disable_controls();
            ScriptShadows.disable_cutscene_skip();
            Game.DoCoroutine(ShowStartShadeCo(0.0f));
        }
        
    }
    /// <summary>
    /// Uses the same staging as the start scene in dialogue_shadeanger, but with its own camera
    /// actor and with the player turned before the show effect.
    /// </summary>
    public static System.Collections.IEnumerator ShowStartShadeCo(float delay) 
     {
        yield return new UnityEngine.WaitForSeconds(delay);
        ScriptShadows.follow_actor("ch3_shade_start_camera");
        ScriptShadows.player_look_at("shade_doubt");
        Script.fx.spawnFXOnActor("fx_shade_show", "shade_doubt");
        yield return new UnityEngine.WaitForSeconds(0.5f);
        Script.actor.fadeIn("shade_doubt", 1f);
        yield return new UnityEngine.WaitForSeconds(1f);
        ScriptShadows.enable_actor("shade_doubt");
        ScriptShadows.wait(1f, "dialogue_shadedoubt", "ShadeStart_01");        
     }     
    public static void ShadeStart_01()
    {        
        ScriptShadows.dialogue_init(@"#100090", @"#11636");
        ScriptShadows.dialogue_add_question(@"#111", "ShadeStart_02");
    }
    public static void ShadeStart_02()
    {        
        ScriptShadows.dialogue_init(@"#100090", @"#11637");
        ScriptShadows.dialogue_add_question(@"#111", "EndStart");
    }
    public static void Finish()
    {
        ScriptShadows.dialogue_init(@"#100090", @"#11635");
        ScriptShadows.dialogue_add_question(@"#111", "EndFinish");
        
    }
    
    public static void EndStart()
    {
       Game.DoCoroutine(EndStartCo(0.0f));
    }
    private static System.Collections.IEnumerator EndStartCo(float delay) 
     {
        yield return new UnityEngine.WaitForSeconds(delay);
        Script.fx.spawnFXOnActor("fx_shade_hide", "shade_doubt");
        yield return new UnityEngine.WaitForSeconds(0.5f);
        Script.actor.fadeOut("shade_doubt", 1f);
        yield return new UnityEngine.WaitForSeconds(1f);
        ScriptShadows.disable_actor("shade_doubt");
        // Here the quest is set to 2 and made active before the dialogue closes.
        Script.quest.setQuestState("main3_13_3", 2);
        Script.quest.setQuestActive("main3_13_3", true);
        Script.dialogue.endDialogue(true);
     }
    public static void EndFinish()
    {
       Game.DoCoroutine(EndFinishCo(0.0f));
    }
    private static System.Collections.IEnumerator EndFinishCo(float delay) 
     {
        yield return new UnityEngine.WaitForSeconds(delay);
        Script.fx.spawnFXOnActor("fx_shade_hide", "shade_doubt");
        yield return new UnityEngine.WaitForSeconds(0.5f);
        Script.actor.fadeOut("shade_doubt", 1f);
        yield return new UnityEngine.WaitForSeconds(1f);
        ScriptShadows.disable_actor("shade_doubt");
        // An extra 1 s pause after the actor is disabled delays the dialogue close, the quest
        // finish and the reward.
        yield return new UnityEngine.WaitForSeconds(1f);
        Script.dialogue.endDialogue(true);
        Script.quest.setQuestFinished("main3_13_3", 4);
        Script.helper.playAnimation("Runy", "down");
        ScriptShadows.add_exp(20000);
        // Applies the same ch3_ziggurattrials step as dialogue_shadeanger, from 1, 3 or 5 to the
        // next even value.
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
