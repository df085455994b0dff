/*
 * Runs a skill whose Cast plays FX, has an AIController caster bring back a share of its dead
 * puppets, and removes the skill 2 seconds later. Preload warms one pooled instance of each
 * resurrect FX.
 */
using Lean;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[AddComponentMenu("LorvoZa/RPG/Skills/Resurrect Puppets RPGSkill")]
public class ResurrectPuppetsRPGSkill : ActiveRPGSkill
{
    [Header("Resurrection settings"), Tooltip("Amount of dead puppets resurrected with single cast"), Range(0,100)]
    public int resurrectionPercentage = 100;
    public List<AttachFx> onPuppetResurrectFx = new List<AttachFx>();

    public override bool Cast(Actor caster, Transform target)
    {
        base.Cast(caster, target);
        FXOnCast(caster, target);

        if(caster && caster is AIController)
        {
            (caster as AIController).ResurrectPuppets(resurrectionPercentage * .01f,  onPuppetResurrectFx);
        }

        // Removal runs through Invoke by method name, so the name string must match the method.
        Invoke("RemoveFromScene", 2);

        return true;
    }

    public override void InstantEffects (ref List<RPGEffect> list)
    {
        // No instant effects
    }

    public override void Preload ()
    {
        base.Preload ();

        foreach(var it in onPuppetResurrectFx)
        {
            LeanPool.Preload(it.fx, 1);
        }
    }
}
