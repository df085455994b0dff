/*
 * Base for scripts on an object that has an ObjectController. Awake caches the controller,
 * OnEnable subscribes handlers to its damage, death, interaction and damage-attempt delegates, and
 * OnDisable unsubscribes them. Damage reaches subclasses as OnHit only when a damager object is
 * given. Saving and loading copy this component's fields through a SerializationStorage.
 */
using System;
using UnityEngine;

[AddComponentMenu("Example Studio/Script/Object")]
[RequireComponent(typeof(ObjectController))]
public abstract class ObjectScript : MonoBehaviour, brireto.ISerializable
{
    protected ObjectController m_object;
    /// <summary>
    /// Tracks whether the handlers are attached, so repeated enable or disable calls never add or
    /// remove them twice, which would fire handlers twice or not at all.
    /// </summary>
    protected bool m_registered;

    public abstract void OnHit(float damage);
    public abstract void OnDeath();
    public abstract void OnInteract();

    /// <summary>
    /// Awake runs before the first OnEnable, so the controller is cached before subscribing. An
    /// override that skips base.Awake leaves m_object null, and no handlers get attached.
    /// </summary>
    public virtual void Awake()
    {
        m_object = GetComponent<ObjectController>();
    }

    public virtual void Start()
    {
    }

    public virtual void OnEnable()
    {
        if (m_object && !m_registered)
        {
            m_object.onObjectDamageDelegate += OnDamage;
            m_object.onDeathDelegate += OnDeath;
            m_object.onInteractDelegate += OnInteract;
            m_object.onInteractSourceDelegate += OnInteractSource;
            m_object.onDeathDelegateSourceKiller += OnDeathSourceKiller;
            m_object.onDamageAttemptSource += OnDamageAttempt;

            m_registered = true;
        }
    }

    public virtual void OnDisable()
    {
        if (m_object && m_registered)
        {
            m_object.onObjectDamageDelegate -= OnDamage;
            m_object.onDeathDelegate -= OnDeath;
            m_object.onInteractDelegate -= OnInteract;
            m_object.onInteractSourceDelegate -= OnInteractSource;
            m_object.onDeathDelegateSourceKiller -= OnDeathSourceKiller;
            m_object.onDamageAttemptSource -= OnDamageAttempt;

            m_registered = false;        
        }
    }

	public virtual void OnDamageAttempt(Actor source, float damage, GameObject damager, DamageConfig cfg)
	{
	}

    /// <summary>
    /// Damage without a damager object is ignored.
    /// </summary>
    void OnDamage(float damage, GameObject damager, DamageConfig cfg)
    {
        if (damager)
        {
            OnHit(damage);
        }

    }

    public virtual void OnInteractSource(Actor source)
    {
    }

    public virtual void OnDeathSourceKiller(Actor source, GameObject killer)
    {
    }

    /// <summary>
    /// Falls back to the GameObject's name when no controller is cached.
    /// </summary>
    protected string uniqueName
    {
        get
        {
            if (m_object)
            {
                return m_object.uniqueName;
            }
            return gameObject.name;
        }
    }

    public ObjectController GetObjectController()
    {
        return m_object;
    }

    /// ISERIATIZATION

    public virtual bool Serialize(ref SaveList data)
    {
        // Stores this component's fields in a fresh storage object and writes it into the save
        // list, returning that write's result.
        SerializationStorage ss = new SerializationStorage();
        ss.serializeFields(this);

        return Serialization.Serialize<SerializationStorage>(ss, ref data);
    }

    /// <summary>
    /// Returns false when nothing could be read, leaving the fields unchanged.
    /// </summary>
    public virtual bool Deserialize(ref SaveList data)
    {
        SerializationStorage ss = Serialization.Deserialize<SerializationStorage>(ref data);
        if (ss != null)
        {
            ss.deserializeFields(this);
            return true;
        }

        return false;
    }
    
    /// ISERIATIZATION
}
