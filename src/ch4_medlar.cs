public class ch4_medlar : ActorScript
{
    /// <summary>
    /// Raises the interact event.
    /// </summary>
    public override void OnInteract()
    {
        // Talking to Medlar always opens the same conversation.
        ScriptShadows.start_dialogue("dialogue_kyallisar_medlar", true); 
    }

    /// <summary>
    /// Raises the hit event.
    /// </summary>
    /// <param name="damage">Damage.</param>
    public override void OnHit(float damage)
    {

    }

    /// <summary>
    /// Raises the death event.
    /// </summary>
    public override void OnDeath()
    {

    }
}
