/// <summary>
/// Interacting starts dialogue "dialogue_langdak"; hits and death do nothing.
/// </summary>
public class ch3_dur_langdak : ActorScript
{
    public override void OnInteract()
    {
        ScriptShadows.start_dialogue("dialogue_langdak", true);
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
