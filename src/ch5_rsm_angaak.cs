/*
 * A boss actor whose normal interact, hit, damage and death handlers do nothing. Its logic is a
 * death callback that also passes the killer, which is subscribed in _Register and removed in
 * _Unregister. If falon_meta has been learned when the boss dies, the callback shows a bark and
 * sets ch5angaak to 2. Two more barks come first, but only when the killer is falon_meta and
 * kalig_meta has also been learned.
 */
using UnityEngine;

public class ch5_rsm_angaak : ActorScript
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
        // Subscribing here, paired with the removal in _Unregister, keeps the handler attached
        // only while the actor is registered.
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
                // The killer may have no RPGActor, so the component is checked before its unique
                // name is compared.
                if (rpgKiller && rpgKiller.uniqueName == "falon_meta" && ScriptShadows.is_learned_player("kalig_meta"))
                {
                    Script.showBark(Game.player, 12268, 2f, false, false, VoiceoverManager.Priority.High,
                        null, true, true);
                    Script.showBark(Game.player, 12269, 2f, false, false, VoiceoverManager.Priority.High,
                        null, true, true);
                }
            }

            Script.showBark(Game.player, 12311, 2f, false, false, VoiceoverManager.Priority.High,
                null, true, true);

            // This is set only inside the falon_meta branch; otherwise the helper is left
            // unchanged.
            Script.quest.setQuestHelperState("ch5angaak", 2);
        }
    }
}
