/*
 * Decides what the gate guard says from quest state and, on one branch, opens the gate through a
 * short camera sequence. Start picks one of three openings. Only the ch3exitgate branch leads
 * through GateOpen01 and GateOpen02, whose 3-second wait then calls GateOpen03 to record the open
 * gate, clear its collision and make the travel point interactable.
 */
using UnityEngine;


public class dialogue_gateguardtaymuria
{
	public static void Start()
    {
        // Order matters here: main3_1 at state 2 is tested first, so the gate does not open while
        // it holds, even if ch3exitgate is 2. Any other combination without ch3exitgate at 2 gets
        // the #6333 line.
        if (Script.quest.getQuestState("main3_1") == 2)
        {
            ScriptShadows.follow_actor("ch3_bc_gateguardtaymuria");
            ScriptShadows.dialogue_init("#100052", "#6330");
            ScriptShadows.dialogue_add_question("#111", "End");
        }
        else if (Script.quest.getQuestHelperState("ch3exitgate") == 2)
        {
            ScriptShadows.follow_player();
            ScriptShadows.dialogue_init("#100049", "#6331");
            ScriptShadows.dialogue_add_question("#111", "GateOpen01");
        }
        else
        {
            ScriptShadows.follow_actor("ch3_bc_gateguardtaymuria");
            ScriptShadows.dialogue_init("#100052", "#6333");
            ScriptShadows.dialogue_add_question("#111", "End");
        }
    }

    public static void GateOpen01()
    {
        ScriptShadows.follow_actor("ch3_bc_gateguardtaymuria");
        ScriptShadows.dialogue_init("#100052", "#6332");
        ScriptShadows.dialogue_add_question("#111", "GateOpen02");
    }

    public static void GateOpen02()
    {
        Script.dialogue.hideDialogue();
        ScriptShadows.follow_actor("ch3_bc_taygatecamerahelper");
        Script.playHelperAnimation("ch3_bc_taymuriagate_left", "open");
        Script.playHelperAnimation("ch3_bc_taymuriagate_right", "open");
        Script.fx.spawnFX("fx_gate_big_close_spawner", "ch3_bc_taygatecamerahelper", true);
        ScriptShadows.wait(3.0f, "dialogue_gateguardtaymuria", "GateOpen03");
    }

     public static void GateOpen03()
    {
        Script.quest.setQuestHelperState("ch3_bc_taymuriagateopened", 2);
        ScriptShadows.remove_obstacle("ch3_bc_taymuriagate_kolizia");
        Script.obj.makeInteractable("ch3_bc_travelpoint_twilds", true);
        Script.dialogue.endDialogue(true);
    }

    public static void End()
    {
        Script.dialogue.endDialogue(true);
    }
}
