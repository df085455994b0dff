/*
 * The drainage can only be damaged by the ironclad player. Start pins its minimum life at 100
 * percent. Each ironclad hit then steps drainage_counter from 1 to 2 to 3 to 4 while lowering the
 * floor to 60 and then 30 percent. The final hit, or death, disables the drainage, enables
 * ch2_bsp_drainage_travel and sets ch2sebekansecret to 2.
 */
using UnityEngine;
public class ch2_bsp_drainage : ObjectScript
{
	public override void Start()
	{
		base.Start();
		// A floor of 1 keeps damage from lowering life until OnHit lowers the floor.
		m_object.minimumLifePercent = 1f;
	}
	
	public override void OnDamageAttempt(Actor source, float damage, GameObject damager, DamageConfig cfg)
	{
		// Damage from any other player is dropped because the base handler is not called.
		if (ScriptShadows.is_player("ironclad"))
		{
			base.OnDamageAttempt(source,damage,damager,cfg);
		}
	}
	
	public override void OnHit(float damage)
	{
		if (ScriptShadows.is_player("ironclad"))
		{
			// The counter must already be 1 before the first hit counts; at 0 or 4 a hit changes
			// nothing.
			if (Script.quest.getQuestHelperState("drainage_counter") == 1)
			{
				Script.quest.setQuestHelperState("drainage_counter",2);
				gameObject.GetComponent<ObjectAnimator>().PlayAnimation("hit_1",true);
				// Floor and life are set together for each stage: life is 2 after the first hit
				// and 1 after the second.
				m_object.minimumLifePercent = 0.6f;
				m_object.life = 2f;
			}
			else
			{
				if (Script.quest.getQuestHelperState("drainage_counter") == 2)
				{
					Script.quest.setQuestHelperState("drainage_counter",3);
					gameObject.GetComponent<ObjectAnimator>().PlayAnimation("hit_2",true);
					m_object.minimumLifePercent = 0.3f;
					m_object.life = 1f;
				}
				else
				{
					if (Script.quest.getQuestHelperState("drainage_counter") == 3)
					{
						Script.quest.setQuestHelperState("drainage_counter",4);
						gameObject.GetComponent<ObjectAnimator>().PlayAnimation("hit_3",true);
						Script.obj.makeAttackable("ch2_bsp_drainage",false);
						Script.obj.makeInteractable("ch2_bsp_drainage",false);
						// Input is reset and the collider is turned off, so the broken drainage
						// stops taking hits.
						Script.input.resetInput();
						ScriptShadows.disable_interaction("ch2_bsp_drainage");
						gameObject.GetComponent<BoxCollider>().enabled = false;
						ScriptShadows.enable_interaction("ch2_bsp_drainage_travel");
						Script.quest.setQuestHelperState("ch2sebekansecret",2);
					}
				}
			}
		}
	}
	
	public override void OnDeath()
	{
		// Death repeats the final hit's state changes, but without the hit_3 animation or the
		// collider change.
		Script.quest.setQuestHelperState("drainage_counter",4);
		Script.input.resetInput();
		ScriptShadows.disable_interaction("ch2_bsp_drainage");
		ScriptShadows.enable_interaction("ch2_bsp_drainage_travel");
		Script.quest.setQuestHelperState("ch2sebekansecret",2);
	}
	
	public override void OnInteract()
	{
	}
}
