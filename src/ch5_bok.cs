using UnityEngine;

/// <summary>
/// Dialogue NPC; hits and death are deliberately ignored.
/// </summary>
public class ch5_bok : ActorScript
{
    public override void OnInteract()
    {
        ScriptShadows.start_dialogue("dialogue_bok", true);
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
