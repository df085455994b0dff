/*
 * Dissolves every child renderer in or out by writing the shader's _CutFactor into one shared
 * MaterialPropertyBlock: 0 draws the object whole and 1 cuts it away fully. FadeIn and FadeOut set
 * the state, duration and timer, and Update then calls UpdateFading each frame until the state
 * reaches None or FadedOut. A duration under 0.001 applies the end value at once. An instant
 * fade-out also disables the renderers, and FadeIn enables them again.
 */
using UnityEngine;

public class FadeableObject : Helper 
{
	protected Renderer[] m_renderers;
	protected FadeType m_fadeType;

	/// <summary>
	/// Seconds elapsed in the current fade; reset to 0 by each FadeIn or FadeOut that starts a
	/// fade.
	/// </summary>
	protected float m_fadeTimer;
	protected float m_fadeDuration = 1.0f;

	protected string[] m_fadeMaterialNames;
	protected MaterialPropertyBlock m_materialPropertyBlock;

	public void Awake()
	{
		// Passing true includes renderers on inactive children.
		m_renderers = GetComponentsInChildren<Renderer>(true);
		if(m_renderers != null)
		{
			m_materialPropertyBlock = new MaterialPropertyBlock();
			// Assigns the shared block to every renderer up front, before any value is set in it.
			ApplyMaterialPropertyBlock();
		}
	}

	public void Update()
	{
		// None and FadedOut are resting states, so no fading work is done in them.
		if(m_fadeType != FadeType.None && m_fadeType != FadeType.FadedOut)
		{
			UpdateFading();
		}
	}

	public void FadeIn(float duration, string[] materialNames = null)
	{
		// A repeated FadeIn does not restart. A FadeIn during a FadeOut starts again from fully
		// cut rather than from the current value.
		if(m_fadeType == FadeType.FadeIn)
		{
			return;
		}

		if(m_renderers != null)
		{
			for(int i = 0; i < m_renderers.Length; ++i)
			{
				Renderer r = m_renderers[i];
				if(r != null)
				{
					// Re-enables renderers that an instant FadeOut turned off.
					r.enabled = true;
				}
			}
		}

		// Below this threshold the duration is treated as zero, which also keeps UpdateFading from
		// ever dividing by it.
		if (duration < 0.001f)
		{
			SetMaterialFloat(Actor.Uniforms._CutFactor, 0.0f, true, materialNames);
			m_fadeType = FadeType.None;
			m_fadeDuration = 0.0f;
			m_fadeTimer = 0.0f;
		} 
		else
		{
			m_fadeType = FadeType.FadeIn;
			m_fadeDuration = duration;
			m_fadeTimer = 0.0f;
			m_fadeMaterialNames = materialNames;
			// Starts fully cut; UpdateFading lowers the cut towards 0.
			SetMaterialFloat(Actor.Uniforms._CutFactor, 1.0f, true, materialNames);
		}
	}

	public void FadeOut(float duration, string[] materialNames = null)
	{
		if(m_fadeType == FadeType.FadeOut || m_fadeType == FadeType.FadedOut)
		{
			return;
		}

        // The instant path hides the renderers and resets m_fadeType to None, so a later FadeOut
        // call with a duration will still fade.
        if (duration < 0.001f)
        {
            m_fadeType = FadeType.None;
            SetMaterialFloat(Actor.Uniforms._CutFactor, 1.0f, true, materialNames);
            if(m_renderers != null)
            {
				for(int i = 0; i < m_renderers.Length; ++i)
                {
                    Renderer r = m_renderers[i];
                    if(r != null)
                    {
                        r.enabled = false;
                    }
                }
            }
        }
        else
        {
            // The timed path leaves renderers enabled. It writes no cut value here, and the first
            // UpdateFading writes a cut close to 0.
            m_fadeType = FadeType.FadeOut;
            m_fadeDuration = duration;
            m_fadeTimer = 0.0f;
            m_fadeMaterialNames = materialNames;
        }
	}
    
    /// <summary>
    /// Every call writes into the shared block and pushes it to all renderers again.
    /// </summary>
    protected void SetMaterialFloat(int propertyNameID, float value, bool checkHasProperty = true, string[] materialNames = null)
    {
        m_materialPropertyBlock.SetFloat(propertyNameID, value);
        ApplyMaterialPropertyBlock();
    }

    void ApplyMaterialPropertyBlock()
    {
        if(m_renderers != null)
        {
			for(int i = 0; i < m_renderers.Length; ++i)
            {
                Renderer renderer = m_renderers[i];
                if(renderer == null)
                {
                    continue;
                }
                renderer.SetPropertyBlock(m_materialPropertyBlock);
            }
        }
    }

	protected void UpdateFading()
	{
		// t is taken before this frame's deltaTime is added, so it runs one frame behind. Example:
		// duration 1, timer 0.5, delta 0.1 gives t 0.5 and leaves the timer at 0.6.
		float t = m_fadeTimer / m_fadeDuration;
		float fade = 1.0f;
		
		m_fadeTimer += Time.deltaTime;

        bool clampT = false;
		// When the duration has passed, t is forced to 1, so the last write is exactly fully in or
		// fully out.
		if(m_fadeTimer >= m_fadeDuration)
		{
			t = 1.0f;
            clampT = true;
		}

		FadeType newFadeType = m_fadeType;
		switch(m_fadeType)
		{
			case FadeableObject.FadeType.FadeIn:
			fade = Mathf.Clamp01(t);
			if(clampT)
			{
				newFadeType = FadeType.None;
			}
			break;

			case FadeableObject.FadeType.FadeOut:
			fade = Mathf.Clamp01(1.0f - t);
			if(clampT)
			{
				newFadeType = FadeType.FadedOut;
			}
			break;
		}

        // For FadeIn the cut goes from 1 to 0; for FadeOut, fade is 1 - t, so the cut equals t and
        // goes from 0 to 1.
        SetMaterialFloat(Actor.Uniforms._CutFactor, 1.0f - fade, true, m_fadeMaterialNames);
        m_fadeType = newFadeType;
	}

	protected enum FadeType
	{
		None,
		FadeIn,
		FadeOut,
		FadedOut
	}
}
