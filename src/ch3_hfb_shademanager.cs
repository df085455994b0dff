/*
 * Runs the shade phase of the dream werewolf fight. While shades live the wolf is immune to
 * damage; each shade death lifts the immunity and sets a factor scaling the wolf's incoming damage
 * by the shades remaining. Up to three shades spawn on the first aggro or on resurrection,
 * deferred to the dreamworld if needed, and all are killed when the wolf dies.
 */
using UnityEngine;

public class ch3_hfb_shademanager : MonoBehaviour {

	public Transform[] positions;
  	private ActorSpawner m_shadeActorSpawner;
	private bool m_spawnOnDream;
  	private AIController m_wolfDream;
  	private float m_damageCoefShades = 1.0f;

  	public void Awake()
  	{
    	if(Game.Instance)
    	{
      		// Removing first keeps the handler from being registered twice.
      		Game.Instance.worldChanged -= OnWorldChange;
      		Game.Instance.worldChanged += OnWorldChange;
    	}
  	}

	public void Start()
	{
		m_wolfDream = Script.actor.getActor("werewolf_graa_dream") as AIController;
		m_wolfDream.onDeathDelegateSource += _WolfDreamDeath;
		m_wolfDream.onFakeDeath += _WolfDreamDeath;
		m_wolfDream.onResurrectDelegate += _OnResurrect;
		m_wolfDream.onAgroDelegate += _OnAgro;
		m_wolfDream.onBeforeDamageDelegate += _onBeforeDamage;
		m_shadeActorSpawner = GetComponent<ActorSpawner>();
		m_shadeActorSpawner.onSpawned += _OnSpawned;
	}

	public void Update()
	{
		Actor wolf = Script.actor.getActor("werewolf_graa_dream");
		if(!wolf.isDead && Script.quest.getQuestState("main3_9") == 5)
		{
			m_shadeActorSpawner.Poke();
		}
		else
		{
			m_shadeActorSpawner.Unpoke();

		}
	}

	void _OnResurrect()
	{
        if (Game.isDreamworld)
        {
            SpawnShades();
			m_spawnOnDream = false;
        }
		else
		{
			m_spawnOnDream = true;
		}
	}

    public virtual void OnDestroy()
    {
        if (Game.Instance)
        {
            Game.Instance.worldChanged -= OnWorldChange;
        }
    }
    public virtual void OnWorldChange(WorldType worldType)
    {
		if(worldType == WorldType.DREAMWORLD && m_spawnOnDream)
		{
			SpawnShades();
			m_spawnOnDream = false;
		}
    }
    
    public float _onBeforeDamage(float damage, GameObject damager, DamageConfig cfg)
    {
        return -1.0f * damage * m_damageCoefShades;
    }

  	public void OnShadeDead(Actor shade)
  	{
		m_wolfDream.RemoveImmunity(Actor.ImmunityType.Damage);
    	// The case is the spawner count minus one. A count of 1 gives factor 0, 2 gives 0.5 and 3
    	// gives 0.75, while 4 restores immunity. Any other count keeps the old factor with
    	// immunity lifted.
    	switch( m_shadeActorSpawner.SpawnsCount -1)
    	{
      		case 0:
          		m_damageCoefShades = 0.0f;
          		break;
      		case 1:
          		m_damageCoefShades = 0.5f;
          		break;     
      		case 2:
          		m_damageCoefShades = 0.75f;
          		break;   
			case 3 :
				m_wolfDream.AddImmunity(Actor.ImmunityType.Damage);
				m_damageCoefShades = 1.0f; 

				break;  
    	}
  	}

	
	void SpawnShades()
	{
		// Fills up to three shades from the current count, naming each by index. With a count of
		// 1, shades 1 and 2 spawn at positions[1 % Length] and positions[2 % Length].
		for(int i = m_shadeActorSpawner.SpawnsCount; i < 3; i++)
       	{
			Actor shade = m_shadeActorSpawner.Spawn(positions[i % positions.Length]);
			shade.uniqueName = string.Format("ch3_hfb_shade_{0}", i);
		}
        m_damageCoefShades = 1.0f; 
		m_wolfDream.AddImmunity(Actor.ImmunityType.Damage);
	}

	void _OnAgro()
	{
		// Unsubscribing means only the first aggro spawns shades here.
		m_wolfDream.onAgroDelegate -= _OnAgro;
		SpawnShades();	
	}

	void _OnSpawned(ActorSpawner aSs, Actor a)
	{
		AIController ai = a as AIController;
		Script.actor.makeHostile(ai, true);
		m_wolfDream.SetTarget(Game.player, false);
	}

	void _WolfDreamDeath(Actor a)
	{
		m_shadeActorSpawner.KillSpawns(false);	
	}
}
