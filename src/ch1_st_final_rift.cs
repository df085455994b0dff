/*
 * When the final rift dies, the fight helper state moves to 3 and a coroutine plays the rift's
 * collapse. The camera moves to the rift obstacle and both barrier effects turn off. Eight
 * tentacle helpers then get the despawn trigger 0.1 seconds apart. After 1.3 seconds more, main1_2
 * is set to 3 and both obstacle helpers are disabled.
 */
using UnityEngine;
using System.Collections;

public class ch1_st_final_rift : ActorScript
{
    public override void OnDeath()
    {
        // The rift fight state goes 1 at the start, 2 when ch1_st_rift_trigger starts the fight,
        // and 3 here.
        Script.quest.setQuestHelperState("ch1_st_rift_fight",3);
        Game.DoCoroutine (RiftDeath());
    }
    
    public IEnumerator RiftDeath()
    {
        Script.camera.cameraTransition("final_rift_obstacle", 1.0f, 2.5f, 0.5f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return CutsceneWait.WaitForSeconds(1.0f);

        Script.fx.enableFX(false,"fx_rift_barrier");
        Script.fx.enableFX(false,"fx_rift_barrier_back");

        Helper helper = Script.getHelper("rift_tentacle_01");
        // A missing helper, or one with no Animator, is skipped without stopping the sequence. The
        // same check repeats for all eight tentacles.
        if( helper != null && helper.GetComponent<Animator>() != null)
            helper.GetComponent<Animator>().SetTrigger("despawn");
        
        yield return CutsceneWait.WaitForSeconds(0.1f);
        helper = Script.getHelper("rift_tentacle_02");
        if( helper != null && helper.GetComponent<Animator>() != null)
            helper.GetComponent<Animator>().SetTrigger("despawn");

        yield return CutsceneWait.WaitForSeconds(0.1f);
        helper = Script.getHelper("rift_tentacle_03");
        if( helper != null && helper.GetComponent<Animator>() != null)
            helper.GetComponent<Animator>().SetTrigger("despawn");

        yield return CutsceneWait.WaitForSeconds(0.1f);
        helper = Script.getHelper("rift_tentacle_04");
        if( helper != null && helper.GetComponent<Animator>() != null)
            helper.GetComponent<Animator>().SetTrigger("despawn");

        yield return CutsceneWait.WaitForSeconds(0.1f);
        helper = Script.getHelper("rift_tentacle_05");
        if( helper != null && helper.GetComponent<Animator>() != null)
            helper.GetComponent<Animator>().SetTrigger("despawn");

        yield return CutsceneWait.WaitForSeconds(0.1f);
        helper = Script.getHelper("rift_tentacle_06");
        if( helper != null && helper.GetComponent<Animator>() != null)
            helper.GetComponent<Animator>().SetTrigger("despawn");

        yield return CutsceneWait.WaitForSeconds(0.1f);
        helper = Script.getHelper("rift_tentacle_07");
        if( helper != null && helper.GetComponent<Animator>() != null)
            helper.GetComponent<Animator>().SetTrigger("despawn");

        yield return CutsceneWait.WaitForSeconds(0.1f);
        helper = Script.getHelper("rift_tentacle_08");
        if( helper != null && helper.GetComponent<Animator>() != null)
            helper.GetComponent<Animator>().SetTrigger("despawn");


        // Counting from death, 1.0 + 7 × 0.1 + 1.3 = 3.0 seconds pass before the quest advances.
        yield return CutsceneWait.WaitForSeconds(1.3f);
        
        // Moves main1_2 from the 5 that ch1_st_rift_trigger set when the fight began.
        Script.quest.setQuestState("main1_2",3);
        Script.enableHelper("final_rift_obstacle",false);
        Script.enableHelper("final_rift_obstacle_back",false);
    }
    
    public override void OnHit(float damage)
    {
    }
    
    public override void OnInteract()
    {
    }
}
