/*
 * Pulls a target actor toward its caster. OnCast resolves the actor, applies the effect and
 * disables its NavMesh agent unless the actor is immune to hooks. Update then moves it straight
 * toward the caster each frame. Once it is within stopping distance, the agent is re-enabled for a
 * living actor and the parent skill is removed from the scene.
 */
using UnityEngine;

public class evanger_pull_skill : SkillScript {

    public RPGEffect effect;

    protected Actor m_caster;
    protected Actor m_pulledActor;
    protected bool _pulling;

    public float actorStoppingDistance = 2f;
    public float pullSpeed = 3f;

    protected Vector3 _dir = new Vector3();

	public void Update () {

        if(m_pulledActor != null && _pulling)
        {
            _dir = m_caster.transform.position - m_pulledActor.transform.position;
            _dir.Normalize();

            // Moves at most pullSpeed units per second. At 3 units per second, an actor 8 units
            // away reaches a 2-unit stopping distance in about 2 seconds.
            m_pulledActor.transform.position = Vector3.MoveTowards(m_pulledActor.transform.position, m_caster.transform.position, pullSpeed * Time.deltaTime);

            if(m_caster != null && Vector3.Distance(m_pulledActor.transform.position, m_caster.transform.position) <= actorStoppingDistance)
            {
                if (m_pulledActor != null && m_pulledActor.agent != null && !m_pulledActor.isDead)
                { m_pulledActor.agent.enabled = true; }

                m_pulledActor = null;
                _pulling = false;

                ScriptedRPGSkill evanger_pull = parent as ScriptedRPGSkill;
                evanger_pull.HardRemoveFromScene();
            }
        }
	}

    public void OnDestroy()
    {
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        // A missing target or caster returns true at once, the only path that does.
        if(target == null || caster == null)
        { return true; }

        m_pulledActor = null;
        m_caster = caster;

        _pulling = true;

        // Looks on the target first, then on its parents, so a child transform still finds the
        // actor.
        m_pulledActor = target.GetComponent<Actor>();
        if(!m_pulledActor)
        { m_pulledActor = target.GetComponentInParent<Actor>(); }

        if (m_pulledActor && effect) {
            // The effect is applied before the immunity check, so hook-immune actors still receive
            // it.
            m_pulledActor.AddRPGEffect(effect, m_caster.gameObject);
        }

        if (m_pulledActor) {

            if (!m_pulledActor.IsImmuneAgainst(Actor.ImmunityType.Hook))
            {
                // The agent is disabled so it does not fight the direct transform moves in Update.
                if (m_pulledActor.agent) {  m_pulledActor.agent.enabled = false; }
            }
            else
            {
                //show some message on screen.
                InfobarController.Instance.AddInfobarText(m_pulledActor, GFLanguageManager.GetText(2171), GuiInfoBarText.TextType.Info);
                // Clearing the actor makes Update do nothing, even though the pulling flag stays
                // set.
                m_pulledActor = null;
            }
        }
        
        return false;
    }

    public override void OnCastEnd()
    {
        base.OnCastEnd();
    }
}
