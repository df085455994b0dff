/// <summary>
/// Start runs OnEnter (map_entering with "#2564", "travel_check" set to 7), then OnPostEnter, which
/// restores the glade from quest values. The riddlestone is interactable only while "side4_101" is
/// below 6 and "ch4_staff_visible" is not 2. The staff is shown and interactable exactly when
/// "ch4_staff_visible" is 2. The four archon actors are always made non-hostile and disabled, and
/// "medlar_barrier" is turned off, so every entry starts with them inactive.
/// </summary>
public class ch3_glade_mapscript : MapScript
{
    public override void Start()
    {
        base.Start();
        ch3_glade_mapscript.OnEnter();
        ch3_glade_mapscript.OnPostEnter();
    }

    public static void OnEnter()
    {
        ScriptShadows.map_entering("#2564");
        Script.quest.setQuestHelperState("travel_check", 7);
    }

    public static void OnPostEnter()
    {
        if (Script.quest.getQuestState("side4_101") < 6 && Script.quest.getQuestHelperState("ch4_staff_visible") != 2)
        {
            ScriptShadows.enable_interaction("ch4_gl_riddlestone");
        }
        else
        {
            ScriptShadows.disable_interaction("ch4_gl_riddlestone");
        }
        if (Script.quest.getQuestHelperState("ch4_staff_visible") == 2)
        {
            ScriptShadows.show_object("ch4_gl_staff");
            ScriptShadows.enable_interaction("ch4_gl_staff");
        }
        else
        {
            ScriptShadows.hide_object("ch4_gl_staff");
            ScriptShadows.disable_interaction("ch4_gl_staff");
        }
        Script.actor.makeHostile("medlar_enemy", false);
        Script.actor.makeHostile("shaman", false);
        Script.actor.makeHostile("priest", false);
        Script.actor.makeHostile("berserker", false);
        Script.actor.enableActor(false, "medlar_enemy");
        Script.actor.enableActor(false, "shaman");
        Script.actor.enableActor(false, "priest");
        Script.actor.enableActor(false, "berserker");
        Script.actor.setNavMeshObstacleEnabled("medlar_barrier", false);
    }
}
