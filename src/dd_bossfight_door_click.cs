/*
 * Scripts for objects and trigger boxes in one area. The boss door reads quest main1_7: states 12
 * and 14 are moved to 13, states 15–16 with three playable characters available start a cutscene
 * that opens the door, brings the player in and enables the darmok actor, and states below 15 play
 * a locked bark. The other classes react to interaction or trigger entry by checking one quest
 * helper state, then setting it to a new value and enabling or disabling objects by name. Every
 * script talks to the others only through these shared state keys and object names, so both must
 * match across scripts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class dd_bossfight_door_click : ObjectScript
{
	public override void OnInteract()
	{
		// Moves ch1bossdoor from 1 to 2; any other value is left alone.
		if (Script.quest.getQuestHelperState("ch1bossdoor") == 1)
		{
			Script.quest.setQuestHelperState("ch1bossdoor", 2);
		}

		// Only 12 and 14 change; 13 already matches and 11 or 15 fail the range.
		if (Script.quest.getQuestState("main1_7") > 11 && Script.quest.getQuestState("main1_7") < 15 && Script.quest.getQuestState("main1_7") != 13)
		{
			Script.quest.setQuestState("main1_7", 13);
		}

		// States 15 and 16 only; a started cutscene returns early so no locked bark follows.
		if (Script.quest.getQuestState("main1_7") > 14 && Script.quest.getQuestState("main1_7") < 17)
		{
			var selection = new List<Utils.PlayableCharacters>();

			selection.Add(Utils.PlayableCharacters.Evia);
			selection.Add(Utils.PlayableCharacters.Kalig);
			selection.Add(Utils.PlayableCharacters.Jasker);

			if (ScriptShadows.checkPlayerAvailability(true, selection))
			{
				Game.DoCoroutine(StartCutscene());
				return;
			}
		}

		// A state just set to 13 above still plays the locked bark.
		if (Script.quest.getQuestState("main1_7") < 15)
		{
			ScriptShadows.bark(PlayerController.BarkType.BARK_LOCKED);
		}
	}

	/// <summary>
	/// Static, so OnInteract and any other caller start it through Game.DoCoroutine with no
	/// instance.
	/// </summary>
	public static IEnumerator StartCutscene()
	{
		Script.autosave();

		ScriptShadows.disable_controls();
		Script.camera.set_shake_enabled(false);
		GuiMain.Instance.disableMenuOpening = true;
		// Polls once per frame until the autosave from the first line is written, before anything
		// else changes.
		while (!VikingSerialization.IsSavingDone())
			yield return new WaitForEndOfFrame();
		ScriptShadows.disable_cutscene_skip();
		if (ch1_lc_darmok_laser.Instance)
			ch1_lc_darmok_laser.Instance.Reset();

		yield return new WaitForSeconds(0.5f);
		Script.quest.setQuestHelperState("ch1bossdoor", 2);
		// Each enabled character is switched to and revived in turn, so the last enabled one in
		// this order stays active.
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.switch_to_player("Kalig", false);
			Game.player.Revive(true);
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{			
			ScriptShadows.switch_to_player("eria", false);
			Game.player.Revive(true);
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.switch_to_player("archer", false);
			Game.player.Revive(true);
		}

		ScriptShadows.disable_interaction("dd_bossfight_door_click");
		Script.cutscene.playObjectAnimation("dd_bossfight_door_click", "open");
		Script.fx.spawnFXOnActor("fx_door2_open_spawner", "dd_bossfight_door_click");
		// The key is taken only if held; there is no key check before the cutscene.
		if(ScriptShadows.has_item("key02"))
		{
			ScriptShadows.remove_item("key02", 1);
		}

		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.disable_save();

		ScriptShadows.remove_obstacle("dd_bossfight_door_barrier");
		// State 15 is inside the cutscene range of OnInteract and also stops the locked bark.
		Script.quest.setQuestState("main1_7", 15);
		Script.quest.setQuestHelperState("ch1_darmokstairs_bariera", 2);

		yield return new WaitForSeconds(3.0f);
		ScriptShadows.move_player_to("dd_bossfight_spawner_player");
		yield return new WaitForSeconds(3.5f);
		Script.camera.cameraTransition("dd_bossfight_spawner_final", 1f, 8f, 1f, 1f);
		Script.fx.spawnFX("fx_darmok_teleport_spawner", "dd_bossfight_spawner_final");
		yield return new WaitForSeconds(1.0f);

		// Barriers go back up once the player is inside; darmok_enemy's DarmokDeath removes both.
		ScriptShadows.create_obstacle("dd_bossfight_door_barrier");
		ScriptShadows.create_obstacle("dd_bossfight_stairs_barrier");

		Script.actor.enableActor(true, "darmok");
		Script.actor.actorTeleport("darmok", "dd_bossfight_spawner_final");
		ScriptShadows.look_at_player("darmok");

		yield return new WaitForSeconds(1f);
		Script.fx.spawnFXOnActor("fx_door1_close_slow_spawner", "dd_bossfight_door_click");
		Script.cutscene.playObjectAnimation("dd_bossfight_door_click", "close");

		yield return new WaitForSeconds(2f);

		// Undoes the locks set earlier and hands off to the fight dialogue.
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		Script.gui.enableGui(true);
		GuiMain.Instance.disableMenuOpening = false;
		ScriptShadows.start_dialogue("dialogue_darmok_fight", true);
	}

	/// <summary>
	/// Same helper value that StartCutscene sets.
	/// </summary>
	public void OnClickOnce()
	{
		Script.quest.setQuestHelperState("ch1bossdoor", 2);
	}

	override public void OnHit(float damage)
	{

	}

	override public void OnDeath()
	{

	}

}

public class dd_deadbody02 : ObjectScript
{
	public override void Start()
	{
		base.Start();
	}

	public override void OnInteract()
	{
		// Acts only from state 1, and setting 2 makes it one-shot; dd_key01door makes this object
		// interactable.
		if (Script.quest.getQuestHelperState("dd_deadbody02") == 1)
		{
			ScriptShadows.disable_interaction("dd_deadbody02");
			Script.quest.setQuestHelperState("dd_deadbody02", 2);
		}
	}

	override public void OnHit(float damage)
	{

	}

	override public void OnDeath()
	{

	}

}

public class dd_deadbody03_2 : ObjectScript
{
	public override void Start()
	{
		base.Start();
		// Turns off interaction on dd_deadbody03 as soon as the object starts.
		ScriptShadows.disable_interaction("dd_deadbody03");
	}

	public override void OnInteract()
	{
		
	}

	public void OnClickOnce()
	{
		int chance = ScriptShadows.random(1, 10);
		ScriptShadows.disable_interaction("dd_deadbody03");
		// Marks it done with state 2.
		Script.quest.setQuestHelperState("dd_deadbody03", 2);
	}

	override public void OnHit(float damage)
	{

	}

	override public void OnDeath()
	{

	}
}

public class dd_dwcheckbox : Trigger
{
	void OnTriggerEnter(Collider col)
	{
		// Exact tag match; dream switching is off while the player is inside and back on after
		// leaving.
		if (col.tag == "player")
			ScriptShadows.enable_dreamswitch(false);
	}

	void OnTriggerExit(Collider col)
	{
		if (col.tag == "player")
			ScriptShadows.enable_dreamswitch(true);
	}
}

public class dd_hrobkapoklopBLUE : ObjectScript
{
	public override void Start()
	{
		base.Start();
	}

	public override void OnInteract()
	{
		// State 1 blocks; any other value, 0 included, opens it and disables further use.
		if (Script.quest.getQuestHelperState("guardlichblue") == 1)
		{
			return;
		}
		else
		{
			ScriptShadows.start_particle("5117 OUTLAW_DoorSmoke_v01");
			Script.quest.setQuestHelperState("guardlichbluehrobka", 2);
			ScriptShadows.disable_interaction("dd_hrobkapoklopBLUE");
		}
	}

	override public void OnHit(float damage)
	{

	}

	override public void OnDeath()
	{

	}


}

public class dd_hrobkapoklopRED : ObjectScript
{
	public override void Start()
	{
		base.Start();
		// Starts both keys at 1, so the OnInteract below does nothing until guardlichred changes.
		Script.quest.setQuestHelperState("guardlichred", 1);
		Script.quest.setQuestHelperState("guardlichredhrobka", 1);
	}

	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("guardlichred") == 1)
		{
			return;
		}
		else
		{
			ScriptShadows.start_particle("5118 OUTLAW_DoorSmoke_v01");
			Script.quest.setQuestHelperState("guardlichredhrobka", 2);
			ScriptShadows.disable_interaction("dd_hrobkapoklopRED");
		}
	}

	override public void OnHit(float damage)
	{

	}

	override public void OnDeath()
	{

	}

}

public class dd_key01door : ObjectScript
{
	public override void Start()
	{
		base.Start();
	}
	public override void OnInteract()
	{
		// Acts only in state 1; setting 2 below stops repeats, and without the item the player
		// only barks.
		if (Script.quest.getQuestHelperState("dd_key01") == 1)
		{
			if(ScriptShadows.has_item("special_oldrustykey"))
			{
				Script.quest.setQuestHelperState("dd_key01", 2);
				Script.obj.makeInteractable("dd_deadbody02", true);
				Script.cutscene.playObjectAnimation("dd_key01door", "open");
				Script.fx.spawnFX("fx_door2_open_spawner", "dd_key01door_helper");
				ScriptShadows.disable_interaction("dd_key01door");
				ScriptShadows.remove_item("special_oldrustykey", 1);
				ScriptShadows.start_particle("5270 OUTLAW_DoorSmoke_v01");
				Script.quest.setQuestState("quest_tomeofsmithery", 4);
				// SecretBarrierTimer is named here as a string, so renaming it means changing this
				// call.
				ScriptShadows.wait(2, "dd_key01door", "SecretBarrierTimer");
			}
			else
			{
				ScriptShadows.bark(PlayerController.BarkType.BARK_LOCKED);
			}
		}
	}
	public static void SecretBarrierTimer()
	{
		// Removes both barriers in one call.
		ScriptShadows.remove_obstacle("dd_barrier_key01");
		ScriptShadows.remove_obstacle("dd_barrier_key01_02");
	}
	override public void OnHit(float damage)
	{

	}

	override public void OnDeath()
	{

	}
}

public class dd_puzzlebox_A1 : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		// Fires only when damage_active and done are both 1; setting damage_active to 2 makes the
		// trap fire once across A1, A3 and A4, which share this code.
		if ((Script.quest.getQuestHelperState("dd_puzzlebox_damage_active") == 1) && Script.quest.getQuestHelperState("dd_puzzlebox_done") == 1)
		{
			// The particle plays only the first time effect_active is 1.
			if (Script.quest.getQuestHelperState("dd_puzzlebox_effect_active") == 1)
			{
				ScriptShadows.start_particle("5870 OUTLAW_puzzlefiretrap_v01");
				Script.quest.setQuestHelperState("dd_puzzlebox_effect_active", 2);
			}
			Script.quest.setQuestHelperState("dd_puzzlebox_damage_active", 2);
			Script.quest.setQuestHelperState("dd_puzzleflour", 16);
			ScriptShadows.enable_RPG("dd_puzzlebox_damage");
			ScriptShadows.disable_interaction("dd_puzzlebox_chest");
			ScriptShadows.enable_interaction("dd_puzzlebox_paka");
		}

        // Checked on every entry, whether or not the trap fired.
        if (Script.quest.getQuestHelperState("dd_puzzlebox_icon_active") == 1)
        {
            Script.quest.setQuestHelperState("dd_puzzlebox_icon_active", 2);
        }
    }
}

public class dd_puzzlebox_A2 : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		// Moves dd_puzzleflour from 1 to 2; any other value, 16 included, is left as is.
		if (Script.quest.getQuestHelperState("dd_puzzleflour") == 1)
		{
			Script.quest.setQuestHelperState("dd_puzzleflour", 2);
		}
		else
		{
			return;
		}
	}
}

public class dd_puzzlebox_A3 : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		// Same one-shot trap as dd_puzzlebox_A1.
		if ((Script.quest.getQuestHelperState("dd_puzzlebox_damage_active") == 1) && Script.quest.getQuestHelperState("dd_puzzlebox_done") == 1)
		{
			if (Script.quest.getQuestHelperState("dd_puzzlebox_effect_active") == 1)
			{
				ScriptShadows.start_particle("5870 OUTLAW_puzzlefiretrap_v01");
				Script.quest.setQuestHelperState("dd_puzzlebox_effect_active", 2);
			}
			Script.quest.setQuestHelperState("dd_puzzlebox_damage_active", 2);
			Script.quest.setQuestHelperState("dd_puzzleflour", 16);
			ScriptShadows.enable_RPG("dd_puzzlebox_damage");
			ScriptShadows.disable_interaction("dd_puzzlebox_chest");
			ScriptShadows.enable_interaction("dd_puzzlebox_paka");
		}

        if (Script.quest.getQuestHelperState("dd_puzzlebox_icon_active") == 1)
        {
            Script.quest.setQuestHelperState("dd_puzzlebox_icon_active", 2);
        }
    }
}

public class dd_puzzlebox_A4 : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		// Same one-shot trap as dd_puzzlebox_A1.
		if ((Script.quest.getQuestHelperState("dd_puzzlebox_damage_active") == 1) && Script.quest.getQuestHelperState("dd_puzzlebox_done") == 1)
		{
			if (Script.quest.getQuestHelperState("dd_puzzlebox_effect_active") == 1)
			{
				ScriptShadows.start_particle("5870 OUTLAW_puzzlefiretrap_v01");
				Script.quest.setQuestHelperState("dd_puzzlebox_effect_active", 2);
			}
			Script.quest.setQuestHelperState("dd_puzzlebox_damage_active", 2);
			Script.quest.setQuestHelperState("dd_puzzleflour", 16);
			ScriptShadows.enable_RPG("dd_puzzlebox_damage");
			ScriptShadows.disable_interaction("dd_puzzlebox_chest");
			ScriptShadows.enable_interaction("dd_puzzlebox_paka");
		}

        if (Script.quest.getQuestHelperState("dd_puzzlebox_icon_active") == 1)
        {
            Script.quest.setQuestHelperState("dd_puzzlebox_icon_active", 2);
        }
    }
}
