/*
 * Second sunstone door socket, which needs two different fragments. Each interaction spends the
 * lowest-numbered held fragment, shows stone a for the first placement and stone b afterwards, and
 * marks the fragment's ch2_stonesun_B_NN helper as 2. Once exactly two B helpers are 2, it locks
 * itself, disables saving and runs DoorOpen. That opens gate kogogaak_brana_2, removes its
 * obstacle, sets quest kogog_side2_105 to 6 and calls Drop. Drop returns both fragments, hides
 * both stones, resets the B helpers and re-enables saving after three seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch2_ka_sunstone_02 : ObjectScript
{
	//==========================================
	
	private int m_interactCounter;
	
	private string[] fragments = {"special_sun01", "special_sun02", "special_sun03", "special_sun04"};
	/// <summary>
	/// Parallel to fragments, so special_sun04 is recorded in ch2_stonesun_B_04.
	/// </summary>
	private string[] helpers = {"ch2_stonesun_B_01", "ch2_stonesun_B_02", "ch2_stonesun_B_03", "ch2_stonesun_B_04"};
	
	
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
	
	
	public new void Awake()
	{
		base.Awake();
		
		m_interactCounter = 0;
	}
	
	/// <summary>
	/// Counts the B helpers at state 2 and requires exactly two. For example, after placing
	/// special_sun01 and then special_sun04, B_01 and B_04 are 2, the count is 2 and the result is
	/// true.
	/// </summary>
	private bool checkHelperStates()
	{
		int counter = 0;
		
		foreach(string helper in helpers)
		{
			if (Script.quest.getQuestHelperState(helper) == 2)
		      counter++;
		}

      return (counter == 2);
	}

	public override void OnInteract()
    {
        List<string> stoneCollection = ch2_ka_sunstone.getStoneFragments();
		
		if (stoneCollection.Count > 0)
		{
			string fragment = stoneCollection[0];
			ScriptShadows.remove_item(fragment, 1);            		
			stoneCollection.Remove(fragment);
			
			if (m_interactCounter == 0)
			{
			  Script.showHelperObject("6513 kog_sun_stone_a");
			  Script.fx.spawnFX("sfx_sunstone_fragment_in","6513 kog_sun_stone_a",false);
			} 
			else
			{
			  Script.showHelperObject("6514 kog_sun_stone_b");
			  Script.fx.spawnFX("sfx_sunstone_fragment_in","6514 kog_sun_stone_b",false);
			}
				
			int index = getIndex(fragments, fragment);
			if (index > -1)
				Script.quest.setQuestHelperState(helpers[index],2);
			
			m_interactCounter++;
			// Checked after every placement, so the first fragment (count 1) leaves the socket
			// open for a second one.
			if (checkHelperStates())
			{
				ScriptShadows.disable_interaction("ch2_ka_sunstone_02");
				ScriptShadows.disable_save();
				Game.DoCoroutine(DoorOpen());
			}
		}
	}
	
	public IEnumerator DoorOpen()
	{
		yield return new WaitForSeconds(1.0f);
		Script.camera.cameraTransition("ch2_ka_doorsB_kolizia01",
									   1.0f,
		                               3.5f,
									   1.0f,
									   0.1f,
		                               true,
		                               false,
		                               true);
		
  		yield return CutsceneWait.WaitForSeconds(1.0f);
		Script.playHelperAnimation("kogogaak_brana_2","open");
		ScriptShadows.remove_obstacle("ch2_ka_doorsB_kolizia01");
		Script.fx.spawnFX("fx_gate_open_spawner","sunstone_door2_fx_helper",false);
		
		// Quest state 6 and the drop follow 1 + 1 + 4.5 = 6.5 seconds after the second placement.
		yield return CutsceneWait.WaitForSeconds(4.5f);
		Script.quest.setQuestState("kogog_side2_105",6);
		Drop();
	}
	
	public void Drop()
	{
		Script.quest.setQuestHelperState("ch2_stonesun_B_complete",2);
		// Each B helper still at 2 returns its fragment as a pickup at the socket, normally the
		// two placed here.
		for(int i=0; i < helpers.Length; i++)
        {
            if(Script.quest.getQuestHelperState(helpers[i]) == 2)
		    {
                Script.spawn.spawnItem(fragments[i], 1, transform.position, true);
            }
        }
		
		Script.hideHelperObject("6513 kog_sun_stone_a");
		Script.hideHelperObject("6514 kog_sun_stone_b");
		// Setting the helpers back to 1 after spawning means checkHelperStates counts zero again
		// and these fragments are not dropped twice.
		Script.quest.setQuestHelperState("ch2_stonesun_B_01",1);
		Script.quest.setQuestHelperState("ch2_stonesun_B_02",1);
		Script.quest.setQuestHelperState("ch2_stonesun_B_03",1);
		Script.quest.setQuestHelperState("ch2_stonesun_B_04",1);
		Game.DoCoroutine(enableSave(3.0f));		
	}
	
	/// <summary>
	/// Re-enables the saving disabled in OnInteract once delay seconds have passed; Drop passes
	/// 3.0.
	/// </summary>
	public static IEnumerator enableSave(float delay)
	{
		yield return new WaitForSeconds(delay);
         ScriptShadows.enable_save();
	}
	
	
	public override void OnHit(float damage) {}
	public override void OnDeath() {}
}
