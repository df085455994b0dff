/*
 * Drives a dreamworld trigger that makes the Ishkai ghost appear near the player. At quest stage 7
 * it instead plays the cutscene that finishes the Ishkai side quest. OnTriggerEnter lets through
 * only the player, in the dreamworld, while the quest is below 9 and the "ishkaighost_avalaible"
 * helper is 1. Showing the ghost sets that helper to 2, so entering again does nothing until
 * IshkaiDisable hides the ghost and sets it back to 1. The cutscene sets the quest to 9, after
 * which the trigger stops reacting.
 */
using UnityEngine;
using System.Collections;

public class ch1_hos_ishkaibox : Trigger {

	/// <summary>
	/// Keeps the completion cutscene from starting twice; Start resets it to false.
	/// </summary>
	private bool m_csStarted = false;

	/// <summary>
	/// Seconds the ghost stays hostile before IshkaiDisable fades it out.
	/// </summary>
	private float ISHKAI_SHOW_TIMER = 3.0f;
	/// <summary>
	/// The last popup choice, 0 to 2, or -1 before the first pick.
	/// </summary>
	private int randomPrevious = -1;
	/// <summary>
	/// Makes IshkaiDisable autosave only the first time the ghost disappears.
	/// </summary>
	private bool _autosaved;

	public override void Start()
	{
		base.Start();
		m_csStarted = false;
	}

	public void OnTriggerEnter(Collider col) {
		if (!IsPlayerTag(col))
			return;

		if(!Script.isDreamworld())
			return;
		
		if (Script.quest.getQuestState("ishkai_side1_109") >= 9)
			return;	
			
		if (Script.quest.getQuestHelperState("ishkaighost_avalaible") != 1)
			return;
			
		else if (Script.quest.getQuestState("ishkai_side1_109") == 7 && m_csStarted == false) 
		{
			m_csStarted = true;

			Script.cutscene.isCutscene = true;
			Script.actor.stopPlayer();
			ScriptShadows.disable_controls();
			Script.actor.movePlayerTo("ch1_hos_ishkaispawn03", PlayerLookAtHelper, true);

			ScriptShadows.disable_cutscene_skip();
			ScriptShadows.disable_actor("ishkai_ghost");
				
			// The cutscene runs on Game.Instance, so stopping this component's coroutines, such as
			// a pending IshkaiDisable, does not end it.
			StopAllCoroutines();
			Game.Instance.StartCoroutine(StartIshkaiCompletedQuestCS(3.0f));
		}
		else if(Script.quest.getQuestHelperState("ch1ishkaisniper") == 1)
		{
			// The sniper path shows the ghost where it already stands, without teleporting it. It
			// happens only once, because the helper moves to 2.
			Game.DoCoroutine(ShowAnnoyingIshkaiGhost(false));
			Script.quest.setQuestHelperState("ch1ishkaisniper", 2);
		}
		else
		{
			if(randomPrevious == -1)
				randomPrevious = Script.random(0, 2);
			// Adds a step to the previous choice modulo 3. For example, a previous choice of 2 and
			// a step of 1 give (2+1)%3 = 0, the first popup.
			int newRandom = randomPrevious + Script.random(1,2);
			newRandom%=3;
			randomPrevious = newRandom;
			if(newRandom == 0)
			{
				ScriptShadows.add_player_popup("#4257", 2f);
				Game.DoCoroutine(ShowAnnoyingIshkaiGhost(true));
			}
			if(newRandom == 1)
			{
				ScriptShadows.add_player_popup("#4258", 2f);
				Game.DoCoroutine(ShowAnnoyingIshkaiGhost(true));
			}
			if(newRandom == 2)
			{
				ScriptShadows.add_player_popup("#4259", 2f);
				Game.DoCoroutine(ShowAnnoyingIshkaiGhost(true));
			}
		}
		
	}
	
	void TeleportIshkaiRandom()
	{
		Script.actor.actorTeleportInRange(Script.actor.getActor("ishkai_ghost") , "ishkai_teleport_helper", 2f, 3f);
	}
	
