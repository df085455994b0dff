/// <summary>
/// Plays the talk at the south gate and opens it. Start leads to Start01, which enables ch6_krenze
/// at south_gate_krenze_point before his line. Start01Cs hides the dialogue and runs GateOpen,
/// which turns off the gate's nav-mesh obstacle, plays both gate animations and a sound between
/// waits of 0.5 and 2 seconds. GateOpen then calls Start02 to show the dialogue again, and Start03
/// disables ch6_krenze before the closing line.
/// </summary>
public static class dialogue_nomadscampdes_south_gate
{
    public static void Start()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100049", "#61100", "#111", Start01);
    }
    public static void Start01()
    {
        Script.actor.enableActor(true, "ch6_krenze");
        Script.actor.actorTeleport("ch6_krenze", "south_gate_krenze_point");
        ScriptShadows.follow_actor("ch6_krenze");
        ScriptShadows.dialogue_init_add_question("#100042", "#61101", "#111", Start01Cs);
    }
    public static void Start01Cs()
    {
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(GateOpen());
    }
    public static System.Collections.IEnumerator GateOpen()
    {
        ScriptShadows.follow_actor("ch6_ncd_southgate");
        yield return new UnityEngine.WaitForSeconds(0.5f);
        Script.actor.setNavMeshObstacleEnabled("south_gate_obstacle", false);
        Script.playHelperAnimation("southgate01", "open");
        Script.playHelperAnimation("southgate02", "open");
        Script.fx.spawnFX("sfx_metal_door_nomands_camp_southgate", "ch2_box_southgate_gatehelper", false);
        yield return new UnityEngine.WaitForSeconds(2);
        // Called straight from the coroutine about 2.5 seconds after Start01Cs. Start02 calls
        // show_dialogue because Start01Cs had hidden the dialogue.
        Start02();
    }
    public static void Start02()
    {
        ScriptShadows.show_dialogue();
        ScriptShadows.follow_actor("ch6_krenze");
        ScriptShadows.dialogue_init_add_question("#100042", "#61102", "#111", Start03);
    }
    public static void Start03()
    {
        Script.actor.enableActor(false, "ch6_krenze");
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100049", "#61103", "#111", End);
    }
    public static void End()
    {
        Script.dialogue.endDialogue(true);
    }
}
