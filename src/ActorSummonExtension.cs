/*
 * Fades chosen body parts of the actor in and out as it is summoned. NotifySummonStateChange turns
 * the marker names into object lists the first time it runs, then acts on each state. On Hidden it
 * shows the summon-hidden set and deactivates the desummon set. On Summoning it activates both
 * sets and resets the fade, and Update then raises m_alpha each frame. This fades the desummon set
 * in and the summon set out. On Summoned, NotifySummon snaps the fade to its end, unless
 * eventDriven is set, in which case another caller must invoke NotifySummon and no per-frame
 * fading happens.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Actor))]
public sealed class ActorSummonExtension : MonoBehaviour {

    public string[]	hideWhenDesummoned;
    public string[] hideWhenSummoned;
    public string[] keepHiddenWhenSummoned;

    public bool     eventDriven = false; // If true, wait for the summon event

    private List<GameObject> m_toHideDesummon = new List<GameObject>();
    private List<GameObject> m_toHideSummon = new List<GameObject>();
    /// <summary>
    /// Objects named in both hideWhenDesummoned and keepHiddenWhenSummoned; the Summoning
    /// activation and every fade-in skip them, so once Hidden deactivates them they stay inactive.
    /// </summary>
    private HashSet<GameObject> m_toKeep = new HashSet<GameObject>();

    private AIController.SummonState m_state;
    /// <summary>
    /// Fade progress from 0 to 1 applied to the desummon set; the summon set always gets 1 -
    /// m_alpha.
    /// </summary>
    private float m_alpha;

    /// <summary>
    /// Added once per frame without Time.deltaTime, so at 0.01 a full fade takes 100 frames
    /// whatever the frame rate.
    /// </summary>
    public float alphaSpeed = 0.01f;

    private void _UpdateListsIfNeeded()
    {
        // A non-empty desummon list is the only sign that the lists were built, so they are built
        // on any call that finds it empty.
        if (m_toHideDesummon.Count > 0) return;

        var actor = GetComponent<Actor>();

        for (int i = 0; i < hideWhenDesummoned.Length; i++)
        {
            if (!string.IsNullOrEmpty(hideWhenDesummoned[i]))
            {
                var hide = actor.FindBodyMarker(hideWhenDesummoned[i]).gameObject;

                // Markers that resolve to the actor's own root object are skipped, so these lists
                // never deactivate the whole actor.
                if (hide == actor.gameObject)
                    continue;

                // Kept objects are still added to m_toHideDesummon below, so the Hidden state
                // deactivates them along with the rest.
                for (int j = 0; j < keepHiddenWhenSummoned.Length; j++)
                {
                    if (hideWhenDesummoned[i] == keepHiddenWhenSummoned[j])
                    {
                        m_toKeep.Add(hide);
                        break;
                    }
                }

                m_toHideDesummon.Add(hide);
            }
        }

        for (int i = 0; i < hideWhenSummoned.Length; i++)
        {
            if (!string.IsNullOrEmpty(hideWhenSummoned[i]))
            {
                var hide = actor.FindBodyMarker(hideWhenSummoned[i]).gameObject;
                
                if (hide == actor.gameObject)
                    continue;

                m_toHideSummon.Add( hide);
            }
        }
    }
    /// <summary>
    /// Completes the fade: the desummon set (except kept objects) goes to alpha 1, and the summon
    /// set goes to alpha 0 and is deactivated.
    /// </summary>
    public void NotifySummon()
    {
        m_alpha = 1f;

        for (int i = 0; i < m_toHideDesummon.Count; i++)
        {
            if (m_toKeep.Contains(m_toHideDesummon[i]))
                continue;

            _SetMaterialAlpha(m_toHideDesummon[i], m_alpha);
        }

        for (int i = 0; i < m_toHideSummon.Count; i++)
        {
            var invAlpha = 1f - m_alpha;

            // m_alpha was just set to 1, so invAlpha is 0 and every summon-set object is
            // deactivated here.
            if (invAlpha <= 0f)
                m_toHideSummon[i].SetActive(false);

            _SetMaterialAlpha(m_toHideSummon[i], invAlpha);
        }

    }
    /// <summary>
    /// Lists are built here, so this must run before NotifySummon or Update can affect any object;
    /// the state is stored last so Update starts fading on the next frame.
    /// </summary>
    public void NotifySummonStateChange( AIController.SummonState state)
    {
        _UpdateListsIfNeeded();

        switch (state)
        {
            case AIController.SummonState.Hidden:
                for (int i = 0; i < m_toHideSummon.Count; i++)
                {
                    m_toHideSummon[i].SetActive(true);
                    _SetMaterialAlpha(m_toHideSummon[i], 1f);
                }

                for (int i = 0; i < m_toHideDesummon.Count; i++)
                {
                    m_toHideDesummon[i].SetActive(false);
                    _SetMaterialAlpha(m_toHideDesummon[i], m_alpha);
                }
                break;
            case AIController.SummonState.Summoning:
                // Starting from 0 makes the desummon set fully transparent and the summon set
                // fully opaque.
                m_alpha = 0f;
                for (int i = 0; i < m_toHideDesummon.Count; i++)
                {
                    if (m_toKeep.Contains(m_toHideDesummon[i]))
                        continue;

                    m_toHideDesummon[i].SetActive(true);

                    // In event-driven mode objects are only activated here; their alpha is left
                    // for NotifySummon.
                    if (!eventDriven)
                        _SetMaterialAlpha(m_toHideDesummon[i], m_alpha);
                }

                for (int i = 0; i < m_toHideSummon.Count; i++)
                {
                    m_toHideSummon[i].SetActive(true);

                    if (!eventDriven)
                        _SetMaterialAlpha(m_toHideSummon[i], 1f - m_alpha);
                }
                break;
            case AIController.SummonState.Summoned:
                if (!eventDriven)
                    NotifySummon();
                break;
        }

        m_state = state;
    }
	public void Update ()
    {
	    switch (m_state)
        {
            case AIController.SummonState.Summoning:
                // Example: starting at 0 with alphaSpeed 0.01, after 50 frames m_alpha is 0.5, so
                // both sets sit at half alpha; the clamp stops it at 1.
                m_alpha = Mathf.Clamp01(m_alpha + alphaSpeed);

                
                if (!eventDriven)
                    for (int i = 0; i < m_toHideDesummon.Count; i++)
                    {
                        if (m_toKeep.Contains(m_toHideDesummon[i]))
                            continue;

                        _SetMaterialAlpha(m_toHideDesummon[i], m_alpha);
                    }

                if (!eventDriven)
                {
                    for (int i = 0; i < m_toHideSummon.Count; i++)
                    {
                        _SetMaterialAlpha(m_toHideSummon[i], 1f - m_alpha);
                    }
                }
                break;
        }
	}
    /// <summary>
    /// Objects without a Renderer or shared material are only toggled active, not faded; the
    /// material needs a "_Color" property.
    /// </summary>
    private void _SetMaterialAlpha( GameObject go, float alpha)
    {
        var renderer = go.GetComponent<Renderer>();

        if (renderer && renderer.sharedMaterial)
        {
            var col = renderer.material.GetColor("_Color");
            col.a = alpha;
            // This writes to the renderer's own material instance, so each renderer fades on its own.
            renderer.material.SetColor("_Color", col);
        }
    }
}
