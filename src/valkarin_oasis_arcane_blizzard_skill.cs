/*
 * Runs a timed area spell at one or more helper points. OnCast picks the main point: the only
 * configured helper, a random helper other than the last stored index, or alwaysIncludedHelper
 * with optional bonus helpers. It then starts CastDelayed, which spawns the start FX, waits
 * startDelay, arms the timers and spawns the cast FX. Update then runs both processors each frame
 * until _timer runs out. ProcessConstantEffect keeps constantEffect on actors inside the radius,
 * and ProcessTickingDmgEffect applies dmgEffect every damageInterval. At the end the constant
 * effect is taken off every tracked actor and the object destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class valkarin_oasis_arcane_blizzard_skill : SkillScript
{
    /// <summary>
    /// Seconds between damage ticks. Each cycle lasts the interval plus about one frame, so with
    /// the defaults the five active seconds give roughly ten ticks.
    /// </summary>
    public float damageInterval = 0.5f;
    /// <summary>
    /// Length of the active phase, counted from the end of startDelay rather than from the cast.
    /// </summary>
    public float duration = 5f;
    /// <summary>
    /// Serves as the overlap radius for the constant effect and as the radius passed to
    /// ApplyEffects for damage.
    /// </summary>
    public float damageRadius = 2.5f;
    public float startDelay = 1.5f;
    public FX startFx;
    public FX castFx;
    public RPGEffect dmgEffect;
    public RPGEffect constantEffect;
    /// <summary>
    /// With one entry that helper is always used. With more, a random one is picked unless
    /// alwaysIncludedHelper is set.
    /// </summary>
    public string[] targetHelpers;
    /// <summary>
    /// Read in OnCast only when alwaysIncludedHelper is set. It then adds bonus helpers from
    /// targetHelpers as extra effect centres.
    /// </summary>
    public bool castOnBonusRandom;
    /// <summary>
    /// Empty selects the random-pick mode. Any other value names the fixed main helper.
    /// </summary>
    public string alwaysIncludedHelper = string.Empty;

    #region Private

    private List<Helper> _castPosHelperBonus = new List<Helper>();

    /// <summary>
    /// Stored after a random pick, and the entry with this index is skipped on the next pick; -1
    /// skips nothing. It holds the position in the filtered candidate list: with three helpers and
    /// 1 stored, the candidates are helpers 0 and 2, and a roll of 1 picks helper 2 and stores 1.
    /// </summary>
    private int _lastTargetHelperIndex = -1;

    /// <summary>
    /// Set only after the start delay, so Update does nothing while CastDelayed is still waiting.
    /// </summary>
    private bool _active;
    private float _timer;
    private float _dmgTimer;

    private Helper _castPosHelper;
    /// <summary>
    /// Allocated on first use with room for 64 colliders, so each overlap query reports at most 64
    /// hits per centre.
    /// </summary>
    private Collider[] _hitCols;
    private Actor _caster;

    List<string> _nextRoundHelpers = new List <string> ();
    /// <summary>
    /// Actors currently holding constantEffect from this spell. The effect is added once on entry
    /// and removed on exit or at the end.
    /// </summary>
    private List <Actor> _hitActorsConstantEffect = new List<Actor>();
    /// <summary>
    /// Scratch list rebuilt each frame with the actors found inside any centre. It is compared
    /// against the list above to find who left.
    /// </summary>
    private List<Actor> _hitActorsConstantEffectFound = new List<Actor>();

    #endregion
    #region Unity events

    void Update ()
    {
        if (_active)
        {
            if (_timer > 0)
            {
                ProcessConstantEffect();
                ProcessTickingDmgEffect();
                _timer -= Time.deltaTime;
            }
            else
            {
                // Runs once, because clearing _active and destroying the object keep later frames
                // out of this branch.
                RemoveConstantEffectFromActors();
                _active = false;
                Destroy(gameObject);
            }
        }
    }

    #endregion
    #region Public

    public override bool OnCast(Actor caster, Transform target)
    {
        _caster = caster;
        // With one configured helper there is no random pick and no bonus helper, and a missing
        // helper aborts the cast before any FX.
        if (targetHelpers.Length == 1)
        {
            _castPosHelper = Script.getHelper(targetHelpers[0]);
            if (_castPosHelper == null)
            { 
                return true;
            }
        }
        else
        {
            if (alwaysIncludedHelper == string.Empty)
            {
                _nextRoundHelpers.Clear();
                // Candidates are all helpers except the one at the stored index.
                for(int i = 0;i < targetHelpers.Length;i++)
                {
                    if (i != _lastTargetHelperIndex)
                        _nextRoundHelpers.Add(targetHelpers[i]);
                }
                // Range with int bounds excludes the maximum, so rndIndex is always a valid
                // candidate index.
                int rndIndex = UnityEngine.Random.Range(0, _nextRoundHelpers.Count);
                _castPosHelper = Script.getHelper(_nextRoundHelpers[rndIndex]);
                _nextRoundHelpers.Clear();

                _lastTargetHelperIndex = rndIndex;
            }
            else
            {
                // Fixed mode: the named helper is always the main centre, optionally joined by
                // bonus helpers.
                _castPosHelper = Script.getHelper(alwaysIncludedHelper);
                if (castOnBonusRandom)
                {
                    // The two indices from TakeRandomInts are used directly into targetHelpers.
                    // The bonus list is cleared and refilled only here.
                    int [] bonusRandomIndex = Utils.TakeRandomInts(2, 0, targetHelpers.Length);
                    _castPosHelperBonus.Clear();

                    for (int i = 0; i < bonusRandomIndex.Length; i++)
                    {
                        _castPosHelperBonus.Add(Script.getHelper(targetHelpers[bonusRandomIndex[i]]));
                    }
                }
            }

            // Covers both multi-helper modes. Returning true here skips the coroutine, so nothing
            // is spawned or applied.
            if (_castPosHelper == null)
            {
                return true;
            }
        }

        // After this the method returns false, and Update finishes the work on this component.
        StartCoroutine(CastDelayed(_castPosHelper));

        return false;
    }

    IEnumerator CastDelayed(Helper castHelper)
    {
        // Start FX mark every centre during the delay. The bonus list is empty unless fixed mode
        // with castOnBonusRandom filled it.
        if (startFx)
        { 
            FX.Spawn(startFx, castHelper.transform.position, Quaternion.identity);
            if(_castPosHelperBonus != null && _castPosHelperBonus.Count > 0)
            { 
                for (int i = 0; i < _castPosHelperBonus.Count; i++)
                {
                    FX.Spawn(startFx, _castPosHelperBonus[i].transform.position, Quaternion.identity);
                }
            }
        }

        yield return new WaitForSeconds(startDelay);

        // Timers are armed only after the wait. A _dmgTimer of 0 makes the first damage tick land
        // on the second active frame.
        _timer = duration;
        _dmgTimer = 0;

        _active = true;
        if ( castFx )
        {
            FX.Spawn(castFx, castHelper.transform.position, Quaternion.identity);
            if (_castPosHelperBonus != null && _castPosHelperBonus.Count > 0)
            {
                for (int i = 0; i < _castPosHelperBonus.Count; i++)
                {
                    FX.Spawn(castFx, _castPosHelperBonus[i].transform.position, Quaternion.identity);
                }
            }
        }
    }

    private void ProcessConstantEffect()
    {
        if (constantEffect != null)
        {
            if (this._hitCols == null)
            {
                this._hitCols = new Collider[64];
            }
            // The main centre comes first, then the bonus centres when enabled. Positions are read
            // fresh each frame.
            List<Vector3> castPositions = new List<Vector3>();
            castPositions.Add(_castPosHelper.transform.position);
            if (castOnBonusRandom)
            {
                for (int i = 0; i < this._castPosHelperBonus.Count; i++)
                {
                    castPositions.Add(_castPosHelperBonus[i].transform.position);
                }
            }

            // Overlapping spheres can return the same actor twice, so the Contains checks below
            // add the effect and the found entry only once.
            this._hitActorsConstantEffectFound.Clear();
            for (int j = 0; j < castPositions.Count; j++)
            {
                int hitCount = Physics.OverlapSphereNonAlloc(castPositions[j], damageRadius, this._hitCols);
                for (int i = 0; i < hitCount; i++)
                {
                    Actor actor = this._hitCols[i].GetComponent<Actor>();
                    // Skips colliders without an Actor, ObjectController actors and dead actors.
                    // Summoned AIs count only in the Summoned state.
                    if (!(actor == null) && !(actor as ObjectController) && !actor.isDead)
                    {
                        AIController ai = actor as AIController;
                        if (!(ai && ai.summons) || ai.summonState == AIController.SummonState.Summoned)
                        {
                            if (!this._hitActorsConstantEffect.Contains(actor))
                            {
                                this._hitActorsConstantEffect.Add(actor);
                                actor.AddRPGEffect(this.constantEffect, _caster.gameObject);
                            }
                            if (!this._hitActorsConstantEffectFound.Contains(actor))
                            {
                                this._hitActorsConstantEffectFound.Add(actor);
                            }
                        }
                    }
                }
            }
            // Anyone tracked but not found this frame has left every sphere or died, so the effect
            // is removed. Removals are collected first so the list is not changed while it is
            // being looped over.
            List<Actor> rmv = new List<Actor>();
            for (int i = 0; i < this._hitActorsConstantEffect.Count; i++)
            {
                if (!this._hitActorsConstantEffectFound.Contains(this._hitActorsConstantEffect[i]))
                {
                    this._hitActorsConstantEffect[i].RemoveRPGEffect(this.constantEffect, _caster.gameObject);
                    rmv.Add(this._hitActorsConstantEffect[i]);
                }
            }
            if (rmv.Count > 0)
            {
                for (int i = 0; i < rmv.Count; i++)
                {
                    this._hitActorsConstantEffect.Remove(rmv[i]);
                }
            }
        }
    }

    private void ProcessTickingDmgEffect()
    {
        if (dmgEffect == null)
            return;

        // Counts down with deltaTime. A tick fires once the timer goes below zero and resets it to
        // damageInterval.
        if (_dmgTimer < 0)
        {
            _dmgTimer = damageInterval;
            parent.ApplyEffects(dmgEffect, _castPosHelper.transform.position, this.damageRadius);
            if (this.castOnBonusRandom && this._castPosHelperBonus != null && this._castPosHelperBonus.Count > 0)
            {
                for (int i = 0; i < this._castPosHelperBonus.Count; i++)
                {
                    if (this._castPosHelperBonus[i] == null)
                        continue;

                    parent.ApplyEffects(this.dmgEffect, this._castPosHelperBonus[i].transform.position, this.damageRadius);
                }
            }
        }
        else
        {
            _dmgTimer -= Time.deltaTime;
        }
    }

    private void RemoveConstantEffectFromActors()
    {
        if (this.constantEffect != null)
        {
            // Called once from Update, just before the object is destroyed.
            for (int i = 0; i < this._hitActorsConstantEffect.Count; i++)
            {
                this._hitActorsConstantEffect[i].RemoveRPGEffect(this.constantEffect, _caster.gameObject);
            }
        }
    }

    #endregion
}
