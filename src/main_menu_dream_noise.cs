/*
 * Drives a main-menu scene that flips between the real and dream world at random intervals, and
 * offers a forced return to the real world. On the first Update it caches the switchers with
 * fadeable lights and the probes' real-world intensities. Every Update then runs the timer in
 * NoiseSwitchWorlds, which alternates direction, swaps music, spawns a switch effect and starts
 * SwitchWorldsAnimated. That coroutine fades lighting, probes, sky colour, post effects and
 * switcher lights in a frame loop, then flips the switchable objects and snaps the final lighting
 * state.
 */
using UnityEngine;
using LorvoZa;
using LorvoZa.ImageEffects;
using System.Collections;
using UnityEngine.PostProcessing;

public class main_menu_dream_noise : MonoBehaviour
{

	/// <summary>
	/// x and y bound the random wait, in the counter's units, before each switch.
	/// </summary>
	public Vector2 switchWorldsInterval;
	public ReflectionProbe[] probes;
	public MeshRenderer sky;
	public Color realColorSky;
	public Color dreamColorSky;
	public float fadeSpeed 			= 2f;
	public float skyFadeSpeedToDream   = 2f;
	public float skyFadeSpeedToReal    = 2f;
	public FX worldSwitchToRealMenuFx;
	public FX worldSwitchToDreamMenuFx;
	public Camera activeCamera;

	public PostProcessingProfile normalMenuProfile;
	public PostProcessingProfile normalMenuShadowProfile;
	public PostProcessingProfile halloweenMenuProfile;
	public PostProcessingProfile halloweenMenuShadowProfile;

	/// <summary>
	/// False while the next switch goes into the dream world, true while it goes back to the real
	/// one.
	/// </summary>
	bool 						m_switch 				= false;
	bool                        m_isSwitchingWorlds;
	bool                        m_startDream 			=true;

    /// <summary>
    /// World the fade last went to; a call asking for the same world skips the fade.
    /// </summary>
    bool						m_isDreamworld;
	Switcher[] 					m_switchables;
	bool 						m_wasFirstUpdate 		= false;
	System.Collections.Generic.List<Switcher> 
								m_switchableLights 		= new System.Collections.Generic.List<Switcher>();
	float[] 					m_probesInitIntensityReal;
	float						m_switchDelayCounter;
	float 						m_switchTime;

    void Awake()
    {
        m_switchables = FindObjectsOfType<Switcher>();
        m_switchableLights.Clear();

    }
	void Start()
	{
		if (worldSwitchToDreamMenuFx)
		{
			Lean.LeanPool.Preload(worldSwitchToDreamMenuFx, 1);
		}

		if (worldSwitchToRealMenuFx)
		{
			Lean.LeanPool.Preload(worldSwitchToRealMenuFx, 1);
		}
	}

	public void Update()
	{
		// Done on the first Update rather than in Awake. SwitchWorldsAnimated reads both the light
		// list and the probe intensities, and Contains keeps the list free of duplicates.
		if (!m_wasFirstUpdate)
		{
			m_wasFirstUpdate = true;

			for (int i = 0; i < m_switchables.Length; ++i)
			{
				if (m_switchables[i] && m_switchables[i].HasFadeableLights &&
					!m_switchableLights.Contains(m_switchables[i]))
				{
					m_switchableLights.Add(m_switchables[i]);
				}
			}

            m_probesInitIntensityReal = new float[probes.Length];
            for (int i = 0; i < probes.Length; ++i)
                m_probesInitIntensityReal[i] = probes[i].intensity;
        }
		
		NoiseSwitchWorlds();
	}
	/// <summary>
	/// Resetting both makes a re-enabled component draw a fresh interval and count from zero.
	/// </summary>
	void OnEnable()
	{ 
		m_switchTime = 0.0f;
		m_switchDelayCounter = 0.0f;
	}

