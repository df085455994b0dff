/// <summary>
/// On death the player plays the sub-boss-dead bark; hits and interaction are ignored.
/// </summary>
public class werewolf_01 : ActorScript
{
    public override void OnDeath()
    {
        ScriptShadows.bark(PlayerController.BarkType.BARK_SUBBOSS_DEAD);
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
    }
}
