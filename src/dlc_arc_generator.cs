/*
 * Runs the generator that takes the fuse. Once the fuse helper state is 2, the generator shows as
 * running. The first interaction sets that state, unlocks the six lightning levers and starts the
 * running visuals. Start rebuilds those visuals when the object loads, and StartAnimation plays
 * them live after the interaction. Both paths play the "open" animation on every child that has an
 * ObjectAnimator and spawn the generator sound.
 */
using System.Collections; 
using System.Collections.Generic; 
using UnityEngine; 

public class dlc_arc_generator : ObjectScript 
{
	public override void Start()
	{
		base.Start();
		// State 2 means the fuse was placed earlier, so the running look is rebuilt here without
		// the one-second delay that StartAnimation uses.
		if(Script.quest.getQuestHelperState("dlc_arc_fuse_placed") == 2)
		{
			foreach(Transform child in transform)
			{
				if(child.GetComponent<ObjectAnimator>() != null)
				{
					child.GetComponent<ObjectAnimator>().PlayAnimation("open", true);
				}
			}
			Script.fx.spawnFXOnActor("fx_generator_sound_spawner", m_object);
		}
	}
	
	public override void OnInteract()
	{
		if(Script.quest.getQuestHelperState("dlc_arc_fuse_placed") != 2)
		{
			// The fuse item is removed only if the player holds it; the placement steps below run
			// either way.
			if(ScriptShadows.has_item("special_dlc_arc_fuse"))
			{
				ScriptShadows.remove_item("special_dlc_arc_fuse", 1);
			}
			Script.quest.setQuestHelperState("dlc_arc_fuse_placed", 2);
			Script.obj.makeInteractable("dlc_arc_lightning_lever_01", true);
			Script.obj.makeInteractable("dlc_arc_lightning_lever_02", true);
			Script.obj.makeInteractable("dlc_arc_lightning_lever_03", true);
			Script.obj.makeInteractable("dlc_arc_lightning_lever_04", true);
			Script.obj.makeInteractable("dlc_arc_lightning_lever_05", true);
			Script.obj.makeInteractable("dlc_arc_lightning_lever_06", true);
			// Switching off its own interaction stops a second interaction from running this
			// branch again while the coroutine waits.
			Script.obj.makeInteractable(m_object, false);
			Game.DoCoroutine(StartAnimation());
		}
		else
		{
			// The fuse is already placed, so interaction is only switched off.
			Script.obj.makeInteractable(m_object, false);
		}
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
	
	public IEnumerator StartAnimation()
	{
		// The one-second wait comes before the sound and the animation, so they start after the
		// lever unlock above.
		yield return new WaitForSeconds(1.0f);
		Script.fx.spawnFXOnActor("fx_generator_sound_spawner", m_object);
		foreach(Transform child in transform)
		{
			if(child.GetComponent<ObjectAnimator>() != null)
			{
				child.GetComponent<ObjectAnimator>().PlayAnimation("open", true);
			}
		}
	}
	
	
	
}
