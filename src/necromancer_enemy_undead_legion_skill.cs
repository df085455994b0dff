/*
 * OnCast takes no action and returns true immediately.
 */
using UnityEngine;

public class necromancer_enemy_undead_legion_skill : SkillScript
{
    public override bool OnCast(Actor caster, Transform target)
    {
        return true;
    }
}
