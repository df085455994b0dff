/*
 * Runs a branching conversation with the actor "ch6_mara" as a chain of static steps, and each
 * step moves the camera and shows one line. Single-line steps pass the next step as a delegate,
 * while choice points add answers that name their targets as strings. Start picks one of five
 * entry branches from quest and quest-helper state, and the branches converge on End, on the
 * Graabak kill sequence, or on UmbraFight. The kill sequence and the fight setup hide the
 * dialogue, run a timed coroutine through Game.DoCoroutine, and then resume by calling the next
 * step directly. Many steps pick their line keys by whether the player has learned "evia_meta".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class dialogue_mara
{
    /// <summary>
    /// Starts Graabak's talk animation without restarting it. When the lookup fails or the actor is
    /// not an AIController, the cast yields null and nothing happens. Only layer 0 is checked, and
    /// the trigger fires only when that layer's current state has a short name other than "talk".
    /// So calling this before each of several Graabak lines in a row does not retrigger a talk that
    /// is already playing.
    /// </summary>
    public static void PlayGraabakTalkAnim()
    {
        AIController graabak = Script.actor.getActor("ch6_graabak") as AIController;
        if (graabak)
        {
            UnityEngine.Animator animator = graabak.animator;
            // shortNameHash ignores the layer path, so this matches a state named exactly "talk"
            // on layer 0 and nothing else.
            if (animator.GetCurrentAnimatorStateInfo(0).shortNameHash != UnityEngine.Animator.StringToHash("talk"))
            {
                graabak.SetAnimatorTrigger("talk");
            }
        }
    }

    /// <summary>
    /// Mara is turned toward the player before any branch runs. The checks run in a fixed order,
    /// and the first match wins: killmara helper state 2, then main6_7 state 1, then ch6krenzefled,
    /// then ch6doublebluff, and otherwise KrenzeNo01.
    /// </summary>
    public static void Start()
    {
        Script.actor.actorLookatPlayer("ch6_mara");
        // When this helper state is 2, the Graabak kill path is taken even if main6_7 is also 1,
        // because that check sits in the else branch.
        if (Script.quest.getQuestHelperState("ch6_graabak_killmara") == 2)
        {
            ScriptShadows.follow_actor("ch6_mara");
            ScriptShadows.dialogue_init_add_question("#100092", "#13688", "#111", MaraKill01);
        }
        else
        {
            if (Script.quest.getQuestState("main6_7") == 1)
            {
                ScriptShadows.follow_actor("ch6_mara");
                if (ScriptShadows.is_learned_player("evia_meta"))
                {
                    ScriptShadows.dialogue_init_add_question("#100092", "#15200", "#111", Start01);
                }
                else
                {
                    ScriptShadows.dialogue_init_add_question("#100092", "#15201", "#111", Start01);
                }

                // Without this return, the helper-state checks below would also run and queue a
                // second opening line over the first.
                return;
            }

            // If both ch6krenzefled and ch6doublebluff are 2, only the fled branch is taken.
            if (Script.quest.getQuestHelperState("ch6krenzefled") == 2)
            {
                ScriptShadows.follow_actor("ch6_mara");
                ScriptShadows.dialogue_init_add_question("#100092", "#15259", "#111", KrenzeGone01);
            }
            else
            {
                if (Script.quest.getQuestHelperState("ch6doublebluff") == 2)
                {
                    ScriptShadows.follow_actor("ch6_mara");
                    ScriptShadows.dialogue_init_add_question("#100092", "#15264", "#111", KrenzeSpare01);
                }
                else
                {
                    ScriptShadows.follow_actor("ch6_mara");
                    ScriptShadows.dialogue_init_add_question("#100092", "#15255", "#111", KrenzeNo01);
                }
            }
        }
    }

    /// <summary>
    /// This is the first choice point. dialogue_init sets the prompt, and each
    /// dialogue_add_question adds an answer whose target is a string equal to a method name in this
    /// class. The compiler does not check these strings, so renaming Destroy01 or Cannot01 needs
    /// the string changed too.
    /// </summary>
    public static void Start01()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init("#100092", "#15202");
        ScriptShadows.dialogue_add_question("#15203", "Destroy01");
        ScriptShadows.dialogue_add_question("#15204", "Cannot01");
    }

    /// <summary>
    /// This is the player's reply: the camera moves to the player and the player turns to Mara. The
    /// evia_meta check swaps the speaker key and the line key together, and both branches continue
    /// to Destroy02.
    /// </summary>
    public static void Destroy01()
    {
        ScriptShadows.follow_player();
        Script.actor.playerLookatActor("ch6_mara");
        if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100001", "#15205", "#111", Destroy02);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100043", "#15206", "#111", Destroy02);
        }
    }

    /// <summary>
    /// Back on Mara. The Destroy path runs Destroy02 and then Destroy03 before joining the Cannot
    /// path at Split01.
    /// </summary>
    public static void Destroy02()
    {
        ScriptShadows.follow_actor("ch6_mara");
        if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100092", "#15207", "#111", Destroy03);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100092", "#15208", "#111", Destroy03);
        }
    }

    public static void Destroy03()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15209", "#111", Split01);
    }

    /// <summary>
    /// The Cannot path has the same reply-then-answer shape as Destroy, but it is one step shorter
    /// and rejoins directly at Split01.
    /// </summary>
    public static void Cannot01()
    {
        ScriptShadows.follow_player();
        Script.actor.playerLookatActor("ch6_mara");
        if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100001", "#15210", "#111", Cannot02);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100043", "#15211", "#111", Cannot02);
        }
    }

    public static void Cannot02()
    {
        ScriptShadows.follow_actor("ch6_mara");
        if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100092", "#15212", "#111", Split01);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100092", "#15213", "#111", Split01);
        }
    }

    /// <summary>
    /// Split01 and Split02 are plain Mara lines shared by both earlier answers, leading to the
    /// choice in Split03.
    /// </summary>
    public static void Split01()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15214", "#111", Split02);
    }

    public static void Split02()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15215", "#111", Split03);
    }

    /// <summary>
    /// This is the second choice point. Safe01 and Stop01 both end at Veil01, so this answer
    /// changes only the lines in between.
    /// </summary>
    public static void Split03()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init("#100092", "#15216");
        ScriptShadows.dialogue_add_question("#15217", "Safe01");
        ScriptShadows.dialogue_add_question("#15218", "Stop01");
    }

    /// <summary>
    /// Has the same pattern as Destroy01: the player replies, then Mara answers in Safe02, with the
    /// keys chosen by evia_meta.
    /// </summary>
    public static void Safe01()
    {
        ScriptShadows.follow_player();
        Script.actor.playerLookatActor("ch6_mara");
        if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100001", "#15219", "#111", Safe02);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100043", "#15220", "#111", Safe02);
        }
    }

    public static void Safe02()
    {
        ScriptShadows.follow_actor("ch6_mara");
        if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100092", "#15221", "#111", Safe03);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100092", "#15222", "#111", Safe03);
        }
    }

    public static void Safe03()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15223", "#111", Veil01);
    }

    /// <summary>
    /// Unlike the other player replies, this one has no evia_meta variant and always uses the same
    /// speaker and line keys.
    /// </summary>
    public static void Stop01()
    {
        ScriptShadows.follow_player();
        Script.actor.playerLookatActor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100043", "#15224", "#111", Stop02);
    }

    public static void Stop02()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15225", "#111", Veil01);
    }

    /// <summary>
    /// Veil01 to Veil03 are a straight run of Mara lines shared by both Split03 answers.
    /// </summary>
    public static void Veil01()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15226", "#111", Veil02);
    }

    public static void Veil02()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15227", "#111", Veil03);
    }

    public static void Veil03()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15228", "#111", Veil04);
    }

    /// <summary>
    /// This is the third choice point. Strong01 and Valkarin01 both lead to Fool01.
    /// </summary>
    public static void Veil04()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init("#100092", "#15229");
        ScriptShadows.dialogue_add_question("#15230", "Strong01");
        ScriptShadows.dialogue_add_question("#15231", "Valkarin01");
    }

    /// <summary>
    /// Only the camera moves to the player here. The player is not turned toward Mara, unlike the
    /// player replies before Veil04.
    /// </summary>
    public static void Strong01()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100001", "#15232", "#111", Fool01);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100043", "#15233", "#111", Fool01);
        }
    }

    public static void Valkarin01()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100001", "#15234", "#111", Fool01);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100043", "#15235", "#111", Fool01);
        }
    }

    /// <summary>
    /// Fool01 to Fool07 are Mara's lines. Fool04 is the only one whose line key depends on
    /// evia_meta.
    /// </summary>
    public static void Fool01()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15236", "#111", Fool02);
    }

    public static void Fool02()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15237", "#111", Fool03);
    }

    public static void Fool03()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15238", "#111", Fool04);
    }

    public static void Fool04()
    {
        ScriptShadows.follow_actor("ch6_mara");
        if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100092", "#15239", "#111", Fool05);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100092", "#15240", "#111", Fool05);
        }
    }

    public static void Fool05()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15241", "#111", Fool06);
    }

    public static void Fool06()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15242", "#111", Fool07);
    }

    /// <summary>
    /// This is the last choice point. Krenze01 ends the conversation with quest updates, while
    /// Die01 leads into the fight through UmbraFight.
    /// </summary>
    public static void Fool07()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init("#100092", "#15243");
        ScriptShadows.dialogue_add_question("#15244", "Krenze01");
        ScriptShadows.dialogue_add_question("#15245", "Die01");
    }

    /// <summary>
    /// Same reply pattern as earlier. The camera stays on the player, and both keys follow
    /// evia_meta.
    /// </summary>
    public static void Krenze01()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100001", "#15246", "#111", Krenze02);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100043", "#15247", "#111", Krenze02);
        }
    }

    public static void Krenze02()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15248", "#111", Krenze03);
    }

    /// <summary>
    /// This line's third key is "#21001" instead of "#111", matching the other steps that leave the
    /// conversation. The quest calls run as soon as this step shows its line, before the player
    /// advances to End.
    /// </summary>
    public static void Krenze03()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15249", "#21001", End);
        Script.quest.setQuestStateNoMessage("main6_6", 8);
        // Moving main6_7 from 1 to 2 means a later Start no longer takes the Start01 branch and
        // falls through to the helper-state checks instead.
        Script.quest.setQuestState("main6_7", 2);
    }

    public static void Die01()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100001", "#15250", "#111", Die02);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100043", "#15251", "#111", Die02);
        }
    }

    /// <summary>
    /// The camera stays on the player for a second reply in a row, and Mara answers only in Die03.
    /// </summary>
    public static void Die02()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100001", "#15252", "#111", Die03);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100043", "#15253", "#111", Die03);
        }
    }

    public static void Die03()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15254", "#111", Die04);
    }

    /// <summary>
    /// This line key and the UmbraFight callback are the same in KrenzeGone04 and KrenzeSpare04, so
    /// three paths reach the fight through an identical final line.
    /// </summary>
    public static void Die04()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15269", "#21001", UmbraFight);
    }

    /// <summary>
    /// Entered from Start when the ch6krenzefled helper state is 2. It runs four steps, with the
    /// player reply first and then three Mara lines, and ends in UmbraFight.
    /// </summary>
    public static void KrenzeGone01()
    {
        ScriptShadows.follow_player();
        Script.actor.playerLookatActor("ch6_mara");
        if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100001", "#15260", "#111", KrenzeGone02);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100043", "#15261", "#111", KrenzeGone02);
        }
    }

    public static void KrenzeGone02()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15262", "#111", KrenzeGone03);
    }

    public static void KrenzeGone03()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15263", "#111", KrenzeGone04);
    }

    public static void KrenzeGone04()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15269", "#21001", UmbraFight);
    }

    /// <summary>
    /// This is the fallback branch from Start. It ends in End without touching quest state, so a
    /// later conversation re-runs the same entry checks.
    /// </summary>
    public static void KrenzeNo01()
    {
        ScriptShadows.follow_player();
        Script.actor.playerLookatActor("ch6_mara");
        if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100001", "#15256", "#111", KrenzeNo02);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100043", "#15257", "#111", KrenzeNo02);
        }
    }

    public static void KrenzeNo02()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15258", "#21001", End);
    }

    /// <summary>
    /// Entered from Start when the ch6doublebluff helper state is 2. It has the same shape as
    /// KrenzeGone and also ends in UmbraFight.
    /// </summary>
    public static void KrenzeSpare01()
    {
        ScriptShadows.follow_player();
        Script.actor.playerLookatActor("ch6_mara");
        if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init_add_question("#100001", "#15265", "#111", KrenzeSpare02);
        }
        else
        {
            ScriptShadows.dialogue_init_add_question("#100043", "#15266", "#111", KrenzeSpare02);
        }
    }

    public static void KrenzeSpare02()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15267", "#111", KrenzeSpare03);
    }

    public static void KrenzeSpare03()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15268", "#111", KrenzeSpare04);
    }

    public static void KrenzeSpare04()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15269", "#21001", UmbraFight);
    }

    /// <summary>
    /// Graabak's talk animation is started before the camera moves to Graabak and the line is
    /// shown. MaraKill02 to MaraKill04 repeat this order.
    /// </summary>
    public static void MaraKill01()
    {
        dialogue_mara.PlayGraabakTalkAnim();
        ScriptShadows.follow_actor("ch6_graabak");
        ScriptShadows.dialogue_init_add_question("#100059", "#13689", "#111", MaraKillCutscene);
    }

    /// <summary>
    /// The dialogue is hidden, not ended, so the coroutine can later continue it through
    /// MaraKill02. A static class has no MonoBehaviour to start a coroutine on, so the coroutine is
    /// handed to Game.DoCoroutine.
    /// </summary>
    public static void MaraKillCutscene()
    {
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(MaraKillCutsceneCo());
    }

    /// <summary>
    /// The cutscene's waits add up to 2 + 0.1 + 1 + 2.5 + 1 + 2 + 1 + 1.5 = 11.1 seconds from start
    /// to MaraKill02. Graabak is sent to "backup" first, and then graabak_enemy is enabled, placed
    /// at Mara, and made to attack her. Mara is faded and disabled, the enemy is removed, and
    /// Graabak is sent to "arrive" before the dialogue resumes.
    /// </summary>
    public static IEnumerator MaraKillCutsceneCo()
    {
        Script.actor.setTrigger("ch6_graabak", "backup");
        ScriptShadows.follow_actor("ch6_mara");
        yield return new WaitForSeconds(2f);
        Script.actor.enableActor(true, "graabak_enemy");
        yield return new WaitForSeconds(0.1f);
        // Mara's position is read after the waits above, so graabak_enemy lands where she stands
        // at the moment of the teleport.
        UnityEngine.Vector3 castPosition = Script.actor.getActor("ch6_mara").transform.position;
        Script.actor.actorTeleport(Script.actor.getActor("graabak_enemy"), castPosition);
        Script.fx.spawnFXOnActor("fx_graabak_mighty_power_spawner", "ch6_mara", false);
        yield return new WaitForSeconds(1f);
        Script.actor.cast("graabak_enemy", "graabak_underground_attack", "ch6_mara", null);
        yield return new WaitForSeconds(2.5f);
        // The 1-second wait after this fade equals the fade length passed here, so Mara is
        // disabled only once the fade has had its full time. Change both values together.
        Script.actor.fadeOut("ch6_mara", 1f);
        yield return new WaitForSeconds(1f);
        Script.actor.enableActor(false, "ch6_mara");
        yield return new WaitForSeconds(2f);
        Script.actor.enableActor(false, "graabak_enemy");
        // The talk animation is requested right after the "arrive" trigger, and the wait and
        // camera move follow before the next Graabak line.
        Script.actor.setTrigger("ch6_graabak", "arrive");
        dialogue_mara.PlayGraabakTalkAnim();
        yield return new WaitForSeconds(1f);
        ScriptShadows.follow_actor("ch6_graabak");
        yield return new WaitForSeconds(1.5f);
        // The dialogue was only hidden, so this direct call shows it again with Graabak's next
        // line.
        dialogue_mara.MaraKill02();
    }

    public static void MaraKill02()
    {
        dialogue_mara.PlayGraabakTalkAnim();
        ScriptShadows.follow_actor("ch6_graabak");
        ScriptShadows.dialogue_init_add_question("#100059", "#13690", "#111", MaraKill03);
    }

    public static void MaraKill03()
    {
        dialogue_mara.PlayGraabakTalkAnim();
        ScriptShadows.follow_actor("ch6_graabak");
        ScriptShadows.dialogue_init_add_question("#100059", "#13691", "#111", MaraKill04);
    }

    public static void MaraKill04()
    {
        dialogue_mara.PlayGraabakTalkAnim();
        ScriptShadows.follow_actor("ch6_graabak");
        ScriptShadows.dialogue_init_add_question("#100059", "#13692", "#111", EndMaraKill);
    }

    /// <summary>
    /// The order here is: Graabak is sent to "backup", its disable is scheduled 3.2 seconds later,
    /// this dialogue ends, and two quests are finished. Then "dialogue_mara_death" is started,
    /// after endDialogue, so the new conversation does not open while this one is still running.
    /// </summary>
    public static void EndMaraKill()
    {
        Script.actor.setTrigger("ch6_graabak", "backup");
        Script.CallWithDelay(3.2f, _DisableGraabak);
        Script.dialogue.endDialogue(true);
        Script.quest.setQuestFinished("main6_6", 11);
        Script.quest.setQuestFinished("main6_9", 6);
        Script.dialogue.startDialogue("dialogue_mara_death", true, true);
    }

    /// <summary>
    /// Passed as the delayed callback from EndMaraKill. It disables Graabak only once the
    /// 3.2-second delay has run.
    /// </summary>
    public static void _DisableGraabak()
    {
        Script.actor.enableActor(false, "ch6_graabak");
    }

    /// <summary>
    /// This is the shared exit of Die04, KrenzeGone04 and KrenzeSpare04. The dialogue is hidden
    /// rather than ended, because UmbraFightStart continues it through UmbraFight01. Both quests
    /// are finished with the NoMessage variants.
    /// </summary>
    public static void UmbraFight()
    {
        Script.dialogue.hideDialogue();
        Script.quest.setQuestFinishedNoMessage("main6_6", 11);
        Script.quest.setQuestFinishedNoMessage("main2_8", 6);
        Game.DoCoroutine(UmbraFightStart(false));
    }

    /// <summary>
    /// Starts the same setup in instant mode, which skips the fades and the UmbraFight01 to
    /// UmbraFight05 lines. This path finishes only main6_6, not main2_8.
    /// </summary>
    public static void UmbraFightInstant()
    {
        Game.DoCoroutine(UmbraFightStart(true));
        Script.quest.setQuestFinishedNoMessage("main6_6", 11);
    }

    /// <summary>
    /// Sets up the boss fight. In both modes it silences the music, disables saving, moves Mara and
    /// the player to their helpers, switches control to devourer_meta, locks the crucible and drops
    /// both circles. Non-instant mode waits 0.5 + 1.2 + 1 + 1 + 1.1 = 4.8 seconds around a fade to
    /// black and back, then hands on to UmbraFight01. Instant mode spawns the four enemies itself
    /// and goes straight to EndFight.
    /// </summary>
    public static IEnumerator UmbraFightStart(bool instant)
    {
        MusicPlayer.Play("silence");
        ScriptShadows.disable_save();
        if (!instant)
        {
            yield return new WaitForSeconds(0.5f);
            Script.fx.spawnFXOnActor("fx_mara_teleport_spawner", "ch6_mara", false);
            Script.fx.spawnFXOnActor("fx_mara_teleport_spawner", Game.player, false);
            GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK, 1f, 1f, null, null);
            yield return new WaitForSeconds(1.2f);
        }

        Script.actor.actorTeleport("ch6_mara", "ch6_umbra_bf_mara_helper");
        // ch6_mara must resolve to an AIController here, since the cast result is used without a
        // check.
        AIController ac = Script.actor.getActor("ch6_mara") as AIController;
        ac.switcherType = WorldType.BOTH;
        ac.SetOwner(null, AIController.OwnerType.DREAMVERSION);
        Script.actor.getActor("devourer_meta").switcherType = WorldType.REALWORLD;
        // devourer_meta is limited to REALWORLD just before control switches to it, while Mara was
        // set to BOTH above.
        ScriptShadows.switch_to_player("devourer_meta", false);
        MusicPlayer.Play("silence");
        // Game.player is read after switch_to_player has run, so this teleport depends on which
        // actor that switch leaves as the player.
        Script.actor.actorTeleport(Game.player, "ch6_umbra_bf_player_helper");
        Script.obj.makeInteractable("ch6_cmv_crucible", false);
        if (!instant)
        {
            yield return new WaitForSeconds(1f);
            // Both circle helpers need an Animator component. The "fall" trigger fires after a
            // 1-second wait in both modes.
            Script.getHelper("CIRCLE-1").GetComponent<UnityEngine.Animator>().SetTrigger("fall");
            Script.getHelper("CIRCLE-2").GetComponent<UnityEngine.Animator>().SetTrigger("fall");
            yield return new WaitForSeconds(1f);
            GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 1f, 1f, null, null);
            Script.fx.spawnFXOnActor("fx_mara_teleport_end_spawner", "ch6_mara", false);
            yield return new WaitForSeconds(1.1f);
            dialogue_mara.UmbraFight01();
        }
        else
        {
            yield return new WaitForSeconds(1f);
            Script.getHelper("CIRCLE-1").GetComponent<UnityEngine.Animator>().SetTrigger("fall");
            Script.getHelper("CIRCLE-2").GetComponent<UnityEngine.Animator>().SetTrigger("fall");
            // Spawns four enemies: melee at start points 01 and 02, and ranged at 03 and 04. Each
            // is set to both worlds, faded in over 1 second, given a chase distance and follow
            // radius of 50, registered with ch6_mara_bossfight and given the summon effect.
            // UmbraFight05 repeats this same block, so keep the two in step.
            AIController demon = Script.actor.spawner.spawn("devoure_mara_start_point_01", "devourer_enemy_melee_spawner", "devourer_melee", 0, -1) as AIController;
            demon.switcherType = WorldType.BOTH;
            demon.FadeIn(1f, null);
            demon.chaseDistance = 50f;
            demon.chaseFollowRadius = 50f;
            ch6_mara_bossfight.Instance.RegisterDemon(demon);
            Script.fx.spawnFXOnActor("fx_devourer_summon_spawner", demon, true);
            demon = Script.actor.spawner.spawn("devoure_mara_start_point_02", "devourer_enemy_melee_spawner", "devourer_melee", 0, -1) as AIController;
            demon.switcherType = WorldType.BOTH;
            demon.FadeIn(1f, null);
            demon.chaseDistance = 50f;
            demon.chaseFollowRadius = 50f;
            ch6_mara_bossfight.Instance.RegisterDemon(demon);
            Script.fx.spawnFXOnActor("fx_devourer_summon_spawner", demon, true);
            demon = Script.actor.spawner.spawn("devoure_mara_start_point_03", "devourer_enemy_ranged_spawner", "devourer_ranged", 0, -1) as AIController;
            demon.switcherType = WorldType.BOTH;
            demon.FadeIn(1f, null);
            demon.chaseDistance = 50f;
            demon.chaseFollowRadius = 50f;
            ch6_mara_bossfight.Instance.RegisterDemon(demon);
            Script.fx.spawnFXOnActor("fx_devourer_summon_spawner", demon, true);
            demon = Script.actor.spawner.spawn("devoure_mara_start_point_04", "devourer_enemy_ranged_spawner", "devourer_ranged", 0, -1) as AIController;
            demon.switcherType = WorldType.BOTH;
            demon.FadeIn(1f, null);
            demon.chaseDistance = 50f;
            demon.chaseFollowRadius = 50f;
            ch6_mara_bossfight.Instance.RegisterDemon(demon);
            Script.fx.spawnFXOnActor("fx_devourer_summon_spawner", demon, true);
            // In instant mode the fight starts right after the enemies spawn, with no dialogue
            // between.
            dialogue_mara.EndFight();
        }
    }

    /// <summary>
    /// UmbraFight01 and UmbraFight02 turn Mara and the player toward each other before each line,
    /// while devourer_meta is the controlled character.
    /// </summary>
    public static void UmbraFight01()
    {
        Script.actor.actorLookatPlayer("ch6_mara");
        Script.actor.playerLookatActor("ch6_mara");
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100094", "#15281", "#111", UmbraFight02);
    }

    public static void UmbraFight02()
    {
        Script.actor.actorLookatPlayer("ch6_mara");
        Script.actor.playerLookatActor("ch6_mara");
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100094", "#15282", "#111", UmbraFight03);
    }

    public static void UmbraFight03()
    {
        // Control returns to the main character before this line, and from here the speaker key
        // switches from "#100094" back to "#100092".
        ScriptShadows.switch_to_main_char();
        Script.actor.actorLookatPlayer("ch6_mara");
        Script.actor.playerLookatActor("ch6_mara");
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15283", "#111", UmbraFight04);
    }

    public static void UmbraFight04()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15284", "#111", UmbraFight05);
    }

    /// <summary>
    /// This line carries the leaving key "#21001" and the EndFight callback. The four enemies spawn
    /// as soon as this step runs, while the line is still on screen and before EndFight starts the
    /// fight.
    /// </summary>
    public static void UmbraFight05()
    {
        ScriptShadows.follow_actor("ch6_mara");
        ScriptShadows.dialogue_init_add_question("#100092", "#15285", "#21001", EndFight);
        AIController demon = Script.actor.spawner.spawn("devoure_mara_start_point_01", "devourer_enemy_melee_spawner", "devourer_melee", 0, -1) as AIController;
        demon.switcherType = WorldType.BOTH;
        demon.FadeIn(1f, null);
        demon.chaseDistance = 50f;
        demon.chaseFollowRadius = 50f;
        ch6_mara_bossfight.Instance.RegisterDemon(demon);
        Script.fx.spawnFXOnActor("fx_devourer_summon_spawner", demon, true);
        demon = Script.actor.spawner.spawn("devoure_mara_start_point_02", "devourer_enemy_melee_spawner", "devourer_melee", 0, -1) as AIController;
        demon.switcherType = WorldType.BOTH;
        demon.FadeIn(1f, null);
        demon.chaseDistance = 50f;
        demon.chaseFollowRadius = 50f;
        ch6_mara_bossfight.Instance.RegisterDemon(demon);
        Script.fx.spawnFXOnActor("fx_devourer_summon_spawner", demon, true);
        demon = Script.actor.spawner.spawn("devoure_mara_start_point_03", "devourer_enemy_ranged_spawner", "devourer_ranged", 0, -1) as AIController;
        demon.switcherType = WorldType.BOTH;
        demon.FadeIn(1f, null);
        demon.chaseDistance = 50f;
        demon.chaseFollowRadius = 50f;
        ch6_mara_bossfight.Instance.RegisterDemon(demon);
        Script.fx.spawnFXOnActor("fx_devourer_summon_spawner", demon, true);
        demon = Script.actor.spawner.spawn("devoure_mara_start_point_04", "devourer_enemy_ranged_spawner", "devourer_ranged", 0, -1) as AIController;
        demon.switcherType = WorldType.BOTH;
        demon.FadeIn(1f, null);
        demon.chaseDistance = 50f;
        demon.chaseFollowRadius = 50f;
        ch6_mara_bossfight.Instance.RegisterDemon(demon);
        Script.fx.spawnFXOnActor("fx_devourer_summon_spawner", demon, true);
    }

    /// <summary>
    /// Closes the dialogue and sets a fixed player camera. It then calls Phase1 on the ch6_mara
    /// component, which must be present because the result is not checked, and starts the boss
    /// music. Finally it sets main6_8 to state 2 and makes it active. Both UmbraFight05 and
    /// instant-mode UmbraFightStart arrive here.
    /// </summary>
    public static void EndFight()
    {
        Script.dialogue.endDialogue(true);
        Script.camera.cameraFollowRaw(Game.player.gameObject, 2.5f, 13.5f, 1f, -45f);
        Script.actor.getActor("ch6_mara").GetComponent<ch6_mara>().Phase1();
        MusicPlayer.Play("bossfight_mara");
        Script.quest.setQuestState("main6_8", 2);
        Script.quest.setQuestActive("main6_8", true);
    }

    /// <summary>
    /// Plain close used by Krenze03 and KrenzeNo02, with no quest or actor changes.
    /// </summary>
    public static void End()
    {
        Script.dialogue.endDialogue(true);
    }
}
