/// <summary>
/// On interaction, gives the note_dispatch06 item, disables this actor and makes it
/// non-interactable; hits and death do nothing.
/// </summary>
public class ch3_tw2_dispatch_06 : ObjectScript
{
    public override void OnInteract()
    {
        ScriptShadows.add_item("note_dispatch06", string.Empty);
        ScriptShadows.disable_actor("ch3_tw2_dispatch_06");
        Script.obj.makeInteractable(m_object, false);
    }
    public override void OnHit(float damage){}
    public override void OnDeath(){}
}
