/*
 * Fires a pooled projectile from the queen marker helper toward the web_cs helper. OnCast turns
 * the actor to web_cs, works out the direction and a spawn point pushed forward along it, and
 * _SpawnProjectile spawns, labels and launches the projectile with the caster's attack mask.
 */
using UnityEngine;
using UnityEngine.AI;
using Lean;

public class ch1_c_web_spitting_skill : SkillScript
{
	public Projectile projectile;
	public float forwardOffset;

	public override bool OnCast(Actor caster, Transform target)
	{
        Script.actor.actorLookatHelper("aphotic_queen 7", "web_cs");
		Vector3 dir;
		Vector3 pos;
		Quaternion rot;

        Transform launchloc = Script.getHelper("c_invisbox_queenmarker").transform;

		dir = Script.getHelper("web_cs").gameObject.transform.position - launchloc.position;
		pos = launchloc.position;
		// Shifts the spawn point along the unit direction. With the marker at the origin, web_cs
		// at (0,0,10) and forwardOffset 2, the spawn point is (0,0,2).
		pos += dir.normalized * forwardOffset;
		rot = Quaternion.LookRotation(dir);
		_SpawnProjectile(projectile.gameObject, dir, pos, rot, caster, Script.getHelper("web_cs").gameObject.transform);

        return true;
    }

    void _SpawnProjectile(GameObject gprefab, Vector3 dir, Vector3 pos, Quaternion rotation, Actor caster, Transform target)
	{
		GameObject go;
		Projectile proj;

		go = LeanPool.Spawn(gprefab, pos, rotation);
		go.name = string.Format("BoltProjectile ({0}) [by: {1}] [to: {2}]", 
			gprefab.name,
			caster ? caster.name : "<no caster>",
			target ? target.name : "<no target>");

		proj = go.GetComponent<Projectile>();
		proj.target = target;
		proj.launchDirection = dir;
		proj.targetMask = caster.attackMask;
		proj.Launch(caster);
    }
}
