/*
 * On the first player entry this starts the boss fight. It pins the camera, makes the scaffolds
 * interactable and destroyable, and walks the player to the entry point. After 3 seconds both
 * gates close with their obstacles, an effect and the boss music. After 5 seconds both bosses are
 * set to attack the player, platform targeting is turned on and, if zaar_meta has been learned,
 * three barks play. BossfightStarted exposes the flag to the autosave trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch2_out_bossfight_start : Trigger
{
    public ObjectController[] scafolds;
    /// <summary>
    /// Never cleared, so the fight can start only once per instance.
    /// </summary>
    protected bool m_bossfightStarted = false;

	public void OnTriggerEnter (Collider col)
	{
		if ( !IsPlayerTag( col ) )
			return;

        if (!m_bossfightStarted)
        {
            m_bossfightStarted = true;
            Script.camera.cameraPin("bossfight_cam_pin", 50f, 0.4f, 0f, 0.35f);
            // Both coroutines start together, so the doors close at 3 seconds and the fighters
            // activate at 5 seconds.
            StartCoroutine(EnableFighters(5));
            StartCoroutine(CloseDoors(3));

            for (int i = 0; i < scafolds.Length; i++)
            {
                if (scafolds[i] != null)
                {
                    MakeObjectAttackable(scafolds[i], true);
                }
            }

            Script.actor.movePlayerTo("bossfight_player_enter", null, true, true);
        }
	}

    private void MakeObjectAttackable(ObjectController o, bool attackable)
    {
        o.isInteractable = attackable;
        o.destroyable = attackable;
    }

    private IEnumerator CloseDoors(float delay)
	{		
		yield return new WaitForSeconds(delay);
		Script.cutscene.playObjectAnimations("enter_gate_animator", "close");
		Script.cutscene.playObjectAnimations("leave_gate_animator", "close");
		Script.actor.setNavMeshObstacleEnabled("ch2_out_bf_enter_obstacle", true);
		Script.actor.setNavMeshObstacleEnabled("ch2_out_bf_leave_obstacle", true);		
		Script.fx.spawnFX("fx_spawner_bf_start", "bossfight_player_enter", false);
		MusicPlayer.Play("boss_outlands");
	}
	
	private IEnumerator EnableFighters(float delay)
	{		
		yield return new WaitForSeconds(delay);
		// Each boss's attack mask is set to the player alone.
		Script.actor.setAttackMask("boss_archer",new string[]{"player"});
		Script.actor.setAttackMask("boss_melee",new string[]{"player"});

        ch2_out_bossfight_shooter shooterScript = Script.actor.getActor("boss_archer").transform.GetComponent<ch2_out_bossfight_shooter>();
        // If the archer actor has no shooter component, the platforms stay untargetable.
        if (shooterScript)
        {
            shooterScript.OnFightBegin();
        }

        if(ScriptShadows.is_learned_player("zaar_meta"))
        {
            Script.showBark(Game.player, 20300, 2, false, false, VoiceoverManager.Priority.High, null, true, true);
            Script.showBark(Game.player, 20301, 2, false, false, VoiceoverManager.Priority.High, null, true, true);
            Script.showBark(Game.player, 20302, 2, false, false, VoiceoverManager.Priority.High, null, true, true);
        }
	}

    public bool BossfightStarted
    {
        get { return m_bossfightStarted; }
    }
}
