using UnityEngine;

/// <summary>
/// Dialogue NPC that reacts to nothing but interaction.
/// </summary>
public class ch5_korshak : ActorScript
{
    public override void OnInteract()
    {
        ScriptShadows.start_dialogue("dialogue_korshak", true);
    }

    public override void OnHit(float damage)
    {
        // Silence is golden.
    }

    public override void OnDeath()
    {
        // Another of those pointless bodies.
    }
}
