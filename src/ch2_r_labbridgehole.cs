/*
 * A bridge socket. If the player holds the gold fuse when using it, it plays the bridge and
 * mechanism effects and consumes the fuse; six seconds later it removes the tomb bridge obstacle
 * and sets the bridge helper state to 2. Without the fuse, using it does nothing.
 */
using UnityEngine;

public class ch2_r_labbridgehole : ObjectScript
{
	public ch2_r_labbridgehole ()
	{
	}

	public override void OnInteract ()
	{
		if (ScriptShadows.has_item("special_fusegold"))
		{
			Script.playHelperAnimation("lab_bridge", "pullout");
			Script.fx.spawnFX("fx_it_bridge_sound_spawner", "ch2_r_travelpoint_imptomb_flag");
			ScriptShadows.disable_interaction("ch2_r_labbridgehole");
			ScriptShadows.remove_item("special_fusegold");
			// Plays "open" on each child that carries an ObjectAnimator and skips the others.
			foreach (Transform child in transform)
			{
				if (child.GetComponent<ObjectAnimator>() != null)
				{
					child.GetComponent<ObjectAnimator>().PlayAnimation("open", true);			
				}
			}
			Script.fx.spawnFXOnActor("fx_mechanism_sound_spawner", m_object);
			Script.CallWithDelay(6.0f, Kolizia01hh);
		}		
	}
    
	
	
	public static void Kolizia01hh()
	{
		ScriptShadows.remove_obstacle("ch2_r_tombbridge_kolizia");
		ScriptShadows.disable_interaction("ch2_r_labbridgehole");
		Script.quest.setQuestHelperState("ch2_r_bridge", 2);
	}

    public override void OnHit(float damage)
    {
    }
    public override void OnDeath()
    {
    }
}
