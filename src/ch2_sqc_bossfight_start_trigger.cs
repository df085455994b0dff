/*
 * Runs the sun queen boss intro once, from the first interaction with this object. OnInteract sets
 * m_trigered, caches the queen actor, locks player input and the menu, fades the object and starts
 * StartBossfight through Game.DoCoroutine. That coroutine swaps the sarcophagus for the queen and
 * plays three barks. Then, under a cutscene, it knocks down eight pillars, makes the queen a
 * hostile target and hands control back. StartDialogue reaches the same coroutine through
 * DialogueEnded, but queen is assigned only in OnInteract, so OnInteract must run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch2_sqc_bossfight_start_trigger :  ObjectScript
{  
    /// <summary>
    /// Set before the coroutine starts, so repeat interactions during or after the fight do
    /// nothing.
    /// </summary>
    protected bool m_trigered = false;

    /// <summary>
    /// Null until OnInteract; the as cast also leaves it null if the actor isn't an AIController.
    /// </summary>
    AIController queen;

    /// <summary>
    /// Calls DialogueEnded right away, so the fight starts without waiting for any dialogue.
    /// </summary>
    void StartDialogue()
    {
        Script.actor.playerLookatActor(queen);

        DialogueEnded();
    }

    public void DialogueEnded()
    {
        Game.DoCoroutine(StartBossfight());
    }

    public void PlayerLookAtQueen()
    {
        Script.actor.playerLookatActor(queen);
    }

    IEnumerator StartBossfight()
    {
        Script.actor.fadeOut("sun_queen_sarcophagus", 1);

        // Matches the one-second fade, so the sarcophagus is destroyed only after it has faded.
        yield return new WaitForSeconds(1f);

        Script.obj.destroy("sun_queen_sarcophagus");

        ScriptShadows.switch_to_main_char();
        Script.actor.actorTeleport("sun_queen", "sun_queen_throne");
        Script.actor.movePlayerTo("player_dialogue_sq_talk_helper", PlayerLookAtQueen, false, true);
        Script.fx.spawnFXOnActor("fx_spawner_sun_queen_awake", "sun_queen", false);
        Script.actor.enableActor(true, "sun_queen");
        Script.actor.fadeIn("sun_queen", 1);

        Script.camera.cameraFollow("sun_queen");
        yield return new WaitForSeconds(1);

        // Waits for the sum of what the three showBark calls return; if each returned 2, the wait
        // is 6 seconds.
        float delay = 0;
        delay+=Script.showBark("sun_queen", 10835, 2f, VoiceoverManager.Priority.High);
        delay += Script.showBark("sun_queen", 10836, 2f, VoiceoverManager.Priority.High);
        delay += Script.showBark("sun_queen", 10837, 2f, VoiceoverManager.Priority.High);
        yield return new WaitForSeconds(delay);

        MusicPlayer.Play("boss_sun_queen");

        Script.enableHelper("queen_barrier", true);

        Script.cutscene.startCutscene();

        Script.camera.cameraFollowRaw(Game.player.gameObject, 40, 20, 1, -45);
        Script.camera.forceAnimatorZone("boss_arena", true);
        yield return new WaitForSeconds(0.5f);
        Script.fx.spawnFXOnActor("fx_spawner_sun_queen_explo_3", Script.actor.getActor("sun_queen"), false);
        Script.actor.movePlayerTo("player_evade_cs_helper", PlayerLookAtQueen, false, true);
        // Realtime waits are not slowed by Time.timeScale. The eight pillars become attackable,
        // then fall in the order 5, 3, 2, 8, 4, 6, 1, 7, half a second apart, 3.5 seconds in all.
        yield return new WaitForSecondsRealtime(0.2f);
        Script.obj.makeAttackable("sun_queen_pillar_1", true);
        Script.obj.makeAttackable("sun_queen_pillar_2", true);
        Script.obj.makeAttackable("sun_queen_pillar_3", true);
        Script.obj.makeAttackable("sun_queen_pillar_4", true);
        Script.obj.makeAttackable("sun_queen_pillar_5", true);
        Script.obj.makeAttackable("sun_queen_pillar_6", true);
        Script.obj.makeAttackable("sun_queen_pillar_7", true);
        Script.obj.makeAttackable("sun_queen_pillar_8", true);
        Script.obj.destroy("sun_queen_pillar_5");
        yield return new WaitForSecondsRealtime(.5f);
        Script.obj.destroy("sun_queen_pillar_3");
        yield return new WaitForSecondsRealtime(.5f);
        Script.obj.destroy("sun_queen_pillar_2");
        yield return new WaitForSecondsRealtime(.5f);
        Script.obj.destroy("sun_queen_pillar_8");
        yield return new WaitForSecondsRealtime(.5f);
        Script.obj.destroy("sun_queen_pillar_4");
        yield return new WaitForSecondsRealtime(.5f);
        Script.obj.destroy("sun_queen_pillar_6");
        yield return new WaitForSecondsRealtime(.5f);
        Script.obj.destroy("sun_queen_pillar_1");
        yield return new WaitForSecondsRealtime(.5f);
        Script.obj.destroy("sun_queen_pillar_7");
        yield return new WaitForRealSeconds(2f);        
        
        Script.actor.makeTargettable(queen, true);
        Script.actor.makeHostile(queen, true);
        Script.actor.setActorMinimumHealthPercentage(queen, 0.5f);

        // Puts the camera's 40 from the cutscene back to 4, then undoes the input and menu locks
        // set in OnInteract.
        Script.camera.cameraFollowRaw(Game.player.gameObject, 4, 20, 1, -45);
        Game.player.SetIgnoreInput(false);
        GuiMain.Instance.disableMenuOpening = false;
        Script.cutscene.endCutscene();

        // ch3_sqc_mapstart raises this quest to 17 on entry; the fight moves it on to 18.
        Script.quest.setQuestState("kogog_side2_105", 18);
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }

    public override void OnInteract()
    {
        if (!m_trigered)
        {
            ScriptShadows.disable_save();

            queen = Script.actor.getActor("sun_queen") as AIController;

            Game.player.SetIgnoreInput(true);
            GuiMain.Instance.disableMenuOpening = true;
            m_trigered = true;
            Script.obj.makeInteractable(m_object,false);
            Script.actor.fadeOut(m_object.uniqueName, 1);
            Script.actor.enableActor(false, "sun_queen_crown_real");
            Script.fx.spawnFXOnActor("fx_spawner_sun_queen_awake", m_object.uniqueName, false);
            Game.DoCoroutine(StartBossfight());
        }
    }
}
