/*
 * Runs a skill that fires one pooled projectile at each collider within range when it is cast.
 * Each projectile may hit only its own target. A hit applies the effect and the projectile then
 * leaves the tracked set. Update removes the skill once the set is empty, which with no colliders
 * in range happens on the first Update.
 */
using System.Collections.Generic;
using Lean;
using UnityEngine;

[AddComponentMenu("LorvoZa/RPG/Skills/Nova Skill")]
public sealed class NovaRPGSkill : ActiveRPGSkill
{
    public RPGEffect        effect;
    public Projectile       projectile;

    [Header("Nova")]
    public float            range = 1.0f;

    private HashSet<Projectile>   m_projectiles = new HashSet<Projectile>();

    public override void Start()
    {
        base.Start();

        // Warms the pool with 8 projectiles.
        LeanPool.Preload(projectile, 8);
    }

    public override void Update()
    {
        base.Update();
        
        if(m_projectiles.Count == 0)
        {
            RemoveFromScene();
        }
    }

    protected override void OnHit(Projectile proj, GameObject go)
    {
        base.OnHit(proj, go);

        Actor actor = go.GetComponent<Actor>();
        if(actor && effect)
        {
            // The effect is applied at the projectile's position when it hits.
            actor.AddRPGEffect(effect, m_caster.gameObject, proj.transform.position, null);
        }

        // A hit also counts as finished, so the projectile stops being tracked.
        OnRemove(proj);
    }

    private void OnRemove(Projectile proj)
    {
        proj.hitDelegate -= OnHit;
        proj.finishedDelegate -= OnRemove;
        m_projectiles.Remove(proj);
    }

    public override void InstantEffects(ref List<RPGEffect> list)
    {

    }

    public override bool Cast(Actor caster, Transform target)
    {
        base.Cast(caster, target);
        FXOnCast(caster,target);

        // The number of hits is capped by the length of m_colliderHits; colliders beyond that get
        // no projectile.
        int hits = Physics.OverlapSphereNonAlloc(transform.position, range, m_colliderHits, (int)AttackMask(caster));
        for(int i=0; i<hits; i++)
        {
            Collider c = m_colliderHits[i];
            GameObject go = LeanPool.Spawn(projectile.gameObject, transform.position, transform.rotation);
            Projectile proj = go.GetComponent<Projectile>();
            go.name = string.Format("NovaProjectile ({0}) [by: {1}] [to: {2}]", projectile.name, caster.name, c.gameObject.name);
            proj.targetMask = AttackMask(caster);
            proj.target = c.gameObject.transform;
            // Limits each projectile to the single collider it was spawned for.
            proj.hitOnlyTarget = true;
            proj.hitDelegate += OnHit;
            proj.finishedDelegate += OnRemove;
            m_projectiles.Add(proj);
        }

        return true;
    }

    protected override void RemoveFromScene()
    {
        // Unhooks every projectile still in flight so that later callbacks no longer reach this
        // skill.
        HashSet<Projectile>.Enumerator it = m_projectiles.GetEnumerator();
        while(it.MoveNext())
        {
            it.Current.hitDelegate -= OnHit;
            it.Current.finishedDelegate -= OnRemove;
        }

        base.RemoveFromScene();
    }
}
