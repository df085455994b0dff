/*
 * Handles this actor's death through the source-killer death event, hooked in _Register and
 * unhooked in _Unregister. It acts only when falon_meta is learned: it barks, adds two more barks
 * if falon_meta was the killer and kalig_meta is learned, and sets ch5oldoneeye to 2.
 */
using UnityEngine;

public class ch5_rsm_one_eye : ActorScript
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

	protected override void _Register ()
	{
		base._Register ();
		m_actor.onDeathDelegateSourceKiller += OnDeathSourceKiller;
	}

	protected override void _Unregister ()
	{
		base._Unregister ();
		m_actor.onDeathDelegateSourceKiller -= OnDeathSourceKiller;
	}

	public void OnDeathSourceKiller(Actor source, GameObject killer)
	{
		if(ScriptShadows.is_learned_player("falon_meta"))
		{
			Script.showBark(Game.player, 12286, 2f);
			if(killer)
			{
				RPGActor killerAc = killer.GetComponent<RPGActor>();
				
				if(killerAc && killerAc.uniqueName == "falon_meta" && ScriptShadows.is_learned_player("kalig_meta"))
				{
					Script.showBark(Game.player, 12287, 2f);
					Script.showBark(Game.player, 12288, 2f);
				}
			}
			Script.quest.setQuestHelperState("ch5oldoneeye", 2);
		}
	}
}
