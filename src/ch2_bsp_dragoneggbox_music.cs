/*
 * Keeps the silence scenario playing while the player stays inside and switches back to common on
 * exit. CurrentScenario is compared first, so Play is not called again on every stay frame.
 */
using UnityEngine;
public class ch2_bsp_dragoneggbox_music : Trigger
{
	public void OnTriggerStay(Collider col)
	{
		if ((IsPlayerTag(col) && ((MusicPlayer.CurrentScenario != MusicPlayer.GetScenario(silenceMusicScenario)))))
		{
			MusicPlayer.Play(silenceMusicScenario);
		}
	}
	
	public void OnTriggerExit(Collider col)
	{
		if ((IsPlayerTag(col) && ((MusicPlayer.CurrentScenario != MusicPlayer.GetScenario(commonMusicScenario)))))
		{
			MusicPlayer.Play(commonMusicScenario);
		}
	}
	
	public const string silenceMusicScenario = "silence";
	
	public const string commonMusicScenario = "common";
}
