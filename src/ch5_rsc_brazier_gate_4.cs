/*
 * Controls one brazier that opens a gate. On load, its fire effects are lit or faded based on the
 * brazier's own helper state, which is keyed by the object name. The first interaction marks the
 * brazier as used and disables saving. It also increments the shared ch5rscBraziers counter and
 * advances main5_4X. Then it runs two coroutines: one flips the brazier and one opens the gate.
 * Start builds a list of timed spawn actions from the wreck and fx lists. When flipBrazier
 * finishes, it sets actionsRunning, and Update fires each action once its timer has elapsed.
 * Saving is enabled again after the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ch5_rsc_brazier_gate_4 : ObjectScript
{
    public FX supplyFireFx;

    /// <summary>
    /// Each wreck pairs by index with wreckTimers; entries past the shorter of the two lists are
    /// ignored.
    /// </summary>
    public List<WreckSpawner> wrecks;

    public List<float> wreckTimers;

    /// <summary>
    /// These effects are relit or faded in Start, and each also becomes a timed spawn paired with
    /// fxTimers.
    /// </summary>
    public List<FX> fxs;

    public List<float> fxTimers;

    /// <summary>
    /// Seconds counted by Update, starting when flipBrazier sets actionsRunning.
    /// </summary>
    float actionsTimer;

    bool actionsRunning;

    List<SpawnAction> actions;

    ObjectAnimator animator;

    public override void Start()
    {
        base.Start();
        animator = GetComponent<ObjectAnimator>();

        if (Script.quest.getQuestHelperState(m_object.name) == (int)Quest.QuestHelperState.IN_PROGRESS)
        {
            // Switch on supply fire.
            supplyFireFx.OnSpawn();

            // Also relight all sub fires
            foreach (var fx in fxs)
            {
                fx.OnSpawn();
            }
        }
        else
        {
            // Fires fade over 3 seconds when this brazier has not been used yet.
            supplyFireFx.FadeOut(FX.ComponentMask.All, 3.0f);
            // Also fade out all sub fires
            foreach (var fx in fxs)
            {
                fx.FadeOut(FX.ComponentMask.All, 3.0f);
            }
        }

        // Prepare actions
        actions = new List<SpawnAction>();
        for (int i = 0; i < wrecks.Count && i < wreckTimers.Count; ++i)
        {
            actions.Add(new WreckSpawnAction(wrecks[i], wreckTimers[i]));
        }
        for (int i = 0; i < fxs.Count && i < fxTimers.Count; ++i)
        {
            actions.Add(new FxSpawnAction(fxs[i], fxTimers[i]));
        }
        // Sorted by descending timer, so the earliest actions sit at the end, where Update's
        // backward loop starts.
        actions = actions.OrderByDescending(x => x.timer).ToList();
    }

    public override void OnHit(float damage)
    {
        // Empty
    }

    public override void OnDeath()
    {
        // Empty
    }

    public override void OnInteract()
    {
        // An already used brazier returns here, so it is never counted twice.
        if (Script.quest.getQuestHelperState(m_object.name) == (int)Quest.QuestHelperState.IN_PROGRESS)
        {
            // Nothing to do here
            return;
        }

        // Disable save for the duration of the event
        ScriptShadows.disable_save();

        // Make Brazier not interactable
        Script.obj.makeInteractable(m_object, false);
        // The helper is set before counting, so a second interaction hits the early return above.
        Script.quest.setQuestHelperState(m_object.name, (int)Quest.QuestHelperState.IN_PROGRESS);

        // The timed actions start only at the end of flipBrazier, so they run only when an
        // ObjectAnimator is attached.
        if (animator) Game.DoCoroutine(flipBrazier(0.0f));

        // The counter is shared by all braziers; for example, the fourth brazier raises it to 4,
        // which sets main5_4X to 8.
        Script.quest.setQuestHelperState("ch5rscBraziers", Script.quest.getQuestHelperState("ch5rscBraziers") + 1);
        // The fifth brazier raises the counter to 5, which finishes main5_4X with state 9, queues
        // three popups, grants experience and unlocks the travel point.
        if (Script.quest.getQuestHelperState("ch5rscBraziers") > 4)
        {
            ScriptShadows.add_player_popup("#13008", 2.0f, VoiceoverManager.Priority.High);
            ScriptShadows.add_player_popup("#13017", 2.0f, VoiceoverManager.Priority.High);
            ScriptShadows.add_player_popup("#13007", 2.0f, VoiceoverManager.Priority.High);
            Script.quest.setQuestFinished("main5_4X", 9);
            ScriptShadows.add_exp(500000);
            Script.obj.makeInteractable("ch5_rsc_travelpoint_sw", true);
        }
        else if (Script.quest.getQuestHelperState("ch5rscBraziers") == 2)
        {
            Script.quest.setQuestState("main5_4X", 6);
        }
        else if (Script.quest.getQuestHelperState("ch5rscBraziers") == 3)
        {
            Script.quest.setQuestState("main5_4X", 7);
        }
        else if (Script.quest.getQuestHelperState("ch5rscBraziers") == 4)
        {
            Script.quest.setQuestState("main5_4X", 8);
        }

        // The gate opens one second later on every first interaction, whatever the counter value.
        Game.DoCoroutine(openGate(1.0f));
    }

    IEnumerator<WaitForSeconds> openGate(float delay)
    {
        yield return new WaitForSeconds(delay);

        Script.playHelperAnimation("ch5_brazier_gate_4", "open"); // Play opening animation for gate
        // The sound spawns at the gate helper, and the travel point unlocks one second after this.
        Script.fx.spawnFX("sfx_door_wood_camp_open_up", "ch5_brazier_gate_4", false); // sfx for gate opening

        yield return new WaitForSeconds(1.0f);
        // This unlocks the travel point that ch5_rsc_start_box locked when the player entered.
        Script.obj.makeInteractable("ch5_rsc_travelpoint_sw", true);
    }

    IEnumerator<WaitForSeconds> flipBrazier(float delay)
    {
        // With a delay of 0, the animation and sound play at once, the dust at 1 s, the fire at
        // 1.5 s, and then the timed actions begin.
        yield return new WaitForSeconds(delay);
        animator.PlayAnimation("activate", true);
        // Flip sfx
        Script.fx.spawnFX("sfx_camp_flip_brezier", gameObject.transform.position, Quaternion.identity);  // Play animation, sound & FX for flipping this brazier
        // Delay further by a seconds
        yield return new WaitForSeconds(1.0f);
        Script.fx.spawnFX("fx_dust_flip_brezier", gameObject.transform.position, Quaternion.identity);

        yield return new WaitForSeconds(0.5f);
        supplyFireFx.OnSpawn();

        // Update starts its timer from this moment.
        actionsRunning = true;
    }

    public void Update()
    {
        if (actionsRunning)
        {
            actionsTimer += Time.deltaTime;
            // The empty check comes before the spawn loop, so saving is enabled again on the frame
            // after the last action fires.
            if (actions.Count < 1)
            {
                actionsRunning = false;
                // Enable save again
                ScriptShadows.enable_save();
            }
            // The loop walks backwards so that RemoveAt does not shift entries that have not been
            // checked yet.
            for (int i = actions.Count - 1; i >= 0; --i)
            {
                if (actionsTimer >= actions[i].timer)
                {
                    actions[i].Spawn();
                    actions.RemoveAt(i);
                }
            }
         }
    }
}
