/*
 * A boss actor that ignores interaction, hits, damage and its normal death callback. It reacts
 * only through the death callback that passes the killer, which is hooked in _Register and
 * unhooked in _Unregister. When falon_meta is learned, its death shows a bark and sets ch5arukai
 * to 2. If Falon himself landed the kill and kalig_meta is learned, two extra barks play before
 * that.
 */
using UnityEngine;

public class ch5_rsm_arukai : ActorScript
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
        // The handler is added only here and removed in _Unregister, so the two methods must stay
        // paired.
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
                // Both the component check and the name check are needed, because the killer
                // object may not be an RPGActor.
                if (rpgKiller && rpgKiller.uniqueName == "falon_meta" && ScriptShadows.is_learned_player("kalig_meta"))
                {
                    Script.showBark(Game.player, 12283, 2f, false, false, VoiceoverManager.Priority.High,
                        null, true, true);
                    Script.showBark(Game.player, 12284, 2f, false, false, VoiceoverManager.Priority.High,
                        null, true, true);
                }
            }

            Script.showBark(Game.player, 12285, 2f, false, false, VoiceoverManager.Priority.High,
                null, true, true);

            // This is reached only when falon_meta is learned, so without him the helper keeps its
            // previous value.
            Script.quest.setQuestHelperState("ch5arukai", 2);
        }
    }
}
