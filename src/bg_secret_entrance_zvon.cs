/*
 * Opens a crypt floor entrance for a player who holds the special_skullkey item or has quest
 * main1_7 at state 2, and otherwise barks that it is locked. OnInteract takes the key, blocks
 * repeat use and starts the openCryptDoorCutscene coroutine. That coroutine plays the opening,
 * sets main1_7 to 3 and enables bg_travelpoint_crypts.
 */
using System.Collections;
using UnityEngine;

/*!
 \brief Secret entrance for Veko's crypt (firstplay main quest)
 */
public class bg_secret_entrance_zvon : ObjectScript
{
    /// <summary>
    /// Optional camera shaker taken from the same GameObject in Start; both door sequences test it
    /// for null and skip the shake when it is missing.
    /// </summary>
    private ShakeCamera m_shake = null;

    public bg_secret_entrance_zvon() { }

    public override void Start()
    {
        base.Start();
        m_shake = GetComponent<ShakeCamera>();
    }

    public override void OnInteract()
    {
        // Either condition is enough: with main1_7 at 2 and no key the door opens without
        // consuming anything, and with the key it opens whatever the quest state.
        if(ScriptShadows.has_item("special_skullkey") || Script.quest.getQuestState("main1_7") == 2)
        {
            // Interaction is switched off first, so a second press during the delayed cutscene
            // cannot start it again or take another key.
            ScriptShadows.disable_interaction("bg_secret_entrance_zvon");
            if( ScriptShadows.has_item("special_skullkey") )
            {
                ScriptShadows.remove_item("special_skullkey",1);
            }
            Script.fx.spawnFX("fx_door_heavy_closed_01", "fx_door_heavy_closed_01", false);
            // From the press to returned controls takes about 11.7 seconds: 0.3 + 1 + 0.4 + 1 + 8
            // + 1.
            Game.DoCoroutine(openCryptDoorCutscene(0.3f));
        }
        else
        {
            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCKED);
        }
    }

    public IEnumerator openCryptDoorCutscene( float delay )
    {
        yield return new WaitForSeconds(delay);

        // Controls and cutscene skipping stay off until the camera is reset at the end, so the
        // player cannot cut the sequence short.
        Game.player.StopMovement(false);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        ScriptShadows.follow_actor("VekoCrypts");
        ScriptShadows.player_look_at("VekoCrypts");
        yield return new WaitForSeconds(1);

        ScriptShadows.create_obstacle("bg_secretentrance_kolizia");
        yield return new WaitForSeconds(0.4f);

        ScriptShadows.play_custom_actor_animation("VekoCrypts", "open");
        Script.hideHelperObject("plane_crypt_cover");
        Script.fx.spawnFX("fx_door_horizontal_open", "fx_door_horizontal_open", false);

        if (m_shake != null)
          m_shake.Shake();

        Script.fx.spawnFX("sfx_stone_floor_open", "sfx_stone_floor_open", false);

        ScriptShadows.start_particle("2527 OUTLAW_DoorSmoke_v01");

        yield return new WaitForSeconds(1);

        ScriptShadows.start_particle("2527 OUTLAW_DoorSmoke_v01");
        yield return new WaitForSeconds(8);
        Script.quest.setQuestState("main1_7", 3);

        Script.camera.cameraFollowPlayer();
        Script.camera.cameraReset();
        yield return new WaitForSeconds(1);
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.enable_controls();

        // The travel marker and the bg_travelpoint_crypts interaction are enabled last, so the way
        // down opens only once the player has control again.
        Script.enableHelper("travelpoint_marker_crypts", true);

        ScriptShadows.enable_interaction("bg_travelpoint_crypts");
    }

    /// <summary>
    /// Opens the same way as the cutscene but changes no camera, controls or skip setting and
    /// enables no marker; after its delay it takes 1 + 1 + 6 = 8 seconds to set main1_7 to 3.
    /// </summary>
    public IEnumerator openCrypyDoor( float delay )
    {
        yield return new WaitForSeconds(delay);
        
        ScriptShadows.create_obstacle("bg_secretentrance_kolizia");
        yield return new WaitForSeconds(1.0f);

        ScriptShadows.play_custom_actor_animation("VekoCrypts", "open");
        Script.hideHelperObject("plane_crypt_cover");
        Script.fx.spawnFX("fx_door_horizontal_open", "fx_door_horizontal_open", false);

        if (m_shake != null)
            m_shake.Shake();

        Script.fx.spawnFX("sfx_stone_floor_open", "sfx_stone_floor_open", false);

        ScriptShadows.start_particle("2527 OUTLAW_DoorSmoke_v01");

        yield return new WaitForSeconds(1);

        ScriptShadows.start_particle("2527 OUTLAW_DoorSmoke_v01");
        yield return new WaitForSeconds(6);
        Script.quest.setQuestState("main1_7", 3);

        ScriptShadows.enable_interaction("bg_travelpoint_crypts");
    }

    /// <summary>
    /// Smoke, Smoke02 and Entrance form a chain through ScriptShadows.wait, which gets this class
    /// name and the next method name as strings: Smoke, one second, Smoke02, one second, Entrance.
    /// Renaming any of them means changing those strings too.
    /// </summary>
    public static void Smoke()
    {
        ScriptShadows.start_particle("2527 OUTLAW_DoorSmoke_v01");
        ScriptShadows.wait(1, "bg_secret_entrance_zvon", "Smoke02");
    }

    public static void Smoke02()
    {
        ScriptShadows.start_particle("2527 OUTLAW_DoorSmoke_v01");
        ScriptShadows.wait(1, "bg_secret_entrance_zvon", "Entrance");
    }

    public static void Entrance()
    {
        Script.quest.setQuestState("main1_7",3);  
        ScriptShadows.enable_interaction("bg_travelpoint_crypts");
    }

    public override void OnHit( float damage )
    {
    }

    public override void OnDeath()
    {
    }
}
