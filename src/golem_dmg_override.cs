/*
 * Makes every attack of the owning actor unblockable and always critical by editing its
 * DamageConfig, hooking the attack delegate on register and unhooking it on unregister.
 */
using UnityEngine;

public class golem_dmg_override : ActorScript 
{
	protected override void _Register ()
	{
		base._Register();
		m_actor.onAttackDelegate += OnAttack;
	}
	protected override void _Unregister ()
	{
		base._Unregister();
		m_actor.onAttackDelegate -= OnAttack;
	}
	
	public void OnAttack ( DamageConfig cfg)
	{
		cfg.canBeBlocked = false;
		cfg.forceCritical = true;
	}
	public override	void	OnInteract(){}
	public override void	OnHit(float damage){}
	public override void	OnDeath(){}
}
