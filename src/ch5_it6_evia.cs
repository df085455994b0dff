/*
 * When this Evia actor dies, the music returns to common and the past Evia dialogue starts, the
 * same one ch5_it6_chamber_of_time_trigger opens.
 */
using UnityEngine;

public class ch5_it6_evia : ActorScript
{
    public override void OnInteract()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
        MusicPlayer.Play("common");
        Script.dialogue.startDialogue("dialogue_it6_past_evia", true, true);
    }

    public static void Bark() {

    }
}
