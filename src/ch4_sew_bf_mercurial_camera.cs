/*
 * Pins the camera to the boss-fight helper when the player enters while the fight state is 2. On
 * exit it releases the camera, but only once "ch4_sw2_demon_boss_killed" is 2.
 */
using UnityEngine;

public class ch4_sew_bf_mercurial_camera : Trigger
{
	/// <summary>
	/// Set on every player entry and cleared only by an exit after the boss is killed, so earlier
	/// exits leave the camera pinned.
	/// </summary>
	private bool m_inside = false;

	public void OnTriggerEnter(Collider col)
	{
		if (!IsPlayerTag(col)) return;

		m_inside = true;

		// We are inside boss area
		if (Script.quest.getQuestHelperState("ch4_sew2_demon_bossfight") == 2)
		{
			Script.camera.cameraPin("demon_boss_fight_helper_camera", 50.0f, 0.6f, 0.0f, 0.3f);
			Script.camera.cameraSetOtherFollower(Game.player.gameObject);
		}
	}

	public void OnTriggerExit(Collider col)
	{
		if (!IsPlayerTag(col)) return;

		if (m_inside)
		{
			if (Script.quest.getQuestHelperState("ch4_sw2_demon_boss_killed") == 2)
			{
				m_inside = false;
				Script.camera.cameraSetOtherFollower(null);
				Script.camera.cameraFollowPlayer();
				Script.camera.cameraReset(null);
			}
		}
	}
}
