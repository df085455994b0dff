/*
 * Makes an AI caster invisible for duration seconds. OnCast hides its mesh, health bar and gamepad
 * targeting, blocks spell casting and adds the invisibility effect, and End restores all of these.
 * End runs on the first of an attack by the caster, damage to it, its death or the timer running
 * out. The _ended flag turns later calls into no-ops, and End destroys the skill object.
 */
using UnityEngine;

public class shadowhand_enemy_invisibility_skill : SkillScript
{
    public AttachFx revealFx;

    public float duration = 7.5f;
    public RPGEffect invisibilityRpgEffect;

    AIController _caster;
    bool _active;
    bool _ended;

    /// <summary>
    /// Counts down from duration, which OnCast assigns here.
    /// </summary>
    float _timer = 7.5f;

    public override bool OnCast(Actor caster, Transform target)
    {
        _caster = caster as AIController;
        if (_caster)
        {
            if (_caster.meshBase)
            {
                _caster.meshBase.SetActive(false);
            }

            // Removing each handler before adding it keeps a single subscription if it was already
            // attached.
            _caster.onAttackDelegate -= OnCasterAttack;
            _caster.onAttackDelegate += OnCasterAttack;
            _caster.onDamageDelegate -= OnCasterHit;
            _caster.onDamageDelegate += OnCasterHit;

            _caster.canCastSpells = false;
            if (Game.Instance.gamepadTargetables.Contains(_caster)) Game.Instance.gamepadTargetables.Remove(_caster);
            InfobarController.Instance.HideHealtBar(_caster);
            _caster.enableLifebar = false;

            if (invisibilityRpgEffect) _caster.AddRPGEffect(invisibilityRpgEffect, _caster.gameObject);
        }

        _timer = duration;

        _active = true;
        _ended = false;

        return false;
    }

    void OnCasterAttack(DamageConfig cfg)
    {
        End();
    }

    void OnCasterHit(float damage, GameObject damager, DamageConfig cfg)
    {
        End();
    }

    void Update()
    {
        if (_ended || !_active)
        {
            return;
        }

        // Death also ends the effect, so the handlers are removed and the caster is restored.
        if (_caster && _caster.isDead)
        {
            End();
            return;
        }

        if (_timer > 0)
        {
            _timer -= Time.deltaTime;
        }
        else
        {
            End();
        }
    }

    void End()
    {
        if (!_ended)
        {
            _ended = true;

            if (_caster)
            {
                if (_caster.meshBase)
                {
                    _caster.meshBase.SetActive(true);
                }

                _caster.enableLifebar = true;
                _caster.SetHealthBar(false);

                _caster.onAttackDelegate -= OnCasterAttack;
                _caster.onDamageDelegate -= OnCasterHit;
                _caster.canCastSpells = true;

                if (invisibilityRpgEffect) _caster.RemoveRPGEffect(invisibilityRpgEffect, _caster.gameObject);

                if (revealFx.fx)
                {
                    FX.Spawn(revealFx.fx, RPGSkill.GetAttachTransform(_caster, revealFx.attach), revealFx.stay, false);
                }

                // Adds the caster back to the gamepad targets only if it is absent, so no
                // duplicate entry appears.
                if (!Game.Instance.gamepadTargetables.Contains(_caster)) Game.Instance.gamepadTargetables.Add(_caster);

            }

            Destroy(gameObject);
        }
    }

}
