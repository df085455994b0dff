/*
 * Picks one element entry for an AI actor and applies it to the AIController on the same object:
 * element and damage type, projectile for ranged actors, extra special abilities and an FX
 * attached at a body marker. Awake hooks the controller's events, and Start then runs Init unless
 * InitFromPackedConfig already restored a saved index. The chosen entry's RPG effect is added to
 * each RPGActor hit by this actor's melee attack or projectile. The attached FX is faded, hidden
 * or removed as the actor summons, dies, revives, is toggled or the world changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackElementRandomizer : MonoBehaviour
{
	public List<BaseAttackElementRPGEffect> elements = new List<BaseAttackElementRPGEffect>();

	public bool useSpecificElement = false;
	[Tooltip("Use numbers from 0 to element length -1 to set specific element"), ShowWhen("useSpecificElement")]
	public int specificElement = -1;

	int m_choosedElementIndex = -1;

	bool m_awakeWasCalled = false;
	bool m_Loaded = false;
	bool m_wasInitialized = false;
	AIController m_ai = null;
	BaseAttackElementRPGEffect m_choosedElement = null;
	FX m_spawnedAttachedFX = null;

	public void Awake()
	{
		m_ai = GetComponent<AIController>();
		if(m_ai.ranged)
		{
			// Removing before adding keeps a single subscription if Awake runs more than once.
			m_ai.onShootDelegate -= OnShoot;
			m_ai.onShootDelegate += OnShoot;
		}
		else
		{
			m_ai.onAttackDelegateSourceTarget -= OnAttack;
			m_ai.onAttackDelegateSourceTarget += OnAttack;
		}

		if (m_ai.summons)
		{
			m_ai.onSummoningDelegate -= OnSummon;
			m_ai.onSummoningDelegate += OnSummon;
		}

		m_ai.onDeathDelegate -= OnDeath;
		m_ai.onDeathDelegate += OnDeath;
		m_ai.onReviveDelegate -= OnRevive;
		m_ai.onReviveDelegate += OnRevive;


		DoAwake();
	}

	public void Start()
	{
		// m_Loaded is set only by InitFromPackedConfig, which has already called Init; the
		// m_wasInitialized guard makes any repeat call return at once.
		if(!m_Loaded)
			Init();

		if(Game.Instance != null)
			Game.Instance.worldChangeStarted += OnWorldChangeStarted;
	}

	void DoAwake()
	{
		m_awakeWasCalled = true;
    }

	void Init()
	{
		if (m_wasInitialized)
		{
			return;
		}

		m_wasInitialized = true;
		if (!m_awakeWasCalled)
		{
			DoAwake();
		}

		if (m_Loaded)
			ApplyElement();
		else
			SetElement();
		CheckSpawnedAttachedFx();
	}

	void OnEnable()
	{
		CheckSpawnedAttachedFx();
	}

	void OnDisable()
	{
		CheckSpawnedAttachedFx();
	}

	void SetElement()
	{
		// Random.Range with ints excludes its upper bound, so a list of 3 yields 0 to 2; an empty
		// list yields 0, which ApplyElement's range check rejects, as it does the default
		// specificElement of -1.
		m_choosedElementIndex = useSpecificElement ? specificElement : Random.Range(0, elements.Count);
		ApplyElement();
	}

	void ApplyElement()
	{
		if (m_choosedElementIndex < 0 || m_choosedElementIndex >= elements.Count)
			return;

		m_choosedElement = elements[m_choosedElementIndex];
		if(m_choosedElement != null && m_ai != null)
		{
			m_ai.baseElementType = m_choosedElement.elementType;
			m_ai.baseDamageType = m_choosedElement.damageType;

			if (m_choosedElement.attachedFx.fx != null)
			{
				m_spawnedAttachedFX = FX.Spawn<FX>(m_choosedElement.attachedFx.fx, m_ai.GetBodyMarker(m_choosedElement.attachedFx.marker, Actor.BodyMarker.BodyCenter), true, true);
				m_spawnedAttachedFX.detachOnParentActorRemove = false;
				m_spawnedAttachedFX.fadeOnParentDeath = false;
			}

			// A summoner's FX starts faded out over 3 seconds; OnSummon brings it back.
			if (m_ai.summons && m_spawnedAttachedFX)
			{
				m_spawnedAttachedFX.FadeOut(FX.ComponentMask.All, 3f);
			}

            if (m_choosedElement.baseProjectile != null && m_ai.ranged)
			{
				m_ai.projectile = m_choosedElement.baseProjectile;
			}

			// The array is copied into a list so new abilities can be appended while skipping ones
			// already present; OnRevive can therefore reapply an element without duplicating
			// entries.
			List<AIController.SpecialAbilities> temp = new List<AIController.SpecialAbilities>(m_ai.specialAbilities);
			for(int i = 0; i < m_choosedElement.specialAbillities.Length; i++)
			{
				AIController.SpecialAbilities ability = m_choosedElement.specialAbillities[i];
				if(!temp.Contains(ability))
				{
					temp.Add(ability);
				}
			}
			m_ai.specialAbilities = temp.ToArray();
		}
		else
		{
			Debug.LogError("[AttackElementRandomizer] SetElement method went wrong while choosing element or AiController missing " + m_choosedElementIndex + " on Actor: " + name  + System.Environment.NewLine + "Check element list on this actor in script AttackElementRandomizer");
		}
	}

	void OnProjectileHitted(Projectile projectile, GameObject hittedObject)
	{
		RPGActor hitted = hittedObject.GetComponent<RPGActor>();
		if(hitted)
		{
			hitted.AddRPGEffect(m_choosedElement.rpgEffect, projectile.gameObject, projectile.transform.position, null);
		}
	}

	// Calling on ranged
	void OnShoot(Projectile proj)
	{
		if(m_choosedElement == null)
			return;

		if(m_choosedElement.baseAttackFx)
		{
			proj.AttachBonusFX(m_choosedElement.baseAttackFx);
		}
		
		// The hit handler is attached to each fired projectile so its hits receive the element's
		// effect.
		proj.hitDelegate -= OnProjectileHitted;
		proj.hitDelegate += OnProjectileHitted;
	}

	// Calling on melee
	void OnAttack(DamageConfig cfg, Actor source, Actor target)
	{
		RPGActor hitted = target.GetComponent<RPGActor>();
		if (hitted && m_choosedElement != null)
		{
			hitted.AddRPGEffect(m_choosedElement.rpgEffect, source.gameObject, source.transform.position, null);
		}
	}

	void OnSummon()
	{
		if (m_spawnedAttachedFX)
		{
			m_spawnedAttachedFX.OnSpawn();
			m_spawnedAttachedFX.FadeIn();
		}
	}

	void OnRevive()
	{
		if (m_spawnedAttachedFX)
		{
			// The old FX is removed before ApplyElement spawns a fresh one for the same index.
			m_spawnedAttachedFX.RemoveFromScene(true, true);
			m_spawnedAttachedFX = null;
		}

		ApplyElement();
	}

	void OnDeath()
	{
		if (m_spawnedAttachedFX)
		{
			m_spawnedAttachedFX.RemoveFromScene(true, true);
			m_spawnedAttachedFX = null;
		}
	}

	void OnWorldChangeStarted(WorldType world)
	{
		// Actors of both worlds keep their FX visible; others show it only in their own world.
		if (m_ai.switcher == WorldType.BOTH) return;
		if (m_spawnedAttachedFX != null)
		{
			m_spawnedAttachedFX.gameObject.SetActive(m_ai.switcher == world);
		}
	}

	void CheckSpawnedAttachedFx()
	{
		if(m_ai && m_ai.summons && m_spawnedAttachedFX)
		{
			// For summoners the FX is hidden while the actor is not summoned.
			if(!m_ai.isSummoned)
			{
				m_spawnedAttachedFX.FadeOut(FX.ComponentMask.All, 3f);
				m_spawnedAttachedFX.OnDespawn();
			}
			else
			{
				m_spawnedAttachedFX.OnSpawn();
			}
		}
	}

	public uint GetPackedConfig()
	{
		uint config = 0;
		// The index sits in bits 8 to 15; an index of 2 packs to 512, while an unset -1 packs to
		// 0xFFFFFF00 and unpacks as 255.
		config = (uint)(m_choosedElementIndex << 8);
		return config;
	}

	public void InitFromPackedConfig(uint packed)
	{
		m_choosedElementIndex = ((int)(packed >> 8)) & 255;
		m_Loaded = true;

		Init();
    }
}
