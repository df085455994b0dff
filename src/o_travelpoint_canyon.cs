using UnityEngine;

/// <summary>
/// Travel point to the canyon, blocked in the MILESTONE2 demo mode. Unlike the camp point, it
/// doesn't set the travel check.
/// </summary>
public class o_travelpoint_canyon : ObjectScript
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
            ScriptShadows.load_level("ch2_canyon", "oc_travelpoint_main_flag", true);
        }
	}
}
