/*
 * A boss actor with empty default handlers that reacts only to a death callback carrying the
 * killer. When falon_meta is learned, its death shows barks and sets ch5golg to 2. Two barks play
 * first only if Falon made the kill and kalig_meta is learned. One bark always plays. Another
 * plays whenever kalig_meta is learned, whoever the killer was.
 */
using UnityEngine;

public class ch5_rsm_golg : ActorScript
{
    public override void OnInteract()
    {
        // Nothing happens here
    }

    public override void OnHit(float damage)
    {
        // Nothing happens here
    }

    protected override void OnDamage(float damage, GameObject damager, DamageConfig cfg)
    {
        // Nothing happens here
    }

    public override void OnDeath()
    {
        // Nothing happens here
    }

    protected override void _Register()
    {
        base._Register();
        // Hooked here and unhooked in _Unregister, so the subscription lasts only while the actor
        // is registered.
        m_actor.onDeathDelegateSourceKiller += OnDeathSourceKiller;
    }

    protected override void _Unregister()
    {
        base._Unregister();
        m_actor.onDeathDelegateSourceKiller -= OnDeathSourceKiller;
    }

    public void OnDeathSourceKiller(Actor source, GameObject killer)
    {
        if (ScriptShadows.is_learned_player("falon_meta"))
        {
            // Fluff bark after falon kills the boss
            if (killer)
            {
                RPGActor rpgKiller = killer.GetComponent<RPGActor>();
                // A killer without an RPGActor skips only these two barks; the rest still runs.
                if (rpgKiller && rpgKiller.uniqueName == "falon_meta" && ScriptShadows.is_learned_player("kalig_meta"))
                {
                    Script.showBark(Game.player, 12270, 2f, false, false, VoiceoverManager.Priority.High,
                        null, true, true);
                    Script.showBark(Game.player, 12271, 2f, false, false, VoiceoverManager.Priority.High,
                        null, true, true);
                }
            }

            Script.showBark(Game.player, 12272, 2f, false, false, VoiceoverManager.Priority.High,
                null, true, true);
            // Unlike the check above, this one ignores the killer, so with Kalig learned this bark
            // follows every death.
            if (ScriptShadows.is_learned_player("kalig_meta"))
            {
                Script.showBark(Game.player, 12273, 2f, false, false, VoiceoverManager.Priority.High,
                    null, true, true);
            }


            // This is set only on the falon_meta branch.
            Script.quest.setQuestHelperState("ch5golg", 2);
        }
    }
}
