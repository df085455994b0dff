/*
 * Drops essences once when the player interacts, and shows a body effect that is visible only in
 * the dreamworld. Start draws a seed and calls PoolEssences, which rolls rune tiers from that seed
 * and fetches each chosen rune's essence from Items. Start then spawns the effect and listens for
 * world changes so the effect fades or replays as the world switches. OnInteract replays the same
 * seed to roll the tiers again, gates each drop on a separate percentage roll, adds the fixed
 * essences, fades the effect and schedules the enchant tutorial. The _dropped flag makes the
 * interaction one-shot and stops later world changes from reviving the effect.
 */
using System;
using System.Collections;
using UnityEngine;

public class hexmark : ObjectScript
{
	public enum EssenceTier
	{
		Tier1,
		Tier2,
		Tier3
	}

	[Serializable]
	public struct RandomEssenceDrop
	{
		public int dropChance;

		public EssenceTier tier;
	}

	[Serializable]
	public struct SpecificEssenceDrop
	{
		public int dropChance;

		public Gem essence;
	}

	public FX bodyFx;

	public RandomEssenceDrop[] randomEssences;

	public SpecificEssenceDrop[] specificEssences;

	protected int _essenceDropSeed;

	protected bool _dropped;

	protected FX _bodyFx;

	public override void Start()
	{
		base.Start();
		if (!_dropped)
		{
			PoolEssences();
			if (bodyFx)
			{
				_bodyFx = FX.Spawn<FX>(bodyFx, base.transform, attach: false);
			}
			// The effect spawns visible, so outside the dreamworld it is faded out straight away.
			if (!Game.isDreamworld && _bodyFx)
			{
				_bodyFx.FadeOut();
			}
		}
		if (Game.Instance != null)
		{
			Game.Instance.worldChangeStarted += OnWorldChangeStarted;
		}
	}

	private void OnDestroy()
	{
		if (Game.Instance != null)
		{
			Game.Instance.worldChangeStarted -= OnWorldChangeStarted;
		}
	}

	private void OnWorldChangeStarted(WorldType world)
	{
		if (_dropped || _bodyFx == null)
		{
			return;
		}
		switch (world)
		{
		case WorldType.REALWORLD:
			_bodyFx.FadeOut();
			break;
		case WorldType.DREAMWORLD:
			_bodyFx.OnSpawn();
			break;
		}
	}

	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		if (_dropped)
		{
			return;
		}
		_dropped = true;
		Gem.GemTier itemTier = Gem.GemTier.Tier1;
		Gem gem = null;
		// Rebuilding the generator from the saved seed repeats the tier rolls made in
		// PoolEssences, in the same order.
		RandomGenerator random = new RandomGenerator(_essenceDropSeed);
		for (int i = 0; i < randomEssences.Length; i++)
		{
			int chance = random.Range(0, 100);
			switch (randomEssences[i].tier)
			{
			case EssenceTier.Tier1:
				itemTier = Gem.GemTier.Tier1;
				break;
			case EssenceTier.Tier2:
				itemTier = ((chance >= 50) ? Gem.GemTier.Tier3 : Gem.GemTier.Tier1);
				break;
			case EssenceTier.Tier3:
				// Tier3 band: a roll below 20 gives Tier1, 20 to 49 gives Tier3, and 50 or more
				// gives Tier5; for example, 35 gives Tier3 and 72 gives Tier5.
				itemTier = ((chance < 20) ? Gem.GemTier.Tier1 : ((chance >= 50 || chance < 20) ? Gem.GemTier.Tier5 : Gem.GemTier.Tier3));
				break;
			}
			gem = RuneManager.Instance.GetRandomRune(itemTier, ref random);
			// The drop roll uses Unity's shared random, giving 0 to 99, not the seeded generator.
			// A dropChance of 0 never drops, 100 always does, and a null rune skips the slot.
			if (!(gem == null) && UnityEngine.Random.Range(0, 100) < randomEssences[i].dropChance)
			{
				Script.spawn.spawnEssence(gem.name, 1u, m_object.transform.position);
			}
		}
		for (int j = 0; j < specificEssences.Length; j++)
		{
			if (!(specificEssences[j].essence == null) && UnityEngine.Random.Range(0, 100) < specificEssences[j].dropChance)
			{
				Script.spawn.spawnEssence(specificEssences[j].essence.name, 1u, m_object.transform.position);
			}
		}
		if (_bodyFx)
		{
			_bodyFx.FadeOut();
		}
		if (Script.quest.getQuestHelperState("tutorial_enchant") != 2)
		{
			Game.DoCoroutine(Tutorial());
		}
	}

	private void PoolEssences()
	{
		_essenceDropSeed = Guid.NewGuid().GetHashCode();
		RandomGenerator random = new RandomGenerator(_essenceDropSeed);
		Gem.GemTier itemTier = Gem.GemTier.Tier1;
		Gem gem = null;
		if (RuneManager.Instance == null)
		{
			return;
		}
		for (int i = 0; i < randomEssences.Length; i++)
		{
			int chance = random.Range(0, 100);
			switch (randomEssences[i].tier)
			{
			case EssenceTier.Tier1:
				itemTier = Gem.GemTier.Tier1;
				break;
			case EssenceTier.Tier2:
				itemTier = ((chance >= 50) ? Gem.GemTier.Tier3 : Gem.GemTier.Tier1);
				break;
			case EssenceTier.Tier3:
				itemTier = ((chance < 20) ? Gem.GemTier.Tier1 : ((chance >= 50 || chance < 20) ? Gem.GemTier.Tier5 : Gem.GemTier.Tier3));
				break;
			}
			gem = RuneManager.Instance.GetRandomRune(itemTier, ref random);
			if (!(gem == null))
			{
				Items.Instance.GetEssence(gem.name);
			}
		}
	}

	private IEnumerator Tutorial()
	{
		yield return new WaitForSeconds(1f);
		// The state is checked again because it may have changed during the one-second wait.
		// Setting it to 2 keeps the tutorial from showing a second time.
		if (Script.quest.getQuestHelperState("tutorial_enchant") != 2)
		{
			Script.quest.setQuestHelperState("tutorial_enchant", 2);
			TutorialManager.Show(TutorialMessageType.Enchant, false);
		}
	}
}
