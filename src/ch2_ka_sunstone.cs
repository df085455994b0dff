/*
 * Final sunstone socket, which takes all four sun fragments, one per interaction. Each interaction
 * spends the first held fragment, shows the next stone model and marks that fragment's
 * ch2_stonesunNN helper as 2. When all four helpers are 2, it locks itself, marks
 * ch2_stonesun_complete and disables saving. DoorOpen then plays the gate cutscene, makes the
 * chamber travel point interactable, sets quest kogog_side2_105 to 16 and re-enables saving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch2_ka_sunstone : ObjectScript
{
	//==========================================
	
	private int m_interactCounter;
	
	/// <summary>
	/// fragments and helpers are parallel arrays, so placing special_sun03 marks ch2_stonesun03.
	/// </summary>
	private string[] fragments = {"special_sun01", "special_sun02", "special_sun03", "special_sun04"};
	private string[] helpers = {"ch2_stonesun01", "ch2_stonesun02", "ch2_stonesun03", "ch2_stonesun04"};
	
	
	//==========================================
	
	
	public new void Awake()
	{
		base.Awake();
		
		m_interactCounter = 0;
	}
	
	/// <summary>
	/// Linear search that returns the first matching index, or -1 when item is absent. item must
	/// not be null, because Equals is called on it.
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
	
	
	
	/// <summary>
	/// Static, and reused by the other sunstone sockets. It lists held fragments in the fixed order
	/// 01 to 04, so element 0 is the lowest-numbered one; holding 02 and 04 yields [02, 04].
	/// </summary>
	public static List<string> getStoneFragments()
	{
		List<string> stoneCollection = new List<string>();

        if (ScriptShadows.has_item("special_sun01"))
		{
			stoneCollection.Add("special_sun01");
		}
	
		if (ScriptShadows.has_item("special_sun02"))
		{
			stoneCollection.Add("special_sun02");
		}
	
		if (ScriptShadows.has_item("special_sun03"))
		{
			stoneCollection.Add("special_sun03");
		}
	
		if (ScriptShadows.has_item("special_sun04"))
		{
			stoneCollection.Add("special_sun04");
		}
		
		return stoneCollection;  
	}

	public override void OnInteract()
    {
        List<string> stoneCollection = getStoneFragments();
		
		if (stoneCollection.Count > 0)
		{
			string fragment = stoneCollection[0];
			ScriptShadows.remove_item(fragment, 1);            		
			stoneCollection.Remove(fragment);
			
			// The stone model follows placement order, not the fragment. The second fragment
			// placed always shows stone b, whichever fragment it was.
			switch(m_interactCounter)
			{
				case 0:
					Script.showHelperObject("6450 kog_sun_stone_a");
					Script.fx.spawnFX("sfx_sunstone_fragment_in","6450 kog_sun_stone_a",false);
					break;
				case 1:
					Script.showHelperObject("6451 kog_sun_stone_b");
					Script.fx.spawnFX("sfx_sunstone_fragment_in","6451 kog_sun_stone_b",false);
					break;
				case 2:
					Script.showHelperObject("6452 kog_sun_stone_c");
					Script.fx.spawnFX("sfx_sunstone_fragment_in","6452 kog_sun_stone_c",false);
					break;
				case 3:
					Script.showHelperObject("6453 kog_sun_stone_d");
					Script.fx.spawnFX("sfx_sunstone_fragment_in","6453 kog_sun_stone_d",false);
					break;
			}
			
			int index = getIndex(fragments, fragment);
			if (index > -1)
				Script.quest.setQuestHelperState(helpers[index],2);
			
			m_interactCounter++;
			// Completion reads the four helper states rather than m_interactCounter, so each
			// distinct fragment must have been placed here.
			if ((Script.quest.getQuestHelperState("ch2_stonesun01") == 2)
				&& (Script.quest.getQuestHelperState("ch2_stonesun02") == 2)
				&& (Script.quest.getQuestHelperState("ch2_stonesun03") == 2)
				&& (Script.quest.getQuestHelperState("ch2_stonesun04") == 2))
			{
				ScriptShadows.disable_interaction("ch2_ka_sunstone");
				Script.quest.setQuestHelperState("ch2_stonesun_complete",2);
				ScriptShadows.disable_save();
				Game.DoCoroutine(DoorOpen());
			}
		}
	}
	
	public IEnumerator DoorOpen()
	{
		// Saving stays off until the last line. The travel point and quest state 16 arrive 1 + 1 +
		// 3.5 = 5.5 seconds after the fourth fragment.
		yield return new WaitForSeconds(1.0f);

		yield return CutsceneWait.WaitForSeconds(1.0f);
		Script.playHelperAnimation("chamber_gate","open");
		Script.fx.spawnFX("sfx_dungeon_earth_shaking","sfx_dungeon_earth_shaking",false);
		Script.camera.shake(35.0f,3.0f);
		Script.fx.spawnFX("fx_gate_open_spawner","chamber_door_fx_helper",false);
		yield return CutsceneWait.WaitForSeconds(3.5f);
		Script.obj.makeInteractable("ch2_ka_travelpoint_chamber", true);
		Script.quest.setQuestState("kogog_side2_105",16);
		ScriptShadows.enable_save();
	}
	
	
	public override void OnHit(float damage) {}
	public override void OnDeath() {}
}
