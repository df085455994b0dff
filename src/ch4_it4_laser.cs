/*
 * Beam that applies an RPG effect to every actor inside a capsule along the object's forward axis.
 * Initialize spawns the channel effect, and whichever of Start, EnableLaser or DisableLaser runs
 * first calls it. On each Update while active, the beam is cut short at the first raycast hit when
 * rayProject is set, and the trails are aimed and retiled. Colliders in the capsule then receive
 * the effect, each actor at most once per rayEffectInterval seconds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class ch4_it4_laser : MonoBehaviour
{
    #region MonoBehaviour
    private void Initialize()
    {
        m_channelRoot = gameObject;
        
        
        if (channelFX != null)
        {
            var channelTransform = m_channelRoot.transform;
            // Initialize runs only while initialized is false, so this list never holds more than
            // one effect.
            m_channelFX.Add(FX.Spawn(channelFX, channelTransform, channelFXAttach).GetComponent<FX>());

            if(channelFXFaceTarget) {
                foreach(var f in m_channelFX) {
                    f.transform.forward = m_channelRoot.transform.forward;

                    var trail = f.simpleTrail;
                    if (trail)
                    {
                        trail.FadeInTrails();
                    }
                }
            }
        }

        initialized = true;
    }

    void Start()
    {
        if (!initialized)
        {
            Initialize();
        }
    }

    void Update()
    {
        if (!active) return;
        
        if (!effect)
        {
            return;
        }

        if (m_rayHitInfo == null)
        {
            m_rayHitInfo = new Dictionary<Actor, float>();
        }

        // The default beam end is rayRange units ahead, for example 20 units with the default
        // range. A raycast hit replaces it only when rayProject is on.
        Vector3 raycastPos = m_channelRoot.transform.position + (m_channelRoot.transform.forward * rayRange);

        if (rayProject)
        {
			RaycastHit raycastHit;
			if(Physics.Raycast(m_channelRoot.transform.position, m_channelRoot.transform.forward, out raycastHit, rayRange, rayMask)){

				raycastPos = raycastHit.point;
			}
			
			foreach(var f in m_channelFX) {
				if(f.simpleTrail) 
				{					            	
					f.simpleTrail.target = raycastPos;
					SetRayTiling(f.simpleTrail.lineRenderers[0].transform.position, f.simpleTrail.target, f.simpleTrail.lineRenderers[0].material);
				}
			}
        }

		// The non-alloc overlap fills m_colliderHits, so at most 16 colliders are handled per
		// frame, and further ones are dropped.
		var hitColliders = Physics.OverlapCapsuleNonAlloc(m_channelRoot.transform.position, raycastPos, rayRadius, m_colliderHits, attackMask);
		for (int i = 0; i < hitColliders; i++)
		{
			var hco = m_colliderHits[i].gameObject;
			Actor a = hco.GetComponent<Actor>();
			if (!a)
			{
				// Colliders on child objects resolve to the Actor on a parent.
				a = hco.GetComponentInParent<Actor>();
			}

			if (a)
			{
				if (m_rayHitInfo.ContainsKey(a))
				{
					// This uses unscaled real time, so Time.timeScale does not change the
					// interval. With 0.5, an actor hit at 10.0 s is skipped until 10.5 s.
					if (Time.realtimeSinceStartup - m_rayHitInfo[a] < rayEffectInterval)
						continue;
				}
				// The timestamp is kept per actor. When one actor has several colliders in the
				// capsule in the same frame, the effect is applied once.
				m_rayHitInfo[a] = Time.realtimeSinceStartup;

				a.AddRPGEffect(effect, gameObject);
			}
		}
	}

	private void SetRayTiling(Vector3 from, Vector3 to, Material instancedMaterial) 
	{
		// The texture repeats grow with beam length. For example, a 9.42-unit beam with the 3.14
		// multiplier gives an X scale of 3.
		var dist = Vector3.Distance (from, to);
		var ct = channelFXTilingMultiplierByDistance;
		instancedMaterial.SetTextureScale ("_MainTex", new Vector2(dist/ct, 1.0f));
	}

    public void DisableLaser()
    {
        if (!initialized)
        {
            Initialize();
        }

        // Clearing active first stops Update from applying the effect at once, while the visuals
        // fade out.
        active = false;
        if (channelFX != null)
        {
            foreach(var f in m_channelFX) 
            {
                f.FadeOut(FX.ComponentMask.All, 3.0f);
            }

            if(channelFXFaceTarget) {
                foreach(var f in m_channelFX) {
                    f.transform.forward = m_channelRoot.transform.forward;
                    var trail = f.simpleTrail;
                    if (trail)
                    {
                        trail.FadeOutTrails();
                    }
                }
            }
        }
    }

    public void EnableLaser()
    {
        if (!initialized)
        {
            Initialize();
        }

        if (channelFX != null)
        {
            foreach(var f in m_channelFX) {
                // This restarts the already spawned effect instead of spawning a new one.
                f.OnSpawn();
            }

            if(channelFXFaceTarget) {
                foreach(var f in m_channelFX) {
                    f.transform.forward = m_channelRoot.transform.forward;
                    var trail = f.simpleTrail;
                    if (trail)
                    {
                        trail.FadeInTrails();
                    }
                }
            }
        }
        active = true;
    }

    #region Constants
    #endregion

    #region Fields
    public RPGEffect effect;
    public bool rayProject;
    public LayerMask rayMask;
    public FX channelFX;
    public LayerMask attackMask;
	public float rayRange = 20.0f;
	public float rayRadius = 5.0f;
	

    public float rayEffectInterval = 0.5f;
    /// <summary>
    /// The buffer size sets the cap on colliders checked per frame.
    /// </summary>
    protected Collider[] m_colliderHits = new Collider[16];
    /// <summary>
    /// Holds the last realtimeSinceStartup at which each actor received the effect. No code here
    /// removes entries.
    /// </summary>
    private Dictionary<Actor, float> m_rayHitInfo;
    private GameObject m_channelRoot;
    private List<FX> m_channelFX = new List<FX>();
	public bool channelFXFaceTarget = true;
	public bool channelFXAttach = true;
	public float channelFXTilingMultiplierByDistance = 3.14f;


    private float m_currentTime;
    /// <summary>
    /// Starts true, so the beam acts from the first frame unless DisableLaser is called.
    /// </summary>
    private bool active = true;
    private bool initialized;
    #endregion

    #endregion
}
