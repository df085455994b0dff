/*
 * Starts the configured music scenario when a collider tagged "player" enters the trigger.
 */
using UnityEngine;

public class play_music : Trigger
{
	public string musicScenario;

	public virtual void OnTriggerEnter(Collider col)
	{
		if (col.tag == "player")
		{
			PlayMusic();
		}
	}

	protected void PlayMusic()
	{
		MusicPlayer.Play(musicScenario);
	}
}
