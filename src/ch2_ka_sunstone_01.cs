/*
 * First sunstone door socket, which needs one fragment. Interaction spends the lowest-numbered
 * held fragment (from ch2_ka_sunstone.getStoneFragments), shows the stone, locks the socket,
 * records the fragment in its ch2_stonesun_A_NN helper and disables saving. DoorOpen moves the
 * camera to the door, opens gate kogogak_brana_01, removes its obstacle, sets quest
 * kogog_side2_105 to 4 and calls Drop. Drop gives the fragment back as a pickup, hides the stone
 * and resets the A helpers.
 */
using UnityEngine;
using System.Collections;

public class ch2_ka_sunstone_01 : ObjectScript
{
	//==========================================
	
	private string[] fragments = {"special_sun01", "special_sun02", "special_sun03", "special_sun04"};
	/// <summary>
	/// Parallel to fragments: index i in both names the same fragment, so placing special_sun02
	/// marks ch2_stonesun_A_02.
	/// </summary>
	private string[] helpers = {"ch2_stonesun_A_01", "ch2_stonesun_A_02", "ch2_stonesun_A_03", "ch2_stonesun_A_04"};

	//==========================================
	
	
	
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

	
	public override void OnInteract()
    {
        var stoneCollection = ch2_ka_sunstone.getStoneFragments();
			
		if (stoneCollection.Count > 0)
		{
			string fragment = stoneCollection[0];
			ScriptShadows.remove_item(fragment, 1);            		
			stoneCollection.Remove(fragment);
			
			Script.showHelperObject("6508 kog_sun_stone_a");
			Script.fx.spawnFX("sfx_sunstone_fragment_in","6508 kog_sun_stone_a",false);			
			ScriptShadows.disable_interaction("ch2_ka_sunstone_01");
			
			int index = getIndex(fragments, fragment);
			if (index > -1)
				Script.quest.setQuestHelperState(helpers[index],2);
			
			ScriptShadows.disable_save();
			Game.DoCoroutine(DoorOpen());
		}
	}
	
	
	public IEnumerator DoorOpen()
	{
		yield return new WaitForSeconds(1.0f);
		Script.camera.cameraTransition("ch2_ka_doorsA_kolizia01",
									   1.0f,
		                               3.5f,
									   1.0f,
									   0.1f,
		                               true,
		                               false,
		                               true);
		
  		// The obstacle is removed together with the open animation, one second after the camera
  		// move starts.
  		yield return CutsceneWait.WaitForSeconds(1.0f);
		Script.playHelperAnimation("kogogak_brana_01","open");
		ScriptShadows.remove_obstacle("ch2_ka_doorsA_kolizia01");
		Script.fx.spawnFX("fx_gate_open_spawner","sunstone_door_fx_helper",false);
		
		// Quest state 4 and the fragment drop come 1 + 1 + 4.5 = 6.5 seconds after placement.
		yield return CutsceneWait.WaitForSeconds(4.5f);
		Script.quest.setQuestState("kogog_side2_105",4);
		Drop();
	}
	
	
	public void Drop()
	{
		Script.quest.setQuestHelperState("ch2_stonesun_A_complete",2);
		
		// Respawns every fragment whose A helper is 2. Only OnInteract sets that value, so placing
		// special_sun03 drops special_sun03 at this socket.
		for(int i=0; i<helpers.Length; i++)
        {
            if(Script.quest.getQuestHelperState(helpers[i]) == 2)
		    {
                Script.spawn.spawnItem(fragments[i], 1, transform.position, true);
            }
        }
		
		Script.hideHelperObject("6508 kog_sun_stone_a");
		// Resetting the A helpers to 1 after spawning keeps their 2 state from respawning the
		// fragment again.
		Script.quest.setQuestHelperState("ch2_stonesun_A_01",1);
		Script.quest.setQuestHelperState("ch2_stonesun_A_02",1);
		Script.quest.setQuestHelperState("ch2_stonesun_A_03",1);
		Script.quest.setQuestHelperState("ch2_stonesun_A_04",1);
		
		Game.DoCoroutine(enableSave(3.0f));		
	}
	
	/// <summary>
	/// Waits delay seconds and then re-enables the saving that OnInteract turned off. Drop passes
	/// 3.0, so saving returns three seconds after the fragment appears.
	/// </summary>
	public static IEnumerator enableSave(float delay)
	{
		yield return new WaitForSeconds(delay);
         ScriptShadows.enable_save();
	}
	
	
	public override void OnHit(float damage) {}
	public override void OnDeath() {}
}
