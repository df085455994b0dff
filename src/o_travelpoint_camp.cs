/*
 * A travel point. On interaction in the MILESTONE2 demo mode it only shows an infobar message. In
 * any other mode it sets quest helper travel_check to 2 and loads ch2_nomads_camp at the named
 * spawn flag.
 */
using UnityEngine;

public class o_travelpoint_camp : ObjectScript
{		
	public override void OnDeath()
	{
	}

	public override void OnHit( float damage )
	{	//Do something if you want the object to react to bullets etc
	}

	public override void OnInteract()
	{
        if (Game.demo_mode == Game.GAME_MODE.MILESTONE2)
        {
            InfobarController.Instance.AddInfobarText(Game.player, "Not available in this demo", GuiInfoBarText.TextType.Info, false, RPGActor.ElementType.Blunt, null);
        }
        else
        {
            Script.quest.setQuestHelperState("travel_check", 2);
            ScriptShadows.load_level("ch2_nomads_camp", "oca_travelpoint_canyon_flag", true);
        }
	}
}
