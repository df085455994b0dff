/*
 * Runs a branching, state-gated conversation with the graabak_npc actor, where each public static
 * method is one dialogue step. A step shows a line with dialogue_init and registers replies with
 * dialogue_add_question, whose second argument names the next method of this class as a string;
 * ScriptShadows.wait also schedules methods by class and method name, so renaming a method breaks
 * these links without a compile error. Start is the entry point: it pins the NPC and chooses
 * between the first-meeting intro, a wake-up pass, the topic list, or the path after the non-fight
 * ending. Quest helper states shared with the rest of the game decide which topics appear; a
 * topic's final step sets its own flag to 2 and often a prerequisite flag that unlocks later
 * topics. The conversation leaves through End, FightOutro or the four-step BossFight sequence.
 */
using UnityEngine;

public class dialogue_graabak_main {

    private static readonly int WakeUp;
    private static readonly int Talk = 1;
    private static readonly int BackingUp = 2;

    /// <summary>
    /// Single offset passed to every cameraFollowOffset call in this class, so changing it reframes
    /// all steps at once.
    /// </summary>
    private static readonly float grabaakDialogueOffset = 7f;

    /// <summary>
    /// Entry step, also re-entered from WakeupOnly and from the last steps of the Escape58, How59,
    /// Ally65, Equal66_07, EqualSpecial67 and Mutual69 topics, so every branch below must cope with
    /// repeated calls.
    /// </summary>
    public static void Start() {
        // The pin placed here is released by the unpin calls in End, FightOutro and BossFight_03.
        Script.actor.pinTo("graabak_npc", "graabak_pin_point", false);
        Script.actor.playerLookatActor("graabak_npc");

        // The as-cast gives null when the actor is not an AIController; the Unity bool check then
        // skips the animator test and shouldWakeUp stays false.
        var graabakController = Script.actor.getActor("graabak_npc") as AIController;
        var shouldWakeUp = false;
        if (graabakController) {
            var animator = graabakController.animator;
            // Layer 0 still in the state named initial means the wake-up animation has not played;
            // shortNameHash is compared with the hash of the bare state name, not a
            // layer-qualified path.
            if (animator.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash("initial")) {
                shouldWakeUp = true;
            }
        }

        // Branch order matters: the first-meeting intro wins over the wake-up check, which wins
        // over the topic list, and the post-fight path is taken only when
        // ch3_graabak_bossfight_active is exactly 3.
        if (Script.quest.getQuestHelperState("ch3_graabak_intro") == 1) {
            ScriptShadows.follow_player();
            Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
            ScriptShadows.dialogue_init("#100000", "#11004");
            ScriptShadows.dialogue_add_question("#111", "Start_01");
            // Advanced to 2 before the reply is chosen, so leaving during the intro and talking
            // again lands in the later branches instead of replaying it.
            Script.quest.setQuestHelperState("ch3_graabak_intro", 2);
        }
        else if (shouldWakeUp) {
            shouldWakeUp = false;
            // WakeupOnly calls Start again after 3 s; once the animator has left initial, that
            // second call falls through to the topic list.
            WakeupOnly();
        }
        else if (Script.quest.getQuestHelperState("ch3_graabak_bossfight_active") != 3) {
            Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
            // Each of the values 1, 2 and 3 selects one greeting line, so the bound passed to
            // random and the three checks have to change together.
            var random_choice = ScriptShadows.random(1, 3);
            if (random_choice == 1) {
                ScriptShadows.dialogue_init("#100059", "#11097");
            }
            if (random_choice == 2) {
                ScriptShadows.dialogue_init("#100059", "#11098");
            }
            if (random_choice == 3) {
                ScriptShadows.dialogue_init("#100059", "#11099");
            }

            // This reply and the DefaultCrown63 reply below are split by the crown check, so at
            // most one of these two fight-starting topics is offered.
            if (Script.quest.getQuestHelperState("ch3_graabak_default") == 1 && !ScriptShadows.has_item("special_serpentcrown")) {
                ScriptShadows.dialogue_add_question("#11117", "Default62_01");
            }

            if (Script.quest.getQuestHelperState("ch3_graabak_defaultcrown") == 1 && ScriptShadows.has_item("special_serpentcrown")) {
                ScriptShadows.dialogue_add_question("#11118", "DefaultCrown63_01");
            }

            // Sparing needs ch3tooeasy (set by SeeAll56_03) or ch3challenge (set by Destroy57_03)
            // at 2; the nested else makes the two checks an OR.
            if (Script.quest.getQuestHelperState("ch3_graabak_sparing") == 1) {
                if (Script.quest.getQuestHelperState("ch3tooeasy") == 2) {
                    ScriptShadows.dialogue_add_question("#11119", "Sparing64_01");
                }
                else {
                    if (Script.quest.getQuestHelperState("ch3challenge") == 2) {
                        ScriptShadows.dialogue_add_question("#11119", "Sparing64_01");
                    }
                }
            }

            // Ally needs all three of ch3tooeasy, ch3challenge and ch3worldender at 2, written by
            // SeeAll56_03, Destroy57_03 and Imprisoned55_03.
            if (Script.quest.getQuestHelperState("ch3_graabak_ally") == 1) {
                if (Script.quest.getQuestHelperState("ch3tooeasy") == 2) {
                    if (Script.quest.getQuestHelperState("ch3challenge") == 2) {
                        if (Script.quest.getQuestHelperState("ch3worldender") == 2) {
                            ScriptShadows.dialogue_add_question("#11120", "Ally65_01");
                        }
                    }
                }
            }

            // Same three prerequisites as Ally, plus holding the crown item at the moment Start
            // runs.
            if (Script.quest.getQuestHelperState("ch3_graabak_equal") == 1) {
                if (Script.quest.getQuestHelperState("ch3tooeasy") == 2) {
                    if (Script.quest.getQuestHelperState("ch3challenge") == 2) {
                        if (Script.quest.getQuestHelperState("ch3worldender") == 2) {
                            if (ScriptShadows.has_item("special_serpentcrown")) {
                                ScriptShadows.dialogue_add_question("#11121", "Equal66_01");
                            }
                        }
                    }
                }
            }

            // In this class g4equal is set to 2 only by Equal66_06 on its post-outro branch and by
            // Equal66_07.
            if (Script.quest.getQuestHelperState("ch3_graabak_equalspecial") == 1) {
                if (Script.quest.getQuestHelperState("g4equal") == 2) {
                    ScriptShadows.dialogue_add_question("#11122", "EqualSpecial67_01");
                }
            }

            // ch3allyandequal comes from Ally65_10 when g4equal is not 1, or from Equal66_06 or
            // Equal66_07 when g3ally is already 2.
            if (Script.quest.getQuestHelperState("ch3_graabak_equalally") == 1) {
                if (Script.quest.getQuestHelperState("ch3allyandequal") == 2) {
                    ScriptShadows.dialogue_add_question("#11123", "EqualAlly68_01");
                }
            }

            // ch3annoyed must still be 1 here; Escape58_05 and Mutual69_03 both set it to 2, so
            // finishing either of them removes this topic for good.
            if (Script.quest.getQuestHelperState("ch3_graabak_equalbore") == 1) {
                if (Script.quest.getQuestHelperState("ch3amuse") == 2) {
                    if (Script.quest.getQuestHelperState("g4equal") == 2) {
                        if (Script.quest.getQuestHelperState("ch3annoyed") == 1) {
                            ScriptShadows.dialogue_add_question("#11124", "EqualBore610_01");
                        }
                    }
                }
            }

            //always
            ScriptShadows.dialogue_add_question("#11114", "Other61_01");
        }
        else {
            // Reached after FightOutro set bossfight_active to 3: no greeting is shown, the
            // conversation opens directly on the BearCrown510 topic, whose last step then leads
            // into Equal66_01.
            BearCrown510_01();
        }
    }

