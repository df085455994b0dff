/*
 * On the player's first entry, hides the soulstone helper, gives soulstone_01 to the devourer_meta
 * player and fills souls to the maximum. Half a second later it shows the soulstone tutorial.
 */
using System.Collections;
using UnityEngine;

public class dd_dialogboxstairs02 : Trigger
{
	private bool m_entered;

	public dd_dialogboxstairs02()
	{
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		if (col.tag != "player")
		{
			return;
		}
		if (IsPlayerTag(col) && !m_entered)
		{
			m_entered = true;
			Game.DoCoroutine(TakeSoulstone());
		}
	}

	public IEnumerator TakeSoulstone()
	{
		Script.enableHelper("ch1_st_soulstone", enable: false);
		ScriptShadows.add_item("soulstone_01", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), false);
		GameStats.SetSouls(GameStats.maxSouls);
		yield return new WaitForSeconds(0.5f);
		TutorialManager.Show(TutorialMessageType.Soulstone);
	}
}
