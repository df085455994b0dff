/*
 * Runs a multi-use ground skill whose state lives in statics shared by every instance. use counts
 * casts, rootSpawn is the object from the first cast, and spawns collects the later ones. The
 * first cast places the root with a persisting FX, speeds up the cast animation and drops the mana
 * cost to zero. Each following cast explodes at the root's position and applies the effects within
 * radius. The cast reaching maximumUses explodes a last time, restarts the cooldown, restores
 * animation speed and mana cost, and destroys the root and all spawns. An unfinished sequence is
 * restored the same way by the root's Update after duration seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class shadowhand_cursed_ground : SkillScript
{

    public static shadowhand_cursed_ground rootSpawn = null;//instantiated one. First 3 skills that are for SPAWNING purpose.
    public static List<shadowhand_cursed_ground> spawns = new List<shadowhand_cursed_ground>();
    /// <summary>
    /// Holds the number of the next cast, and 1 means no sequence is active. With maximumUses 4,
    /// casts one to four see use 1, 2, 3 and 4: one placement, two explosions, then the final
    /// explosion and teardown.
    /// </summary>
    public static int use = 1;
    public Sprite secondUseIcon;
    public float manaCost;

    public FX persistFx;

    public RPGEffect[] effects;
    Actor m_caster;

    float m_timer;

    [Header("FXs")]
    public FX onHitFx;
    public FX onExplodeFx;

    public int maximumUses = 4;
    public float cooldown = 1f;

    public float baseAnimationSpeed = 1f;
    public float explodeCastAnimationSpeed = 3.5f;

    public float duration = 10;
    public float radius = 2;


    public void Update()
    {

        //Root spawn works as usual and count do down!
        if (rootSpawn != null && rootSpawn != this) return;

        // Only the root gets here, or any instance when no root exists. The timer runs only after
        // the first cast has raised use above 1.
        if (use != 1)
        {
            if (m_timer < duration)
            {
                m_timer += Time.deltaTime;
            }
            else
            {
                PawnController pawn = m_caster as PawnController;
                if (pawn)
                {
                    pawn.SetAnimationSpeedFor(pawn.GetSkill(parent.originalName), baseAnimationSpeed);
                    pawn.SetSkillManaCost(parent.originalName, manaCost);
                }
                // Destroying the root runs its OnDestroy, which destroys every spawn and resets
                // the shared statics.
                Destroy(rootSpawn.gameObject);
            }
        }


    }

    public void OnEnable()
    {
        // While a root exists, a newly enabled instance keeps the count, so later casts continue
        // the same sequence.
        if (rootSpawn == null)
        {
            use = 1;
        }
    }

    public void OnDestroy()
    {
        if (m_persistFx) m_persistFx.FadeOut(FX.ComponentMask.All, 3);

        use = 1;//Fix for case when spawns are wiped out before use. 1 fixes this issue.//Below is the reset logic

        // Only the root destroys the spawned instances. Destroying any instance still resets use,
        // rootSpawn and spawns below.
        if (rootSpawn == this)
        {
            for (int i = 0; i < spawns.Count; i++)
            {
                if (spawns[i] && spawns[i].gameObject) Destroy(spawns[i].gameObject);
            }
        }

        rootSpawn = null;

        spawns.Clear();
    }
    /// <summary>
    /// Shared across instances, so a new sequence can fade the previous persisting FX before
    /// spawning its own.
    /// </summary>
    static FX m_persistFx = null;

    public override bool OnCast(Actor caster, Transform target)
    {
        m_caster = caster;
        transform.position = UnityUtils.GetPointOnNavMeshOrEdge(m_caster.transform.position, 0, 0.1f);//0.1f is navmesh range rebound
        if (use < maximumUses)
        {
            if (use == 1)
            {

                if (spawns != null) spawns.Clear();
                else
                {
                    spawns = new List<shadowhand_cursed_ground>();
                }
                rootSpawn = this;
                if (m_persistFx) m_persistFx.FadeOut(FX.ComponentMask.All, 3);
                m_persistFx = FX.Spawn(persistFx, transform.position, Quaternion.identity).GetComponent<FX>();

                PawnController pawn = caster as PawnController;
                if (pawn)
                {
                    pawn.SetAnimationSpeedFor(pawn.GetSkill(parent.originalName), explodeCastAnimationSpeed);
                    pawn.SetSkillManaCost(parent.originalName, 0);
                }
            }
            else
            {
                ExplodeAddEffect();


                if (spawns == null) spawns = new List<shadowhand_cursed_ground>();
                if (!spawns.Contains(this))
                    spawns.Add(this);

            }

            GuiMain.Instance.panel.skills.UpdateSkills();//Update icon for resetting purpose!
            use++;
        }
        else
        {
            ExplodeAddEffect();

            if (spawns != null && !spawns.Contains(this))
                spawns.Add(this);


            PawnController pawn = caster as PawnController;
            if (pawn)
            {
                pawn.ResetCooldown(pawn.GetSkill(parent.originalName));
                // Clears the running cooldown and starts one of length cooldown, which sets when
                // the skill can start a new sequence.
                pawn.TriggerCooldown(pawn.GetSkill(parent.originalName), GetComponent<RPGSkill>(), cooldown);
                //Set back its stats
                pawn.SetAnimationSpeedFor(pawn.GetSkill(parent.originalName), baseAnimationSpeed);
                pawn.SetSkillManaCost(parent.originalName, manaCost);
            }

            if (rootSpawn)
            {
                Destroy(rootSpawn.gameObject);
            }


            if (spawns != null)
            {
                for (int i = 0; i < spawns.Count; i++)
                {
                    if (spawns[i] && spawns[i].gameObject) Destroy(spawns[i].gameObject);

                }
            }
        }

        GuiMain.Instance.panel.skills.UpdateSkills();//Update icon for resetting purpose!
        return false;
    }



    /// <summary>
    /// Explodes at the root's position rather than at the casting instance's, applying each effect
    /// within radius.
    /// </summary>
    public void ExplodeAddEffect()
    {
        if (rootSpawn != null && onExplodeFx)
        {
            FX.Spawn(onExplodeFx, rootSpawn.transform.position, Quaternion.identity);
        }
        for (int i = 0; i < effects.Length; i++)
        {

            parent.ApplyEffects(effects[i], rootSpawn.transform.position, radius);
        }
    }

    /// <summary>
    /// From the second cast onward the skill shows secondUseIcon instead of its default icon.
    /// </summary>
    public override Sprite GetCustomIcon()
    {
        return use == 1 ? base.GetCustomIcon() : secondUseIcon;
    }

    public override bool CanUseCustomIcon()
    {
        return use == 1 ? false : true;
    }

    /// <summary>
    /// While use is below 4 the base cooldown is reported. From 4 onward the cooldown field is
    /// reported.
    /// </summary>
    public override float GetCustomCooldown()
    {
        if (use < 4)
        {
            return base.GetCustomCooldown();
        }
        else
        {
            return cooldown;
        }
    }

    public override float GetCustomCooldownPopUp()
    {
        return cooldown;
    }
}
