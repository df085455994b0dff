/*
 * Turns all the candy the player holds into a saved running total and item rewards when the object
 * is used. Each use reads the total from quest helper state and spends every candy held. It adds
 * them to the total, drops one reward item per full 250 and subtracts those, then writes the
 * remainder back. Effects, a sound and an eat animation play on each successful throw, and a
 * coroutine clears the animation trigger afterwards.
 */
using Lean;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ch1_thole_pumpkin_cauldron : ObjectScript
{
	private const uint CandiesCountForReward = 250u;

	private const string EatAnimationTriggerName = "eat";

	private const string RewardItem = "heavy_helm_leg_09";

	public FX eatFx;
	public FX moreFx;
	public AudioClip throwCandySound;
	public AudioClip notEnoughCandySound;
	public AudioSource audioSource;
	public Animator animator;
	private uint _candiesThrown;
	/// <summary>
	/// Total at which the extra effect plays next; it starts at 1 so the first throw qualifies,
	/// then moves 15 to 29 candies past the current total.
	/// </summary>
	private uint _nextBarkCandies = 1u;

	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		// The quest helper state holds the total between uses; the field is reloaded from it on
		// every interaction.
		_candiesThrown = (uint)Script.quest.getQuestHelperState("candies_thrown");
		uint candy = GameStats.candy;
		if (candy > 0U && GameStats.candy >= candy)
		{
			GameStats.SpendCandy(candy);
			_candiesThrown += candy;
			InfobarController.Instance.AddInfobarText(m_object, string.Format("-{0} {1}", candy, GFLanguageManager.GetText(204455)), GuiInfoBarText.TextType.Info, false, RPGActor.ElementType.Blunt);
			// Example: a total of 260 gives one reward and carries 10 over; 600 gives two rewards
			// and carries 100.
			int rewardsEarned = Mathf.FloorToInt((float)(_candiesThrown / 250U));
			if (rewardsEarned > 0)
			{
				for (int i = 0; i < rewardsEarned; i++)
				{
					if (_candiesThrown >= 250U)
					{
						_candiesThrown = (uint)Mathf.Max(0, (int)(_candiesThrown - 250));
						Script.spawn.spawnItem("heavy_helm_leg_09", 1u, base.transform.position + base.transform.forward * 0.5f, true, string.Empty, IItem.DropRarity.COMMON, base.transform.forward);
					}
				}
			}
			// The extra effect only plays on throws that earned no reward.
			if (_candiesThrown >= _nextBarkCandies && rewardsEarned == 0)
			{
				_nextBarkCandies = _candiesThrown + (uint)Random.Range(15, 30);
				if (moreFx)
				{
					FX.Spawn(moreFx, m_object.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity);
				}
			}
			if (audioSource != null && !audioSource.isPlaying)
			{
				audioSource.clip = throwCandySound;
				audioSource.Play();
			}
			if (eatFx != null)
			{
				FX.Spawn(eatFx, m_object.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity);
			}
			if (animator)
			{
				animator.SetTrigger("eat");
				Game.DoCoroutine(ResetEatTrigger());
			}
			Script.quest.setQuestHelperState("candies_thrown", (int)_candiesThrown);
		}
		else
		{
			InfobarController.Instance.AddInfobarText(m_object, GFLanguageManager.GetText(204462), GuiInfoBarText.TextType.Info, false, RPGActor.ElementType.Blunt);
			audioSource.clip = notEnoughCandySound;
			audioSource.Play();
		}
	}

	private IEnumerator ResetEatTrigger()
	{
		yield return new WaitForSeconds(0.5f);
		animator.ResetTrigger("eat");
	}
}
