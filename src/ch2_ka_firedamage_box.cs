/*
 * Cycles a trap between harmless and damaging phases. After a random 1–4 s start delay, Update
 * alternates NO_DAMAGE and DAMAGE, switching the TrapController off and on. Each phase length is
 * drawn once in Start from its range. If an EmissionUpdater is present, three pooled actions are
 * reused to queue colour fades that preview the next phase. Optional FX can spawn a set time
 * before damage begins.
 */
using UnityEngine;

public class ch2_ka_firedamage_box : MonoBehaviour
{
	private float timer = 0f;
	private float durationInit;
	
	public Vector2 durationNoDmgRange = new Vector2(2f, 4f);
	public Vector2 durationDmgRange = new Vector2(2f, 4f);
	
	private float durationNoDmg = 3f;
	private float durationDmg = 3f;
	
	private TrapController trap;
	private EmissionUpdater emission;
	
	private enum TrapState
	{
		DAMAGE,
		NO_DAMAGE,
		INIT
	}
	private TrapState state = TrapState.INIT;
	
	private const int ACTIONS_POOL_SIZE = 3;
	/// <summary>
	/// Filled only in Start and only when an EmissionUpdater exists. Index 0 holds the damage
	/// colour or the fade back; indices 1 and 2 hold the idle base colour and the build-up.
	/// </summary>
	private EmissionUpdaterAction[] poolActions = new EmissionUpdaterAction[ ACTIONS_POOL_SIZE ];
	
	[Tooltip("If value > 0 then FX will spawn value before dmg hits, e.g. circle marker before lightning strikes")]
	public float initFxPreSpawnTimer = -1f;
	public FxSpawner[] initFx = new FxSpawner[0];
	private bool initFxSpawned;
	
	void Start()
	{
		trap = gameObject.GetComponent<TrapController>();
		durationInit = Random.Range(1f, 4f);
		// Drawn once, so every cycle of this instance has the same lengths; for example, a (2, 4)
		// range might give 3.1 s for every idle phase.
		durationNoDmg = Random.Range(durationNoDmgRange.x, durationNoDmgRange.y);
		durationDmg = Random.Range(durationDmgRange.x, durationDmgRange.y);
		timer = 0f;
		initFxSpawned = false;
		trap.TrapSetActive(false);
		
		emission = gameObject.GetComponent<EmissionUpdater>();
		if( emission )
		{
			if( !emission.Initialized )
				emission.Initialize();
		
			for( int i=0; i<ACTIONS_POOL_SIZE; ++i )
				poolActions[ i ] = new EmissionUpdaterAction();
		
			emission.ClearQueue();
			emission.SetBaseColor();
		}
	}
	
	void Update()
	{
		// The timer counts from the start of the current phase and is reset to 0 at each switch,
		// so any overshoot past the limit is dropped.
		timer += Time.deltaTime;
		switch( state )
		{
			case TrapState.INIT:
			{
				if( timer > durationInit )
				{
					timer = 0f;
					state = TrapState.NO_DAMAGE;
					initFxSpawned = false;
					trap.TrapSetActive(false);
					
					if( emission )
					{
						emission.ClearQueue();
						emission.SetBaseColor();
				
						// The first idle phase spends 30% at base colour, then 70% fading to the
						// target; a 3 s idle phase gives 0.9 s and 2.1 s.
						poolActions[ 1 ].setParams( durationNoDmg * 0.3f, EmissionUpdaterAction.ActionType.BASE_COLOR );
						poolActions[ 2 ].setParams( durationNoDmg * 0.7f, EmissionUpdaterAction.ActionType.BASE_2_TARGET );

						emission.AddAction( poolActions[ 1 ] );
						emission.AddAction( poolActions[ 2 ] );
					}
				}
				
				break;
			}
			
			case TrapState.NO_DAMAGE:
			{
				// With a 1 s pre-spawn and a 3 s idle phase, the FX spawn once less than 1 s
				// remains, after about 2 s. initFxSpawned limits this to one spawn per idle phase.
				if( initFxPreSpawnTimer >= 0f && durationNoDmg - timer < initFxPreSpawnTimer && !initFxSpawned )
				{
					initFxSpawned = true;
					for( int i=0; i<initFx.Length; ++i )
						if( initFx[i] != null )
							initFx[i].Spawn(gameObject.transform, false);
				}
				
				if( timer > durationNoDmg )
				{
					timer = 0f;
					state = TrapState.DAMAGE;
					trap.TrapSetActive(true);
					
					if( emission )
					{
						emission.ClearQueue();
					
						poolActions[ 0 ].setParams( durationDmg * 1f, EmissionUpdaterAction.ActionType.TARGET_COLOR );
						emission.AddAction( poolActions[ 0 ] );
						// Only action 0 is queued during damage; actions 1 and 2 are reset until
						// the next idle phase sets them again.
						poolActions[ 1 ].resetParams();
						poolActions[ 2 ].resetParams();
					}
				}
				
				break;
			}
			
			case TrapState.DAMAGE:
			{
				if( timer > durationDmg )
				{
					timer = 0f;
					state = TrapState.NO_DAMAGE;
					initFxSpawned = false;
					trap.TrapSetActive(false);
					
					if( emission )
					{
						emission.ClearQueue();
					
						// Later idle phases split 20% fade back, 20% base colour and 60% build-up;
						// a 3 s phase gives 0.6, 0.6 and 1.8 s, which sums to the whole phase.
						poolActions[ 0 ].setParams( durationNoDmg * 0.2f, EmissionUpdaterAction.ActionType.TARGET_2_BASE );
						poolActions[ 1 ].setParams( durationNoDmg * 0.2f, EmissionUpdaterAction.ActionType.BASE_COLOR );
						poolActions[ 2 ].setParams( durationNoDmg * 0.6f, EmissionUpdaterAction.ActionType.BASE_2_TARGET );
	
						emission.AddAction( poolActions[ 0 ] );
						emission.AddAction( poolActions[ 1 ] );
						emission.AddAction( poolActions[ 2 ] );
					}
				}
				
				break;
			}
		}
	}
}
