
/// <summary>
/// On interaction, shows a "Not available in this demo" info-bar note in MILESTONE2 mode, and
/// otherwise loads ch2_broken_spear_pass at ch2_bsp_travelpoint_kogogaak_flag; hits and death do
/// nothing.
/// </summary>
public class ch2_ka_travelpoint_bsp : ObjectScript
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
		else
		{
			ScriptShadows.load_level("ch2_broken_spear_pass", "ch2_bsp_travelpoint_kogogaak_flag", true);
		}
	}
}
