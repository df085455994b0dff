/*
 * Picks one of three destinations from its flags. toFep is checked first, then toThole, and with
 * both false the portal goes to ch2_kogogaak. The two one-way destinations load only after a Yes
 * answer in a message box built from the shared warning text plus the place name. The Thole
 * destination loads at once with no prompt.
 */
using UnityEngine;

public class ht_travelpoint_demo : ObjectScript
{
	public bool toFep = false;
	public bool toThole = false;
	private bool m_activated = false;
	
	public override void OnInteract()
	{
		string message = "This portal is one way travel to later location in the game and you will not be able to return to Thole anymore. \n It is recommended to save your game to a new slot to prevent autosave slot being overwritten later! Do you want to continue to ";
		if (toFep)
		{
			MessageBox.Show(message + "Fallen Eagle Pass?", MessageBox.Style.YesNo, delegate(MessageBox.DialogResult result)
			{
				if (result)
				{
					ScriptShadows.load_level("ch4_fallen_eagle_pass", "ch4_fep_graabak_flag", true);
				}
			}, null);
		}
		else if (toThole)
		{
			ScriptShadows.load_level("ch1_thole", "ht_travelpoint_merchguild_flag", true);
		}
		else
		{
			// kogogaak
			MessageBox.Show(message + "Kogog'Aak?", MessageBox.Style.YesNo, delegate(MessageBox.DialogResult result)
			{
				if (result)
				{
					ScriptShadows.load_level("ch2_kogogaak", "ch2_ka_travelpoint_bsp_flag", true);
				}
			}, null);
		}		
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
}
