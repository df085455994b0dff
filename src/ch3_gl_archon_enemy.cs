/// <summary>
/// A medlar-enemy subclass whose death, when enableTarget is non-empty, sets that actor's
/// disableSkill cast chance to 0 and enableSkill to 1. It then runs the base all-archons-dead
/// check. Interaction and hits do nothing.
/// </summary>
public class ch3_gl_archon_enemy : ch3_gl_medlar_enemy
{
    public override void OnDeath()
    {
        if (this.enableTarget.Length > 0)
        {
            Script.actor.setSkillCastChance(Script.actor.getActor(this.enableTarget), this.disableSkill, 0f);
            Script.actor.setSkillCastChance(Script.actor.getActor(this.enableTarget), this.enableSkill, 1f);
        }
        base.OnDeath();
    }

    public override void OnInteract()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public string enableTarget = string.Empty;

    public string enableSkill = string.Empty;

    public string disableSkill = string.Empty;
}
