/*
 * A destructible generator that keeps a barrier up while it stays alive. It can only be killed by
 * the AI enemy whose uniqueName matches enemyUniqueName, and that enemy must use a non-base
 * attack. The kill plays a camera transition and marks the spawner as no longer alive, while
 * player hits only trigger a bark. OnDeath clears barrierOn, fades the FX, hides the energy object
 * and asks the controller to check whether every barrier is open. While barrierOn is true,
 * SpawnEntityInstantly lets dying respawn-tagged enemies bring in a replacement.
 */
using UnityEngine;

public class barrier_generator : ObjectScript
{
    [Tooltip("Visual")]
    public FX[] attachedFx;
    public GameObject attachedEnergy;

    public barrier_generators_controller controller;

    public ActorSpawner spawner;

    [HideInInspector]
    public bool barrierOn = true;

    [Tooltip("Unique name of enemy that can destroy generator (with spell not auto-attack)")]
    public string enemyUniqueName = "";

    public override void Start()
    {
        // This resets barrierOn at start, so a generator always begins with its barrier up.
        barrierOn = true;
    }

    public override void OnDeath()
    {
        barrierOn = false;

        // The null check inside the loop skips empty array slots.
        if (attachedFx.Length > 0)
        {
            foreach (FX fx in attachedFx)
            {
                if (fx != null)
                {
                    fx.FadeOut();
                }
            }
        }

        if (attachedEnergy)
        {
            attachedEnergy.SetActive(false);
        }

        if (controller)
        {
            controller.CheckBarriesOpen();
        }
    }

    public override void OnHit(float damage)
    {

    }

    public override void OnInteract()
    {
      
    }

    public override void OnDamageAttempt(Actor source, float damage, GameObject damager, DamageConfig cfg)
    {
        // All three conditions must hold: the damager has an AIController, the hit is not a base
        // attack, and the damager's uniqueName equals enemyUniqueName.
        if (damager.GetComponent<AIController>() != null && !cfg.baseAttack && damager.GetComponent<AIController>().uniqueName == enemyUniqueName)
        {
            Script.camera.cameraTransition("barrier_Camera_helper", 1, 1, 1, 1, true, false, true);
            m_object.Kill();
            spawner.alive = false;
        }

        if (damager.GetComponent<PlayerController>() != null)
        {
            Script.showBark(Game.player, 12720, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
        }
        // The base handler runs for every attempt, including after the kill branch above.
        base.OnDamageAttempt(source, damage, damager, cfg);
    }

    public void SpawnEntityInstantly(barrier_generator_enemy_respawn koboldRespawnScriptGenerator)
    {
        // The replacement is spawned from the spawner's own actor at the spawner's transform.
        Actor actorKoboldOnRespawn = spawner.Spawn(spawner.actor, spawner.transform);

        if (actorKoboldOnRespawn != null)
        {
            barrier_generator_enemy_respawn koboldRespawnScript = actorKoboldOnRespawn.GetComponent<barrier_generator_enemy_respawn>();

            // If the new actor has no respawn script, one is added. That way the new actor will
            // also respawn when it dies.
            if (koboldRespawnScript == null)
            {
                actorKoboldOnRespawn.gameObject.AddComponent<barrier_generator_enemy_respawn>();
                // The new actor inherits the generator from the dying actor's script when one is
                // set. Otherwise this generator is used.
                if (koboldRespawnScriptGenerator.generator)
                {
                    actorKoboldOnRespawn.GetComponent<barrier_generator_enemy_respawn>().generator = koboldRespawnScriptGenerator.generator;
                }
                else
                {
                    actorKoboldOnRespawn.GetComponent<barrier_generator_enemy_respawn>().generator = this;
                }
               
            }
            else if (koboldRespawnScript)
            {
                if (koboldRespawnScriptGenerator.generator)
                {
                    actorKoboldOnRespawn.GetComponent<barrier_generator_enemy_respawn>().generator = koboldRespawnScriptGenerator.generator;
                }
                else
                {
                    actorKoboldOnRespawn.GetComponent<barrier_generator_enemy_respawn>().generator = this;
                }
            }
        }
    }
}
