/*
 * Flashes a set of UI Graphics with a color by swapping in an instantiated flash material and
 * animating its _FlashColor. Flash records the start time and sets Active, which saves each
 * graphic's material and applies the flash material. Update raises the alpha over the first half
 * of duration and lowers it over the second, scaled by topAlpha. It then sets the alpha to 0,
 * restores the saved materials and fires OnFlashEnd. Unscaled time keeps the flash running while
 * the time scale is 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GuiFlasher : MonoBehaviour
{
    public class OnFlash : UnityEvent
    {
    };

    [SerializeField]
    private Color color = new Color(1f, 1f, 1f, 1f);

    [SerializeField, Range(0.0f, 1.0f)]
    private float topAlpha = 1.0f;

    [SerializeField]
    private float duration = 0.2f;

    [SerializeField]
    private Graphic[] targetGraphic;

    /// <summary>
    /// Parallel to targetGraphic by index; filled when Active turns true and emptied when it turns
    /// false. Unassigned graphics store null to keep indices aligned.
    /// </summary>
    private List<Material> m_originalMaterial = new List<Material>();
    private Material m_instantiatedFlashMaterial;
    private bool active;
    private float m_startTime;
    private bool reverse;

    public OnFlash OnFlashBegin { get; set; }
    public OnFlash OnFlashEnd { get; set; }

    private bool Active
    {
        get { return active; }
        // Turning on saves then swaps materials; turning off restores by index from the saved
        // list.
        set
        {
            active = value;
            for (int i = 0; i < targetGraphic.Length; ++i)
            {
                if (active)
                {
                    m_originalMaterial.Add(targetGraphic[i] ? targetGraphic[i].material : null);
                    if (targetGraphic[i] && m_instantiatedFlashMaterial)
                        targetGraphic[i].material = m_instantiatedFlashMaterial;
                }
                else if(targetGraphic[i])
                    targetGraphic[i].material = m_originalMaterial[ i ];
            }
            if(!active)
                m_originalMaterial.Clear();
        }
    }

    private void Start()
    {
        // A copy is used, so setting its color does not alter the shared resource material.
        if (GuiResources.Instance.material_colorFlashStr)
            m_instantiatedFlashMaterial = Instantiate(GuiResources.Instance.material_colorFlashStr);
        // Clears the flash color on whatever materials the graphics hold at start.
        SetShaderColor(Color.clear);
    }

    private void Update()
    {
        if (targetGraphic == null || targetGraphic.Length < 1) return;

        if (Active)
        {
            // Fraction of duration elapsed. With duration 0.2 and 0.05 s elapsed, period is 0.25
            // and alpha 0.5; at 0.15 s, period is 0.75 and alpha 1 - 0.25 * 2 = 0.5; both are then
            // multiplied by topAlpha.
            float period = ((Time.unscaledTime - m_startTime) / duration);
            if(!reverse)
            {
                // The rising half ends at period 0.5, where the falling formula gives full alpha.
                if (period >= 0.5f)
                    reverse = true;
            }
            else if(period >= 1.0f)
            {
                color.a = 0f;
                SetShaderColor(color);
                Active = false;
                if (OnFlashEnd != null)
                    OnFlashEnd.Invoke();
                return;
            }
            if (!reverse)
                color.a = period*2;
            else
                color.a = 1.0f - (period - 0.5f) * 2;

            color.a *= topAlpha;
            
            SetShaderColor(color);
        }
    }

    private void SetShaderColor(Color color)
    {
        for (int i = 0; i < targetGraphic.Length; ++i)
        {
            // Graphics without a material, or still using the built-in default UI material, are
            // not written to.
            if (targetGraphic[i] && targetGraphic[i].material != null && targetGraphic[i].material.name != "Default UI Material")
                targetGraphic[i].material.SetColor("_FlashColor", color);
        }
    }

    /// <summary>
    /// Does nothing without targets; OnFlashBegin is only invoked if it has been assigned.
    /// </summary>
    public void Flash()
    {
        if (targetGraphic == null || targetGraphic.Length < 1) return;

        m_startTime = Time.unscaledTime;
        Active = true;
        reverse = false;
        if (OnFlashBegin != null)
            OnFlashBegin.Invoke();
    }
}
