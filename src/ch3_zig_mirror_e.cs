/// <summary>
/// Drives the east ziggurat mirror, which cycles through quest helper states 1, 2 and 3. OnInteract
/// plays a rotation, disables interaction, writes the next state (1 to 2, then 2 and 3 alternating)
/// and names Mirror_E_Disable in a wait call. That static method re-enables interaction and
/// re-evaluates the doubt travel point (east 3 with south 3) and the sunstone chest (east 2 with
/// north 3). main3_13 steps from 4, 6 or 8 up to the next odd value when the pair opens and back
/// when it closes, and InitialCheck restores the pose after a map load.
/// </summary>
public class ch3_zig_mirror_e : ObjectScript
{
    /// <summary>
    /// Per-instance flag, not saved in quest state, so OnClickOnce runs on the first click after
    /// each load; its own check only lets main3_13 go from 3 to 4.
    /// </summary>
    private bool m_clickOnce;
    private ObjectAnimator m_mirrorAnimator;
    public override void Awake()
    {
        base.Awake();
        m_mirrorAnimator = GetComponent<ObjectAnimator>();
    }

    public void InitialCheck()
    {
        if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_e") == 1)
        {
            RotateMirror("awake");
        }
        if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_e") == 2)
        {
            RotateMirror("right");
        }
        if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_e") == 3)
        {
            RotateMirror("left");
        }
    }

    private void RotateMirror(string state)
    {
        // 'initial' gets the small rotation effect, 'awake' none, and every other state the larger
        // one; the state name is also the animation played.
        if (state == "initial")
        {
            Script.fx.spawnFXOnActor("fx_spawner_mirror_rotate_small", m_object.uniqueName, false);
        }
        else if (state != "awake")
        {
            Script.fx.spawnFXOnActor("fx_spawner_mirror_rotate_much", m_object.uniqueName, false);
        }
        if (m_mirrorAnimator)
        {
            m_mirrorAnimator.PlayAnimation(state, true);
        }
        else
        {
        }
    }

    public override void OnInteract()
    {
        if (!m_clickOnce)
        {
            m_clickOnce = true;
            OnClickOnce();
        }
        // The else-if chain stops at the first match, so one click moves exactly one step even
        // though each branch writes the state. The first rotation passes 1.0f to wait and later
        // ones 2.0f.
        if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_e") == 1)
        {
            RotateMirror("initial");
            ScriptShadows.disable_interaction("ch3_zig_mirror_e");
            Script.quest.setQuestHelperState("ch3_ziggurat_mirror_e", 2);
            ScriptShadows.wait(1.0f, "ch3_zig_mirror_e", "Mirror_E_Disable");
        }
        else if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_e") == 2)
        {
            RotateMirror("left");
            ScriptShadows.disable_interaction("ch3_zig_mirror_e");
            Script.quest.setQuestHelperState("ch3_ziggurat_mirror_e", 3);
            ScriptShadows.wait(2.0f, "ch3_zig_mirror_e", "Mirror_E_Disable");
        }
        else if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_e") == 3)
        {
            RotateMirror("right");
            ScriptShadows.disable_interaction("ch3_zig_mirror_e");
            Script.quest.setQuestHelperState("ch3_ziggurat_mirror_e", 2);
            ScriptShadows.wait(2.0f, "ch3_zig_mirror_e", "Mirror_E_Disable");
        }
    }

    public static void Mirror_E_Disable()
    {
        ScriptShadows.enable_interaction("ch3_zig_mirror_e");
        if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_e") == 3 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 3)
        {
            ScriptShadows.enable_actor("ch3_zig_travelpoint_doubt");
            ScriptShadows.start_particle("534 O_Deavour_DemonicVortex01");
            ScriptShadows.start_particle("533 O_Deavour_DemonBlastInit5");

            // Only odd targets are written, and only from the even value below each, so opening
            // again leaves an already odd state alone.
            if (Script.quest.getQuestState("main3_13") == 4) Script.quest.setQuestState("main3_13", 5);
            else if (Script.quest.getQuestState("main3_13") == 6) Script.quest.setQuestState("main3_13", 7);
            else if (Script.quest.getQuestState("main3_13") == 8) Script.quest.setQuestState("main3_13", 9);
        }
        else
        {
            ScriptShadows.disable_actor("ch3_zig_travelpoint_doubt");
            ScriptShadows.stop_particle("534 O_Deavour_DemonicVortex01");
            ScriptShadows.stop_particle("533 O_Deavour_DemonBlastInit5");
            // The step is undone only if west is not 2, north is not 2 and the anger pair (west 3,
            // south 2) is not set.
            if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") != 2 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_n") != 2 && !(Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 3 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 2))
            {
                if (Script.quest.getQuestState("main3_13") == 5) Script.quest.setQuestState("main3_13", 4);
                else if (Script.quest.getQuestState("main3_13") == 7) Script.quest.setQuestState("main3_13", 6);
                else if (Script.quest.getQuestState("main3_13") == 9) Script.quest.setQuestState("main3_13", 8);
            }
            // The chest needs east at 2 and north at 3, the same rule OnPostEnter applies on load.
            if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_e") == 2 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_n") == 3)
            {
                Script.enableHelper("special_sunstone_chest", true);
            }
            else
            {
                Script.enableHelper("special_sunstone_chest", false);
            }
        }
    }
    public void OnClickOnce()
    {
        if (Script.quest.getQuestState("main3_13") == 3)
        {
            Script.quest.setQuestState("main3_13", 4);
        }
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
