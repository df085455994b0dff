/*
 * Reacts to this actor's death. The handler is hooked to the actor's source-killer death event in
 * _Register and unhooked in _Unregister, and every other override does nothing.
 */
using UnityEngine;

public class ch5_rsm_kangshak : ActorScript
{
	public override void OnInteract()
	{
	}
	
	public override void OnHit(float damage)
	{
	}
	
	protected override void OnDamage(float damage, GameObject damager, DamageConfig cfg)
	{
	}
	
	public override void OnDeath()
	{
	}
	
	protected override void _Register()
	{
		base._Register();
		m_actor.onDeathDelegateSourceKiller += OnDeathSourceKiller;
	}

	protected override void _Unregister()
	{
		base._Unregister();
		m_actor.onDeathDelegateSourceKiller -= OnDeathSourceKiller;
	}

	public void OnDeathSourceKiller(Actor source, GameObject killer)
	{
		// Nothing happens unless falon_meta is learned. In that case a kill by falon_meta also
		// sets the bow helper state, and every such death barks, adds cruelty and sets ch5kangshak
		// to 2.
		if(ScriptShadows.is_learned_player("falon_meta"))
		{
			if(killer)
			{
				RPGActor killerAc = killer.GetComponent<RPGActor>();
				
				if(killerAc && killerAc.uniqueName == "falon_meta" && ScriptShadows.is_learned_player("kalig_meta"))
				{
					Script.showBark(Game.player, 12274, 2f);
					Script.showBark(Game.player, 12275, 2f);
				}
				if(killerAc && killerAc.uniqueName == "falon_meta")
				{
					Script.quest.setQuestHelperState("ch5kangshakbow", 2);
				}
			}
			Script.showBark(Game.player, 12276, 2f);
			if(ScriptShadows.is_learned_player("kalig_meta"))
			{
				Script.showBark(Game.player, 12277, 2f);
			}
			Script.karma.increaseCruelty();
			Script.quest.setQuestHelperState("ch5kangshak", 2);
		}
	}
}
