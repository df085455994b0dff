/*
 * Works like the other camp braziers, but lighting this one also opens gate 2 and frees three
 * enemies. OnInteract ignores a brazier that is already lit, marks it lit, turns saving off and
 * moves the shared brazier count and quest state on. It starts flipBrazier only when an
 * ObjectAnimator is present, and always starts openGate after 3 s. openGate opens the gate, makes
 * the enemies hostile and turns saving back on. The wreck and support fires come only from
 * flipBrazier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch5_rsc_brazier_gate_2 : ObjectScript
{
    public FX supplyFireFx;
    public List<FX> supportFireFx;

    public WreckSpawner wreckSpawner;

    private string[] enemies = { "gate_2_enemy_1", "gate_2_enemy_2", "gate_2_enemy_3" };
    private ObjectAnimator animator;

    #region build in methods

    public override void Start()
    {
        base.Start();
        animator = GetComponent<ObjectAnimator>();

        // State 2 means it was lit on an earlier visit, so all fires show at once.
        if (Script.quest.getQuestHelperState(m_object.name) == 2)
        {
            supplyFireFx.OnSpawn();
            foreach (FX fx in supportFireFx)
            {
                fx.OnSpawn();
            }
        }
        else
        {
            supplyFireFx.FadeOut(FX.ComponentMask.All, 3f);
            foreach (FX fx in supportFireFx)
            {
                fx.FadeOut(FX.ComponentMask.All, 3f);
            }
        }
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }

    public override void OnInteract()
    {
        if (Script.quest.getQuestHelperState(m_object.name) == 2)
        {
            return;
        }

        ScriptShadows.disable_save();

        Script.obj.makeInteractable(m_object, false);
        Script.quest.setQuestHelperState(m_object.name, 2);

        // Without an animator the flip is skipped, and with it the main fire, the wreck kill and
        // the support fires.
        if (animator)
        {
             Game.DoCoroutine(flipBrazier());
        }

        // Uses the same mapping as the other braziers: 2, 3 and 4 set quest states 6, 7 and 8, and
        // more than 4 finishes the quest.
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
        // openGate runs on its own timer, so the gate can open while flipBrazier is still lighting
        // support fires.
        Game.DoCoroutine(openGate(3f));
    }

    #endregion

    private IEnumerator flipBrazier(float delay = 0)
    {
        yield return new WaitForSeconds(delay);

        animator.PlayAnimation("activate");
        Script.fx.spawnFX("sfx_camp_flip_brezier", this.gameObject.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(1);

        Script.fx.spawnFX("fx_dust_flip_brezier", this.gameObject.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(0.5f);

        supplyFireFx.OnSpawn();
        yield return new WaitForSeconds(0.5f);

        if (wreckSpawner != null)
        {
            Script.actor.kill(wreckSpawner.gameObject.GetComponent<ObjectController>());
        }

        // Each support fire is followed by a random 1 to 3 s pause, so the fires catch one by one.
        foreach (FX fx in supportFireFx)
        {
            fx.OnSpawn();
            yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 3f));
        }
    }
    private IEnumerator openGate(float delay = 0)
    {
        yield return new WaitForSeconds(delay);
        Script.playHelperAnimation("ch5_brazier_gate_2", "open");
        Script.fx.spawnFX("sfx_door_wood_camp_open_up", "ch5_brazier_gate_2");

        for (int i = 0; i < enemies.Length; ++i)
        {
            Script.actor.makeHostile(enemies[i], true);
            Script.actor.attackPlayer(enemies[i]);
        }

        // This is where saving comes back after the interaction turned it off.
        ScriptShadows.enable_save();
    }
}
