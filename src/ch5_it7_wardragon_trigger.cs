/*
 * On the player's first entry, switches to silence music unless it is already playing, then starts
 * the war dragon dialogue. Later entries do nothing.
 */
using UnityEngine;

public class ch5_it7_wardragon_trigger : Trigger
{
    public const string silenceMusicScenario = "silence";

    private bool m_entered;

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && !m_entered)
        {
            m_entered = true;
            
			if (MusicPlayer.CurrentScenario != MusicPlayer.GetScenario(silenceMusicScenario))
            	MusicPlayer.Play(silenceMusicScenario);
				
			Script.dialogue.startDialogue("dialogue_it7_wardragon");
        }
    }
}
