/*
 * A floor switch pressed by the player or a pushable boulder. When exactly one of them is on it,
 * the switch goes down and the ruins doors open. When neither is on it, the switch rises and the
 * doors close. The first open and the first close play camera cutscenes through delayed
 * coroutines, and later ones act at once. Entries are ignored in the dreamworld, but exits are
 * not.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch2_out_ruins_door_switch : Trigger
{	
	[System.NonSerialized]
	private bool _playerInside;
	
	[System.NonSerialized]
	private bool _boulderInside;
	
	/// <summary>
	/// The switch starts at 1, becomes 3 after the first open and 2 after the first close. It never
	/// returns to 1 or 3, so only one cutscene of each kind plays.
	/// </summary>
	private int _state = 1;
	
	public void OnTriggerEnter(Collider col)
	{	
		PushableObstacle	po	= col.gameObject.GetComponent<PushableObstacle>();
		
		if(po || IsPlayerTag(col))
		{
            // Only entry is blocked in the dreamworld. OnTriggerExit still clears the flags.
            if (Game.isDreamworld)
                return;
			
			// Case player
			if(IsPlayerTag(col))
			{
				_playerInside = true;
			}
			else if(po != null)
			{
				// A second pushable object entering while a boulder is already in place is
				// ignored.
				if(_boulderInside)
				{
					return;
				}
				
				_boulderInside = true;
			}
			
			// Open first door
			if((_playerInside && !_boulderInside) || (!_playerInside && _boulderInside))
			{
				// Animate switch
				GetComponent<ObjectAnimator>().PlayAnimation("down", true);
				Script.fx.spawnFX("fx_stone_floor_slidein_spawner", "second_door_switch", false);
				
				if(_state == 1)
				{
					_state = 3; // Ok both case
					Script.camera.cameraTransition("o_travelpoint_ruins_flag",1,4,1,1,true,false,true,IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);					
					Game.DoCoroutine(OpenDoorCo());
				}
				else
				{
					Script.playHelperAnimation("ruins_doors_helper", "open");
					Script.fx.spawnFX("fx_door2_open_spawner", "ruins_doors_helper", false);
					Script.obj.makeInteractable("o_travelpoint_ruins", true);
				}
			}
		}
	} // ::OnTriggerEnter
	
	public IEnumerator OpenDoorCo()
    {
		// Waits 1 second before the doors open, then 3 more before the travel point becomes
		// interactable.
		yield return CutsceneWait.WaitForSeconds(1);
        Script.playHelperAnimation("ruins_doors_helper", "open");
		Script.fx.spawnFX("fx_door2_open_spawner", "ruins_doors_helper", false);
		yield return CutsceneWait.WaitForSeconds(3);
		Script.obj.makeInteractable("o_travelpoint_ruins",true);		
	}
	
	public IEnumerator CloseDoorCo()
    {
		yield return CutsceneWait.WaitForSeconds(1);
        Script.playHelperAnimation("ruins_doors_helper", "close");
		Script.fx.spawnFX("fx_door2_close_spawner", "ruins_doors_helper", false);		
		yield return CutsceneWait.WaitForSeconds(3);
		Script.obj.makeInteractable("o_travelpoint_ruins",false);
	}
	
	public void OnTriggerExit(Collider col)
	{
		PushableObstacle	po	= col.gameObject.GetComponent<PushableObstacle>();
		
		if(IsPlayerTag(col) || po)
		{
			if(IsPlayerTag(col))
			{
				_playerInside = false;
			}
			else if(po != null)
			{
				_boulderInside = false;
			}
			
			// The switch rises only when both have left.
			if(!_playerInside && !_boulderInside)
			{
				// Animate switch
				GetComponent<ObjectAnimator>().PlayAnimation("up", true);
				Script.fx.spawnFX("fx_stone_floor_slidein_spawner", "second_door_switch", false);
				
				// Only the first close after the first open goes through the cutscene. From state
				// 2 onward the doors close at once.
				if(_state == 3)
				{
					_state = 2; // Ok both case
					Script.camera.cameraTransition("o_travelpoint_ruins_flag",1,4,1,1,true,false,true,IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
					Game.DoCoroutine(CloseDoorCo());
				}
				else
				{
					Script.playHelperAnimation("ruins_doors_helper", "close");
					Script.fx.spawnFX("fx_door2_close_spawner", "ruins_doors_helper", false);
					Script.obj.makeInteractable("o_travelpoint_ruins", false);
				}
			}
		}
	} // ::OnTriggerExit
}