    /// <summary>
    /// Fires the talk trigger only when layer 0 is not already in the talk state, so consecutive
    /// steps do not leave a pending trigger while talk is playing; an actor that is missing or not
    /// an AIController makes this a no-op.
    /// </summary>
    public static void PlayGraabakTalkAnim() {
        var graabakController = Script.actor.getActor("graabak_npc") as AIController;
        if (graabakController) {
            var animator = graabakController.animator;
            if (animator.GetCurrentAnimatorStateInfo(0).shortNameHash != Animator.StringToHash("talk")) {
                graabakController.SetAnimatorTrigger("talk");
            }
        }
    }

    /// <summary>
    /// Wake-up pass for a later visit: hides the dialogue and locks input and cutscene skip while
    /// the wakeup trigger plays, spawns the effect after 1 s and runs Start again after 3 s.
    /// </summary>
    public static void WakeupOnly() {
        Script.dialogue.hideDialogue();
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        Script.actor.setTrigger("graabak_npc", "wakeup");
        ScriptShadows.wait(1f, "dialogue_graabak_main", "GraabakWakeUp");
        ScriptShadows.wait(3f, "dialogue_graabak_main", "Start");
    }

    /// <summary>
    /// First-meeting wake-up, chosen by the single reply Start adds in its intro branch; it mirrors
    /// WakeupOnly but continues to Intro_01 instead of Start.
    /// </summary>
    public static void Start_01() {
        Script.dialogue.hideDialogue();
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        Script.actor.setTrigger("graabak_npc", "wakeup");

        // The two delays, not the call order, give the sequence: the effect at 1 s, then the first
        // intro line at 3 s.
        ScriptShadows.wait(3f, "dialogue_graabak_main", "Intro_01");
        ScriptShadows.wait(1f, "dialogue_graabak_main", "GraabakWakeUp");
    }

    /// <summary>
    /// Reached only through the 1 s waits in WakeupOnly and Start_01; it spawns the controller's
    /// onAgroFX at body marker ItemA1.
    /// </summary>
    public static void GraabakWakeUp() {
        var controller = Script.actor.getActor("graabak_npc") as AIController;
        FX.Spawn(controller.onAgroFX, controller.GetBodyMarker(Actor.BodyMarker.ItemA1), true, true);
    }

    public static void Intro_01() {
        // Undoes the hide and the two locks from Start_01 before the first intro line appears.
        ScriptShadows.show_dialogue();
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        // From here the NPC steps use identifier #100059 with the talk animation and camera
        // offset, while topic openers use #100000 with follow_player.
        ScriptShadows.dialogue_init("#100059", "#11005");
        ScriptShadows.dialogue_add_question("#111", "Intro_02");
        PlayGraabakTalkAnim();
    }

