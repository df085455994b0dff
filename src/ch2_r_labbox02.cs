/*
 * A one-shot cutscene trigger. On the player's first entry it starts a timed coroutine that moves
 * the camera to a summoned cutscene skeleton and then back to the lab door. It then swaps in the
 * fighting skeleton, blocks the second lab door, closes the cage, advances the ruins quest and
 * starts the boss music. m_entered is set before the coroutine starts, so entering again during
 * the sequence does not start a second one.
 */
using UnityEngine;
using System.Collections;

public class ch2_r_labbox02 : Trigger 
{
    private bool m_entered = false;

    public ch2_r_labbox02()
    {
    }
    
    public void OnTriggerEnter(Collider col)
    {
        if (!m_entered && IsPlayerTag(col))
        {
                m_entered = true;

                Game.DoCoroutine(BoneDemonSummon());
        }
    }
    public IEnumerator BoneDemonSummon()
    {
		yield return new WaitForSeconds(0.5f);
        Script.camera.cameraTransition("bone_demon_cam_helper", 1, 7, 0.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(1.0f);
		yield return new WaitForSeconds(0.5f);
        // The cutscene skeleton appears 2 seconds after entry (0.5 + 1.0 + 0.5).
        Script.actor.summon("mercurial_skeleton_ruins_cutscene");	
        yield return new WaitForSeconds(6.0f);
        Script.camera.cameraTransition("lab_door_cam_helper", 1, 2, 0.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(1.0f);
		// Swaps the cutscene copy of the skeleton for the copy that fights.
		Script.actor.enableActor(false, "mercurial_skeleton_ruins_cutscene");
		Script.actor.enableActor(true, "mercurial_skeleton_ruins");
		ScriptShadows.create_obstacle("ch2_r_labdoor02_kolizia");
		Script.playHelperAnimation("lab_cage_door", "close");
		Script.fx.spawnFX("fx_door_close_spawner", "lab_gate_helper");
		yield return new WaitForSeconds(2.5f);
		Script.quest.setQuestState("quest_ruins", 5);
		Script.quest.setQuestActive("quest_ruins", true);
		// The main1_5B step is set only when eria is an enabled player.
		if (ScriptShadows.is_enabled_player("eria"))
		{
			Script.quest.setQuestState("main1_5B", 4);
		}
		MusicPlayer.Play("bossfight_bone_demon");
		yield return new WaitForSeconds(2.0f);
        // The bark comes 13.5 seconds after entry: 0.5 + 1.0 + 0.5 + 6.0 + 1.0 + 2.5 + 2.0.
        ScriptShadows.bark(PlayerController.BarkType.BARK_MONSTER_NEW); 
	}
    
}
