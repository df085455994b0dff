/*
 * Each interaction with this door shows one of three player popups, chosen at random.
 */
using System;
using Random = UnityEngine.Random;

public class ch4_pr_celldoor : ObjectScript
{
    override public void OnHit(float damage)
    {
    }
    override public void OnDeath()
    {
    }
    override public void OnInteract()
    {  
        // The integer form of Random.Range excludes its upper bound, so this yields 1, 2 or 3,
        // each with equal chance and each mapped to one popup.
        switch (UnityEngine.Random.Range(1, 4))
        {
            case 1:
                ScriptShadows.add_player_popup( "#12681", 1.0f, VoiceoverManager.Priority.High );
                break;
            case 2:
                ScriptShadows.add_player_popup( "#12682", 1.0f, VoiceoverManager.Priority.High );
                break;
            case 3:
                ScriptShadows.add_player_popup( "#12683", 1.0f, VoiceoverManager.Priority.High );
                break;
            default:
                break;
        }
    }
}
