/*
 * Places sun stone fragments one per interaction: each takes the first entry from
 * ch2_ka_sunstone.getStoneFragments(), removes one of that item, shows a stone piece and sets the
 * fragment's paired quest helper to 2. Once exactly three of the four helpers read 2, interaction
 * and saving are switched off and DoorOpen plays a camera move and opens the gate. Drop then
 * respawns the placed fragments, hides the pieces, resets every helper to 1 and turns saving back
 * on after 3 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch2_ka_sunstone_03 : ObjectScript
{
	private int m_interactCounter;

	/// <summary>
	/// Parallel to helpers: fragments[i] pairs with helpers[i], both when OnInteract sets a helper
	/// and when Drop respawns fragments.
	/// </summary>
	private string[] fragments = new string[]
	{
		"special_sun01",
		"special_sun02",
		"special_sun03",
		"special_sun04"
	};

	private string[] helpers = new string[]
	{
		"ch2_stonesun_C_01",
		"ch2_stonesun_C_02",
		"ch2_stonesun_C_03",
		"ch2_stonesun_C_04"
	};

	/// <summary>
	/// Linear search that returns the first matching index, or -1 when item is absent; item must
	/// not be null, since Equals is called on it.
	/// </summary>
	private int getIndex(string[] array, string item)
	{
		for (int i = 0; i < array.Length; i++)
		{
			if (item.Equals(array[i]))
			{
				return i;
			}
		}
		return -1;
	}

	private bool checkHelperStates()
	{
		int placedCount = 0;
		string[] helperNames = this.helpers;
		for (int i = 0; i < helperNames.Length; i++)
		{
			string questBit = helperNames[i];
			if (Script.quest.getQuestHelperState(questBit) == 2)
			{
				placedCount++;
			}
		}
		// True only at exactly three: for example, helpers at 2,2,2,1 give true, while all four at
		// 2 give false.
		return placedCount == 3;
	}

	public void Awake()
	{
		base.Awake();
		this.m_interactCounter = 0;
	}

	public override void OnInteract()
	{
		List<string> stoneFragments = ch2_ka_sunstone.getStoneFragments();
		// An empty list makes the interaction do nothing.
		if (stoneFragments.Count > 0)
		{
			string fragment = stoneFragments[0];
			ScriptShadows.remove_item(fragment, 1);
			stoneFragments.Remove(fragment);
			// The counter picks which piece to show; from the fourth interaction on no piece is
			// shown, but the helper update still happens.
			switch (this.m_interactCounter)
			{
			case 0:
				Script.showHelperObject("6519 kog_sun_stone_a");
				Script.fx.spawnFX("sfx_sunstone_fragment_in", "6519 kog_sun_stone_a", false);
				break;
			case 1:
				Script.showHelperObject("6520 kog_sun_stone_b");
				Script.fx.spawnFX("sfx_sunstone_fragment_in", "6520 kog_sun_stone_b", false);
				break;
			case 2:
				Script.showHelperObject("6521 kog_sun_stone_c");
				Script.fx.spawnFX("sfx_sunstone_fragment_in", "6521 kog_sun_stone_c", false);
				break;
			}
			int index = this.getIndex(this.fragments, fragment);
			// A fragment that is not in fragments sets no helper.
			if (index > -1)
			{
				Script.quest.setQuestHelperState(this.helpers[index], 2);
			}
			this.m_interactCounter++;
			if (this.checkHelperStates())
			{
				ScriptShadows.disable_interaction("ch2_ka_sunstone_03");
				// Saving stays off until enableSave runs, 3 seconds after Drop.
				ScriptShadows.disable_save();
				Game.DoCoroutine(this.DoorOpen());
			}
		}
	}

	public IEnumerator DoorOpen()
	{
		yield return new WaitForSeconds(1f);
		Script.camera.cameraTransition("ch2_ka_doorsC_kolizia01", 1f, 3.5f, 1f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return CutsceneWait.WaitForSeconds(1f);
		Script.playHelperAnimation("kogogak_brana_03", "open");
		ScriptShadows.remove_obstacle("ch2_ka_doorsC_kolizia01");
		Script.fx.spawnFX("fx_gate_open_spawner", "sunstone_door3_fx_helper", false);
		yield return CutsceneWait.WaitForSeconds(4.5f);
		Script.quest.setQuestState("kogog_side2_105", 8);
		this.Drop();
		yield break;
	}

	public void Drop()
	{
		Script.quest.setQuestHelperState("ch2_stonesun_C_complete", 2);
		for (int i = 0; i < this.helpers.Length; i++)
		{
			if (Script.quest.getQuestHelperState(this.helpers[i]) == 2)
			{
				// Gives back one of each fragment whose helper was set to 2, spawned at this
				// object's position.
				Script.spawn.spawnItem(this.fragments[i], 1u, base.transform.position, true, string.Empty, IItem.DropRarity.LOOTCOMMON, default(Vector3), -1);
			}
		}
		Script.hideHelperObject("6519 kog_sun_stone_a");
		Script.hideHelperObject("6520 kog_sun_stone_b");
		Script.hideHelperObject("6521 kog_sun_stone_c");
		Script.quest.setQuestHelperState("ch2_stonesun_C_01", 1);
		Script.quest.setQuestHelperState("ch2_stonesun_C_02", 1);
		Script.quest.setQuestHelperState("ch2_stonesun_C_03", 1);
		Script.quest.setQuestHelperState("ch2_stonesun_C_04", 1);
		Game.DoCoroutine(ch2_ka_sunstone_03.enableSave(3f));
	}

	public static IEnumerator enableSave(float delay)
	{
		yield return new WaitForSeconds(delay);
		ScriptShadows.enable_save();
		yield break;
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