    /// <summary>
    /// Intro_02 links straight to Intro_04; the chain runs 01, 02, 04, 05, 06, 07, 08 and then
    /// MainChoice, each step offering exactly one reply.
    /// </summary>
    public static void Intro_02() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);

        ScriptShadows.dialogue_init("#100059", "#11006");
        ScriptShadows.dialogue_add_question("#111", "Intro_04");
    }

    /// <summary>
    /// Each remaining intro step repeats one pattern: talk animation, camera offset, one line, one
    /// reply naming the next step.
    /// </summary>
    public static void Intro_04() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);

        ScriptShadows.dialogue_init("#100059", "#11007");
        ScriptShadows.dialogue_add_question("#111", "Intro_05");
    }

    public static void Intro_05() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);

        ScriptShadows.dialogue_init("#100059", "#11008");
        ScriptShadows.dialogue_add_question("#111", "Intro_06");
    }

    /// <summary>
    /// Inserting a new intro line means adding a method and pointing the previous step's reply
    /// string at it.
    /// </summary>
    public static void Intro_06() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);

        ScriptShadows.dialogue_init("#100059", "#11009");
        ScriptShadows.dialogue_add_question("#111", "Intro_07");
    }

    public static void Intro_07() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);

        ScriptShadows.dialogue_init("#100059", "#11010");
        ScriptShadows.dialogue_add_question("#111", "Intro_08");
    }

    /// <summary>
    /// Last intro step; its reply hands over to MainChoice, the hub that most topic chains return
    /// to.
    /// </summary>
    public static void Intro_08() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);

        ScriptShadows.dialogue_init("#100059", "#11011");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");
    }

    /// <summary>
    /// Question hub: shows one of five random lines, then adds one reply per topic whose own helper
    /// state is 1 and whose prerequisite flags are 2. If no topic qualifies, this step registers no
    /// reply.
    /// </summary>
    public static void MainChoice() {
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);

        // Values 1 to 5 each select one line; the random bound and the five checks change
        // together.
        var random_choice = ScriptShadows.random(1, 5);
        if (random_choice == 1) {
            ScriptShadows.dialogue_init("#100059", "#11012");
        }
        if (random_choice == 2) {
            ScriptShadows.dialogue_init("#100059", "#11013");
        }
        if (random_choice == 3) {
            ScriptShadows.dialogue_init("#100059", "#11014");
        }
        if (random_choice == 4) {
            ScriptShadows.dialogue_init("#100059", "#11015");
        }
        if (random_choice == 5) {
            ScriptShadows.dialogue_init("#100059", "#11016");
        }

        // BearCrown510 is offered here only with the crown item, while Start's post-fight path
        // enters it without that check.
        if (Script.quest.getQuestHelperState("ch3_graabak_bearcrown") == 1) {
            if (ScriptShadows.has_item("special_serpentcrown")) {
                ScriptShadows.dialogue_add_question("#11017", "BearCrown510_01");
            }
        }

        // Destroy, Where and Male have no prerequisite flags, so they are the first topics
        // available; Destroy51 and Where52 set ch3power and ch3prison, which unlock most of the
        // rest.
        if (Script.quest.getQuestHelperState("ch3_graabak_destroy") == 1) {
            ScriptShadows.dialogue_add_question("#11018", "Destroy51_01");
        }

        if (Script.quest.getQuestHelperState("ch3_graabak_where") == 1) {
            ScriptShadows.dialogue_add_question("#11019", "Where52_01");
        }

        if (Script.quest.getQuestHelperState("ch3_graabak_male") == 1) {
            ScriptShadows.dialogue_add_question("#11020", "Male53_01");
        }

        // Needs ch3power, written by Destroy51_06.
        if (Script.quest.getQuestHelperState("ch3_graabak_cauldron") == 1) {
            if (Script.quest.getQuestHelperState("ch3power") == 2) {
                ScriptShadows.dialogue_add_question("#11021", "Cauldron54_01");
            }
        }

        // Needs ch3prison, written by Where52_06.
        if (Script.quest.getQuestHelperState("ch3_graabak_imprisoned") == 1) {
            if (Script.quest.getQuestHelperState("ch3prison") == 2) {
                ScriptShadows.dialogue_add_question("#11022", "Imprisoned55_01");
            }
        }

        // Needs ch3gaze, written by Cauldron54_04; chain example: Destroy51 sets ch3power, which
        // opens Cauldron54, which sets ch3gaze and opens this topic.
        if (Script.quest.getQuestHelperState("ch3_graabak_seeall") == 1) {
            if (Script.quest.getQuestHelperState("ch3gaze") == 2) {
                ScriptShadows.dialogue_add_question("#11023", "SeeAll56_01");
            }
        }

        if (Script.quest.getQuestHelperState("ch3_graabak_prophecy") == 1) {
            if (Script.quest.getQuestHelperState("ch3prophecy") == 2) {
                ScriptShadows.dialogue_add_question("#11024", "Prophecy511_01");
            }
        }

        // This topic reuses the Destroy57 step names and needs ch3worldender from Imprisoned55_03.
        if (Script.quest.getQuestHelperState("ch3_graabak_amusement") == 1) {
            if (Script.quest.getQuestHelperState("ch3worldender") == 2) {
                ScriptShadows.dialogue_add_question("#11025", "Destroy57_01");
            }
        }

        // Example: after Destroy51 (ch3power = 2) and Where52 (ch3prison = 2), the next MainChoice
        // offers this reply as long as ch3_graabak_escape is still 1.
        if (Script.quest.getQuestHelperState("ch3_graabak_escape") == 1) {
            if (Script.quest.getQuestHelperState("ch3prison") == 2) {
                if (Script.quest.getQuestHelperState("ch3power") == 2) {
                    ScriptShadows.dialogue_add_question("#11026", "Escape58_01");
                }
            }
        }

        // Needs ch3gaze and ch3power; within this class ch3gaze is only set by Cauldron54_04,
        // which is itself offered only once ch3power is 2.
        if (Script.quest.getQuestHelperState("ch3_graabak_how") == 1) {
            if (Script.quest.getQuestHelperState("ch3gaze") == 2) {
                if (Script.quest.getQuestHelperState("ch3power") == 2) {
                    ScriptShadows.dialogue_add_question("#11027", "How59_01");
                }
            }
        }
    }

    /// <summary>
    /// Topic opener pattern shared by every topic: follow_player and the #100000 line, with a
    /// single reply into the topic's second step.
    /// </summary>
    public static void Destroy51_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11030");
        ScriptShadows.dialogue_add_question("#111", "Destroy51_02");
    }

    public static void Destroy51_02() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11066");
        ScriptShadows.dialogue_add_question("#111", "Destroy51_03");
    }

    public static void Destroy51_03() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11067");
        ScriptShadows.dialogue_add_question("#111", "Destroy51_04");
    }

    public static void Destroy51_04() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11068");
        ScriptShadows.dialogue_add_question("#111", "Destroy51_05");
    }

    public static void Destroy51_05() {
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11069");
        ScriptShadows.dialogue_add_question("#111", "Destroy51_06");
    }

    public static void Destroy51_06() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11070");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");

        // Writes the prerequisite for Cauldron54, Escape58 and How59 in the same step that closes
        // this topic.
        Script.quest.setQuestHelperState("ch3power", 2);
        Script.quest.setQuestHelperState("ch3_graabak_destroy", 2);
    }

    /// <summary>
    /// Second topic with no prerequisite; it runs six steps and returns to MainChoice.
    /// </summary>
    public static void Where52_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11031");
        ScriptShadows.dialogue_add_question("#111", "Where52_02");
    }

    public static void Where52_02() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11071");
        ScriptShadows.dialogue_add_question("#111", "Where52_03");
    }

    public static void Where52_03() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11072");
        ScriptShadows.dialogue_add_question("#111", "Where52_04");
    }

    public static void Where52_04() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11073");
        ScriptShadows.dialogue_add_question("#111", "Where52_05");
    }

    public static void Where52_05() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11074");
        ScriptShadows.dialogue_add_question("#111", "Where52_06");
    }

    public static void Where52_06() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11075");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");

        // ch3prison unlocks Imprisoned55 and, together with ch3power, Escape58.
        Script.quest.setQuestHelperState("ch3prison", 2);
        Script.quest.setQuestHelperState("ch3_graabak_where", 2);
    }

    /// <summary>
    /// Short topic: opener plus two NPC lines, then back to the hub.
    /// </summary>
    public static void Male53_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11032");
        ScriptShadows.dialogue_add_question("#111", "Male53_02");
    }

    public static void Male53_02() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11076");
        ScriptShadows.dialogue_add_question("#111", "Male53_03");
    }

    public static void Male53_03() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11077");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");

        // Closes only its own flag; no other topic depends on finishing this one.
        Script.quest.setQuestHelperState("ch3_graabak_male", 2);
    }

    /// <summary>
    /// Offered once ch3power is 2; its last step returns to MainChoice.
    /// </summary>
    public static void Cauldron54_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11033");
        ScriptShadows.dialogue_add_question("#111", "Cauldron54_02");
    }

    public static void Cauldron54_02() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11078");
        ScriptShadows.dialogue_add_question("#111", "Cauldron54_03");
    }

    public static void Cauldron54_03() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11079");
        ScriptShadows.dialogue_add_question("#111", "Cauldron54_04");
    }

    public static void Cauldron54_04() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11080");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");

        // ch3gaze unlocks SeeAll56 and, together with ch3power, How59.
        Script.quest.setQuestHelperState("ch3gaze", 2);
        Script.quest.setQuestHelperState("ch3_graabak_cauldron", 2);
    }

    /// <summary>
    /// Offered once ch3prison is 2.
    /// </summary>
    public static void Imprisoned55_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11034");
        ScriptShadows.dialogue_add_question("#111", "Imprisoned55_02");
    }

    public static void Imprisoned55_02() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11081");
        ScriptShadows.dialogue_add_question("#111", "Imprisoned55_03");
    }

    public static void Imprisoned55_03() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11082");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");

        // ch3worldender feeds the amusement topic in MainChoice and the Ally and Equal gates in
        // Start.
        Script.quest.setQuestHelperState("ch3worldender", 2);
        Script.quest.setQuestHelperState("ch3_graabak_imprisoned", 2);
    }

    /// <summary>
    /// Offered once ch3gaze is 2.
    /// </summary>
    public static void SeeAll56_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11035");
        ScriptShadows.dialogue_add_question("#111", "SeeAll56_02");
    }

    public static void SeeAll56_02() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11083");
        ScriptShadows.dialogue_add_question("#111", "SeeAll56_03");
    }

    public static void SeeAll56_03() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11084");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");

        // ch3tooeasy feeds the Sparing, Ally and Equal gates in Start.
        Script.quest.setQuestHelperState("ch3tooeasy", 2);
        Script.quest.setQuestHelperState("ch3_graabak_seeall", 2);
    }

    /// <summary>
    /// Opener of the amusement topic gated by ch3_graabak_amusement, not of Destroy51.
    /// </summary>
    public static void Destroy57_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11036");
        ScriptShadows.dialogue_add_question("#111", "Destroy57_02");
    }

    public static void Destroy57_02() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11085");
        ScriptShadows.dialogue_add_question("#111", "Destroy57_03");
    }

    public static void Destroy57_03() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11086");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");

        // Writes the amusement topic's flag, not a Destroy flag; ch3challenge feeds the same Start
        // gates as ch3tooeasy.
        Script.quest.setQuestHelperState("ch3challenge", 2);
        Script.quest.setQuestHelperState("ch3_graabak_amusement", 2);
    }

    /// <summary>
    /// Offered only when both ch3prison and ch3power are 2.
    /// </summary>
    public static void Escape58_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11037");
        ScriptShadows.dialogue_add_question("#111", "Escape58_02");
    }

    public static void Escape58_02() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11087");
        ScriptShadows.dialogue_add_question("#111", "Escape58_03");
    }

    public static void Escape58_03() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11088");
        ScriptShadows.dialogue_add_question("#111", "Escape58_04");
    }

    public static void Escape58_04() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11089");
        ScriptShadows.dialogue_add_question("#111", "Escape58_05");
    }

    public static void Escape58_05() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11090");
        // Returns to Start rather than MainChoice, so the next screen is Start's greeting and
        // topic list instead of the question hub.
        ScriptShadows.dialogue_add_question("#111", "Start");

        // ch3annoyed = 2 removes EqualBore610 from Start's list.
        Script.quest.setQuestHelperState("ch3annoyed", 2);
        Script.quest.setQuestHelperState("ch3_graabak_escape", 2);
    }

    /// <summary>
    /// Offered when ch3gaze and ch3power are both 2.
    /// </summary>
    public static void How59_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11038");
        ScriptShadows.dialogue_add_question("#111", "How59_02");
    }

    public static void How59_02() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11091");
        ScriptShadows.dialogue_add_question("#111", "How59_03");
    }

    public static void How59_03() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11092");
        // Like Escape58_05, this topic ends on Start instead of the hub.
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("ch3amuse", 2);
        Script.quest.setQuestHelperState("ch3_graabak_how", 2);
        // Moves quest main2_8 to state 3; this is the only write to that quest in this class.
        Script.quest.setQuestState("main2_8", 3);
    }

    /// <summary>
    /// Reached from MainChoice with the crown, or from Start after the non-fight ending.
    /// </summary>
    public static void BearCrown510_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11039");
        ScriptShadows.dialogue_add_question("#111", "BearCrown510_02");
    }

    public static void BearCrown510_02() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11093");
        ScriptShadows.dialogue_add_question("#111", "BearCrown510_03");
    }

    public static void BearCrown510_03() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11094");
        ScriptShadows.dialogue_add_question("#111", "BearCrown510_04");
    }

    public static void BearCrown510_04() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11095");

        // After FightOutro (state 3) the topic continues into Equal66_01; otherwise it returns to
        // the hub, and the topic flag below is closed either way.
        if (Script.quest.getQuestHelperState("ch3_graabak_bossfight_active") != 3) {
            ScriptShadows.dialogue_add_question("#111", "MainChoice");
        }
        else {
            ScriptShadows.dialogue_add_question("#111", "Equal66_01");
        }

        Script.quest.setQuestHelperState("ch3_graabak_bearcrown", 2);
    }

    /// <summary>
    /// Offered once ch3prison is 2 and ch3_graabak_prophecy is still 1.
    /// </summary>
    public static void Prophecy511_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11040");
        ScriptShadows.dialogue_add_question("#111", "Prophecy511_02");
    }

    /// <summary>
    /// Second and last step; it closes its own flag and returns to the hub.
    /// </summary>
    public static void Prophecy511_02() {
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11096");
        ScriptShadows.dialogue_add_question("#111", "MainChoice");

        Script.quest.setQuestHelperState("ch3_graabak_prophecy", 2);
    }

    /// <summary>
    /// Start always offers this topic, whatever the other flags are.
    /// </summary>
    public static void Other61_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11041");
        ScriptShadows.dialogue_add_question("#111", "Other61_02");
    }

    public static void Other61_02() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11115");
        ScriptShadows.dialogue_add_question("#111", "Other61_03");
    }

    public static void Other61_03() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11116");
        // The single reply leads to End, which closes the conversation.
        ScriptShadows.dialogue_add_question("#111", "End");

        // Sets main3_14 to 5, then opens the way: obstacle off, barrier rock hidden, roots opened,
        // vines effect; BossFight_02 reverses each of these, so a change here needs its mirror
        // there.
        Script.quest.setQuestState("main3_14", 5);

        Script.actor.setNavMeshObstacleEnabled("ch3_r_barrierrock_kolizia", false);
        Script.actor.enableObjects(false, "ch3_r_barrierrock");
        Script.playHelperAnimation("bf_roots_2_helper", "open");
        Script.fx.spawnFX("fx_vines_appear_spawner", "boss", false);
    }

    /// <summary>
    /// Offered by Start while ch3_graabak_default is 1 and the crown is not held.
    /// </summary>
    public static void Default62_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11042");
        ScriptShadows.dialogue_add_question("#111", "Default62_02");
    }

    public static void Default62_02() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11125");
        ScriptShadows.dialogue_add_question("#111", "Default62_03");
    }

    public static void Default62_03() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11126");
        ScriptShadows.dialogue_add_question("#111", "Default62_04");
    }

    public static void Default62_04() {
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11127");
        // Leads into BossFight; the flags below are written before the player picks that reply.
        ScriptShadows.dialogue_add_question("#111", "BossFight");

        Script.quest.setQuestHelperState("ch3_graabak_default", 2);
        // g1enemy is set when g3ally is still 1 or g4equal is 2; if both hold, the second write
        // repeats the first.
        if (Script.quest.getQuestHelperState("g3ally") == 1) {
            Script.quest.setQuestHelperState("g1enemy", 2);
        }

        if (Script.quest.getQuestHelperState("g4equal") == 2) {
            Script.quest.setQuestHelperState("g1enemy", 2);
        }
    }

    /// <summary>
    /// Crown variant of Default62, offered only while the crown is held.
    /// </summary>
    public static void DefaultCrown63_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11043");
        ScriptShadows.dialogue_add_question("#111", "DefaultCrown63_02");
    }

    public static void DefaultCrown63_02() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11128");
        ScriptShadows.dialogue_add_question("#111", "DefaultCrown63_03");
    }

    public static void DefaultCrown63_03() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11129");
        ScriptShadows.dialogue_add_question("#111", "DefaultCrown63_04");
    }

    public static void DefaultCrown63_04() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11130");
        // Same hand-over to BossFight as Default62_04.
        ScriptShadows.dialogue_add_question("#111", "BossFight");

        Script.quest.setQuestHelperState("ch3_graabak_defaultcrown", 2);
        // Same g1enemy rule as Default62_04.
        if (Script.quest.getQuestHelperState("g3ally") == 1) {
            Script.quest.setQuestHelperState("g1enemy", 2);
        }

        if (Script.quest.getQuestHelperState("g4equal") == 2) {
            Script.quest.setQuestHelperState("g1enemy", 2);
        }

        // Removes one crown only if one is still held, so finishing this topic twice cannot remove
        // a second.
        if (ScriptShadows.has_item("special_serpentcrown")) {
            ScriptShadows.remove_item("special_serpentcrown", 1);
        }
    }

    /// <summary>
    /// Offered by Start while ch3_graabak_sparing is 1, or directly by EqualAlly68_02.
    /// </summary>
    public static void Sparing64_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11044");
        ScriptShadows.dialogue_add_question("#111", "Sparing64_02");
    }

    public static void Sparing64_02() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11131");
        ScriptShadows.dialogue_add_question("#111", "Sparing64_03");

        // Applied as soon as this step runs, independent of whether the topic reaches
        // Sparing64_06.
        ScriptShadows.enable_playerswitch(true);
    }

    public static void Sparing64_03() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11132");
        ScriptShadows.dialogue_add_question("#111", "Sparing64_04");
    }

    public static void Sparing64_04() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11133");
        ScriptShadows.dialogue_add_question("#111", "Sparing64_05");
    }

    public static void Sparing64_05() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11134");
        ScriptShadows.dialogue_add_question("#111", "Sparing64_06");
    }

    public static void Sparing64_06() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11135");
        // Another path into BossFight.
        ScriptShadows.dialogue_add_question("#111", "BossFight");

        // Closed before BossFight runs, so BossFight's ch3_graabak_sparing == 1 check is false on
        // this path and ch3devoureronly stays unset.
        Script.quest.setQuestHelperState("ch3_graabak_sparing", 2);
        // Same either-or rule as the Default topics, but the flag written is g2sparring.
        if (Script.quest.getQuestHelperState("g3ally") == 1) {
            Script.quest.setQuestHelperState("g2sparring", 2);
        }

        if (Script.quest.getQuestHelperState("g4equal") == 2) {
            Script.quest.setQuestHelperState("g2sparring", 2);
        }
    }

    /// <summary>
    /// Start of a ten-step linear topic, each step adding one reply to the next.
    /// </summary>
    public static void Ally65_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11045");
        ScriptShadows.dialogue_add_question("#111", "Ally65_02");
    }

    public static void Ally65_02() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11136");
        ScriptShadows.dialogue_add_question("#111", "Ally65_03");
    }

    public static void Ally65_03() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11137");
        ScriptShadows.dialogue_add_question("#111", "Ally65_04");
    }

    public static void Ally65_04() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11138");
        ScriptShadows.dialogue_add_question("#111", "Ally65_05");
    }

    public static void Ally65_05() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11139");
        ScriptShadows.dialogue_add_question("#111", "Ally65_06");
    }

    public static void Ally65_06() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11140");
        ScriptShadows.dialogue_add_question("#111", "Ally65_07");
    }

    public static void Ally65_07() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11141");
        ScriptShadows.dialogue_add_question("#111", "Ally65_08");
    }

    public static void Ally65_08() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11142");
        ScriptShadows.dialogue_add_question("#111", "Ally65_09");
    }

    public static void Ally65_09() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11143");
        ScriptShadows.dialogue_add_question("#111", "Ally65_10");
    }

    public static void Ally65_10() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11144");
        // Returns to Start, where the Equal and EqualAlly gates may now be met.
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("ch3_graabak_ally", 2);
        // g4equal exactly 1 records g3ally; any other value, including 2 from Equal66, records
        // ch3allyandequal instead, which unlocks EqualAlly68 in Start.
        if (Script.quest.getQuestHelperState("g4equal") == 1) {
            Script.quest.setQuestHelperState("g3ally", 2);
        }
        else {
            Script.quest.setQuestHelperState("ch3allyandequal", 2);
        }
    }

    /// <summary>
    /// Entered from Start's gated list or from BearCrown510_04 after the non-fight ending.
    /// </summary>
    public static void Equal66_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11046");
        ScriptShadows.dialogue_add_question("#111", "Equal66_02");
    }

    public static void Equal66_02() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11145");
        ScriptShadows.dialogue_add_question("#111", "Equal66_03");
    }

    public static void Equal66_03() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11146");
        ScriptShadows.dialogue_add_question("#111", "Equal66_04");
    }

    public static void Equal66_04() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11147");
        ScriptShadows.dialogue_add_question("#111", "Equal66_05");
    }

    public static void Equal66_05() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11148");
        ScriptShadows.dialogue_add_question("#111", "Equal66_06");
    }

    public static void Equal66_06() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11149");

        // Before the non-fight ending the topic goes on to Equal66_07; after it (state 3) the
        // conversation ends here and this branch writes the same flags as Equal66_07, so the two
        // blocks must stay identical.
        if (Script.quest.getQuestHelperState("ch3_graabak_bossfight_active") != 3) {
            ScriptShadows.dialogue_add_question("#111", "Equal66_07");
        }
        else {
            ScriptShadows.dialogue_add_question("#111", "End");

            Script.quest.setQuestHelperState("ch3_graabak_equal", 2);
            Script.quest.setQuestHelperState("g4equal", 2);
            // Example: finishing Ally first while g4equal is 1 leaves g3ally = 2, so finishing
            // Equal now sets ch3allyandequal; in the other order Ally65_10 sets it.
            if (Script.quest.getQuestHelperState("g3ally") == 2) {
                Script.quest.setQuestHelperState("ch3allyandequal", 2);
            }
        }
    }

    /// <summary>
    /// Writes the equal flags and returns to Start rather than ending.
    /// </summary>
    public static void Equal66_07() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11150");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("ch3_graabak_equal", 2);
        Script.quest.setQuestHelperState("g4equal", 2);
        if (Script.quest.getQuestHelperState("g3ally") == 2) {
            Script.quest.setQuestHelperState("ch3allyandequal", 2);
        }
    }

    /// <summary>
    /// Offered by Start once g4equal is 2, or directly by EqualAlly68_02.
    /// </summary>
    public static void EqualSpecial67_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11047");
        ScriptShadows.dialogue_add_question("#111", "EqualSpecial67_02");
    }

    public static void EqualSpecial67_02() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11151");
        ScriptShadows.dialogue_add_question("#111", "EqualSpecial67_03");
    }

    public static void EqualSpecial67_03() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11152");
        ScriptShadows.dialogue_add_question("#111", "EqualSpecial67_04");
    }

    public static void EqualSpecial67_04() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11153");
        ScriptShadows.dialogue_add_question("#111", "Start");

        Script.quest.setQuestHelperState("ch3_graabak_equalspecial", 2);
        // ch3bluff is written only here in this class.
        Script.quest.setQuestHelperState("ch3bluff", 2);
    }

    /// <summary>
    /// Offered once ch3allyandequal is 2.
    /// </summary>
    public static void EqualAlly68_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11048");
        ScriptShadows.dialogue_add_question("#111", "EqualAlly68_02");
    }

    public static void EqualAlly68_02() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11154");
        // Three replies at once, reaching Sparing64 and EqualSpecial67 without the gates Start
        // puts on them.
        ScriptShadows.dialogue_add_question("#11119", "Sparing64_01");
        ScriptShadows.dialogue_add_question("#11122", "EqualSpecial67_01");
        ScriptShadows.dialogue_add_question("#11155", "Mutual69_01");

        // Closed as soon as the choice is shown, whichever reply is then picked.
        Script.quest.setQuestHelperState("ch3_graabak_equalally", 2);
    }

    /// <summary>
    /// Reachable only through EqualAlly68_02.
    /// </summary>
    public static void Mutual69_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11049");
        ScriptShadows.dialogue_add_question("#111", "Mutual69_02");
    }

    public static void Mutual69_02() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11156");
        ScriptShadows.dialogue_add_question("#111", "Mutual69_03");
    }

    public static void Mutual69_03() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11157");
        ScriptShadows.dialogue_add_question("#111", "Start");

        // Closes no topic flag of its own; setting ch3annoyed hides EqualBore610.
        Script.quest.setQuestHelperState("ch3annoyed", 2);
    }

    /// <summary>
    /// Offered when ch3amuse and g4equal are 2 and ch3annoyed is still 1.
    /// </summary>
    public static void EqualBore610_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100000", "#11050");
        ScriptShadows.dialogue_add_question("#111", "EqualBore610_02");
    }

    public static void EqualBore610_02() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11158");
        ScriptShadows.dialogue_add_question("#111", "EqualBore610_03");
    }

    public static void EqualBore610_03() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11159");
        ScriptShadows.dialogue_add_question("#111", "EqualBore610_04");
    }

    public static void EqualBore610_04() {
        PlayGraabakTalkAnim();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.dialogue_init("#100059", "#11160");
        // The only reply in this class that leads to FightOutro, the ending without combat.
        ScriptShadows.dialogue_add_question("#111", "FightOutro");

        Script.quest.setQuestHelperState("ch3_graabak_equalbore", 2);
    }

    /// <summary>
    /// Common exit: closes the dialogue, releases the pin from Start, takes the crown once the
    /// equal route is done and re-enables saving; FightOutro and BossFight_03 repeat the crown
    /// removal, so the three must be kept in step.
    /// </summary>
    public static void End() {
        Script.dialogue.endDialogue(true);
        Script.actor.unpin("graabak_npc");
        if (Script.quest.getQuestHelperState("g4equal") == 2) {
            if (ScriptShadows.has_item("special_serpentcrown")) {
                ScriptShadows.remove_item("special_serpentcrown", 1);
            }
        }

        ScriptShadows.enable_save();
    }

    /// <summary>
    /// Ending without combat, reached from EqualBore610_04.
    /// </summary>
    public static void FightOutro() {
        Script.dialogue.endDialogue(true);
        Script.actor.unpin("graabak_npc");
        if (Script.quest.getQuestHelperState("g4equal") == 2) {
            if (ScriptShadows.has_item("special_serpentcrown")) {
                ScriptShadows.remove_item("special_serpentcrown", 1);
            }
        }

        // Reports the outcome through the network layer with the Add operation.
        ShadowNetwork.SendEvent(ShadowNetwork.EventType.BEGUILE_THE_SERPENT_WYRM, NetworkManager.EventValueOp.Add);
        // State 3 sends later calls of Start to BearCrown510 and makes BearCrown510_04 and
        // Equal66_06 take their post-ending branches.
        Script.quest.setQuestHelperState("ch3_graabak_bossfight_active", 3);
        // Same quest finish and 50000 experience as BossFight, so both endings grant them.
        Script.quest.setQuestFinished("main3_14", 4);
        ScriptShadows.add_exp(50000);
        Script.quest.setQuestHelperState("ch3_nofight", 2);
        // Hands over to another dialogue script after the flags above are written.
        ScriptShadows.start_dialogue("dialogue_graabak_endfight.lua", true);
        ScriptShadows.enable_save();
    }

    /// <summary>
    /// First of four steps chained by 1 s waits: BossFight, BossFight_01, BossFight_02,
    /// BossFight_03.
    /// </summary>
    public static void BossFight() {
        Script.actor.setTrigger("graabak_npc", "backup");
        // Example: entering from Default62_04 while ch3_graabak_sparing is still 1 sets
        // ch3devoureronly; entering from Sparing64_06, which has already set it to 2, does not.
        if (Script.quest.getQuestHelperState("ch3_graabak_sparing") == 1) {
            Script.quest.setQuestHelperState("ch3devoureronly", 2);
        }
        Script.dialogue.hideDialogue();
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
        ScriptShadows.wait(1.0f, "dialogue_graabak_main", "BossFight_01");
        // Quest completion and experience are granted here, before the fight itself starts.
        Script.quest.setQuestFinished("main3_14", 4);
        ScriptShadows.add_exp(50000);
    }

    public static void BossFight_01() {
        // BossFight_02 swaps the actors one second later, between this fade and the fade_out in
        // BossFight_03.
        ScriptShadows.fade_in(0f, 1);

        ScriptShadows.wait(1.0f, "dialogue_graabak_main", "BossFight_02");
    }

    public static void BossFight_02() {
        // Replaces the talking NPC with the combat actor graabak and restores the barrier that
        // Other61_03 removed.
        ScriptShadows.teleport_player("ch3_r_playerhelperbossfight");
        ScriptShadows.disable_actor("graabak_npc");
        ScriptShadows.enable_actor("graabak");
        ScriptShadows.show_object("ch3_r_barrierrock");
        ScriptShadows.create_obstacle("ch3_r_barrierrock_kolizia");
        Script.playHelperAnimation("bf_roots_2_helper", "close");
        Script.fx.spawnFX("fx_vines_appear_spawner", "boss", false);
        // State 2 marks the fight as running; Start still shows the topic list for any value but
        // 3.
        Script.quest.setQuestHelperState("ch3_graabak_bossfight_active", 2);

        ScriptShadows.wait(1.0f, "dialogue_graabak_main", "BossFight_03");
    }

    public static void BossFight_03() {
        // Undoes the fade and the input locks set in BossFight.
        ScriptShadows.fade_out(0f, 1);
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();

        // Closes the dialogue only after the scene change, repeating End's unpin and crown
        // removal.
        Script.dialogue.endDialogue(true);
        Script.actor.unpin("graabak_npc");
        if (Script.quest.getQuestHelperState("g4equal") == 2) {
            if (ScriptShadows.has_item("special_serpentcrown")) {
                ScriptShadows.remove_item("special_serpentcrown", 1);
            }
        }

        // Replaces the NPC follow offset with the fixed boss_camera_pin for the fight.
        Script.camera.cameraPin("boss_camera_pin", 50f, 0.4f, 0f, 0.35f);
        Script.camera.set_shake_enabled(false);

        MusicPlayer.Play("bossfight_graabak");

        // Runs last, after camera and music are set; the actor enabled in BossFight_02 must carry
        // the graabak component for this call to reach StartFight.
        Script.actor.getActor("graabak").GetComponent<graabak>().StartFight();
    }
}
