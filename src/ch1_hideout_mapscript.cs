/*
 * Sets up the hideout map: both Carissa forms get a 0.1 minimum health percentage and start
 * disabled, Krenze gets an aura, and the shield starts hidden. Unless quest main1_6 is in state 3,
 * the iron gate is made interactable, closed and blocked by its obstacle.
 */
using UnityEngine;

public class ch1_hideout_mapscript : MapScript {
	public FX krenzeShield;

	public override void Start()
	{
		base.Start();
		Script.actor.setActorMinimumHealthPercentage("carissa_ai", 0.1f);
		Script.actor.setActorMinimumHealthPercentage("devourer_carissa", 0.1f);

		Script.actor.enableActor(false, "carissa_ai");
		Script.actor.enableActor(false, "devourer_carissa");
		Script.fx.spawnFXOnActor("krenze_aura_spawner", "ch1_h_krenze", "krenze_aura");

		if (Script.quest.getQuestState("main1_6") != 3)
		{
			Script.obj.makeInteractable("ch1_hideout_iron_gate");

			
			Helper helper = Script.getHelper("gate_a_r");
			if(helper)
			{
				ObjectAnimator animator = helper.GetComponent<ObjectAnimator>();
				if (animator) {
					animator.PlayAnimation("close", true);
				}
			}

			Helper helper2 = Script.getHelper("gate_a_l");
			if(helper2)
			{
				ObjectAnimator animator = helper2.GetComponent<ObjectAnimator>();
				if (animator) {
					animator.PlayAnimation("close", true);
				}
			}

			ScriptShadows.create_obstacle("ch1_h_irongate_kolizia");
		}

		if (krenzeShield)
		{
			krenzeShield.gameObject.SetActive(false);
		}
	}
}
