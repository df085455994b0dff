/*
 * Base class for traps as RPGActors. It sets the level from the game's default monster level,
 * adding Game.GamePlusLevelAddition when Game Plus is on, and fills life to maximumLife. It
 * advances a shared attack timer each frame and has no knockback, targetables or target.
 */
using UnityEngine;

public abstract class TrapBase : RPGActor
{
	[Header("Trap")]
	public Vector2 attackInterval = new Vector2(5f, 5f);

	/// <summary>
	/// The starting interval of 5 matches the default attackInterval. Subclasses reroll it.
	/// </summary>
	protected float m_currentInterval = 5f;

	protected float m_attackTimer;

	protected override void TriggerKnockback()
	{
	}

	public override void Awake()
	{
		base.Awake();
		// This setup runs in both Awake and Start. Without a Game instance, level and life keep
		// their previous values.
		if (Game.Instance)
		{
			m_level = Game.Instance.defaultMonsterLevel;
			if (GameStats.isGamePlus)
			{
				m_level += Game.GamePlusLevelAddition;
			}
			m_originalInitialHealth = maximumLife;
			m_life = maximumLife;
		}
	}

	public override void Start()
	{
		base.Start();
		if (Game.Instance)
		{
			m_level = Game.Instance.defaultMonsterLevel;
			if (GameStats.isGamePlus)
			{
				m_level += Game.GamePlusLevelAddition;
			}
			m_originalInitialHealth = maximumLife;
			m_life = maximumLife;
		}
	}

	public override void Update()
	{
		base.Update();
		// Subclasses compare this timer with m_currentInterval.
		m_attackTimer += Time.deltaTime;
	}

	protected override brireto.IPickable[] GetTargetableArray(float range, float angle, Vector3 forward, PickSortType sort, out int size)
	{
		size = 0;
		return null;
	}

	public override ActorType type
	{
		get
		{
			return ActorType.Trap;
		}
	}

	public override Actor target
	{
		get
		{
			return null;
		}
	}
}
