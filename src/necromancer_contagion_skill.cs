/*
 * Applies effects to a target, then spreads them through nearby actors as a chain. OnCast resolves
 * the target actor and starts on it; with no target, JumpContagion searches around a fallback
 * point instead. Each hop stays on its actor for duration seconds or until the actor dies.
 * JumpContagion then finds the first eligible actor within contagionRadius, and StartSkillOnActor
 * applies the effects there. The object is destroyed when no actor is found or the jump count runs
 * out.
 */
using UnityEngine;

public class necromancer_contagion_skill : SkillScript
{
    [HeaderAttribute("Contagion Skill Settings")]
    [Space]
    public float duration = 2.0f;
    public float forwardFallbackRange = 3.0f;
    public float contagionRadius = 2.0f;
    public int maxJumps = 5;
    [Space]
    public FX contagionFx;
    [Space]
    public RPGEffect[] effects;
    private Actor _caster;
    private Actor _target;
    private float _timer;
    private bool _started;
    private Vector3 _targetPos;
    private Collider[] m_results;
    private int _jumps;

    void Update()
    {
        if (_started)
        {
            
            // _targetPos follows the target while it lives, so the next search starts where the
            // target last stood.
            if (_timer < duration && !_target.isDead)
            {
                _timer += Time.deltaTime;
                if (_target)
                {
                    _targetPos = _target.transform.position;
                }
            }
            else
            {
                RefreshTargetPosition(_target);

                _started = false;
                if (!JumpContagion())
                {
                    GameObject.Destroy(gameObject);
                }
            }
        }
    }

    private bool JumpContagion()
    {
        RefreshTargetPosition(_target);

        // Spawn targetfx
        if (contagionFx)
        {
            FX.Spawn(contagionFx, _targetPos, Quaternion.identity);
        }

        bool hasJumped = false;

        if (m_results == null)
        {
            m_results = new Collider[64];
        }

        int hitCount = Physics.OverlapSphereNonAlloc(_targetPos, contagionRadius, m_results, parent.AttackMask(_caster));
        for (int i = 0; i < hitCount; i++)
        {
            if (m_results[i] != null)
            {
                // The first collider whose actor is alive, is not the current target, is not an
                // ObjectController, is targettable and is not mid-summon receives the contagion.
                // Any later colliders are ignored.
                Actor potentialTarget = m_results[i].GetComponent<Actor>();

                if (potentialTarget == null)
                    continue;

                if (potentialTarget.isDead)
                    continue;

                if (potentialTarget == _target)
                    continue;

                ObjectController po = potentialTarget as ObjectController;
                if (po != null)
                    continue;

                AIController ai = potentialTarget as AIController;
                if (ai && !ai.targettable)
                    continue;

                if (ai && (ai.summons && ai.summonState != AIController.SummonState.Summoned))
                    continue;

                StartSkillOnActor(potentialTarget, false);
                hasJumped = true;

                break;
            }
        }

        return hasJumped;
    }

    public void StartSkillOnActor(Actor _targetActor, bool initial = true)
    {
        if (initial)
        {
            // Spawn targetfx
            if (contagionFx)
            {
                FX.Spawn(contagionFx, _targetPos, Quaternion.identity);
            }
        }

        // Apply effects on target
        if (_targetActor && effects != null)
        {
            for (int c = 0; c < effects.Length; c++)
            {
                _targetActor.AddRPGEffect(effects[c], _caster ? _caster.gameObject : gameObject);
            }
        }
        
         // Effects are applied before this limit check. A jump adds two to _jumps (here and
         // below), while the first cast adds one. With maxJumps 5 the count goes 1, 3, 5; the
         // third jump still gets the effects, then reaches 6 and destroys the object.
         if (!initial)
        {
            _jumps++;
        }
       
        if (_targetActor && _jumps < maxJumps)
        {
            _started = true;
            _timer = 0;
            _target = _targetActor;
            _jumps++;
        }
        else
        {
            GameObject.Destroy(gameObject);
        }
    }

    private void RefreshTargetPosition(Actor target)
    {
        // Without a target, the search point is the mouse cast position for keyboard and mouse.
        // For other devices it is forwardFallbackRange units ahead of the caster.
        if (target == null)
        {
            if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
            {
                _targetPos = parent.MouseCastPosition;
            }
            else
            {
                _targetPos = (_caster.transform.position + (_caster.transform.forward * forwardFallbackRange));
            }
        }
        else
        {
            _targetPos = target.transform.position;
        }
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        
        _caster = caster;
        _targetPos = _caster.transform.position;
        // Get target actor
        if (target)
        {
            // The Actor may sit on the hit transform itself or on one of its parents.
            _target = target.GetComponent<Actor>();
            if (_target == null)
            {
                _target = target.GetComponentInParent<Actor>();
            }
        }
        _jumps = 0;
        RefreshTargetPosition(_target);

        if (_target)
        {
            StartSkillOnActor(_target, true);
        }
        else
        {
            JumpContagion();
        }

        return false;
    }
}
