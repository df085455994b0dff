/*
 * Shows the main crystal only once ch2_crystalmain_show reaches 2, and lets the player take it as
 * the special_darkcrystal item. Taking it hides the crystal, turns off all five lion light
 * effects, moves the helper to 3 and unlocks the crystal pillar, which consumes that item.
 */
using UnityEngine;

public class ch2_sc_crystalmain : ObjectScript 
{
	public GameObject lionLightEffect1;
	public GameObject lionLightEffect2;
	public GameObject lionLightEffect3;
	public GameObject lionLightEffect4;
	public GameObject lionLightEffect5;
	
	public override void Start()
	{	
		base.Start();
		
		// Any other value, whether the crystal is not yet revealed or is at 3 after pickup, keeps
		// the object inactive.
		if(Script.quest.getQuestHelperState("ch2_crystalmain_show") == 2)
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	public override void OnEnable () {
		base.OnEnable ();
	}

	public override void OnDisable () {
		base.OnDisable ();
	}

	public override void OnInteract () 
	{
		if(Script.quest.getQuestHelperState("ch2_crystalmain_show") == 2)
		{		
			ScriptShadows.disable_interaction("ch2_sc_crystalmain");
			ScriptShadows.hide_object("ch2_sc_crystalmain");
			lionLightEffect1.SetActive(false);
			lionLightEffect2.SetActive(false);
			lionLightEffect3.SetActive(false);
			lionLightEffect4.SetActive(false);
			lionLightEffect5.SetActive(false);
			Script.quest.setQuestHelperState("ch2_crystalmain_show", 3);
			ScriptShadows.add_item("special_darkcrystal");
			ScriptShadows.enable_interaction("ch2_sc_crystalpillar");
		}
	}
	
	public override void OnHit (float damage) { }
	public override void OnDeath() { }
}
