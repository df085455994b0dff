/*
 * Runs a one-time spawn sequence for three enemies when the player first enters this trigger. A
 * coroutine moves the camera to a helper point, then fades in the mage and then the two priests
 * with a spawn effect on each. It then sets all three to attack and chase the player. The actors
 * start disabled by the ruins start box, and this sequence is where they are enabled again.
 */
using System.Collections;
using UnityEngine;

public class ch2_ru_sebekan_trigger : Trigger
{
   /// <summary>
   /// Set on the first player entry so that later entries through the same trigger instance do not
   /// start the sequence again.
   /// </summary>
   private bool m_entered;

	public ch2_ru_sebekan_trigger()
	{

	}

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
            if (!m_entered)
            {
                m_entered = true;
                Game.DoCoroutine(SebekanSpawnCs());
            }
		}
	}

    /// <summary>
    /// Timeline from the start: at 0.5 s the camera transition begins, at 1.5 s the mage appears,
    /// and at 2.5 s both priests appear and all three are set to attack the player.
    /// </summary>
    public IEnumerator SebekanSpawnCs()
    {
        // spawn sebekan
        yield return new WaitForSeconds(0.5f);
        Script.camera.cameraTransition("sebekan_cam_helper", 1, 3, 1, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(1);
        Script.actor.enableActor(true, "sebekan_mage_ruins");
        Script.actor.fadeIn("sebekan_mage_ruins", 1.0f);
        Script.fx.spawnFXOnActor("fx_sebekan_spawn_spawner", "sebekan_mage_ruins", false);
        yield return new WaitForSeconds(1);
        Script.actor.enableActor(true, "sebekan_priest_ruins_01");
        Script.actor.enableActor(true, "sebekan_priest_ruins_02");
        Script.actor.fadeIn("sebekan_priest_ruins_01", 1.0f);
        Script.actor.fadeIn("sebekan_priest_ruins_02", 1.0f);
        Script.fx.spawnFXOnActor("fx_sebekan_spawn_spawner", "sebekan_priest_ruins_01", false);
        Script.fx.spawnFXOnActor("fx_sebekan_spawn_spawner", "sebekan_priest_ruins_02", false);
        Script.actor.attackPlayer("sebekan_mage_ruins");
        Script.actor.attackPlayer("sebekan_priest_ruins_01");
        Script.actor.attackPlayer("sebekan_priest_ruins_02");

        // Each spawned actor is retargeted at the player with a chase distance of 20, set after
        // attackPlayer has already been called for all three.
        AIController seb1 = Script.actor.getActor("sebekan_mage_ruins") as AIController;
        seb1.SetTarget(Game.player, true);
        seb1.chaseDistance = 20.0f;

        AIController seb2 = Script.actor.getActor("sebekan_priest_ruins_01") as AIController;
        seb2.SetTarget(Game.player, true);
        seb2.chaseDistance = 20.0f;

        AIController seb3 = Script.actor.getActor("sebekan_priest_ruins_02") as AIController;
        seb3.SetTarget(Game.player, true);
        seb3.chaseDistance = 20.0f;
    }
}
