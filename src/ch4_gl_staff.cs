/// <summary>
/// Interacting picks up the staff: it sets "ch4_staff_visible" to 1, so the glade script keeps it
/// hidden on later entries, then hides and disables it. It adds item "special_laststaff", sends the
/// THE_LAST_GREYCLAWS_STAFF network event and starts "dialogue_glade_archon".
/// </summary>
public class ch4_gl_staff : ObjectScript
{
    public override void OnInteract()
    {
        Script.quest.setQuestHelperState("ch4_staff_visible", 1);
        ScriptShadows.hide_object("ch4_gl_staff");
        ScriptShadows.disable_interaction("ch4_gl_staff");
        ScriptShadows.add_item("special_laststaff", string.Empty, null, false);
        ShadowNetwork.SendEvent(ShadowNetwork.EventType.THE_LAST_GREYCLAWS_STAFF, NetworkManager.EventValueOp.Add, new object[0]);
        ScriptShadows.start_dialogue("dialogue_glade_archon", true);
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
