/// <summary>
/// Drives the north ziggurat mirror the same way as the east one. Clicks cycle helper state
/// 'ch3_ziggurat_mirror_n' from 1 to 2, then between 2 and 3, with interaction disabled until
/// Mirror_N_Disable, named in the wait call, turns it back on. That static method opens the fear
/// travel point and its two particles when north and west are both 2, stepping main3_13 from 4, 6
/// or 8 to the next odd value. Otherwise it closes them, may step main3_13 back, and re-evaluates
/// the sunstone chest. InitialCheck restores the pose on map load.
/// </summary>
public class ch3_zig_mirror_n : ObjectScript
{
    /// <summary>
    /// Per-instance and unsaved; any mirror's first click can move main3_13 from 3 to 4, and later
    /// clicks leave it alone.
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
        if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_n") == 1)
        {
            RotateMirror("awake");
        }
        if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_n") == 2)
        {
            RotateMirror("right");
        }
        if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_n") == 3)
        {
            RotateMirror("left");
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
        // Without an ObjectAnimator the effect still spawns but no pose is played.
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
        // Only the first matching branch runs, so a click advances exactly one step: 1 to 2, 2 to
        // 3, or 3 back to 2.
        if(Script.quest.getQuestHelperState("ch3_ziggurat_mirror_n") == 1)
        {
            RotateMirror("initial");
            ScriptShadows.disable_interaction("ch3_zig_mirror_n");
            Script.quest.setQuestHelperState("ch3_ziggurat_mirror_n", 2);
            ScriptShadows.wait(1.0f, "ch3_zig_mirror_n", "Mirror_N_Disable");
        }
        else if(Script.quest.getQuestHelperState("ch3_ziggurat_mirror_n") == 2)
        {
            RotateMirror("left");
            ScriptShadows.disable_interaction("ch3_zig_mirror_n");
            Script.quest.setQuestHelperState("ch3_ziggurat_mirror_n", 3);
            ScriptShadows.wait(2.0f, "ch3_zig_mirror_n", "Mirror_N_Disable");
        }
        else if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_n") == 3)
        {
            RotateMirror("right");
            ScriptShadows.disable_interaction("ch3_zig_mirror_n");
            Script.quest.setQuestHelperState("ch3_ziggurat_mirror_n", 2);
            ScriptShadows.wait(2.0f, "ch3_zig_mirror_n", "Mirror_N_Disable");
        }
    }

    public static void Mirror_N_Disable ()
    {
        ScriptShadows.enable_interaction("ch3_zig_mirror_n");
        if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_n") == 2 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 2)
        {
            ScriptShadows.enable_actor("ch3_zig_travelpoint_fear");
            ScriptShadows.start_particle("1766 O_Deavour_DemonicVortex01");
            ScriptShadows.start_particle("856 O_Deavour_DemonBlastInit5");

            if (Script.quest.getQuestState("main3_13") == 4) Script.quest.setQuestState("main3_13", 5);
            else if (Script.quest.getQuestState("main3_13") == 6) Script.quest.setQuestState("main3_13", 7);
            else if (Script.quest.getQuestState("main3_13") == 8) Script.quest.setQuestState("main3_13", 9);
        }
        else
        {
            ScriptShadows.disable_actor("ch3_zig_travelpoint_fear");
            ScriptShadows.stop_particle("1766 O_Deavour_DemonicVortex01");
            ScriptShadows.stop_particle("856 O_Deavour_DemonBlastInit5");
            // Stepping back needs east not 3, south neither 2 nor 3, and west not 3. For example,
            // with west at 3 and south at 2, main3_13 stays odd.
            if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_e") != 3 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") != 3 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") != 3 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") != 2)
            {
                if (Script.quest.getQuestState("main3_13") == 5) Script.quest.setQuestState("main3_13", 4);
                else if (Script.quest.getQuestState("main3_13") == 7) Script.quest.setQuestState("main3_13", 6);
                else if (Script.quest.getQuestState("main3_13") == 9) Script.quest.setQuestState("main3_13", 8);
            }
            // The chest needs east at 2 and north at 3.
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