	IEnumerator ShowAnnoyingIshkaiGhost(bool teleportRandom = false)
	{		
		// Marks the ghost busy first, so OnTriggerEnter returns early until IshkaiDisable resets
		// the helper to 1.
		Script.quest.setQuestHelperState("ishkaighost_avalaible", 2);
		
		Script.actor.enableActor(true, "ishkai_ghost");
		
		if(teleportRandom)
			TeleportIshkaiRandom();

		// The ghost stays non-hostile while it appears and fades in, and becomes hostile 1.5
		// seconds after the call.
		Script.actor.makeHostile("ishkai_ghost", false);
		Script.fx.spawnFXOnActor("ishkai_appear_fx_spawner", "ishkai_ghost");
		
		yield return new WaitForSeconds(0.5f);
		Script.actor.fadeIn("ishkai_ghost", 1f);
		
		yield return new WaitForSeconds(1.0f);
		Script.actor.makeHostile("ishkai_ghost", true);

		StartCoroutine(IshkaiDisable(ISHKAI_SHOW_TIMER));
	}

	public void LookAtPlayer()
	{
		Script.actor.actorLookatHelper("ishkai_ghost", "ch1_hos_ishkaispawn03");
	}

	public void PlayerLookAtHelper()
	{
		Script.actor.playerLookatHelper("ch1_hos_ishkaispawn02");
	}
	
	/// <summary>
	/// Plays the completion cutscene: the ghost appears, hands over the letter item, and its soul
	/// is consumed. Ishkai then becomes a playable character and the quest is finished. Menus stay
	/// blocked from the start until the rewards are given.
	/// </summary>
	public IEnumerator StartIshkaiCompletedQuestCS(float startDelay)	{

		GuiMain.Instance.disableMenuOpening = true;

		ScriptShadows.player_look_at("ch1_hos_ishkaispawn02");
		// Waits for the time add_player_popup returns, so the ghost appears only after this popup.
		yield return new WaitForSeconds(
			ScriptShadows.add_player_popup("#4266", 3));

		Script.actor.enableActor(true, "ishkai_ghost");
		Script.actor.makeHostile("ishkai_ghost", false);
		Script.actor.actorTeleport("ishkai_ghost", "ch1_hos_ishkaispawn02");
		Script.actor.actorLookatHelper("ishkai_ghost", "ch1_hos_ishkaispawn03");
		Script.fx.spawnFXOnActor("ishkai_appear_fx_spawner", "ishkai_ghost");

		yield return new WaitForSeconds(0.2f);
		Script.actor.fadeIn("ishkai_ghost", 1f);
		yield return new WaitForSeconds(1.0f);

		ScriptShadows.add_player_popup("#4267", 3f);
		ScriptShadows.player_look_at("ch1_hos_ishkaispawn02");
		Script.actor.actorLookatHelper("ishkai_ghost", "ch1_hos_ishkaispawn03");
		yield return new WaitForSeconds(6.0f);

		Script.actor.moveTo("ishkai_ghost", "ishkai_give_latter_helper", null);

		ScriptShadows.player_look_at("ishkai_ghost");
		yield return new WaitForSeconds(2.5f);

		ScriptShadows.add_item("note_kenchletter");

		float delayFromPrevious = ScriptShadows.add_player_popup("#4268", 3f) + 0.2f;
		yield return new WaitForSeconds(1f);

		Script.actor.moveTo("ishkai_ghost", "ishkai_teleport_helper", LookAtPlayer);

		Script.actor.playerLookatActor("ishkai_ghost");
		yield return new WaitForSeconds(2.5f);

		Script.actor.actorLookatHelper("ishkai_ghost", "ch1_hos_ishkaispawn03");
		delayFromPrevious = ScriptShadows.add_player_popup("#4269", 3f) + 0.2f;
		yield return new WaitForSeconds(delayFromPrevious);

		Script.actor.actorLookatPlayer("ishkai_ghost");
		delayFromPrevious = ScriptShadows.add_player_popup("#4270", 3f) + 0.2f;
		yield return new WaitForSeconds(delayFromPrevious);

		Script.actor.actorLookatPlayer("ishkai_ghost");
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.disable_controls();

		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 0.5f, 1f,null,null);
		delayFromPrevious = 1.0f;
		yield return new WaitForSeconds(delayFromPrevious);

		// The sequence plays as the spirit, so outside the dreamworld the player is switched to it
		// first.
		if(!ScriptShadows.is_dreamworld())
			ScriptShadows.switch_to_player("spirit");
		Script.gui.setVisibilityFilmMod(true);

		// special_index is set to 1 and back to 0 after 0.1 seconds, giving the animator a short
		// pulse.
		Game.player.animator.SetInteger("special_index", 1);
		Game.player.SetAnimatorFloat("special_speed_mult", 0.55f);

		yield return new WaitForSeconds(0.1f);
		Game.player.animator.SetInteger("special_index", 0);
		
