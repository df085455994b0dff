/*
 * Cycles a trap between harmless and damaging phases. It waits a random 0–5 s, then alternates
 * NO_DAMAGE for durationNoDmg and DAMAGE for durationDmg; both lengths are rolled once in Start
 * and kept for every cycle. TrapSetActive switches the damage. An optional EmissionUpdater queues
 * glow actions taken from a fixed pool of three. The initFx spawn once per harmless phase when the
 * time left falls below initFxPreSpawnTimer.
 */
using UnityEngine;



public class FireFloorTrap : TrapController 
{
	private float m_timer = 0;
	private float m_durationInit = 0;

	[Header("Fire Trap")]
	public Vector2 durationNoDmgRange = new Vector2(2.0f,4.0f);
	public Vector2 durationDmgRange = new Vector2(2.0f,4.0f);

	private float durationNoDmg = 3.0f;
	private float durationDmg = 3.0f;

	TrapState state = TrapState.INIT;
	enum TrapState
	{	
		DAMAGE,
		NO_DAMAGE,
		INIT
	}

	private EmissionUpdater m_emission;
	public FxSpawner[] initFx = new FxSpawner[0];
	[Tooltip("If value > 0 then FX will spawn value before dmg hits, e.g. circle marker before lightning strikes")]
	public float initFxPreSpawnTimer = -1.0f;
	private const int ACTIONS_POOL_SIZE = 3;
	/// <summary>
	/// The same three action objects are reconfigured each cycle rather than created again.
	/// </summary>
	EmissionUpdaterAction[] m_poolActions = new EmissionUpdaterAction[ACTIONS_POOL_SIZE];

	private bool initFxSpawned = false;

	void Start () 
	{
		// Random initial delay, so traps in a scene fall out of step with each other.
		m_durationInit = Random.Range(0.0f,5.0f);
		
		// Rolled once here, so every later cycle uses the same two lengths.
		durationNoDmg = Random.Range(durationNoDmgRange.x, durationNoDmgRange.y);
		durationDmg = Random.Range(durationDmgRange.x, durationDmgRange.y);

		m_timer = 0.0f;

		m_emission = gameObject.GetComponent<EmissionUpdater>();
		for(int i = 0; i < ACTIONS_POOL_SIZE; ++i)
		{
			m_poolActions[i] = new EmissionUpdaterAction();
		}
	}

	public override void Update()
	{
		// The base Update runs before this trap's own state step.
		base.Update();
		m_timer += Time.deltaTime;

		switch(state)
		{
		case TrapState.INIT: 
			if(m_timer > m_durationInit)
			{
				m_timer = 0.0f;
				state = TrapState.NO_DAMAGE;
				initFxSpawned = false;
				TrapSetActive(false);

				if(m_emission)
				{
					m_emission.ClearQueue();
					m_poolActions[1].setParams(durationNoDmg * 0.7f, EmissionUpdaterAction.ActionType.PAUSE);
					m_poolActions[2].setParams(durationNoDmg * 0.3f, EmissionUpdaterAction.ActionType.BASE_2_TARGET);
				}
			}
		break;
		
		case TrapState.DAMAGE:
			if(m_timer > durationDmg)
			{
				m_timer  = 0.0f;

				state = TrapState.NO_DAMAGE;
				initFxSpawned = false;
				TrapSetActive(false);
				if(m_emission)
				{
					m_emission.ClearQueue();

					// Splits the harmless phase 30/40/30: fade down, hold, fade up. Example:
					// durationNoDmg 3 gives 0.9 s, 1.2 s and 0.9 s.
					m_poolActions[0].setParams(durationNoDmg * 0.3f, EmissionUpdaterAction.ActionType.TARGET_2_BASE);
					m_poolActions[1].setParams(durationNoDmg * 0.4f, EmissionUpdaterAction.ActionType.PAUSE);
					m_poolActions[2].setParams(durationNoDmg * 0.3f, EmissionUpdaterAction.ActionType.BASE_2_TARGET);

					m_emission.AddAction(m_poolActions[0]);
					m_emission.AddAction(m_poolActions[1]);
					m_emission.AddAction(m_poolActions[2]);
				}
			}
		break;
		
		case TrapState.NO_DAMAGE:

			// Example: durationNoDmg 3 and initFxPreSpawnTimer 1 spawn the FX once the timer
			// passes 2. The flag limits this to one spawn per phase, and entering NO_DAMAGE resets
			// it.
			if((durationNoDmg - m_timer < initFxPreSpawnTimer) && !initFxSpawned)
			{
				initFxSpawned = true;
				for(int i = 0; i < initFx.Length; ++i)
				{
					if(initFx[i] != null)
					{
						initFx[i].Spawn(gameObject.transform, false);
					}
				}
			}

			if(m_timer > durationNoDmg)
			{
				m_timer = 0.0f;

				state = TrapState.DAMAGE;
				TrapSetActive(true);
				if(m_emission)
				{
					m_emission.ClearQueue();
					// Clears the pooled actions as damage starts.
					m_poolActions[0].resetParams();
					m_poolActions[1].resetParams();
					m_poolActions[2].resetParams();
				}
			}
		break;
		}
	}


}
