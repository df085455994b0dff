/*
 * Blocks saving while the player stands in the tile puzzle damage area and toggles the puzzle's
 * front barrier on world changes. In the dreamworld the barrier is created unless either of two
 * quest helper states has reached 2; in any other world it is removed.
 */
using UnityEngine.AI;
using UnityEngine;

////////////////////////////////////////////////////////////////////
public class ch3_dur_tilepuzzle_damagebox : Trigger
{
	////////////////////////////////////////////////////////////////////
	public override void Start()
	{
		base.Start();

	}

	////////////////////////////////////////////////////////////////////
	public void OnTriggerStay( Collider col )
	{
		if ( IsPlayerTag( col ) )
		{			
			// Runs every physics step while the player stays inside, so saving remains disabled
			// until another trigger enables it again.
			ScriptShadows.disable_save();
			
		}
	}

	////////////////////////////////////////////////////////////////////
	public override void OnWorldChange(WorldType worldType)
	{
		base.OnWorldChange(worldType);
		if(worldType == WorldType.DREAMWORLD){
			// Either quest helper being at 2 keeps the dreamworld barrier down; only when neither
			// is at 2 is it created.
			if(Script.quest.getQuestHelperState("dur_tilepuzzle_damage_done")== 2 
				|| Script.quest.getQuestHelperState("dur_tilepuzzle_damage_active")==2){
				ScriptShadows.remove_obstacle("dur_tilepuzzle_frontbarrier");
			}else{
				ScriptShadows.create_obstacle("dur_tilepuzzle_frontbarrier");
			}
		}else{			
			// Outside the dreamworld the barrier is always removed, whatever the quest states.
			ScriptShadows.remove_obstacle("dur_tilepuzzle_frontbarrier");
		}
	}
}
