/*
 * Fades an obstacle's meshes when it lies between the isometric camera and the player, and brings
 * them back when it no longer does (inverted when fadeOutOnEnter is off). Awake picks the collider
 * to test and scans the shared materials for tint, soft-fade and cut properties, keeping their
 * starting values. Start borrows a MaterialPropertyBlock from a child Actor or a parent Switcher,
 * or makes its own. Update casts a ray along the camera-to-player line and requests FadeOut or
 * FadeIn. UpdateFading turns elapsed time into cut, tint alpha and _InvFade values and writes them
 * to every renderer.
 */
using UnityEngine;

[AddComponentMenu("Hollowpeak/Effects/Fadeable Obstacle")]
public class FadeableObstacle : MonoBehaviour
{
    protected static class Uniforms
    {
        /// <summary>
        /// Shader property IDs are looked up once and shared by all instances.
        /// </summary>
        public static int _CutFactor = Shader.PropertyToID("_CutFactor");
        public static int _TintColor = Shader.PropertyToID("_TintColor");
        public static int _InvFade = Shader.PropertyToID("_InvFade");
    }

	protected enum FadeState 	
	{ 
		None, 
		FadeIn, 
		/// <summary>
		/// FadedIn and FadedOut are resting states; Update advances only FadeIn and FadeOut.
		/// </summary>
		FadedIn, 
		FadeOut, 
		FadedOut 
	}
	
	public float fadeDuration = 0.5f;
    [Tooltip("Use this if collider is outside of this component.")]
    public Collider obstacleCollider;
	[Tooltip("Automatic fade when obstacle trigger collider intersects player-camera ray")]
    public bool autoFade = true;
    /// <summary>
    /// When true, blocking the view fades the obstacle out; when false, the same test fades it in
    /// instead.
    /// </summary>
    public bool fadeOutOnEnter = true;
	
	[Header("Volume")]
	public bool fadeAlpha = true;
	
    public bool fadeSoft;

    /// <summary>
    /// Starting values are read from the last scanned material that has both tint and soft-fade
    /// properties.
    /// </summary>
    protected float m_startingAlpha = 1.0f;
	protected float m_startingFade;
    protected Vector4 m_startingTint = Vector4.one;
    protected float m_currentAlpha = 1.0f;
    protected float m_currentFade;

    /// <summary>
    /// These flags decide which properties UpdateFading writes; with neither set, it writes
    /// nothing.
    /// </summary>
    protected bool m_hasFadeAlpha = false;
    protected bool m_hasCut = false;

    protected MeshRenderer[] m_renderers;
    protected Collider m_collider;

	protected FadeState m_fadeState;
	protected float m_fadeTimer;
    protected MaterialPropertyBlock m_propertyBlock;
    protected Switcher m_parentSwitcher;
    protected bool m_canUpdate;
    
    void Awake()
    {
        m_parentSwitcher = GetComponentInParent<Switcher>();

        m_collider = obstacleCollider;
        // The search runs only when autoFade is on and no collider was assigned.
        if(m_collider == null && autoFade)
        {
            Collider[] children = GetComponentsInChildren<Collider>();
            foreach (Collider child in children)
            {
                // Takes the first trigger that GetComponentsInChildren returns, which can be this
                // object's own collider.
                if (child.isTrigger)
                {
                    m_collider = child;
                    break;
                }
            }
            if(m_collider == null)
            {
                // Can still be null, and then Update skips the view test entirely.
                m_collider = GetComponent<Collider>();
            }
        }

        m_renderers = GetComponentsInChildren<MeshRenderer>();
        if(m_renderers != null)
        {
            for (int r = 0, rCount = m_renderers.Length; r < rCount; ++r)
            {
                MeshRenderer renderer = m_renderers[r];
                if (renderer == null || renderer.sharedMaterials == null)
                {
                    continue;
                }

                for (int m = 0, mCount = renderer.sharedMaterials.Length; m < mCount; ++m)
                {
                    Material material = renderer.sharedMaterials[m];

                    if (material.HasProperty(Uniforms._TintColor) && material.HasProperty(Uniforms._InvFade))
                    {
                        m_startingTint = material.GetVector(Uniforms._TintColor);
                        m_startingAlpha = m_startingTint.w;
                        m_startingFade = material.GetFloat(Uniforms._InvFade);

                        m_hasFadeAlpha = true;
                    }

                    if(material.HasProperty(Uniforms._CutFactor))
                    {
                        m_hasCut = true;
                    }
                }
            }
        }

        // The current values start at the material's own values, so fading begins from them.
        m_currentAlpha = m_startingAlpha;
        m_currentFade = m_startingFade;
    }

