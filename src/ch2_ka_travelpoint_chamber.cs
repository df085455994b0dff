
/// <summary>
/// On interaction, shows an info-bar note in MILESTONE2 mode and a message box in SALES_BUILD or
/// GDC_BUILD mode; in any other mode it loads ch2_sun_queen_chamber at
/// ch3_sqc_travelpoint_kogog_flag. Hits and death do nothing.
/// </summary>
public class ch2_ka_travelpoint_chamber : ObjectScript
{
	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		if (Game.demo_mode == Game.GAME_MODE.MILESTONE2)
		{
			InfobarController.Instance.AddInfobarText(Game.player, "Not available in this demo", GuiInfoBarText.TextType.Info, false, RPGActor.ElementType.Blunt, null);
		}
		else if (Game.demo_mode == Game.GAME_MODE.SALES_BUILD || Game.demo_mode == Game.GAME_MODE.GDC_BUILD)
		{
			MessageBox.Show(200400, 200428, MessageBox.Style.Ok, null, null);
		}
		else
		{
			ScriptShadows.load_level("ch2_sun_queen_chamber", "ch3_sqc_travelpoint_kogog_flag", true);
		}
	}
}
