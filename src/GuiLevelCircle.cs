/*
 * Fills the ring with progress through the player's current level each time it is enabled; for
 * example thresholds of 100 and 300 with 200 experience give 0.5, and level 30 shows it full.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiLevelCircle : MonoBehaviour
{
	public Image
		ring;

	void OnEnable ()
	{
		if(Game.player && ring)
		{
			if(Game.player.level == 30)
			{
				ring.fillAmount = 1f;
				return;
			}
			ulong experience = GameStats.GetExperienceFromLevel(Game.player.level);
			ulong baseExperience = Game.player.level > 1 ? GameStats.GetExperienceFromLevel(Game.player.level - 1) : 0;
			ring.fillAmount = (1f / (experience - baseExperience) * (GameStats.experience - baseExperience));
		}
	}

}