    void Start()
    {
        Actor actor = GetComponentInChildren<Actor>();
        if (actor != null)
        {
            // Start runs after every Awake, so the Actor's block exists by now. Sharing the block
            // means values written here sit alongside the Actor's own values.
            m_propertyBlock = actor.GetMaterialPropertyBlock();
        }
        else if(m_parentSwitcher != null)
        {
            m_propertyBlock = m_parentSwitcher.PropertyBlock;
        }

        if (m_propertyBlock == null)
        {
            m_propertyBlock = new MaterialPropertyBlock();
        }
    }

	void Update()
	{
        m_canUpdate = true;
        if(m_parentSwitcher != null && Game.Instance != null)
        {
            // Under a Switcher, nothing updates while worlds are switching, including a fade in
            // progress.
            m_canUpdate = Game.Instance.IsSwitchingWorlds ? false : true;
        }

        if(!m_canUpdate)
        {
            return;
        }

		if (m_fadeState == FadeState.FadeIn || m_fadeState == FadeState.FadeOut)
		{
			UpdateFading();
		}

        // Renderer.isVisible is true when any camera renders the mesh, so off-screen obstacles
        // skip the raycast.
        bool isVisible = false;

        if(m_renderers != null)
        {            
            for (int i = 0, rendererCount = m_renderers.Length; i < rendererCount; ++i)
            {
                MeshRenderer mesh = m_renderers[i];
                if(mesh != null && mesh.isVisible)
                {
                    isVisible = true;
                    break;
                }
            }
        }

        if (m_collider != null && isVisible && Game.player)
        {
            GameObject player = Game.player.gameObject;
            GameObject cam = Game.Instance.isometricCamera.gameObject;

            Vector3 dir = player.transform.position - cam.transform.position;
            float length = dir.magnitude;
            if(length > 0.01f)
            {
                // A camera-to-player distance of 0.01 or less leaves dir unnormalized.
                dir = dir / length;
            }

            // The ray starts 100 units behind the camera, because Collider.Raycast does not report
            // a collider from inside it. A collider that encloses the camera is therefore still
            // hit.
            Ray ray = new Ray(cam.transform.position - dir * 100.0f, dir);

            RaycastHit hit;
            bool didHit = m_collider.Raycast(ray, out hit, 1000.0f);

            // Subtracting 100 measures the hit from the camera. Example: player 20 units away and
            // hit distance 115 gives 15 < 20, so the obstacle blocks the view. Hits up to 100
            // units behind the camera also pass this test.
            if (didHit && (hit.distance - 100.0f) < length)
            {
                if(fadeOutOnEnter)
                {
                    // Called every frame; the guards in FadeIn and FadeOut make repeated calls do
                    // nothing.
                    FadeOut();
                }
                else
                {
                    FadeIn();
                }
            }
            else if(fadeOutOnEnter)
            {
                FadeIn();
            }
            else
            {
                FadeOut();
            }
        }
	} 

	public void FadeIn()
	{
		// The initial state None matches neither guard, so the first request always starts a fade.
		// Reversing mid-fade restarts the timer and jumps to the far end of the fade rather than
		// continuing from the current value.
		if (m_fadeState == FadeState.FadeIn || m_fadeState == FadeState.FadedIn)
		{
			return;
		}

		m_fadeState = FadeState.FadeIn;
		m_fadeTimer = 0.0f;
	}

	
	public void FadeOut()
	{
		if (m_fadeState == FadeState.FadeOut || m_fadeState == FadeState.FadedOut)
		{
			return;
		}
		
		m_fadeState = FadeState.FadeOut;
		m_fadeTimer = 0.0f;
	}

