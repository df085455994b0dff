/*
 * Fires a pooled projectile from the scorpion king's weapon marker toward the rock-fall helper in
 * the scene. OnCast turns the king toward that helper and takes the direction from the weapon to
 * the helper. It pushes the spawn point forward along that direction by forwardOffset and passes
 * everything to _SpawnProjectile, which names, aims and launches the spawned copy.
 */
using UnityEngine;
using Lean;

public class ch2_c_scorpionking_wall_spit : SkillScript {
    
	public Projectile projectile;
	public float forwardOffset;
	
	public override bool OnCast (Actor caster, Transform target) {
		var rockfallHelper  = Script.getHelper("ch2_sc_boss_rock_fall_origin");
		
		// Make king look towards wall
		Script.actor.actorLookatHelper("scorpion_king", "ch2_sc_boss_rock_fall_origin");
		
		Vector3 dir, pos;
		Quaternion rot;
		
		var weapon = Script.actor.getActor("scorpion_king").GetBodyMarker(Actor.BodyMarker.WeaponOffset);
		var weaponT = weapon.transform;
		
		dir = rockfallHelper.gameObject.transform.position - weaponT.position;

		pos = weaponT.position;
		// Example: with forwardOffset 2 and the helper straight along +z, the projectile starts 2
		// units ahead of the weapon on z.
		pos = pos + dir.normalized * forwardOffset;

		rot = Quaternion.LookRotation(dir);
		_SpawnProjectile(projectile.gameObject, dir, pos, rot, caster, rockfallHelper.gameObject.transform);
		
		return true;
	}
	
	void _SpawnProjectile(GameObject pgo, Vector3 dir, Vector3 pos, Quaternion rotation, Actor caster, Transform target)
	{
		var goSpawn = LeanPool.Spawn(pgo, pos, rotation);
		goSpawn.name = string.Format("BoltProjectile ({0}) [by: {1}] [to: {2}]", pgo.name, caster ? caster.name : "<no caster>", target ? target.name : "<no target>");
		Projectile prj = goSpawn.GetComponent<Projectile>();
		prj.target = target;
		prj.targetPosition = target.position;
		prj.launchDirection = dir;
		prj.targetMask = caster.attackMask;

		// LAUNCH it
		prj.Launch(caster);
	}
}
