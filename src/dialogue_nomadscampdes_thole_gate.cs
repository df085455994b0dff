/// <summary>
/// Plays the talk at the Thole gate, opens it and records that it is open. Start picks the first
/// speaker by whether darius_meta is learned. Start01 leads to Start02, which enables ch6_krenze at
/// thole_gate_krenze_point. Start02Cs hides the dialogue and runs GateOpen. After 0.5 seconds
/// GateOpen sets ch6_thole_gate_open to 2 and plays both gate animations, and after 2 more it calls
/// Start03 to show the dialogue again. Start04 disables ch6_krenze and picks the last speaker:
/// kalig_meta, then evia_meta, otherwise a third.
/// </summary>
public static class dialogue_nomadscampdes_thole_gate
{
    public static void Start()
    {
        ScriptShadows.follow_player();
        // Both branches continue to Start01; only the speaker and text differ.
        if (ScriptShadows.is_learned_player("darius_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100057", "#61104", "#111", Start01);
        }

        else
        {
            ScriptShadows.dialogue_init_add_question("#100058", "#61105", "#111", Start01);
        }
    }
    public static void Start01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100043", "#61106", "#111", Start02);
    }
    public static void Start02()
    {
        Script.actor.enableActor(true, "ch6_krenze");
        Script.actor.actorTeleport("ch6_krenze", "thole_gate_krenze_point");
        ScriptShadows.follow_actor("ch6_krenze");
        ScriptShadows.dialogue_init_add_question("#100042", "#61107", "#111", Start02Cs);
    }
    public static void Start02Cs()
    {
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(GateOpen());
    }
    public static System.Collections.IEnumerator GateOpen()
    {
        ScriptShadows.follow_actor("ch6_ncd_tholegate");
        yield return new UnityEngine.WaitForSeconds(0.5f);
        // The helper is set 0.5 seconds into GateOpen, before the animations start and before
        // Start03 reopens the dialogue.
        Script.quest.setQuestHelperState("ch6_thole_gate_open", 2);
        Script.playHelperAnimation("tholegate01", "open");
        Script.playHelperAnimation("tholegate02", "open");
        yield return new UnityEngine.WaitForSeconds(2);
        // Like Start02 in the south gate talk, Start03 calls show_dialogue because Start02Cs hid
        // it.
        Start03();
    }
    public static void Start03()
    {
        ScriptShadows.show_dialogue();
        ScriptShadows.follow_actor("ch6_krenze");
        ScriptShadows.dialogue_init_add_question("#100042", "#61108", "#111", Start04);
    }
    public static void Start04()
    {
        Script.actor.enableActor(false, "ch6_krenze");
        ScriptShadows.follow_player();
        if (ScriptShadows.is_learned_player("kalig_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100027", "#61109", "#21001", End);
        }
        else if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100001", "#61110", "#21001", End);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100022", "#61111", "#21001", End);
        }
    }
    public static void End()
    {
        Script.dialogue.endDialogue(true);
    }
}
