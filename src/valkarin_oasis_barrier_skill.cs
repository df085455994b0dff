/*
 * Throws a following projectile from the caster's body marker at the targetHelper point. When
 * enableCrack is set, it also enables the crack controller on the valkarin_first_barrier helper
 * after 1.314 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class valkarin_oasis_barrier_skill : SkillScript
{
    public FollowingProjectile proj;
    public string targetHelper;
    public bool enableCrack;
    public Actor.BodyMarker throwFromSource = Actor.BodyMarker.ItemA1;
    
    public override bool OnCast(Actor caster, Transform target)
    {
        // EnableCrack waits the same 1.314 seconds passed here, so change both values together.
        Script.fx.spawnFollowingProjectile(proj, caster.uniqueName, targetHelper, 1.314f, throwFromSource);
        if (enableCrack)
        {
            Game.DoCoroutine(EnableCrack());
        }
        return true;
    }

    public IEnumerator EnableCrack()
    {
        yield return new WaitForSeconds(1.314f);
        Script.getHelper("valkarin_first_barrier").GetComponent<ch2_oa_crack_controller>().EnableCrack(true);
    }
}
