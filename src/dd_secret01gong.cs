/*
 * Drives a gong puzzle that reacts to which key item the player carries. With special04 held,
 * three strikes step dd_secret01_counter from 1 to 4. The first two strikes each lock the gong and
 * schedule Secret01GongTimer to unlock it two seconds later. The third strike seals a barrier,
 * takes the items and runs TrapActivate to close the door and release the boss. With special05
 * held instead, a strike plays a character popup and uses ch1_gong_timer with GongReset as a
 * cooldown, while the static methods are reached by name through ScriptShadows.wait.
 */
using UnityEngine;
using System.Collections;
public class dd_secret01gong : ObjectScript{
        
        public dd_secret01gong(){}
        public override void Start() {
            base.Start();
        }
        public override void OnInteract() {
          

            // special04 is checked first, so when both items are held the special05 branch never
            // runs.
            if (ScriptShadows.has_item("special04"))
            {
                // Each branch reads the counter and writes the next value before any effect, so
                // one interaction advances it by exactly one step. A counter of 0, or of 4 and
                // above, matches no branch and the strike does nothing.
                if (Script.quest.getQuestHelperState("dd_secret01_counter") == 1)
                {
                    Script.quest.setQuestHelperState("dd_secret01_counter", 2);
          
                    // The GAMESCON demo mode gets the plain gong effect and no tremor; other modes
                    // get the enchanted effect plus the camera shake and dust.
                    if (Game.demo_mode == Game.GAME_MODE.DEMO_GAMESCON)
                    {
                        Script.fx.spawnFX("fx_gong_spawner", "gong_helper", false);

                    }
                    else
                    {
                        Script.fx.spawnFX("fx_gong_enchanted_spawner", "gong_helper", false);
                        Game.DoCoroutine(this.Tremor());
                    }
                    // Interaction is locked here and reopened only by Secret01GongTimer, which
                    // keeps a second strike from landing during the two-second effect.
                    ScriptShadows.disable_interaction("dd_secret01gong");
                    ScriptShadows.wait(2.0f, "dd_secret01gong", "Secret01GongTimer");
                    // Marks the reset timer as pending; Secret01GongTimer sets it back to 1 when
                    // it fires.
                    Script.quest.setQuestHelperState("dd_secret01_timerreset", 2);

                }
                else if (Script.quest.getQuestHelperState("dd_secret01_counter") == 2)
                {
                    Script.quest.setQuestHelperState("dd_secret01_counter", 3);
                    
                    if (Game.demo_mode == Game.GAME_MODE.DEMO_GAMESCON)
                    {
                        Script.fx.spawnFX("fx_gong_spawner", "gong_helper", false);

                    }
                    else
                    {
                        Script.fx.spawnFX("fx_gong_enchanted_spawner", "gong_helper", false);
                        Game.DoCoroutine(this.Tremor());
                    }
                    ScriptShadows.disable_interaction("dd_secret01gong");
                    ScriptShadows.wait(2.0f, "dd_secret01gong", "Secret01GongTimer");
                    Script.quest.setQuestHelperState("dd_secret01_timerreset", 2);

                }
                else if (Script.quest.getQuestHelperState("dd_secret01_counter") == 3)
                {
                    // Saving stays off from the final strike until the dd_secret01paka lever calls
                    // enable_save.
                    ScriptShadows.disable_save();
                    Script.quest.setQuestHelperState("dd_secret01_counter", 4);

                  
                    if (Game.demo_mode == Game.GAME_MODE.DEMO_GAMESCON)
                    {
                        Script.fx.spawnFX("fx_gong_spawner", "gong_helper", false);

                    }
                    else
                    {
                        // The third strike uses the stronger enchanted effect.
                        Script.fx.spawnFX("fx_gong_enchanted_stronger_spawner", "gong_helper", false);
                        Game.DoCoroutine(this.Tremor());
                    }
                    // No timer is scheduled on this strike, so the gong stays locked once the
                    // counter reaches 4.
                    ScriptShadows.disable_interaction("dd_secret01gong");
                    // This barrier, the closed door and the damage box are undone by the
                    // dd_secret01paka lever.
                    ScriptShadows.create_obstacle("dd_barrier_key01_02");
                    ScriptShadows.remove_item("special04", 1);
                    ScriptShadows.remove_item("note01", 1);
                    Game.DoCoroutine(this.TrapActivate());

                }
            }
            else if (ScriptShadows.has_item("special05"))
            {
                // The altar is made interactable on every strike in this branch, before the
                // cooldown check.
                Script.obj.makeInteractable("dd_secret01altar", true);
                // ch1_gong_timer acts as a cooldown: 1 means ready and 2 means a strike is
                // playing. GongReset returns it to 1 when a popup wait ends.
                if (Script.quest.getQuestHelperState("ch1_gong_timer") == 1)
                {
                    // These are separate ifs, so each enabled character adds its own popup and its
                    // own GongReset wait. Each wait is timed by the value add_player_popup
                    // returns.
                    if (ScriptShadows.is_enabled_player("Kalig"))
                    {
                        ScriptShadows.wait(ScriptShadows.add_player_popup("#3854", 2.0f, VoiceoverManager.Priority.High, null, true),
                            "dd_secret01gong", "GongReset");
                    }
                    if (ScriptShadows.is_enabled_player("eria"))
                    {
                        ScriptShadows.wait(ScriptShadows.add_player_popup("#3855", 2.0f, VoiceoverManager.Priority.High, null, true),
                            "dd_secret01gong", "GongReset");
                    }
                    if (ScriptShadows.is_enabled_player("archer"))
                    {
                        ScriptShadows.wait(ScriptShadows.add_player_popup("#3856", 2.0f, VoiceoverManager.Priority.High, null, true),
                            "dd_secret01gong", "GongReset");
                    }
                    Script.fx.spawnFX("fx_gong_spawner", "gong_helper", false);

                    Script.quest.setQuestHelperState("ch1_gong_timer", 2);

                }
                // Raises quest_tomeofsmithery to 5 without a message but never lowers it, so
                // strikes after stage 5 leave it alone.
                if (Script.quest.getQuestState("quest_tomeofsmithery") < 5)
                {
                    Script.quest.setQuestStateNoMessage("quest_tomeofsmithery", 5);

                } else if (Script.quest.getQuestHelperState("dd_deadbody02") == 1)
                {
                }
  
            }
        }
        /// <summary>
        /// Scheduled by name from the special05 branch; reopens the gong cooldown.
        /// </summary>
        public static void GongReset()
        {
            Script.quest.setQuestHelperState("ch1_gong_timer", 1);

        }
        /// <summary>
        /// Runs two seconds after the first or second strike, which leave the counter at 2 or 3. It
        /// reopens the gong only for those values and only outside the dream world, and it clears
        /// the timer flag in every case.
        /// </summary>
        public static void Secret01GongTimer()
        {

            if (Script.quest.getQuestHelperState("dd_secret01_counter") == 2)
            {
                if (!ScriptShadows.is_dreamworld())
                {
                    ScriptShadows.enable_interaction("dd_secret01gong");

                }
            }else if (Script.quest.getQuestHelperState("dd_secret01_counter") == 3)
            {
                if (!ScriptShadows.is_dreamworld())
                {
                    ScriptShadows.enable_interaction("dd_secret01gong");

                }
            }
            Script.quest.setQuestHelperState("dd_secret01_timerreset", 1);

        }

