/*
 * Chains two skills. OnCast spawns blastSkill at the caster and runs its StartCasting, Cast and
 * CastEnd steps at once. Update waits 0.1 seconds, does the same with teleportSkill at the
 * caster's current position, then removes the parent scripted skill.
 */
using UnityEngine;

public class mara_blast_teleport_skill : SkillScript
{
    public ActiveRPGSkill blastSkill;
    public ActiveRPGSkill teleportSkill;
    private float _timer;
    private Actor _caster;

    void Update()
    {
        if (_timer > 0.0f)
        {
            _timer -= Time.deltaTime;
            if (_timer <= 0.0f)
            {
                if (teleportSkill != null)
                {
                    GameObject c = GameObject.Instantiate(teleportSkill.gameObject, _caster.transform.position, Quaternion.identity);
                    c.name = string.Format("Instant teleport skill ({0}) [by: {1}]", teleportSkill.gameObject.name, name);
                    ActiveRPGSkill skill = c.GetComponent<ActiveRPGSkill>();
                    skill.StartCasting(_caster);
                    skill.Cast(_caster, _caster.transform);
                    skill.CastEnd(false);
                }

                // The parent is removed even when teleportSkill is unset.
                ScriptedRPGSkill scriptedSkill = parent as ScriptedRPGSkill;
                scriptedSkill.HardRemoveFromScene();
            }
        }
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        if (blastSkill != null)
        {
            GameObject go = GameObject.Instantiate(blastSkill.gameObject, caster.transform.position, Quaternion.identity);
            go.name = string.Format("Blast skill ({0}) [by: {1}]", blastSkill.gameObject.name, name);

            ActiveRPGSkill skill = go.GetComponent<ActiveRPGSkill>();
            skill.StartCasting(caster);
            skill.Cast(caster, caster.transform);
            skill.CastEnd(false);
            // The timer is set only when blastSkill exists. Otherwise it stays at zero, and Update
            // never runs the teleport or the removal.
            _timer = 0.1f;
        }
        _caster = caster;
        return false;
    }
}
