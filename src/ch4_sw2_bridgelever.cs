/*
 * Adds bridge-descent sounds and a gate-opening cutscene on top of the base lever. While the lever
 * is unfinished, Update watches the base's active animator count. It starts a looping sound when
 * movement begins and an interrupted sound when movement stops without a scheduled interaction.
 * When the lever finishes, OnLeverFinished checks the dependency levers, runs the gate cutscene
 * once all report finished, removes the quest helper and fades the loop into an end sound.
 * Deserialize clears any loop sound and the movement flag after the base state loads.
 */
using System.Collections;
using UnityEngine;

public class ch4_sw2_bridgelever : LeverScript
{
    /// <summary>
    /// This object is destroyed both in Start, for a lever already finished, and in
    /// OnLeverFinished, so it must be assigned.
    /// </summary>
    public Helper questHelper;
    public LeverScript[] dependencies;

    private bool _wasMoving = false;
    private FX _descendingLoopFX = null;

    public void Start()
    {
        base.Start();

        if (_finished)
            Destroy(questHelper.gameObject);
    }

    public override void OnLeverFinished()
    {
        base.OnLeverFinished();
        
        // An empty array counts as satisfied and runs the cutscene straight away. Otherwise the
        // cutscene runs only if every listed lever is finished at this moment, and nothing here
        // retries later if one is still pending.
        if (dependencies.Length > 0)
        {
            bool allFinished = true;
            foreach (LeverScript lever in dependencies)
            {
                if (!lever.finished)
                    allFinished = false;
            }

            if (allFinished)
                AllFinished();
        }
        else
            AllFinished();

        Destroy(questHelper.gameObject);

        // The end sound follows 0.75 s after the lever finishes.
        Game.DoCoroutine(PlayStopSfx(0.75f));
    }

    public override void Update()
    {
        base.Update();

        if (!finished)
        {
            int movingAnimatorsCounter = GetActiveAnimatorCount();
            if (movingAnimatorsCounter > 0)
            {
                // The loop sound is spawned only on the change from still to moving, not on every
                // frame while moving.
                if (!_wasMoving)
                    _descendingLoopFX = Script.fx.spawnFX("sfx_bridge_descending_loop", "sfx_bridge_descending_loop", false);

                _wasMoving = true;
            }
            else
            {
                // A stop counts as interrupted only when no interaction is scheduled. If one is
                // scheduled, the flag stays set and the loop keeps its handle.
                if (!interactScheduled && _wasMoving)
                {
                    _wasMoving = false;
                    PlayInterruptSfx();
                }
            }

        }
        else
            _wasMoving = false;
    }

    public override void OnInteract()
    {
        base.OnInteract();
    }
    
    public void AllFinished()
    {
        Game.DoCoroutine(_PlayOpeningCutscene());
    }

    /// <summary>
    /// The two named actors stay non-hostile and input stays locked for the whole sequence, about
    /// 5.5 s (0.5 + 1 + 1 + 2.5 + 0.5), and both are restored at the end.
    /// </summary>
    IEnumerator _PlayOpeningCutscene()
    {
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();

        Script.actor.makeHostile("evanger_enemy_sewers", false);
        Script.actor.makeHostile("evanger_devourer_sewers", false);

        yield return new WaitForSeconds(0.5f);
        Script.camera.cameraFollow("gate_camera");
        yield return new WaitForSeconds(1f);

        // GetComponents collects every ObjectAnimator on each blocker helper, so all of them play
        // "interact".
        ObjectAnimator[] animsL = Game.Instance.GetHelper("metal_blocker_anim_l").gameObject.GetComponents<ObjectAnimator>();
        ObjectAnimator[] animsR = Game.Instance.GetHelper("metal_blocker_anim_r").gameObject.GetComponents<ObjectAnimator>();
        foreach (ObjectAnimator anim in animsL)
        {
            anim.PlayAnimation("interact");
        }
        foreach (ObjectAnimator anim in animsR)
        {
            anim.PlayAnimation("interact");
        }
        Script.fx.spawnFX("sfx_double_door_blocker_removed", "metal_blocker_anim_l", false);
        Script.fx.spawnFX("sfx_double_door_blocker_removed", "metal_blocker_anim_r", false);
        yield return new WaitForSeconds(1f);

        Script.playHelperAnimation("gate_door_r", "open");
        Script.playHelperAnimation("gate_door_l", "open");
        Script.fx.spawnFX("sfx_double_door_open_2s", "gate_door_r" );

        yield return new WaitForSeconds(2.5f);
        ScriptShadows.enable_interaction("ch4_sew2_travelpoint_sura");        
        Script.camera.cameraReset(null);
        yield return new WaitForSeconds(0.5f);

        Script.actor.makeHostile("evanger_enemy_sewers", true);
        Script.actor.makeHostile("evanger_devourer_sewers", true);

        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
    }

    public void PlayInterruptSfx()
    {
        // Turns off the named loop effect and fades the handle kept from Update. The handle is
        // then cleared so a later movement spawns a fresh loop.
        Script.fx.enableFX(false, "sfx_bridge_descending_loop");
        if (_descendingLoopFX)
        {
            _descendingLoopFX.FadeOut();
            _descendingLoopFX = null;
        }
        Script.fx.spawnFX("sfx_bridge_descending_interrupted", "sfx_bridge_descending_interrupted", false);
    }

    public IEnumerator PlayStopSfx(float delay)
    {
        yield return new WaitForSeconds(delay);
        Script.fx.enableFX(false, "sfx_bridge_descending_loop");

        if (_descendingLoopFX)
        {
            _descendingLoopFX.FadeOut();
            _descendingLoopFX = null;
        }
        Script.fx.spawnFX("sfx_bridge_descending_end", "sfx_bridge_descending_end", false);
    }
    
    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }

    public override bool Deserialize(ref SaveList data)
    {
        if (!base.Deserialize(ref data))
            return false;

        Script.fx.enableFX(false, "sfx_bridge_descending_loop");
        if (_descendingLoopFX)
        {
            _descendingLoopFX.FadeOut();
            _descendingLoopFX = null;
        }
        _wasMoving = false;

        return true;
    }
}
