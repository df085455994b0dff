/*
 * In the dreamworld, each shade casts "fx_taymurian_shade_link" once on the living dream werewolf,
 * and it reports its death to the ch3_hfb_shademanager on helper "shade_spawner".
 */
using UnityEngine;

public class ch3_hfb_shade : ActorScript 
{
	private bool m_hasCast = false;
	private Actor m_wolf;
	private ch3_hfb_shademanager shadeManager;
	
	public override void OnHit(float damage)
	{

	}
	
	public override void OnInteract()
	{

	}

	public override void OnDeath()
	{
		shadeManager.OnShadeDead(m_actor);
	} 
	
	public override void Awake()
	{
		base.Awake();
	}
	
	public void Start()
	{
		m_wolf = Script.actor.getActor("werewolf_graa_dream");
		Helper h = Script.getHelper("shade_spawner");
		if(h)
		{
			shadeManager = h.gameObject.GetComponent<ch3_hfb_shademanager>();
		}
	}
	
	public void OnSpawn()
	{
		// Clearing the flag lets a respawned shade cast its link again.
		m_hasCast = false;
	}
	
	public void Update()
	{
		// The flag is set before the skill lookup, so Update never retries, even when the skill is
		// not found.
		if(!m_actor.isCasting && !m_hasCast && Game.isDreamworld && m_wolf && !m_wolf.isDead)
		{
			m_hasCast = true;
			AIController ai = m_actor as AIController;
			RPGSkill skill = Script.actor.getSkill(m_actor, "fx_taymurian_shade_link");
			if(skill)
			{
				SpiritLink sl = skill.GetComponent<SpiritLink>();
				if(sl)
				{
					sl.linkReduction = 0.0f;
					sl.distribution = 0.0f;
				}
				Script.actor.cast(ai, "fx_taymurian_shade_link", m_wolf.gameObject);
			}
		}
	}
}
