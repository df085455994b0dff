/// <summary>
/// Drives the south ziggurat mirror, which takes part in two pairs: anger with west and doubt with
/// east. Clicks cycle helper state 'ch3_ziggurat_mirror_s' from 1 to 2, then between 2 and 3,
/// disabling interaction until Mirror_S_Disable, named in the wait call, turns it back on. That
/// static method evaluates both pairs in turn, enabling the travel point and particles for each one
/// that holds and disabling them otherwise. main3_13 steps from 4, 6 or 8 up to the next odd value
/// on an open and back on a close. Unlike east and north, state 2 poses 'left' and 3 poses 'right'.
/// </summary>
public class ch3_zig_mirror_s : ObjectScript
{
    /// <summary>
    /// Per-instance and unsaved; its OnClickOnce only moves main3_13 from 3 to 4.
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
        if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 1)
        {
            RotateMirror("awake");
        }
        if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 2)
        {
            // South maps 2 to 'left' and 3 to 'right', matching the rotation OnInteract plays when
            // it writes each of those states.
            RotateMirror("left");
        }
        if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 3)
        {
            RotateMirror("right");
        }
    }

    private void RotateMirror(string state)
    {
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
        // Each branch writes the next state, but the else-if chain keeps a click to one step.
        if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 1)
        {
            RotateMirror("initial");
            ScriptShadows.disable_interaction("ch3_zig_mirror_s");
            Script.quest.setQuestHelperState("ch3_ziggurat_mirror_s", 2);
            ScriptShadows.wait(1.0f, "ch3_zig_mirror_s", "Mirror_S_Disable");
        }
        else if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 2)
        {
            RotateMirror("right");
            ScriptShadows.disable_interaction("ch3_zig_mirror_s");
            Script.quest.setQuestHelperState("ch3_ziggurat_mirror_s", 3);
            ScriptShadows.wait(2.0f, "ch3_zig_mirror_s", "Mirror_S_Disable");
        }
        else if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 3)
        {
            RotateMirror("left");
            ScriptShadows.disable_interaction("ch3_zig_mirror_s");
            Script.quest.setQuestHelperState("ch3_ziggurat_mirror_s", 2);
            ScriptShadows.wait(2.0f, "ch3_zig_mirror_s", "Mirror_S_Disable");
        }
    }

    public static void Mirror_S_Disable()
    {
        ScriptShadows.enable_interaction("ch3_zig_mirror_s");
        // Anger needs south at 2 and doubt needs south at 3, so the two can never be open at once;
        // one of the two blocks below always takes its else path.
        if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 2 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 3)
        {
            ScriptShadows.enable_actor("ch3_zig_travelpoint_anger");
            ScriptShadows.start_particle("589 O_Deavour_DemonBlastInit5");
            ScriptShadows.start_particle("591 O_Deavour_DemonicVortex01");

            if (Script.quest.getQuestState("main3_13") == 4) Script.quest.setQuestState("main3_13", 5);
            else if (Script.quest.getQuestState("main3_13") == 6) Script.quest.setQuestState("main3_13", 7);
            else if (Script.quest.getQuestState("main3_13") == 8) Script.quest.setQuestState("main3_13", 9);
        }
        else
        {
            ScriptShadows.disable_actor("ch3_zig_travelpoint_anger");
            ScriptShadows.stop_particle("589 O_Deavour_DemonBlastInit5");
            ScriptShadows.stop_particle("591 O_Deavour_DemonicVortex01");
            // Undoing the anger step requires south not 3, east not 3, west not 2 and north not 2.
            if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") != 3 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_e") != 3 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") != 2 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_n") != 2)
            {
                if (Script.quest.getQuestState("main3_13") == 5) Script.quest.setQuestState("main3_13", 4);
                else if (Script.quest.getQuestState("main3_13") == 7) Script.quest.setQuestState("main3_13", 6);
                else if (Script.quest.getQuestState("main3_13") == 9) Script.quest.setQuestState("main3_13", 8);
            }
        }

        // The same doubt test Mirror_E_Disable makes, driving the same travel point and particles,
        // so either mirror of the pair updates it.
        if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 3 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_e") == 3)
        {
            ScriptShadows.enable_actor("ch3_zig_travelpoint_doubt");

            ScriptShadows.start_particle("534 O_Deavour_DemonicVortex01");

            ScriptShadows.start_particle("533 O_Deavour_DemonBlastInit5");

            if (Script.quest.getQuestState("main3_13") == 4) Script.quest.setQuestState("main3_13", 5);
            else if (Script.quest.getQuestState("main3_13") == 6) Script.quest.setQuestState("main3_13", 7);
            else if (Script.quest.getQuestState("main3_13") == 8) Script.quest.setQuestState("main3_13", 9);
        }
        else
        {
            ScriptShadows.disable_actor("ch3_zig_travelpoint_doubt");
            ScriptShadows.stop_particle("534 O_Deavour_DemonicVortex01");
            ScriptShadows.stop_particle("533 O_Deavour_DemonBlastInit5");
            // This guard is copied from Mirror_E_Disable; anger counts as open only when south is
            // 2 and west is 3 together.
            if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") != 2 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_n") != 2 && !(Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 3 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 2))
            {
                // Example: opening anger (south 2, west 3) steps 4 to 5 in the first block; here
                // doubt is closed, but this guard sees the anger pair and leaves 5 in place.
                if (Script.quest.getQuestState("main3_13") == 5) Script.quest.setQuestState("main3_13", 4);
                else if (Script.quest.getQuestState("main3_13") == 7) Script.quest.setQuestState("main3_13", 6);
                else if (Script.quest.getQuestState("main3_13") == 9) Script.quest.setQuestState("main3_13", 8);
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
