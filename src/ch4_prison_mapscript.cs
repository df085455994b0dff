/*
 * Sets up the prison map on load from saved quest state. Quest main4_11 decides whether the
 * captives and their devourers are shown and which item models are used. ch4_grille_open chooses
 * between the grille and the sewer travel point. At ch5_catching_rat state 2 the rat camera is
 * restored, otherwise the rat is hidden. The class also holds the soul projectile prefab that
 * ch4_pr_rat uses. It switches to the spirit player early in the quest and removes rat_barriers
 * only while rat_meta is the active player.
 */
using UnityEngine;

public class ch4_prison_mapscript : MapScript
{
	public FollowingProjectile soulEatProjectile;

	public override void Start()
	{
		base.Start();
		ScriptShadows.map_entering("#2559");
		Script.quest.setQuestHelperState("travel_check", 10);

		// rat_soul starts hidden on every load; only the rat cutscene enables it.
		Script.actor.enableActor(false, "rat_soul");

		if (Script.quest.getQuestState("main4_11") > 1)
		{
			ScriptShadows.disable_actor("valkarin_npc");
			ScriptShadows.disable_actor("valkarin_devourer");
			ScriptShadows.disable_actor("ch4_mara");
			ScriptShadows.disable_actor("mara_devourer");
		}
		else
		{
			ScriptShadows.set_owner("valkarin_npc", "valkarin_devourer", 1);
			ScriptShadows.set_owner("ch4_mara", "mara_devourer", 1);
		}

		//set corrent visual mode depending on game time and player has learned certain shadows
		if (Script.quest.getQuestState("main4_11") >= 4) //going or already at cutscene of prison escape
		{
			// From state 4 on the real inventory is shown; below 4 the fixed models are applied
			// and the inventory is faked empty.
			GuiMain.Instance.fakeEmptyInventory = false;
		}
		else
		{
			ScriptShadows.set_default_item_models("devourer_meta");
			ScriptShadows.set_default_item_models("carissa_meta");
			if (ScriptShadows.is_learned_player("evia_meta"))
			{
				ScriptShadows.set_default_item_models("evia_meta");
			}
            // Exactly one of falon_meta or darius_meta is applied, matching the choice made in the
            // rat cutscene.
            if (ScriptShadows.is_learned_player("falon_meta"))
            {
                ScriptShadows.set_default_item_models("falon_meta");
            }
            else
            {
                ScriptShadows.set_default_item_models("darius_meta");
            }
			GuiMain.Instance.fakeEmptyInventory = true;
			GuiMainPanel.Instance.RefreshSouls(null);
		}

		if (Script.quest.getQuestHelperState("ch4_grille_open") == 2)
		{
			Script.obj.makeAttackable("ch4_pr_grille", false);
			Script.actor.enableActor(true, "ch4_pr_travelpoint_sewers");
			Script.obj.makeInteractable("ch4_pr_travelpoint_sewers", true);
		}
		else
		{
			Script.actor.enableActor(true, "ch4_pr_grille");
			Script.actor.enableActor(false, "ch4_pr_travelpoint_sewers");
		}

		// State 2 means the rat has already made its first appearance, so the camera goes back to
		// the rat camera right away.
		if (Script.quest.getQuestHelperState("ch5_catching_rat") == 2)
		{
			Script.camera.cameraFollowPlayerInstantly();
			Script.camera.cameraFollowRaw("rat_camera", 2f, 13f, 140f, -45f);
		}
		else
		{
			Script.actor.enableActor(false, "rat_npc");
		}
	}

	public override void OnPlayersReady()
	{
		base.OnPlayersReady();
		if (Script.quest.getQuestState("main4_11") < 2)
		{
			ScriptShadows.switch_to_player("spirit", false);
		}
	}

	public override void OnPlayersChanged(PlayerController oldPlayer, PlayerController newPlayer)
	{
		base.OnPlayersChanged(oldPlayer, newPlayer);
		// Barriers are disabled only for rat_meta and re-enabled for any other player.
		if (newPlayer.uniqueName == "rat_meta")
		{
			Script.enableHelper("rat_barriers", false);
		}
		else
		{
			Script.enableHelper("rat_barriers", true);
		}
	}
}
