/*
 * A boss actor that ignores interaction, hits, damage and plain death. It reacts to a death
 * callback that passes the killer. If falon_meta is learned, it sets ch5hror to 2 and shows one
 * bark. One extra bark comes first when Falon made the kill and kalig_meta is learned.
 */
using UnityEngine;

public class ch5_rsm_hror : ActorScript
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
        // This subscription is undone in _Unregister; both must change together.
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
                // The killer must carry an RPGActor named falon_meta, and Kalig must be learned
                // for the first bark.
                if (rpgKiller && rpgKiller.uniqueName == "falon_meta" && ScriptShadows.is_learned_player("kalig_meta"))
                {
                    Script.showBark(Game.player, 12278, 2f, false, false, VoiceoverManager.Priority.High,
                        null, true, true);
                }
            }

            Script.showBark(Game.player, 12279, 2f, false, false, VoiceoverManager.Priority.High,
                null, true, true);

            // Without falon_meta learned, this helper is never written here.
            Script.quest.setQuestHelperState("ch5hror", 2);
        }
    }
}
