/*
 * While the player stays in the zone and quest side5_101 is neither at state 15 nor failed,
 * silence music plays and a scary effect spawns once. Leaving under the same quest conditions
 * switches back to common music.
 */
using UnityEngine;

public class ch5_it7_before_bf_trigger : Trigger
{
	public const string silenceMusicScenario = "silence";
	public const string commonMusicScenario = "common";

	/// <summary>
	/// Kept per trigger instance: the effect never spawns again, even after leaving and entering
	/// again.
	/// </summary>
	private bool _scarySoundSpawned = false;

	public void OnTriggerStay(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestState("side5_101") != 15 && !Script.quest.isQuestFailed(("side5_101")))
        {
			if (MusicPlayer.CurrentScenario != MusicPlayer.GetScenario(silenceMusicScenario))
            	MusicPlayer.Play(silenceMusicScenario);

			if (!_scarySoundSpawned)
			{
				_scarySoundSpawned = true;
				Script.fx.spawnFX("fx_spawner_draconite_scary", "it7_wardragon_player_point");
			}
        }
    }

    public void OnTriggerExit(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestState("side5_101") != 15 && !Script.quest.isQuestFailed(("side5_101")) && !(MusicPlayer.CurrentScenario == MusicPlayer.GetScenario(commonMusicScenario)))
        {
            MusicPlayer.Play(commonMusicScenario);
        }
    }
}
