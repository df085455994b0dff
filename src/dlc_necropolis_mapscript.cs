/*
 * Configures the necropolis map on start from saved quest and helper states. Without the DLC it
 * loads a Kyallisar level chosen by chapter and skips the rest. Otherwise it raises the main quest
 * to at least state 3 and reopens the return portal once the boss has set state 13. Depending on
 * the puzzle state, it either opens the puzzle portal or hides the boss and sets up the puzzle
 * starter and four seals.
 */
using System.Collections;
using UnityEngine;

public class dlc_necropolis_mapscript : MapScript
{
	public FollowingProjectile soulEatProjectile;

	public override void Start()
	{
		if (!DLCManager.IsDLCAvailable("dlc_necropolis"))
		{
			// base.Start is never reached on this path; chapter 6 gets the ch6 level, every other
			// chapter the ch4 one.
			if (Script.quest.getQuestHelperState("currentchapter") != 6)
			{
				ScriptShadows.load_level("ch4_kyallisar", "ch4_kya_travelpoint_necro_flag", true);
			}
			else
			{
				ScriptShadows.load_level("ch6_kyallisar_des", "ch6_kya_travelpoint_necro_flag", true);
			}
			return;
		}
		base.Start();
		// Raises the quest to 3 if it is behind; higher states are kept.
		if (Script.quest.getQuestState("necrophage_curse_4_201") < 3)
		{
			Script.quest.setQuestState("necrophage_curse_4_201", 3);
		}
		// State 13 is set by dlc_necromancer_enemy.OnDeath.
		if (Script.quest.getQuestState("necrophage_curse_4_201") >= 13)
		{
			Script.fx.spawnFX("fx_portal_spawner", "dlc_necro_back_portal_helper");
			Script.actor.enableActor(true, "dlc_necro_travelpoint_puzzle_back_portal");
		}
		// Helper state 2 means the puzzle is done, so the portal is shown and its starter locked.
		// The boss is disabled only in the other branch.
		if (Script.quest.getQuestHelperState("dlc_necro_puzzle_done") == 2)
		{
			Script.actor.enableActor(true, "dlc_necro_travelpoint_puzzle_portal");
			Game.DoCoroutine(EnablePortalImpl());
			Script.fx.spawnFX("fx_portal_spawner", "dlc_necro_portal_puzzle_helper");
			Script.obj.makeInteractable("dlc_necro_puzzle_starter", false);
		}
		else
		{
			Script.actor.enableActor(false, "dlc_necromancer_enemy");
			Script.actor.enableActor(false, "dlc_necro_travelpoint_puzzle_portal");
			if (Script.quest.getQuestHelperState("dlc_necro_puzzle_ready") == 2)
			{
				Script.obj.makeInteractable("dlc_necro_puzzle_starter", true);
			}
			else
			{
				Script.obj.makeInteractable("dlc_necro_puzzle_starter", false);
			}
			// For each seal, helper state 2 makes its pillar interactable and state 3 shows its
			// seal helper; any other value disables them.
			if (Script.quest.getQuestHelperState("dlc_necro_seal_1_done") == 2)
			{
				Script.obj.makeInteractable("dlc_necro_seal_pillar_01", true);
			}
			else
			{
				Script.obj.makeInteractable("dlc_necro_seal_pillar_01", false);
			}
			if (Script.quest.getQuestHelperState("dlc_necro_seal_2_done") == 2)
			{
				Script.obj.makeInteractable("dlc_necro_seal_pillar_02", true);
			}
			else
			{
				Script.obj.makeInteractable("dlc_necro_seal_pillar_02", false);
			}
			if (Script.quest.getQuestHelperState("dlc_necro_seal_3_done") == 2)
			{
				Script.obj.makeInteractable("dlc_necro_seal_pillar_03", true);
			}
			else
			{
				Script.obj.makeInteractable("dlc_necro_seal_pillar_03", false);
			}
			if (Script.quest.getQuestHelperState("dlc_necro_seal_4_done") == 2)
			{
				Script.obj.makeInteractable("dlc_necro_seal_pillar_04", true);
			}
			else
			{
				Script.obj.makeInteractable("dlc_necro_seal_pillar_04", false);
			}
			if (Script.quest.getQuestHelperState("dlc_necro_seal_1_done") == 3)
			{
				Script.enableHelper("necro_seal_a", true);
			}
			else
			{
				Script.enableHelper("necro_seal_a", false);
			}
			if (Script.quest.getQuestHelperState("dlc_necro_seal_2_done") == 3)
			{
				Script.enableHelper("necro_seal_b", true);
			}
			else
			{
				Script.enableHelper("necro_seal_b", false);
			}
			if (Script.quest.getQuestHelperState("dlc_necro_seal_3_done") == 3)
			{
				Script.enableHelper("necro_seal_c", true);
			}
			else
			{
				Script.enableHelper("necro_seal_c", false);
			}
			if (Script.quest.getQuestHelperState("dlc_necro_seal_4_done") == 3)
			{
				Script.enableHelper("necro_seal_d", true);
			}
			else
			{
				Script.enableHelper("necro_seal_d", false);
			}
			// Quest state 4 overrides the per-seal checks and makes all four pillars interactable.
			if (Script.quest.getQuestState("necrophage_curse_4_201") == 4)
			{
				Script.obj.makeInteractable("dlc_necro_seal_pillar_01", true);
				Script.obj.makeInteractable("dlc_necro_seal_pillar_02", true);
				Script.obj.makeInteractable("dlc_necro_seal_pillar_03", true);
				Script.obj.makeInteractable("dlc_necro_seal_pillar_04", true);
			}
		}
	}

	/// <summary>
	/// Turns the puzzle portal actor off and back on one frame apart, after Start has already
	/// enabled it.
	/// </summary>
	private IEnumerator EnablePortalImpl()
	{
		Script.actor.enableActor(false, "dlc_necro_travelpoint_puzzle_portal");
		yield return null;
		Script.actor.enableActor(true, "dlc_necro_travelpoint_puzzle_portal");
	}

	public override void MapEnd()
	{
		base.MapEnd();
	}

	public override void OnSaveDataLoaded()
	{
	}

	public override void OnPickItem(string name)
	{
		base.OnPickItem(name);
	}

	public override void StartAfterTravel()
	{
		base.StartAfterTravel();
	}
}