        public override void OnHit(float damage) {
        }
        
        public override void OnDeath() {
        }


        /// <summary>
        /// Shakes the camera, then drops dust at four helpers 0.3 seconds apart, so the last dust
        /// spawns 1.2 seconds after the shake.
        /// </summary>
        IEnumerator Tremor()
        {

            Script.camera.shake(30f, 1.5f);
            yield return new WaitForSeconds(0.3f);
            Script.fx.spawnFX("fx_dust_falling_spawner", "gong_dust_helper_01", false);
            yield return new WaitForSeconds(0.3f);
            Script.fx.spawnFX("fx_dust_falling_spawner", "gong_dust_helper_02", false);
            yield return new WaitForSeconds(0.3f);
            Script.fx.spawnFX("fx_dust_falling_spawner", "gong_dust_helper_03", false);
            yield return new WaitForSeconds(0.3f);
            Script.fx.spawnFX("fx_dust_falling_spawner", "gong_dust_helper_04", false);
          


        }
        /// <summary>
        /// After 1.5 seconds the camera moves to the door, and the damage box is switched off while
        /// the door closes. Two seconds later the camera moves to the tablet area and the damage
        /// box comes back on. Three seconds after that, the boss is enabled at dd_tablet_boss with
        /// its music and the states are advanced.
        /// </summary>
        IEnumerator TrapActivate()
        {
            yield return new WaitForSeconds(1.5f);

            Script.camera.cameraTransition("dd_key01door_helper", 1f, 3f, 1f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
            yield return new WaitForSeconds(1f);
            ScriptShadows.disable_RPG("dd_secret01damagebox");
            Script.fx.spawnFX("fx_door2_close_spawner", "dd_key01door_helper", false);
            Script.cutscene.playObjectAnimation("dd_key01door", "close", true);
            yield return new WaitForSeconds(2f);

            Script.camera.cameraTransition("tablet_center_area", 1f, 2f, 1f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
            yield return new WaitForSeconds(1f);
            // dd_secret01damagebox stays on until the paka lever switches it off and sets its
            // helper state to 3.
            ScriptShadows.enable_RPG("dd_secret01damagebox");

            yield return CutsceneWait.WaitForSeconds(2f);
            yield return new WaitForSeconds(1f);
            Script.actor.enableActor(true, "Phantom_Spirit_body_boss");
            Script.actor.actorTeleport("Phantom_Spirit_body_boss", "dd_tablet_boss");
            MusicPlayer.Play("phantom_bossfight");
            Script.quest.setQuestHelperState("dd_secret01damagebox", 2);
            Script.quest.setQuestState("quest_tomeofsmithery", 7);
            // These are chained else-ifs, unlike the separate checks in OnInteract, so only the
            // first enabled character in the order Kalig, eria, archer speaks.
            if (ScriptShadows.is_enabled_player("Kalig"))
            {
                ScriptShadows.add_player_popup("#3857", 2.0f, VoiceoverManager.Priority.High, null, true);

            }
            else if (ScriptShadows.is_enabled_player("eria"))
            {
                ScriptShadows.add_player_popup("#3858", 2.0f, VoiceoverManager.Priority.High, null, true);

            }

            else if (ScriptShadows.is_enabled_player("archer"))
            {
                ScriptShadows.add_player_popup("#3859", 2.0f, VoiceoverManager.Priority.High, null, true);

            }
        }
}