		Script.camera.cameraTransition("ishkai_give_latter_helper", 0.1f, 8.9f ,1 ,1, false, false, false, IsometricCamera.TransitionMode.Default,
			IsometricCamera.TransitionFlags.HandyCamEffect);

		delayFromPrevious = 1.0f;
		yield return new WaitForSeconds(delayFromPrevious);

		Game.player.animator.SetInteger("special_index", 0);

		delayFromPrevious = 1.0f;
		// The projectile prefab comes from the map script, so this cast needs the current map
		// script to be ch1_hostel_mapstart.
		Script.fx.spawnFollowingProjectileFromHelper((Game.Instance.mapScript as ch1_hostel_mapstart).soulEatProjectile,"ch1_hos_ishkai_soulstart", "ch1_hos_ishkaisoul_dir", 5);
		yield return new WaitForSeconds(delayFromPrevious);

		Game.player.animator.SetInteger("special_index", 0);
		Script.fx.spawnFX("soul_eating_global_spawner", "ishkai_teleport_helper");
		Script.actor.fadeOut("ishkai_ghost", 1.5f);
		yield return new WaitForSeconds(1.5f);
		ScriptShadows.disable_actor("ishkai_ghost");

		delayFromPrevious = 4.0f;
		yield return new WaitForSeconds(delayFromPrevious);

		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK,1f,1f,null,null);
		yield return new WaitForSeconds(1.2f);

		// Ishkai is enabled and healed under the black fade, before the screen fades back to the
		// game.
		ScriptShadows.enable_player("ishkai");
		ScriptShadows.heal_player("ishkai");

		yield return new WaitForSeconds(0.5f);

		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 1f, 1f, null, null);

		Script.camera.cameraFollowPlayerInstantly();
		
{
		Script.quest.setQuestHelperState(
			"puppet_counter",
			Script.quest.getQuestHelperState("puppet_counter"  ) + 1);
		ScriptShadows.disable_actor("ishkai_ghost");
	}
		delayFromPrevious = 1.0f;
		yield return new WaitForSeconds(delayFromPrevious);

		ShadowNetwork.SendEvent(ShadowNetwork.EventType.I_COMMAND_THEE, NetworkManager.EventValueOp.Add);

		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.enable_controls();

		Script.cutscene.isCutscene = false;
		Script.soul_acquired(100075);

		GuiMain.Instance.disableMenuOpening = false;
		// The soul tutorial moves from 1 to 2 once more than three puppets have been counted, for
		// example on the fourth increment.
		if(Script.quest.getQuestHelperState("puppet_counter") > 3 &&
			Script.quest.getQuestHelperState("soultutorial") == 1)	{			Script.quest.setQuestHelperState("soultutorial",2);		}
		
		// State 9 meets the >= 9 check in OnTriggerEnter, so the trigger no longer reacts.
		Script.quest.setQuestFinished("ishkai_side1_109", 9);
		ScriptShadows.add_exp(150);
		
		yield return new WaitForSeconds(1f);
		// The closing barks depend on which character is learned: kalig_meta is checked first,
		// then evia_meta.
		if (ScriptShadows.is_learned_player("kalig_meta"))
		{
			Script.showBark(Game.player, 19919, 2f);
			Script.showBark(Game.player, 19920, 2f);
			Script.showBark(Game.player, 19921, 2f);
			Script.showBark(Game.player, 19922, 2f);
		}
		else if (ScriptShadows.is_learned_player("evia_meta"))
		{
			Script.showBark(Game.player, 20118, 2f);
			Script.showBark(Game.player, 20119, 2f);
		} 
		else
		{
			Script.showBark(Game.player, 20220, 2f);
			Script.showBark(Game.player, 20221, 2f);
			Script.showBark(Game.player, 20222, 2f);
		}
	}

	IEnumerator IshkaiDisable(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		Script.actor.makeHostile("ishkai_ghost", false);
		Script.fx.spawnFXOnActor("ishkai_disappear_fx_spawner", "ishkai_ghost");
		Script.actor.fadeOut("ishkai_ghost", 1f);
		
		yield return new WaitForSeconds(1.0f);
		Script.actor.enableActor(false, "ishkai_ghost");
		// The ghost is hidden before it is marked available again, so the next entry can show it
		// afresh.
		Script.quest.setQuestHelperState("ishkaighost_avalaible", 1);

		if(!_autosaved)
		{
			_autosaved = true;
			ScriptShadows.autosave(false);
		}
	}
}
