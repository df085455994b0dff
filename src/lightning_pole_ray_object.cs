/*
 * A short-lived ray object that runs its trap for lifeTime seconds. Awake caches the
 * TrapController and the child FX. Start fades the FX in, makes the caster the trap's source
 * object and activates the trap. Update then destroys the object once lifeTime has passed.
 */
using UnityEngine;

public class lightning_pole_ray_object : MonoBehaviour
{
    public float lifeTime = 1.0f;
    float m_lifeTimer;
    float m_tFact;
    Actor m_caster;
    bool m_alive = true;
    TrapController m_trapController;
    FX m_fx;

    /// <summary>
    /// The caster must be assigned before Start runs, because Start reads its gameObject.
    /// </summary>
    public Actor caster
    {
        set
        {
            m_caster = value;
        }
    }

    void Awake()
    {
        m_trapController = GetComponent<TrapController>();
        m_fx = GetComponentInChildren<FX>();
    }

    // Use this for initialization
    void Start()
    {
        m_alive = true;
        m_lifeTimer = 0;
        m_tFact = 0;

        if (m_fx)
        {
            m_fx.FadeIn();
        }

        if (m_trapController)
        {
            if (m_caster.gameObject)
            {
                m_trapController.overrideSourceObject = m_caster.gameObject;
            }
            m_trapController.TrapSetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        UpdateLifeTime();
    }

    void UpdateLifeTime()
    {
        if (m_lifeTimer <= lifeTime)
        {
            if (m_alive)
            {
                m_lifeTimer += Time.deltaTime;
                // m_tFact holds the elapsed time as a fraction of lifeTime, from 0 to 1.
                m_tFact = Mathf.Clamp01(m_lifeTimer / lifeTime);
            }
        }
        else
        {
            // m_alive makes the destroy call happen only once.
            if (m_alive)
            {
                m_alive = false;
                DestroySpawns();
            }
        }
    }

    void DestroySpawns()
    {
        GameObject.Destroy(gameObject);
    }
}
