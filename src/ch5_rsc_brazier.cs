/*
 * Drives a supply camp brazier that the player lights by interacting with it. Start shows or hides
 * the fire effects to match the saved helper state, then builds a list of timed spawn actions from
 * the wreck and effect lists. OnInteract marks the brazier lit, turns saving off, starts the flip
 * coroutine and moves the shared brazier count and the quest on. When the flip ends, Update runs
 * each action once its timer is reached, and turns saving back on after the list has emptied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ch5_rsc_brazier : ObjectScript
{
    public FX supplyFireFx;
    public List<WreckSpawner> wrecks;
    public List<float> wreckTimers;
    public List<FX> fxs;
    public List<float> fxTimers;

    private float actionsTimer = 0;
    private bool actionsRunning = false;
    private List<SpawnAction> actions;

    private ObjectAnimator animator;

    #region build in methods

    public override void Start()
    {
        base.Start();
        animator = GetComponent<ObjectAnimator>();

        // A state of 2 means this brazier was already lit, so its fires show at once with no
        // animation or timed spawns.
        if (Script.quest.getQuestHelperState(m_object.name) == 2)
        {
            supplyFireFx.OnSpawn();
            foreach (FX fx in fxs)
            {
                fx.OnSpawn();
            }
        }
        else
        {
            supplyFireFx.FadeOut(FX.ComponentMask.All, 3f);
            foreach (FX fx in fxs)
            {
                fx.FadeOut(FX.ComponentMask.All, 3f);
            }
        }

        actions = new List<SpawnAction>();

        // Wrecks and timers are paired by index, and only up to the shorter list, so a wreck with
        // no timer is skipped.
        for (int i = 0; i < wrecks.Count && i < wreckTimers.Count; ++i)
        {
            actions.Add(new WreckSpawnAction(wrecks[i], wreckTimers[i]));
        }

        for (int i = 0; i < fxs.Count && i < fxTimers.Count; ++i)
        {
            actions.Add(new FxSpawnAction(fxs[i], fxTimers[i]));
        }

        // Sorting by descending timer puts the earliest actions last. For timers 2, 0.5, 1 the
        // order is 2, 1, 0.5.
        actions = actions.OrderByDescending(x => x.timer).ToList();
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }

    public override void OnInteract()
    {
        // A lit brazier ignores further interaction, so the count below can rise only once per
        // brazier.
        if (Script.quest.getQuestHelperState(m_object.name) == 2)
        {
            return;
        }

        ScriptShadows.disable_save();

        Script.obj.makeInteractable(m_object, false);
        Script.quest.setQuestHelperState(m_object.name, 2);

        Game.DoCoroutine(flipBrazier());

        // The shared count sets the quest: 2 gives state 6, 3 gives 7, 4 gives 8, and 5 or more
        // finishes it with 9, grants experience and unlocks the travel point. A count of 1 changes
        // nothing.
        Script.quest.setQuestHelperState("ch5rscBraziers", Script.quest.getQuestHelperState("ch5rscBraziers") + 1);
        if (Script.quest.getQuestHelperState("ch5rscBraziers") > 4)
        {
            ScriptShadows.add_player_popup("#13008", 2f, VoiceoverManager.Priority.High);
            ScriptShadows.add_player_popup("#13017", 2f, VoiceoverManager.Priority.High);
            ScriptShadows.add_player_popup("#13007", 2f, VoiceoverManager.Priority.High);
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
    }

    public void Update()
    {
        // actionsTimer counts from when flipBrazier sets actionsRunning, about 2 s after the
        // interaction, not from the interaction itself.
        if (actionsRunning)
        {
            actionsTimer += Time.deltaTime;

            // The empty check comes before the loop, so saving returns on the frame after the last
            // action runs.
            if (actions.Count < 1)
            {
                actionsRunning = false;
                ScriptShadows.enable_save();
            }

            // The loop walks backwards, so RemoveAt does not shift entries it has yet to visit.
            // With timers sorted 2, 1, 0.5 and actionsTimer at 1.2, the entries for 0.5 and 1 fire
            // this frame and 2 waits.
            for (int i = actions.Count - 1; i >= 0; --i)
            {
                if (actionsTimer >= (actions[i]).timer)
                {
                    actions[i].Spawn();
                    actions.RemoveAt(i);
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Plays the flip, the sound, then the dust a second later and the main fire half a second
    /// after that. The timed actions start only after a final half-second wait.
    /// </summary>
    private IEnumerator flipBrazier(float delay = 0)
    {
        yield return new WaitForSeconds(delay);

        if (animator)
        {
            animator.PlayAnimation("activate");
        }
        Script.fx.spawnFX("sfx_camp_flip_brezier", this.gameObject.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(1);

        Script.fx.spawnFX("fx_dust_flip_brezier", this.gameObject.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(0.5f);

        supplyFireFx.OnSpawn();
        yield return new WaitForSeconds(0.5f);
        actionsRunning = true;
    }


}

/// <summary>
/// Base for a delayed spawn. timer is the number of seconds after the flip at which Update calls
/// Spawn.
/// </summary>
abstract class SpawnAction
{
    public abstract void Spawn();

    public float timer = -1;
}

class WreckSpawnAction : SpawnAction
{
    private WreckSpawner wreck;

    public WreckSpawnAction(WreckSpawner wreck, float timer)
    {
        this.timer = timer;
        this.wreck = wreck;
    }

    /// <summary>
    /// A wreck is "spawned" by killing the ObjectController on the spawner's object.
    /// </summary>
    public override void Spawn()
    {
        Script.actor.kill(wreck.gameObject.GetComponent<ObjectController>());
    }
}

class FxSpawnAction : SpawnAction
{
    private FX fx;

    public FxSpawnAction(FX fx, float timer)
    {
        this.timer = timer;
        this.fx = fx;
    }

    public override void Spawn()
    {
        fx.OnSpawn();
    }
}
