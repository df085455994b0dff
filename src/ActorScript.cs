/*
 * Base behaviour that attaches game logic to the RPGActor on the same GameObject. Awake finds the
 * actor, OnEnable subscribes the handlers to its event delegates, and OnDisable removes them
 * again. Damage events reach the abstract OnHit only through OnDamage's filter. Subclasses supply
 * interaction, hit and death reactions and may override the other hooks. Serialize and Deserialize
 * store and restore the object's fields through a SerializationStorage.
 */
using UnityEngine;

[AddComponentMenu("Northwind Studio/Script/Actor")]
public abstract class ActorScript : MonoBehaviour, brireto.ISerializable {
	protected RPGActor	m_actor;
	protected bool		m_registered = false;

	// interface
	public abstract void OnInteract();
	public abstract void OnHit(float damage); // when being hit
	public abstract void OnDeath(); // when dying

	public virtual void Awake() {
		m_actor = GetComponent<RPGActor>();
	}

	public virtual void Start() {}

	public virtual void OnEnable() {
		// Subscribing needs the actor that Awake found. The flag stops a second enable from adding
		// the handlers twice, which would make each event fire them twice.
		if (m_actor  && !m_registered) {
			_Register();
			m_registered = true;
		}
	}

	protected virtual void _Register() {
		m_actor.onDamageDelegate += OnDamage;
		m_actor.onDamageAttemptSource += OnDamageAttempt;
		m_actor.onDeathDelegate += OnDeath;
		m_actor.onInteractDelegate += OnInteract;
		m_actor.onAgroDelegate += OnAgro;
		m_actor.onCastFinished += OnCastFinished;
		m_actor.onResurrectDelegate += OnResurrect;
	}

	public virtual void OnDisable() {
		if (m_actor  && m_registered) {
			var aic = m_actor as AIController;
			// A hexed AIController keeps its subscriptions while disabled. m_registered stays
			// true, so the next OnEnable does not subscribe again.
			if(aic && aic.isHexed) return;
			_Unregister();
			m_registered = false;
		}
	}

	protected virtual void _Unregister() {
		m_actor.onDamageDelegate -= OnDamage;
		m_actor.onDamageAttemptSource -= OnDamageAttempt;
		m_actor.onDeathDelegate -= OnDeath;
		m_actor.onInteractDelegate -= OnInteract;
		m_actor.onAgroDelegate -= OnAgro;
		m_actor.onCastFinished -= OnCastFinished;
		m_actor.onResurrectDelegate -= OnResurrect;
	}

	// processing
	protected virtual void OnDamage(float damage, GameObject damager, DamageConfig cfg) {
		// Damage with no damager, or damage taken while the actor is already dead, never reaches
		// OnHit.
		if(damager  && !m_actor.isDead)
			OnHit(damage);
	}

	protected virtual void OnDamageAttempt(Actor source, float damage, GameObject damager, DamageConfig cfg) {}
	public virtual void OnCastFinished(RPGActor source, ActiveRPGSkill skill) {}
	public virtual void OnAgro() {}
	public virtual void OnResurrect() {}

	/// <summary>
	/// Falls back to the GameObject name when no RPGActor was found.
	/// </summary>
	protected string uniqueName { get { return m_actor ? m_actor.uniqueName : name; } }

	public bool Serialize(ref SaveList data) {
		SerializationStorage storage = new SerializationStorage();
		storage.serializeFields(this);
		return Serialization.Serialize(storage, ref data);
	}

	public bool Deserialize(ref SaveList data) {
		SerializationStorage storage = Serialization.Deserialize<SerializationStorage>(ref data);
		// On a null storage the fields stay unchanged and the call reports false.
		if(storage != null) {
			storage.deserializeFields(this);
			return true;
		}
		return false;
	}
}
