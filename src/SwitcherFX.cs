/*
 * Keeps pairs of scene effects so that, per pair, either the real-world or the dream-world effect
 * is shown. The component registers itself with Game.Instance in Awake and unregisters in
 * OnDestroy, so the game can call SwitchToRealworld, SwitchToDreamworld or FadeInto on it. Start
 * first gives every renderer under each effect a material property block that marks it as real
 * (_DreamType 1) or dream (_DreamType 0), and sets the effect's type to FX.FXType.Infinite. The
 * switch methods consult the static object culler when one exists, so an effect the culler reports
 * as invisible is left inactive.
 */
using System;
using UnityEngine;
using brireto;
	
public class SwitcherFX : MonoBehaviour, ISwitchable
{
	[Serializable]
	public struct FxSwitchEntry
	{
        [Tooltip("Fx in scene, NOT a prefab")]
		public FX realworldFx;
        [Tooltip("Fx in scene, NOT a prefab")]
		public FX dreamworldFx;
	}
	
	/// <summary>
	/// Either side of an entry may be left empty; every loop below checks each field before using
	/// it.
	/// </summary>
	public FxSwitchEntry[] entry;

    /// <summary>
    /// One block is shared by all real-world renderers and one by all dream-world renderers; both
    /// are built once in Start and handed to every renderer.
    /// </summary>
    private MaterialPropertyBlock m_realPropertyBlock;
    private MaterialPropertyBlock m_dreamPropertyBlock;

    private void Awake()
    {
        // Does nothing if Game.Instance does not exist yet, and nothing in this class tries again
        // later.
        RegisterSwitchable();
    }

    public virtual void Start ()
    {
        m_realPropertyBlock = new MaterialPropertyBlock();
        // Both blocks set _DreamSwitchable to 1; only _DreamType tells real (1) from dream (0).
        m_realPropertyBlock.SetFloat("_DreamSwitchable", 1);
        m_realPropertyBlock.SetFloat("_DreamType", 1);

        m_dreamPropertyBlock = new MaterialPropertyBlock();
        m_dreamPropertyBlock.SetFloat("_DreamSwitchable", 1);
        m_dreamPropertyBlock.SetFloat("_DreamType", 0);

        for (int i = 0 ; i < entry.Length ; ++i)
        {
            FxSwitchEntry e = entry[i];
            InitializeFX(e.realworldFx, m_realPropertyBlock);
            InitializeFX(e.dreamworldFx, m_dreamPropertyBlock);
        }
	}

    void OnDestroy()
    {
        RemoveSwitchable();
    }

    public void RemoveSwitchable()
    {
        if (Game.Instance != null)
        {
            Game.Instance._RemoveSwitchableObject(this);
        }
    }

    public void RegisterSwitchable()
    {
        if (Game.Instance != null)
        {
            Game.Instance._AddSwitchableObject(this);
        }
    }

    public void SwitchToRealworld()
    {
        // With no culler, every real-world effect is activated. Otherwise the culler decides, but
        // Show is called in either case.
        VisibilityCuller culler = Game.StaticObjectCuller;

        for (int i = 0 ; i < entry.Length ; ++i)
        {
            FxSwitchEntry e = entry[i];

            if (e.realworldFx)
            {
                // The incoming side calls Show before setting the active state, while the outgoing
                // side deactivates first and calls Hide afterwards.
                e.realworldFx.Show();
                e.realworldFx.gameObject.SetActive(culler == null || culler.IsObjectVisible(e.realworldFx.gameObject));
            }

            if (e.dreamworldFx)
            {
                e.dreamworldFx.gameObject.SetActive(false);
                e.dreamworldFx.Hide();
            }
        }
    }

    public void SwitchToDreamworld()
    {
        VisibilityCuller culler = Game.StaticObjectCuller;

        for (int i = 0 ; i < entry.Length ; ++i)
        {
            FxSwitchEntry e = entry[i];

            if (e.realworldFx)
            {
                e.realworldFx.gameObject.SetActive(false);
                e.realworldFx.Hide();
            }

            if (e.dreamworldFx)
            {
                e.dreamworldFx.Show();
                e.dreamworldFx.gameObject.SetActive(culler == null || culler.IsObjectVisible(e.dreamworldFx.gameObject));
            }
        }
    }

    /// <summary>
    /// Unlike the instant switches, both sides of each pair are activated, and then one fades out
    /// while the other fades in. An effect the culler reports as invisible is not touched at all,
    /// so it keeps whatever state it had.
    /// </summary>
    public void FadeInto(bool intoDreamWorld, float fadeDuration)
    {
        VisibilityCuller culler = Game.StaticObjectCuller;

        for (int i = 0 ; i < entry.Length ; ++i)
        {
            FxSwitchEntry e = entry[i];

            if (e.realworldFx)
            {
                if (culler == null || culler.IsObjectVisible(e.realworldFx.gameObject))
                {
                    e.realworldFx.gameObject.SetActive(true);

                    if (intoDreamWorld)
                    {
                        e.realworldFx.FadeOut(fadeDuration, FX.FadeOutStyle.Default, FX.ComponentMask.All, 3f);
                    }
                    else
                    {
                        // Only the incoming effect gets OnSpawn before its FadeIn; the outgoing
                        // side just fades.
                        e.realworldFx.OnSpawn();
                        e.realworldFx.FadeIn(fadeDuration, FX.FadeOutStyle.Default, FX.ComponentMask.All);
                    }
                }
            }

            if (e.dreamworldFx)
            {
                if (culler == null || culler.IsObjectVisible(e.dreamworldFx.gameObject))
                {
                    e.dreamworldFx.gameObject.SetActive(true);

                    if (intoDreamWorld)
                    {
                        e.dreamworldFx.OnSpawn();
                        e.dreamworldFx.FadeIn(fadeDuration, FX.FadeOutStyle.Default, FX.ComponentMask.All);
                    }
                    else
                    {
                        e.dreamworldFx.FadeOut(fadeDuration, FX.FadeOutStyle.Default, FX.ComponentMask.All, 3f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reports WorldType.BOTH because this one component serves both worlds.
    /// </summary>
    public WorldType switcher
    {
        get { return WorldType.BOTH; }
    }

    /// <summary>
    /// Null effects are skipped, which allows entries with one side empty. Passing true to
    /// GetComponentsInChildren also includes inactive children, so renderers under currently
    /// disabled effects still receive the block.
    /// </summary>
    private void InitializeFX(FX fx, MaterialPropertyBlock propertyBlock)
    {
        if (fx == null)
            return;

        fx.OverrideType(FX.FXType.Infinite);
        Renderer[] rend = fx.GetComponentsInChildren<Renderer>(true);
        if (rend != null) {
            foreach (var r in rend) {
                r.SetPropertyBlock(propertyBlock);
            }
        }
    }
}
