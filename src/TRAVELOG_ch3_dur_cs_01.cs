/*
 * Plays a scripted skirmish once, when the player enters the trigger or presses k or p. Named
 * warriors are made allies, both sides get damage immunity and are set to ignore occlusion, and
 * the camera transitions to a helper target. Warriors and berserkers then attack each other in
 * staggered pairs before a shaman casts a meteor at the fourth warrior. The cast's completion
 * callback or a timed fallback call starts a second coroutine that lifts the warriors' immunity
 * and later stops the berserkers, and m_meteorCast keeps that second part to one run.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using LorvoZa;
using LorvoZa.ImageEffects;
using UnityEngine.SceneManagement;

public class TRAVELOG_ch3_dur_cs_01 : Trigger
{
    /// <summary>
    /// Set on the first start from either the trigger or the keys and never cleared, so the
    /// cutscene cannot restart.
    /// </summary>
    private bool m_entered;
    /// <summary>
    /// Set by the first Cutscene2 run, so the cast callback and the fallback call don't both run
    /// it.
    /// </summary>
    private bool m_meteorCast;

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && !m_entered)
        {
            m_entered = true;
            if (Game.isDreamworld)
                ScriptShadows.switch_to_main_char();
            Game.DoCoroutine(Cutscene());
        }
    }

    void Update()
    {
        // The k and p keys also start the cutscene, but only while m_entered is unset, so it
        // still runs at most once.
        if ((Input.GetKeyDown("k") || Input.GetKeyDown("p")) && !m_entered)
        {
            m_entered = true;
            if (Game.isDreamworld)
                ScriptShadows.switch_to_main_char();
            Game.DoCoroutine(Cutscene());
        }   
    }

    IEnumerator Cutscene()
    {
        yield return new WaitForSeconds(0.5f);
        Script.actor.makeAlly("taymurian_warrior_cs1_01");
        Script.actor.makeAlly("taymurian_warrior_cs1_02");
        Script.actor.makeAlly("taymurian_warrior_cs1_03");
        Script.actor.makeAlly("taymurian_warrior_cs1_04");

        Script.actor.addImunity("taymurian_warrior_cs1_01", Actor.ImmunityType.Damage);
        Script.actor.addImunity("taymurian_warrior_cs1_02", Actor.ImmunityType.Damage);
        Script.actor.addImunity("taymurian_warrior_cs1_03", Actor.ImmunityType.Damage);
        Script.actor.addImunity("taymurian_warrior_cs1_04", Actor.ImmunityType.Damage);

        // Berserkers get immunity too, but Cutscene2 removes only the warriors' immunity, so the
        // berserkers stay unhurt to the end.
        Script.actor.addImunity("taymurian_berserker_cs1_01", Actor.ImmunityType.Damage);
        Script.actor.addImunity("taymurian_berserker_cs1_02", Actor.ImmunityType.Damage);
        Script.actor.addImunity("taymurian_berserker_cs1_03", Actor.ImmunityType.Damage);
        Script.actor.addImunity("taymurian_berserker_cs1_04", Actor.ImmunityType.Damage);

        Script.actor.setIgnoreOcclusion("taymurian_warrior_cs1_01", true);
        Script.actor.setIgnoreOcclusion("taymurian_warrior_cs1_02", true);
        Script.actor.setIgnoreOcclusion("taymurian_warrior_cs1_03", true);
        Script.actor.setIgnoreOcclusion("taymurian_warrior_cs1_04", true);
        Script.actor.setIgnoreOcclusion("taymurian_berserker_cs1_01", true);
        Script.actor.setIgnoreOcclusion("taymurian_berserker_cs1_02", true);
        Script.actor.setIgnoreOcclusion("taymurian_berserker_cs1_03", true);
        Script.actor.setIgnoreOcclusion("taymurian_berserker_cs1_04", true);

        Script.actor.enableActor(true, "taymurian_warrior_cs1_01");
        Script.actor.enableActor(true, "taymurian_warrior_cs1_02");
        Script.actor.enableActor(true, "taymurian_warrior_cs1_03");
        Script.actor.enableActor(true, "taymurian_warrior_cs1_04");
        Script.actor.enableActor(true, "taymurian_berserker_cs1_01");
        Script.actor.enableActor(true, "taymurian_berserker_cs1_02");
        Script.actor.enableActor(true, "taymurian_berserker_cs1_03");
        Script.actor.enableActor(true, "taymurian_berserker_cs1_04");

        Script.camera.cameraTransition("ch3_cs_01_helper", 2f, 8f, 0.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

        // Warrior attacks are spaced 0.4, 0.3, 0.3 and 0.5 seconds apart and berserker replies
        // 0.2, 0.2, 0.2 and 0.5. The meteor cast therefore begins 2.6 seconds after this line, or
        // 3.1 seconds after the cutscene starts.
        Script.actor.attackTarget("taymurian_warrior_cs1_03", "taymurian_berserker_cs1_03");
        yield return new WaitForSeconds(0.4f);
        Script.actor.attackTarget("taymurian_warrior_cs1_02", "taymurian_berserker_cs1_02");
        yield return new WaitForSeconds(0.3f);
        Script.actor.attackTarget("taymurian_warrior_cs1_01", "taymurian_berserker_cs1_01");
        yield return new WaitForSeconds(0.3f);
        Script.actor.attackTarget("taymurian_warrior_cs1_04", "taymurian_berserker_cs1_04");
        yield return new WaitForSeconds(0.5f);

        Script.actor.attackTarget("taymurian_berserker_cs1_01", "taymurian_warrior_cs1_01");
        yield return new WaitForSeconds(0.2f);
        Script.actor.attackTarget("taymurian_berserker_cs1_02", "taymurian_warrior_cs1_02");
        yield return new WaitForSeconds(0.2f);
        Script.actor.attackTarget("taymurian_berserker_cs1_03", "taymurian_warrior_cs1_03");
        yield return new WaitForSeconds(0.2f);
        Script.actor.attackTarget("taymurian_berserker_cs1_04", "taymurian_warrior_cs1_04");
        yield return new WaitForSeconds(0.5f);
        // OnMeteorCast is passed as the cast's callback, so Cutscene2 may start from the cast
        // itself.
        Script.actor.cast("taymurian_shaman_berserker_cs1", "taymurian_shaman_meteor_cs", "taymurian_warrior_cs1_04", OnMeteorCast);

        yield return new WaitForSeconds(2f);
        // Fallback two seconds after the cast request. If the callback already ran, the
        // m_meteorCast check makes this call do nothing, and the same holds the other way round.
        OnMeteorCast(null, null);
        yield return new WaitForSeconds(5.5f);
        // Occlusion is restored 7.5 seconds after the cast request. By then a Cutscene2 started by
        // the fallback at 2 seconds has finished its 1.9 seconds of waits.
        Script.actor.setIgnoreOcclusion("taymurian_warrior_cs1_01", false);
        Script.actor.setIgnoreOcclusion("taymurian_warrior_cs1_02", false);
        Script.actor.setIgnoreOcclusion("taymurian_warrior_cs1_03", false);
        Script.actor.setIgnoreOcclusion("taymurian_warrior_cs1_04", false);
        Script.actor.setIgnoreOcclusion("taymurian_berserker_cs1_01", false);
        Script.actor.setIgnoreOcclusion("taymurian_berserker_cs1_02", false);
        Script.actor.setIgnoreOcclusion("taymurian_berserker_cs1_03", false);
        Script.actor.setIgnoreOcclusion("taymurian_berserker_cs1_04", false);
    }

    /// <summary>
    /// Neither argument is read, so the fallback can pass null for both.
    /// </summary>
    void OnMeteorCast(RPGActor source, ActiveRPGSkill skill)
    {
        Game.DoCoroutine(Cutscene2());
    }

    IEnumerator Cutscene2()
    {
        if (!m_meteorCast)
        {
            m_meteorCast = true;
            yield return new WaitForSeconds(0.4f);
            // The warriors lose damage immunity 0.4 seconds after Cutscene2 starts, and the
            // berserkers are stopped 1.5 seconds after that.
            Script.actor.removeImunity("taymurian_warrior_cs1_01", Actor.ImmunityType.Damage);
            Script.actor.removeImunity("taymurian_warrior_cs1_02", Actor.ImmunityType.Damage);
            Script.actor.removeImunity("taymurian_warrior_cs1_03", Actor.ImmunityType.Damage);
            Script.actor.removeImunity("taymurian_warrior_cs1_04", Actor.ImmunityType.Damage);

            yield return new WaitForSeconds(1.5f);
            Script.actor.stopActor("taymurian_berserker_cs1_01");
            Script.actor.stopActor("taymurian_berserker_cs1_02");
            Script.actor.stopActor("taymurian_berserker_cs1_03");
            Script.actor.stopActor("taymurian_berserker_cs1_04");
        }


    }
}
