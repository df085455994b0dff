/// <summary>
/// Starts the spider queen fight the first time the player enters the trigger while
/// queen_side1_1023 is below 5. Entering blocks the exits, spawns the queen and starts the intro. A
/// one-second wait calls FadeOut, while the EndCutscene coroutine closes the webs, starts the fight
/// music and gives control back after about 5.2 seconds.
/// </summary>
public class dd_webquest : Trigger
{
    #region Fields

    /// <summary>
    /// Set on the first entry that qualifies, so later trigger events on this instance do nothing.
    /// </summary>
    private bool m_entered;

    #endregion

    #region Methods

    #region Public Methods

    public override void Start()
    {
        base.Start();
    }

    public void OnTriggerEnter(UnityEngine.Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestState("queen_side1_1023") < 5 && !m_entered)
        {
            m_entered = true;
            ScriptShadows.create_obstacle("ch1_c_bonegate_kolizia");
            ScriptShadows.create_obstacle("web_barrier01");
            Actor queen = Script.actor.spawner.spawn("ch1_c_queenaspawn_helper", "aphotic_queen_spawner", "aphotic_queen 7", 1, -1);
            aphotic_queen boss = queen.GetComponent<aphotic_queen>();
            boss.OnSpawn();
            ScriptShadows.look_at("aphotic_queen 7", "web_cs");
            ScriptShadows.fade_in(0f, 1);
            // The class and method are passed as strings, so renaming dd_webquest or FadeOut
            // breaks this delayed call.
            ScriptShadows.wait(1f, "dd_webquest", "FadeOut");
            ScriptShadows.disable_controls();
            ScriptShadows.disable_cutscene_skip();
            Game.DoCoroutine(EndCutscene());
            ScriptShadows.disable_save();
        }
    }

    public static void FadeOut()
    {
        Script.fx.spawnFX("fx_spawner_spider_queen_appear", "boss_helper", false);
        Script.camera.cameraTransition("aphotic_queen 7", 0.1f, 3, 1, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        Script.actor.moveTo("aphotic_queen 7", "c_invisbox_queenmarker", null);
        ScriptShadows.fade_out(0, 1);

        // Only states 2 to 4 reach this point and are raised to 5, which also stops the entry
        // check from passing again. A state of 0 or 1 is left as it is.
        if(Script.quest.getQuestState("queen_side1_1023") > 1)
        {
            Script.quest.setQuestState("queen_side1_1023", 5);
        }
    }

    /// <summary>
    /// Runs alongside the one-second FadeOut wait. At 2 s the queen stops and spits web, at 4 s the
    /// webs close and the music starts, and at 5.2 s controls and the camera return to the player.
    /// </summary>
    public static System.Collections.IEnumerator EndCutscene()
    {
        yield return new UnityEngine.WaitForSeconds(2f);
        Script.actor.stopActor("aphotic_queen 7");
        Script.actor.actorLookatHelper("aphotic_queen 7", "web_cs");
        Script.actor.cast("aphotic_queen 7", "aphotic_queen_cs_web_spit_skill", null);
        yield return new UnityEngine.WaitForSeconds(2f);
        Script.camera.cameraTransition("web_cs", 1f, 4.5f, 1, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        ObjectAnimator[] webs = Script.getHelper("web_cs").GetComponentsInChildren<ObjectAnimator>();

        for(int i = 0; i < webs.Length; i++)
        {
            webs[i].PlayAnimation("close", true);
        }

        MusicPlayer.Play("bossfight_spider_queen");
        Actor queen = Script.actor.getActor("aphotic_queen 7");
        // Detaching the queen and enabling its nav agent lets it move on its own for the fight.
        queen.transform.parent = null;
        queen.agent.enabled = true;
        queen.animator.speed = 1f;
        yield return new UnityEngine.WaitForSeconds(1.2f);
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        Script.camera.set_shake_enabled(false);
        Script.camera.cameraPin("bf_camera_pin", 50f, 0.6f, 0f, 0.3f);
        Script.camera.cameraSetOtherFollower(Game.player.gameObject);
    }
    #endregion

    #endregion
}
