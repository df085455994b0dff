/*
 * Base component for collider areas. Awake finds the GameObject's Collider and switches it to
 * trigger mode, and while enabled the component is registered with UpdateManager for Tick calls.
 * When registerWorldSwitch is set, OnWorldChange is subscribed to Game.Instance.worldChanged, with
 * the handler removed before being added so that Awake and Start never stack two copies. The
 * handler is unsubscribed again on destroy. Save data holds the serialized fields plus the
 * GameObject's active state.
 */
using UnityEngine;

[AddComponentMenu( "LorvoZa/Game/Trigger" )]
public class Trigger : UniqueMonoBehaviour, IUpdateable
{
    protected Collider m_collider;

    public Color color = new Color(1f, 0f, 0f, 0.5f);

    
    public bool registerWorldSwitch = true;

    #region Messages
    public virtual void Awake()
    {
        AssignCollider();
        if( Game.Instance && registerWorldSwitch )
        {
            Game.Instance.worldChanged -= this.OnWorldChange;
            Game.Instance.worldChanged += this.OnWorldChange;
        }
    }
  
    /// <summary>
    /// Repeats the subscription so that a trigger whose Awake ran before Game.Instance existed is
    /// still subscribed by Start.
    /// </summary>
    public virtual void Start()
    {
        if( Game.Instance && registerWorldSwitch )
        {
            Game.Instance.worldChanged -= this.OnWorldChange;
            Game.Instance.worldChanged += this.OnWorldChange;
        }
    }
    
    public virtual void OnDestroy()
    {
        if( Game.Instance )
            Game.Instance.worldChanged -= this.OnWorldChange;
    }

    public virtual void OnEnable()
    {
        UpdateManager.Register( this );
    }

    public virtual void OnDisable()
    {
        UpdateManager.Unregister( this );
    }

    public virtual void Tick()
    {
    }

    public void LateTick()
    {
    }

    /// <summary>
    /// Gizmo drawing runs in the editor without Awake, so the collider is looked up here too.
    /// </summary>
    private void OnDrawGizmos()
    {
        AssignCollider();
        if( m_collider )
        {
            UnityUtils.DrawColliderGizmos( this.transform, m_collider, color, false );
        }
    }

    private void OnDrawGizmosSelected()
    {
        AssignCollider();
        if( m_collider )
        {
            UnityUtils.DrawColliderGizmos( this.transform, m_collider, color, true );
        }
    }
    #endregion

    public virtual void OnWorldChange( WorldType worldType )
    {
    }

    /// <summary>
    /// Searches only while no collider is cached, and forces any collider it finds into trigger
    /// mode.
    /// </summary>
    protected virtual void AssignCollider()
    {
        if( m_collider == null )
        {
            m_collider = GetComponent<Collider>();
            if( m_collider != null )
            {
                m_collider.isTrigger = true;
            }
        }
    }

    protected void SetTriggered()
    {
    }

    protected bool IsPlayerTag( Collider col )
    {
        if( col.CompareTag( "player" ) )
            return true;

        return false;
    }

    public override bool Serialize(ref SaveList data)
    {
        SerializationStorage store = new SerializationStorage();
        store.serializeFields(this);
        store.set<bool>("active", this.gameObject.activeSelf);
        return Serialization.Serialize<SerializationStorage>(store, ref data);
    }

    /// <summary>
    /// Returns false when no data deserializes. The active state is applied only if the save
    /// contains the "active" key.
    /// </summary>
    public override bool Deserialize(ref SaveList data)
    {
        SerializationStorage raw_data = Serialization.Deserialize<SerializationStorage>(ref data);

        if(raw_data != null) {
            raw_data.deserializeFields(this);
            if(raw_data.contains("active")) {
                this.gameObject.SetActive(raw_data.get<bool>("active"));
            }
            return true;
        }
        return false;
    }

}
