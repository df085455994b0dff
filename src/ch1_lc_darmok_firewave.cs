/*
 * Fire-wave skill: on cast it reads the caster's current teleport spot and fires one pooled
 * projectile from that spot's helper toward the opposite helper. The spawn point is pushed
 * forwardOffset units along the way. The projectile faces the launch direction, targets the
 * opposite helper, and hits what the caster's attack mask selects.
 */
using UnityEngine;

public class ch1_lc_darmok_firewave : SkillScript 
{
    public Projectile projectile;
    public RPGEffect effect;

    /// <summary>
    /// Distance to move the spawn point along the launch direction. For example, with A1 at the
    /// origin, A3 at (10,0,0) and a value of 2, the projectile starts at (2,0,0).
    /// </summary>
    [Tooltip("If this skill should hit objects only once")]
    public float forwardOffset = 0.0f;

    private darmok_enemy m_darmok ;

    public override bool OnCast( Actor caster, Transform target ) 
    {
        m_darmok = caster.GetComponent<darmok_enemy>();
        if( m_darmok )
        {
            // Spots pair up: 1 fires A1 to A3, 2 fires A2 to A4, 3 fires A3 to A1, and 4 fires A4
            // to A2. Any other value, or a caster without darmok_enemy, fires nothing, yet the
            // cast still returns true.
            switch(m_darmok.CurrentTeleportSpot)
            {
                case 1:
                    Transform t;
                    Vector3 dir;
                    Vector3 pos;
                    Quaternion rot;

                    t = Script.getHelper("bf_teleport_A1").transform;
                    dir = Script.getHelper("bf_teleport_A3").gameObject.transform.position - t.position;
                    pos = t.position;
                    pos += dir.normalized * forwardOffset;
                    rot = Quaternion.LookRotation(dir);
                    
                    _SpawnProjectile(projectile.gameObject, dir, pos, rot, m_darmok.GetComponent<Actor>(), Script.getHelper("bf_teleport_A3").gameObject.transform);
                    break;
                case 2:
                    t = Script.getHelper("bf_teleport_A2").transform;
                    dir = Script.getHelper("bf_teleport_A4").gameObject.transform.position - t.position;
                    pos = t.position;
                    pos += dir.normalized * forwardOffset;
                    rot = Quaternion.LookRotation(dir);
                    
                    _SpawnProjectile(projectile.gameObject, dir, pos, rot, m_darmok.GetComponent<Actor>(), Script.getHelper("bf_teleport_A4").gameObject.transform);
                    break;
                case 3:
                    t = Script.getHelper("bf_teleport_A3").transform;
                    dir = Script.getHelper("bf_teleport_A1").gameObject.transform.position - t.position;
                    pos = t.position;
                    pos += dir.normalized * forwardOffset;
                    rot = Quaternion.LookRotation(dir);
                
                    _SpawnProjectile(projectile.gameObject, dir, pos, rot, m_darmok.GetComponent<Actor>(), Script.getHelper("bf_teleport_A1").gameObject.transform);
                    break;
                case 4:
                    t = Script.getHelper("bf_teleport_A4").transform;
                    dir = Script.getHelper("bf_teleport_A2").gameObject.transform.position - t.position;
                    pos = t.position;
                    pos += dir.normalized * forwardOffset;
                    rot = Quaternion.LookRotation(dir);
                
                    _SpawnProjectile(projectile.gameObject, dir, pos, rot, m_darmok.GetComponent<Actor>(), Script.getHelper("bf_teleport_A2").gameObject.transform);
                    break;
            }
        }
        return true;
    }

    void _SpawnProjectile( GameObject pgo, Vector3 dir, Vector3 pos, Quaternion rotation, Actor caster, Transform target, int projectileIndex = -1, int projectilesCount = -1 ) 
    {
        // The projectile is taken from the Lean pool rather than instantiated, then named after
        // its prefab, caster and target for inspection.
        GameObject go = Lean.LeanPool.Spawn( pgo, pos, rotation );
        go.name = string.Format( "BoltProjectile ({0}) [by: {1}] [to: {2}]", pgo.name, caster? caster.name : "<no caster>", target? target.name : "<no target>" );

        Projectile proj = go.GetComponent<Projectile>();
        proj.target = target;
        proj.launchDirection = dir;
        // Index and count are written only when both are given. This skill passes neither, so the
        // projectile keeps its own values.
        if (projectileIndex != -1 && projectilesCount != -1)
        {
            proj.projectileIndex = projectileIndex;
            proj.projectilesCount = projectilesCount;
        }
        // Mask is copied before Launch so the projectile knows what to hit from the moment it
        // starts.
        proj.targetMask = caster.attackMask;
        proj.Launch( caster );
    }
}
