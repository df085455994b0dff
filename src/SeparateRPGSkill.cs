/*
 * Turns an AI pawn into a set of separately spawned actors and later puts it back together. Cast
 * freezes the pawn and starts fading one named body part out; _OnSeparate, run after a delay or
 * from outside, hides the listed bones and spawns an actor at each. Each spawn's death raises a
 * counter, and once enough have died or none remain, the pawn is reassembled, ending in
 * _OnDeseparate. Update drives the fade in both directions from m_fadeTimer and the current phase.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Lean;

/// <summary>
/// Separate RPG skill replaces bones of an RPG pawn with spawned RPG units and joins them back once enough of them are destroyed.
/// </summary>
[AddComponentMenu("LorvoZa/RPG/Skills/Separate RPG Skill")]
public sealed class SeparateRPGSkill : ActiveRPGSkill
{
    /// <summary>
    /// One entry per body marker: transform is looked up by name on each cast and spawn holds the
    /// actor created for it; hide controls whether the bone is switched off while separated, active
    /// whether an actor is spawned for it.
    /// </summary>
    [System.Serializable]
    public class SeparableBone
    {
        public string name;
        public Actor pawn;
        [HideInInspector]
        public Transform transform;
        [HideInInspector] 
        public Actor spawn;
        public bool active = true;
        public bool hide = true;
    }

    [Header("Separate")]
    public List<SeparableBone> bones = new List<SeparableBone>();
    /// <summary>
    /// Number of spawn deaths after which the pawn rejoins; it also rejoins when no spawns remain,
    /// even if fewer died.
    /// </summary>
    public int needToDestroy = 1;
    public bool destroyRemaining = true;
    public bool keepScale = false;
    [Tooltip("Sets whether the skill waits for an event or uses it's own time delay")]
    public bool eventControlled = true;
    [ShowWhen("eventControlled", ShowWhenAttribute.Condition.Equals, false)]
    public float delay = 1.0f;
    public string fadeOutBone;
    public float fadeOutDuration = 1.0f;
    /// <summary>
    /// Animator trigger set when rejoining begins; if it is empty the pawn is only made
    /// invulnerable and _OnDeseparate is not called from here.
    /// </summary>
    public string deseparateTrigger = "teleport_in";
    /// <summary>
    /// Optional veto: returning false ends the skill without reassembling the pawn.
    /// </summary>
    public OnDeseparateStart onDeseparateStart;
    public FX replacementFX;

    private AIController m_pawn;
    /// <summary>
    /// Spawns still alive and subscribed to; emptied when a new cast starts and when the remaining
    /// spawns are destroyed.
    /// </summary>
    private HashSet<Actor> m_spawns = new HashSet<Actor>();
    private int m_destroyedSpawns = 0;

    private int m_previousPriority;

    // fade
    private GameObject m_fadeObject;
    private float m_fadeTimer;

    private enum SeparatePhase
    {
        Idle,
        Separating,
        Separated,
        Deseparating
    };
    /// <summary>
    /// Separating and Separated fade the marked object out, Deseparating fades it back in, and Idle
    /// stops the fade.
    /// </summary>
    private SeparatePhase m_separatePhase = SeparatePhase.Idle;

    public delegate bool OnDeseparateStart(SeparateRPGSkill source);

    public override void Start()
    {
        base.Start();

        m_separatePhase = SeparatePhase.Idle;
    }

    public override void Update()
    {
        base.Update();

        if (!m_caster || m_caster.isDead)
        {
            RemoveFromScene();
            return;
        }

        // The fade stops once it has run its full length; RemoveAndCheck resets the timer so it
        // runs again in reverse.
        if (m_fadeTimer > fadeOutDuration)
            return;

        if (!m_fadeObject)
            return;

        if (m_separatePhase == SeparatePhase.Idle)
            return;

        bool pawnMakingItems = m_separatePhase == SeparatePhase.Separating || m_separatePhase == SeparatePhase.Separated;

        m_fadeTimer += Time.deltaTime;

        // For example, with fadeOutDuration 1, after 0.25 s the alpha is 0.75 while separating and
        // 0.25 while deseparating.
        float _transparency = Mathf.Clamp01(m_fadeTimer / fadeOutDuration);
        float alpha = (pawnMakingItems ? 1.0f - _transparency : _transparency);

        AIController.SetMaterialAlpha(m_fadeObject, alpha);
    }

    public override bool Cast(Actor caster, Transform target)
    {
        if (!base.Cast(caster, transform))
        {
            RemoveFromScene();
            return false;
        }

        m_pawn = caster as AIController;

        if (!m_pawn)
        {
            RemoveFromScene();
            return false;
        }

        // find bones by name
        for (int i = 0; i < bones.Count; ++i)
        {
            SeparableBone sb = bones[i];
            sb.transform = m_pawn.FindBodyMarker(sb.name);
            bones[i] = sb;
        }

        m_pawn.SetVulnerable(true);
        // Unity treats lower avoidance priority values as more important, so other agents steer
        // around the frozen pawn; the old value is kept for _OnDeseparate.
        m_previousPriority = m_pawn.agent.avoidancePriority;
        m_pawn.agent.avoidancePriority = 1;

        m_destroyedSpawns = 0;

        m_fadeTimer = 0.0f;
        m_separatePhase = SeparatePhase.Separating;

        // find a bone for fading out
        if (fadeOutBone.Length > 0)
        {
            Transform bone = m_pawn.FindBodyMarker(fadeOutBone);
            if (bone)
                m_fadeObject = bone.gameObject;
        }

        if (m_fadeObject)
            AIController.SetMaterialAlpha(m_fadeObject, 1.0f);

        // Spawns left over from an earlier cast are returned to the pool before this one starts.
        foreach (Actor spawn in m_spawns)
            LeanPool.Despawn(spawn);

        m_spawns.Clear();

        // stop attacking
        m_pawn.StopAttackMove();
        m_pawn.MakeDummy(true, false);

        // time-based starter
        if (!eventControlled)
            StartCoroutine(_OnSeparateDelayed(delay));

        return true;
    }

    public override void InstantEffects(ref List<RPGEffect> list)
    {
    }

    private IEnumerator _OnSeparateDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);
        _OnSeparate();
    }

    protected override void RemoveFromScene()
	{
 	    base.RemoveFromScene();

        foreach (Actor a in m_spawns)
        {
            // Unsubscribing keeps later deaths of leftover spawns from calling back into a removed
            // skill.
            a.onDeathDelegateSource -= _SpawnDeath;
        }
	}

    // starter
    public void _OnSeparate()
    {
        if (!m_pawn)
            return;

        // Returns if spawns already exist, so a repeated call creates no second set.
        if (m_spawns.Count > 0)
            return; // already separated

        m_pawn.MakeDummy(true, true);

        m_separatePhase = SeparatePhase.Separated;

        SeparateListener sl = m_pawn.GetComponent<SeparateListener>();
        // The listener gets the list by reference and may change which bones are processed below.
        if (sl)
            sl.OnSeparateStart(ref bones);

        for (int i = 0; i < bones.Count; ++i)
        {
            SeparableBone sb = bones[i];

            // Bones already switched off are neither hidden again nor given a spawn.
            if (!sb.transform.gameObject.activeSelf)
                continue;

            if (sb.hide)
                sb.transform.gameObject.SetActive(false);

            // A bone can be hidden without getting a replacement when it has no pawn prefab or is
            // marked inactive.
            if (!sb.pawn || !sb.active)
                continue;

            // spawn this pawn
            Actor me = Game.Spawn(sb.pawn.gameObject, sb.transform.position, sb.transform.forward);
            sb.spawn = me;

            if (replacementFX) FX.Spawn(replacementFX, me.GetBodyMarker(Actor.BodyMarker.ItemA1));
            if (keepScale)
                me.transform.localScale = sb.transform.localScale;

            m_spawns.Add(me);

            // Removing first keeps the handler attached only once, even if the same pooled actor
            // is subscribed again.
            me.onDeathDelegateSource -= _SpawnDeath;
            me.onDeathDelegateSource += _SpawnDeath;
        }
    }

    // de-starter
    public void _OnDeseparate()
    {
        m_pawn.MakeAttackable();

        m_pawn.agent.avoidancePriority = m_previousPriority;
        
        // Bones hidden during separation are shown again, while bones that were left visible are
        // now switched off.
        for (int i = 0; i < bones.Count; ++i)
        {
            SeparableBone sb = bones[i];

            if (!sb.hide)
            {
                sb.transform.gameObject.SetActive(false);
                continue;
            }

            sb.transform.gameObject.SetActive(true);
        }

        AIController.SetMaterialAlpha(m_fadeObject, 1.0f);

        // Ends the skill; RemoveFromScene also drops the death handlers from any spawns still in
        // the set.
        RemoveFromScene();
    }

    public void _OnPreSeparate()
    {
        // Hidden bones with no spawn prefab are switched off right away, and non-hidden bones are
        // shown at full opacity; hidden bones with a prefab are left for _OnSeparate.
        for (int i = 0; i < bones.Count; ++i)
        {
            SeparableBone sb = bones[i];
            
            if (sb.transform.gameObject.activeSelf == true && sb.pawn == null && sb.hide == true)
            {
                sb.transform.gameObject.SetActive(false);
            }
            else if (sb.hide != true)
            {
                AIController.SetMaterialAlpha(sb.transform.gameObject, 1);
                sb.transform.gameObject.SetActive(true);
            }
			
        }
    }

    private void RemoveAndCheck(Actor a)
    {
        // Actors not in the set are ignored.
        if (!m_spawns.Contains(a)) // invalid call?
            return;

        m_spawns.Remove(a);

        a.onDeathDelegateSource -= _SpawnDeath;

        // check if need to remove
        if (m_destroyedSpawns < needToDestroy && m_spawns.Count != 0)
            return;

        // call listener
        SeparateListener sl = m_pawn.GetComponent<SeparateListener>();
        if (sl)
            sl.OnSeparateDestroyed(m_spawns);

        // despawn everything from this set
        if (destroyRemaining)
        {
            for (int i = 0; i < bones.Count; ++i)
            {
                SeparableBone sb = bones[i];

                // Bones without a spawn are re-shown, bones whose spawn survived are re-shown too,
                // and every spawn recorded on a bone gets RemoveFromScene.
                if (sb.spawn == null)
                {
                    sb.transform.gameObject.SetActive(true);
                    continue;
                }

                if (m_spawns.Contains(sb.spawn))
                    sb.transform.gameObject.SetActive(true);

                sb.spawn.RemoveFromScene();
            }

            m_spawns.Clear();
        }

        // ask for allow
        if (onDeseparateStart != null)
        {
            if (!onDeseparateStart(this))
            {
                RemoveFromScene();
                return;
            }
        }

        // prepare to de-starter
        m_pawn.MakeDummy(false, true);
        m_pawn.MakeAttackable(false);
        m_fadeTimer = 0.0f;
        m_separatePhase = SeparatePhase.Deseparating;

        // call eventer
        if (m_caster.animator)
        {
            // With an animator, the rejoin is left to the trigger; without one, _OnDeseparate runs
            // at once.
            if (deseparateTrigger.Length == 0)
                m_pawn.SetVulnerable(false);
            else
                m_caster.SetAnimatorTrigger(deseparateTrigger);
        }
        else
        {
            _OnDeseparate();
        }
    }

    private void _SpawnDeath(Actor a)
    {
        // The count is raised before RemoveAndCheck reads it, so this death counts toward
        // needToDestroy.
        m_destroyedSpawns++;
        RemoveAndCheck(a);
    }
}
