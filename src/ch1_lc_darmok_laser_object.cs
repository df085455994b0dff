/*
 * Drives one laser spawned by the laser skill. Start subscribes to the caster's death, fades the
 * effect in, and activates the trap with the darmok actor as its source. Update spins the laser
 * around the centre and counts its lifetime, destroying the object once the lifetime is passed. If
 * the caster dies first, the trap is switched off and the effect fades out over 3 s.
 */
using UnityEngine;

public class ch1_lc_darmok_laser_object : MonoBehaviour
{ 
    [HideInInspector]
    public Actor actor;
    [HideInInspector]
    public Vector3 rotateCenter = Vector3.zero;
    [HideInInspector]
    public float lifeTime = 8.0f;
    [HideInInspector]
    public float rotateSpeed = 2.0f;

    private bool m_alive = true;
    private float m_lifeTimer = 0.0f;
    private float m_tFact = 0.0f;

    private TrapController m_trapController;
    private FX m_fx;

    public void Awake()
    {
        m_trapController = GetComponent<TrapController>();
        m_fx = GetComponentInChildren<FX>();
    }

    public void Start()
    {
        // Removing before adding keeps the handler registered only once, even if Start runs again
        // on the same caster.
        actor.onDeathDelegate -= _OnDarmokDeath;
        actor.onDeathDelegate += _OnDarmokDeath;

        m_alive = true;
        m_lifeTimer = 0.0f;
        m_tFact = 0.0f;
        
        if(m_fx)
            m_fx.FadeIn();

        if ( m_trapController )
        {
            GameObject go = Script.actor.getActor("darmok").gameObject;
            if(go)
            {
                m_trapController.overrideSourceObject = go;
            }

            m_trapController.TrapSetActive(true);
        }
    }

    public void Update()
    {
        UpdateRotation();
        UpdateLifeTime();
    }

    private void UpdateRotation()
    {		
		// The step in degrees per frame is rotateSpeed × sin(π × tFact × deltaTime). It is zero at
		// spawn; with speed 2, full tFact and a 0.016 s frame it is about 0.1° per frame.
		transform.RotateAround(rotateCenter, Vector3.up, rotateSpeed * Mathf.Sin(Mathf.PI * m_tFact * Time.deltaTime));
	}

    private void UpdateLifeTime()
    {
        if (m_lifeTimer <= lifeTime)
        {
            if (m_alive)
            {
                m_lifeTimer += Time.deltaTime;
                m_tFact = Mathf.Clamp01(m_lifeTimer / lifeTime);
            }
        }
        else
        {
            if (m_alive)
            {
                m_alive = false;
                DestroySpawns();
            }
        }
    }

    private void DestroySpawns()
    {
        actor.onDeathDelegate -= _OnDarmokDeath;
        Destroy(this.gameObject);
    }

    private void _OnDarmokDeath()
    {
        if (!m_alive)
            return;

        actor.onDeathDelegate -= _OnDarmokDeath;
        m_trapController.TrapSetActive(false);

        m_fx.FadeOut(FX.ComponentMask.All,3f);
    }
}
