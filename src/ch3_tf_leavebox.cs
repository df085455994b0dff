/*
 * When the player enters this trigger, it ends the fear arena fight, provided the fight has
 * succeeded and the spawn state is 2. It locks controls and skipping, then runs a timed chain: the
 * stopFight coroutine, then EndBattle01, EndBattle02 and EndBattle03. Each step after the
 * coroutine is scheduled through ScriptShadows.wait by class and method name strings, so renaming
 * those methods breaks the chain. The steps share nothing but quest helper states and the scene's
 * boss actors. Controls are given back only in the last step, EndBattle03.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch3_tf_leavebox : Trigger {

	public ch3_tf_leavebox()
	{}
	
	public void OnTriggerEnter(Collider col)
	{
		// Colliders that are not the player are ignored.
		if(IsPlayerTag(col) == false) { return; }

		// The trigger fires only while ch3_fearspawn is 2; setting it to 1 at once stops a second
		// entry from starting the chain again.
		if(Script.quest.getQuestHelperState("ch3_fearsuccess") == 1 && Script.quest.getQuestHelperState("ch3_fearspawn") == 2)
		{
			Script.quest.setQuestHelperState("ch3_fearspawn", 1);
			Script.quest.setQuestHelperState("ch3_fearactive", 2);
			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();
			// The coroutine is started through Game.DoCoroutine because stopFight is static; a
			// delay of 0 still yields one WaitForSeconds before the first boss is stopped.
			Game.DoCoroutine(stopFight(0.0f));
		}
	}

	/// <summary>
	/// Stands down the four bosses in order 0 to 3, waiting 0.13, 0.07 and 0.1 seconds between
	/// them, about 0.3 seconds in all. Each boss is made non-hostile, stopped, and given its
	/// current position as its start position.
	/// </summary>
	private static IEnumerator stopFight(float delay)
    {
        yield return new WaitForSeconds(delay);

		Script.actor.makeHostile("guard_lich_fire_boss_0", false);
		Script.actor.stopActor("guard_lich_fire_boss_0");
		Script.actor.setStartPosition("guard_lich_fire_boss_0", Script.actor.getActor("guard_lich_fire_boss_0").gameObject.transform.position);

        yield return new WaitForSeconds(0.13f);

        Script.actor.makeHostile("guard_lich_fire_boss_1", false);
        Script.actor.stopActor("guard_lich_fire_boss_1");
        Script.actor.setStartPosition("guard_lich_fire_boss_1", Script.actor.getActor("guard_lich_fire_boss_1").gameObject.transform.position);

        yield return new WaitForSeconds(0.07f);

        Script.actor.makeHostile("guard_lich_fire_boss_2", false);
        Script.actor.stopActor("guard_lich_fire_boss_2");
        Script.actor.setStartPosition("guard_lich_fire_boss_2", Script.actor.getActor("guard_lich_fire_boss_2").gameObject.transform.position);

        yield return new WaitForSeconds(0.1f);

        Script.actor.makeHostile("guard_lich_fire_boss_3", false);
        Script.actor.stopActor("guard_lich_fire_boss_3");
        Script.actor.setStartPosition("guard_lich_fire_boss_3", Script.actor.getActor("guard_lich_fire_boss_3").gameObject.transform.position);

        // The arena effect is switched off only after all four bosses have been stopped.
        Script.fx.enableFX(false, "fx_circle_test_of_fear_arena");

        // Schedules EndBattle01 1.5 seconds after the last boss is stopped.
        ScriptShadows.wait(1.5f, "ch3_tf_leavebox", "EndBattle01");
    }

	/// <summary>
	/// Fades over one second, then schedules EndBattle02 two seconds later.
	/// </summary>
	public static void EndBattle01()
	{
		ScriptShadows.fade_in(0f, 1f);
        ScriptShadows.wait(2f, "ch3_tf_leavebox", "EndBattle02");
    }

    /// <summary>
    /// Every actor registered under the name is looked at, but only living ones are removed and
    /// disabled; dead ones stay as they are, and an empty set does nothing.
    /// </summary>
    public static void removeAndDisableActors(string actorName)
    {
        HashSet<Actor> actors = Script.actor.getActors(actorName);
        foreach (Actor actor in actors)
        {
            if (!actor.isDead)
            {
                actor.RemoveFromScene();
                Script.actor.enableActor(false, actor);
            }
        }
    }

    /// <summary>
    /// Returns the first living actor in the set's iteration order, or null when the set is empty
    /// or all its actors are dead. HashSet order is not defined, so with several living actors the
    /// one returned is not fixed.
    /// </summary>
    public static Actor getAliveActor(string actorName)
    {
        HashSet<Actor> actors = Script.actor.getActors(actorName);
        foreach (Actor actor in actors)
        {
            if (!actor.isDead)
            {
                return actor;
            }
        }
        return null;
    }

	/// <summary>
	/// For each of the four boss names, only one living actor (the one getAliveActor finds) has its
	/// RPG effects cleared and is removed and disabled. Then the player is teleported back, the
	/// screen fades, and EndBattle03 is scheduled in 1.5 seconds.
	/// </summary>
	public static void EndBattle02()
	{
		Actor boss_BW = getAliveActor("guard_lich_fire_boss_0");
		if (boss_BW != null && !boss_BW.isDead)
		{ 
			// The cast assumes the boss actor is a PawnController, since the result is used
			// without a null check.
			PawnController pc_BW = boss_BW as PawnController;
			pc_BW.RemoveAllRPGEffects(RPGActor.RemoveRPGEffectsType.All);
			boss_BW.RemoveFromScene();
		    Script.actor.enableActor(false, boss_BW); 
        }


        Actor boss_WB = getAliveActor("guard_lich_fire_boss_1");
        if (boss_WB != null && !boss_WB.isDead)
        { 
			PawnController pc_WB = boss_WB as PawnController;
            pc_WB.RemoveAllRPGEffects(RPGActor.RemoveRPGEffectsType.All);
            boss_WB.RemoveFromScene();
            Script.actor.enableActor(false, boss_WB);
        }

		Actor boss_GY = getAliveActor("guard_lich_fire_boss_2");
        if (boss_GY != null && !boss_GY.isDead)
        { 
			PawnController pc_GY = boss_GY as PawnController;
            pc_GY.RemoveAllRPGEffects(RPGActor.RemoveRPGEffectsType.All);
            boss_GY.RemoveFromScene();
            Script.actor.enableActor(false, boss_GY);
        }


        Actor boss_YG = getAliveActor("guard_lich_fire_boss_3");
        if (boss_YG != null && !boss_YG.isDead)
        { 
			PawnController pc_YG = boss_YG as PawnController;
            pc_YG.RemoveAllRPGEffects(RPGActor.RemoveRPGEffectsType.All);
            boss_YG.RemoveFromScene();
            Script.actor.enableActor(false, boss_YG);
        }


        ScriptShadows.teleport_player("ch3_tf_playerbackbox");
		// Sets ch3_fearspawn to 1 again, the same value OnTriggerEnter already wrote.
		Script.quest.setQuestHelperState("ch3_fearspawn", 1);
		
		ScriptShadows.fade_out(0f, 1f);
		ScriptShadows.wait(1.5f, "ch3_tf_leavebox", "EndBattle03");
        // The timer reset runs right away; it does not wait for EndBattle03.
        Script.gui.resetTimer();
    }
	
	public static void EndBattle03()
	{
		// Controls and cutscene skip come back here, undoing what OnTriggerEnter disabled.
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		Script.dialogue.endDialogue(true);
		// The branches below cover the values 1 to 5, one popup line each; any other value shows
		// no popup.
		int popupIndex = ScriptShadows.random(1, 5);
        if (popupIndex == 1)
        {
            ScriptShadows.add_player_popup("#11623", 3.0f, VoiceoverManager.Priority.High);
        }
        if (popupIndex == 2)
        {
            ScriptShadows.add_player_popup("#11624", 3.0f, VoiceoverManager.Priority.High);
        }
        if (popupIndex == 3)
        {
            ScriptShadows.add_player_popup("#11625", 3.0f, VoiceoverManager.Priority.High);
        }
        if (popupIndex == 4)
        {
            ScriptShadows.add_player_popup("#10984", 3.0f, VoiceoverManager.Priority.High);
        }
        if (popupIndex == 5)
        {
            ScriptShadows.add_player_popup("#10985", 3.0f, VoiceoverManager.Priority.High);
        }
        // Quest main3_13_2 is set to 4 after the popup, once the whole chain has run.
        Script.quest.setQuestState("main3_13_2", 4);
    }

}