    protected void UpdateFading()
    {
        m_fadeTimer += Time.deltaTime;
        
        float fade = 0.0f;
        switch (m_fadeState)
        {
            case FadeState.FadeIn:
                // Max(0.01) keeps a zero duration from dividing by zero. FadeIn drives the cut
                // from 1 to 0 and alpha and soft fade from 0 up to their starting values. Example:
                // duration 0.5, timer 0.25 gives ratio 0.5, cut 0.5 and half the starting alpha.
                fade = 1.0f - Mathf.Clamp01(m_fadeTimer / Mathf.Max(0.01f, fadeDuration));
                if(fadeAlpha)
                {
                    m_currentAlpha = m_startingAlpha * Mathf.Clamp01(m_fadeTimer / Mathf.Max(0.01f, fadeDuration));
                }

                if(fadeSoft)
                {
                    m_currentFade = m_startingFade * Mathf.Clamp01(m_fadeTimer / Mathf.Max(0.01f, fadeDuration));
                }
                break;
            case FadeState.FadeOut:
                // FadeOut is the mirror image: the cut goes from 0 to 1 and alpha and soft fade go
                // from their starting values down to 0.
                fade = Mathf.Clamp01(m_fadeTimer / Mathf.Max(0.01f, fadeDuration));
                if(fadeAlpha)
                {
                    m_currentAlpha = m_startingAlpha - m_startingAlpha * Mathf.Clamp01(m_fadeTimer / Mathf.Max(0.01f, fadeDuration));
                }

                if(fadeSoft)
                {
                    m_currentFade = m_startingFade - m_startingFade * Mathf.Clamp01(m_fadeTimer / Mathf.Max(0.01f, fadeDuration));
                }
                break;
        }

        bool applyPropertyBlock = false;
        if (m_hasFadeAlpha)
        {
            // Applies m_currentFade to _InvFade and m_currentAlpha to the _TintColor alpha whenever
            // the material has the tint and fade properties, even with fadeSoft off.
            SetSoftFactor(m_currentFade);
            // Only the alpha channel changes; the tint keeps the colour read in Awake.
            Vector4 tint = m_startingTint;
            tint.w = m_currentAlpha;
            m_propertyBlock.SetVector(Uniforms._TintColor, tint);
            applyPropertyBlock = true;
        }

        if (m_hasCut)
        {
            SetCutFactor(fade);
            applyPropertyBlock = true;
        }

		// Compared against the raw duration, but the ratios above are already clamped, so the last
		// frame writes the end values.
		if (m_fadeTimer >= fadeDuration)
		{
			if (m_fadeState == FadeState.FadeIn)
			{
				m_fadeState = FadeState.FadedIn;
			}
			else
            if (m_fadeState == FadeState.FadeOut)
			{
				m_fadeState = FadeState.FadedOut;
            }
			else
			{
				m_fadeState = FadeState.None;
			}
		}

        // Renderers without any of the scanned properties never have the block pushed to them.
        if(applyPropertyBlock)
        {
            ApplyPropertyBlock();
        }
    }

    protected void SetCutFactor(float fac)
    {
        m_propertyBlock.SetFloat(Uniforms._CutFactor, fac);
    }

    protected void SetSoftFactor(float a)
    {
        m_propertyBlock.SetFloat(Uniforms._InvFade, a);
    }

    protected void ApplyPropertyBlock()
    {
        if(m_renderers != null)
        {
            for (int r = 0, rCount = m_renderers.Length; r < rCount; ++r)
            {
                MeshRenderer renderer = m_renderers[r];
                if(renderer != null)
                {
                    // SetPropertyBlock replaces the renderer's whole block, so every value in the
                    // shared block is applied here, not just the fade values.
                    renderer.SetPropertyBlock(m_propertyBlock);
                }
            }
        }
    }
}