	/// <summary>
	/// map 0 and 1 pick the normal or halloween menu profiles, and any other value keeps the
	/// current overrides. The switch still runs through the animated coroutine, which receives the
	/// IntoDreamWorld transition mode as given.
	/// </summary>
	public void ForceInstantRealWorld(int map)
	{
		if (DreamWorldPostFX.Instance)
		{
			switch (map)
			{
			case 0:
				activeCamera.GetComponent<DreamWorldPostFX>().SetOverrideProfiles(normalMenuProfile, normalMenuShadowProfile);
				break;
			case 1:
				activeCamera.GetComponent<DreamWorldPostFX>().SetOverrideProfiles(halloweenMenuProfile, halloweenMenuShadowProfile);
				break;
			default:
				break;
			}
			activeCamera.GetComponent<DreamWorldPostFX>().Reset();
		}

			
		MusicPlayer.SwitchMusicPlayerWorld(MusicPlayer.WorldTypeMusicState.Real);
		if (worldSwitchToRealMenuFx)
		{
			FX.Spawn(worldSwitchToRealMenuFx, Vector3.zero, Quaternion.identity);
		}
		StartCoroutine(SwitchWorldsAnimated(false, true, DreamWorldPostFX.TransitionMode.IntoDreamWorld));
	}

    IEnumerator SwitchWorldsAnimated(bool intoDreamWorld, bool transitionEffect, DreamWorldPostFX.TransitionMode transitionMode = DreamWorldPostFX.TransitionMode.None)
	{
        m_startDream = !intoDreamWorld;
		m_isSwitchingWorlds = true;
		WorldType destWorld = intoDreamWorld ? WorldType.DREAMWORLD : WorldType.REALWORLD;

        // With transitionEffect false nothing fades; only the final dream factor and lighting
        // preset below are applied.
        if (transitionEffect)
        {
            // If the requested world is already current, only the IntoCurrentWorld transition
            // plays and no objects are switched.
            if (m_isDreamworld != intoDreamWorld)
            {
                m_isDreamworld = intoDreamWorld;

                if (transitionMode == DreamWorldPostFX.TransitionMode.None)
                {
                    DreamWorldPostFX.StartTransition(intoDreamWorld ? DreamWorldPostFX.TransitionMode.IntoDreamWorld : DreamWorldPostFX.TransitionMode.IntoRealWorld);
                }
                else
                {
                    DreamWorldPostFX.StartTransition(transitionMode);
                }

                float fadeFactor = 0f;
                Color dstSkyColor = intoDreamWorld ? dreamColorSky : realColorSky;
                float _skyFadeSpeed = intoDreamWorld ? skyFadeSpeedToDream : skyFadeSpeedToReal;
                // fadeFactor grows by smoothDeltaTime × fadeSpeed each frame. With fadeSpeed 2 at
                // 60 fps it gains about 0.033 a frame, so the loop takes about half a second, and
                // its last pass runs with fadeFactor just below 1.
                while (fadeFactor < 1f)
                {
                    float delta = Time.smoothDeltaTime * fadeSpeed;

                    // dreamFactor runs 0→1 into the dream world and 1→0 out of it. Probes scale
                    // the other way, from their cached real-world intensity down to 0 in the dream
                    // world.
                    float dreamFactor = intoDreamWorld ? fadeFactor : 1f - fadeFactor;
                    float _probesIntensityFactor = intoDreamWorld ? (1 - fadeFactor) : fadeFactor;
                    // The sky starts blending only past half the fade into the dream world, or a
                    // fifth of the fade toward the real one. Each frame it covers a fraction
                    // deltaTime × speed × fadeFactor of the remaining gap, so it is snapped to the
                    // target after the loop.
                    float fadeCheck = intoDreamWorld ? 0.5f : 0.2f;

                    if (fadeFactor >= fadeCheck)
                    {
                        Color _finalSkyColor = Color.Lerp(sky.material.GetColor("_Color"), dstSkyColor, Time.deltaTime * _skyFadeSpeed * fadeFactor);
                        sky.material.SetColor("_Color", _finalSkyColor);
                    }

                    SceneLighting.Instance.FadeLighting(dreamFactor);

                    for (int i = 0; i < probes.Length; ++i)
                        probes[i].intensity = m_probesInitIntensityReal[i] * _probesIntensityFactor;

                    DreamWorldPostFX.DreamFactor = dreamFactor;

                    // Every fadeable switcher is activated. Dream-world ones fade with the dream
                    // side and the rest the opposite way, so at fadeFactor 0.25 into the dream
                    // world they sit at 0.25 and 0.75.
                    for (int i = 0; i < m_switchableLights.Count; ++i)
                    {
                        if (m_switchableLights[i].switcherType == WorldType.DREAMWORLD)
                        {
                            m_switchableLights[i].gameObject.SetActive(true);
                            m_switchableLights[i].FadeLights(intoDreamWorld ? fadeFactor : (1 - fadeFactor));
                        }
                        else
                        {
                            m_switchableLights[i].gameObject.SetActive(true);
                            m_switchableLights[i].FadeLights(intoDreamWorld ? (1 - fadeFactor) : fadeFactor);
                        }
                    }
                    fadeFactor += delta;
                    yield return new WaitForEndOfFrame();
                }
                sky.material.SetColor("_Color", dstSkyColor);
                // After the fade, AI controllers switch world, and dead ones are hidden in the
                // dream world. SwitcherFX objects fade over 0.5 s. Other components, except Item
                // and SwitcherAiMaterial, have their object shown only in their own world.
                foreach (brireto.ISwitchable switchable in m_switchables)
                {
                    if (switchable != null)
                    {
                        AIController aiController = switchable as AIController;
                        if (aiController != null)
                        {
                            if (intoDreamWorld)
                            {
                                aiController.SwitchToDreamworld();
                                if (aiController.isDead)
                                {
                                    aiController.gameObject.SetActive(false);
                                }
                            }
                            else
                            {
                                aiController.SwitchToRealworld();
                            }
                        }
                        else
                        {
                            SwitcherFX fxSwitcher = switchable as SwitcherFX;
                            if (fxSwitcher != null)
                            {
                                fxSwitcher.FadeInto(intoDreamWorld, 0.5f);
                            }
                            else
                            {
                                MonoBehaviour monoBehaviourSwitch = switchable as MonoBehaviour;

                                if (monoBehaviourSwitch && !(monoBehaviourSwitch is Item) && !(monoBehaviourSwitch is SwitcherAiMaterial))
                                {
                                    if (switchable.switcher == WorldType.DREAMWORLD)
                                    {
                                        monoBehaviourSwitch.gameObject.SetActive(intoDreamWorld);
                                    }
                                    else
                                    {
                                        monoBehaviourSwitch.gameObject.SetActive(!intoDreamWorld);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                DreamWorldPostFX.StartTransition(DreamWorldPostFX.TransitionMode.IntoCurrentWorld);
            }

        }
		// Snaps the end state, since the loop never reaches exactly 1, and also covers the paths
		// that skip the fade.
		DreamWorldPostFX.DreamFactor = intoDreamWorld ? 1 : 0;

        if (SceneLighting.Instance)
        {
			if (intoDreamWorld)
			{
				SceneLighting.Instance.DreamworldLighting();
			}
			else
			{
				SceneLighting.Instance.RealworldLighting();
			}
		}

        m_isSwitchingWorlds = false;
	}

    void NoiseSwitchWorlds()
	{
		if (m_switchTime == 0)
		{
			m_switchTime = Random.Range(switchWorldsInterval.x, switchWorldsInterval.y);
		}

		// The counter adds Time.fixedDeltaTime once per Update call, so it counts frames at a
		// fixed step. With 0.02 at 60 fps it gains 1.2 per real second, so an interval of 6
		// elapses after 5 seconds.
		m_switchDelayCounter += Time.fixedDeltaTime;
		if (!m_switch)
		{
			if (m_switchDelayCounter >= m_switchTime)
			{
				MusicPlayer.SwitchMusicPlayerWorld(MusicPlayer.WorldTypeMusicState.Shadows);
				if (worldSwitchToDreamMenuFx)
				{
					FX.Spawn(worldSwitchToDreamMenuFx, Vector3.zero, Quaternion.identity);
				}
				StartCoroutine(SwitchWorldsAnimated(true,true, DreamWorldPostFX.TransitionMode.IntoDreamWorld));
				m_switchTime = 0.0f;
				m_switchDelayCounter = 0.0f;
				m_switch = true;
			}
		}
		else if (m_switchDelayCounter >= m_switchTime)
		{
			MusicPlayer.SwitchMusicPlayerWorld(MusicPlayer.WorldTypeMusicState.Real);
			if (worldSwitchToRealMenuFx)
			{
				FX.Spawn(worldSwitchToRealMenuFx, Vector3.zero, Quaternion.identity);
			}
			StartCoroutine(SwitchWorldsAnimated(false, true, DreamWorldPostFX.TransitionMode.IntoRealWorld));
			m_switchTime = 0.0f;
			m_switchDelayCounter = 0.0f;
			m_switch = false;

        }
	}
}
