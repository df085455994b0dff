/// <summary>
/// On interaction, starts "dialogue_krek" at once if "zaar_meta" is the current player; otherwise,
/// if that character is enabled and alive, switches to it first, and else does nothing. Hits and
/// death do nothing.
/// </summary>
public class ch3_dur_krek6 : ActorScript
{
    public override void OnInteract()
    {
        if (ScriptShadows.is_player("zaar_meta"))
        {
            ScriptShadows.start_dialogue("dialogue_krek", true);
            return;
        }
        if (ScriptShadows.is_player_enabled_alive("zaar_meta"))
        {
            ScriptShadows.switch_to_player("zaar_meta", false);
            ScriptShadows.start_dialogue("dialogue_krek", true);
        }
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
