/*
 * For duration seconds, gives every playable actor playerEffect and watches the damage they take.
 * The first hit that would bring any of them below 0.1 life restores that player to a fraction of
 * maximum life and ends the skill for all players. On both paths, EndSkill unsubscribes, removes
 * the effect and destroys the object.
 */
using UnityEngine;

public class necromancer_undead_lord_skill : SkillScript
{
    public float duration;
    public RPGEffect playerEffect;

    public float lifePercentsOnRevive = 0.5f;

    public FX revivePlayerFx;

    private float _timer;
    private bool _active;
    private Actor _caster;

    private PlayerController[] _affectedPlayers;
    public void Update()
    {
        if (_active)
        {
            // _timer starts at duration. Update does nothing until StartSkill sets _active.
            if (_timer > 0f)
                _timer -= Time.deltaTime;
            else
            {
                EndSkill();
                return;
            }
        }
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        _caster = caster;

        StartSkill();

        return false;
    }
    void OnPlayerDamage(Actor player, float damage, GameObject damager, DamageConfig cfg)
    {
        if (_active && player.life - damage < 0.1f)
        {
            // For example, maximumLife 200 with lifePercentsOnRevive 0.5 sets life to 100.
            player.life = player.maximumLife * lifePercentsOnRevive;
            if (revivePlayerFx)
                FX.Spawn(revivePlayerFx, _caster.transform.position, Quaternion.identity);
            EndSkill();
        }
    }
    void StartSkill()
    {
        _affectedPlayers = Game.playableActors;

        for (int i = 0; i < _affectedPlayers.Length; i++)
        {
            PlayerController pc = _affectedPlayers[i];
            if (pc == null)
                continue;

            // Removing before adding keeps a single subscription per player even if the handler
            // was already attached.
            pc.onDamageDelegateSource -= OnPlayerDamage;
            pc.onDamageDelegateSource += OnPlayerDamage;
            pc.AddRPGEffect(playerEffect, _caster.gameObject);
        }

        _timer = duration;
        _active = true;
    }

    void EndSkill()
    {
        for (int i = 0; i < _affectedPlayers.Length; i++)
        {
            PlayerController pc = _affectedPlayers[i];
            if (pc == null)
                continue;
            pc.onDamageDelegateSource -= OnPlayerDamage;
            pc.RemoveRPGEffect(playerEffect, _caster.gameObject);
        }
        _active = false;
        Destroy(gameObject);
    }
}
