/*
 * Feeds a shader-driven fade on the attached Image. Awake replaces the image's material with a
 * private copy and sets its _Color. SetValue writes a clamped 0..1 _Value, but only while the fade
 * is active. OnEnable and SetFadeActive set _Opacity to m_opacity or 0.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gui.Scroll
{
    [RequireComponent(typeof(Image))]
    public class ScrollerFadeController : MonoBehaviour
    {
        [SerializeField]
        private Color m_color;

        [SerializeField]
        [Range(0, 1)]
        private float m_size = 0.2f;
        
        [SerializeField]
        [Range(0, 1)]
        private float m_opacity = 1;

        private Image m_fadeImage;
        private Material m_fadeMaterial;

        private bool m_isFadeActive = true;

        private void Awake()
        {
            m_fadeImage = GetComponent<Image>();

            // A per-instance copy keeps changes local to this image. It is destroyed in OnDestroy.
            m_fadeMaterial = Instantiate(m_fadeImage.material);
            m_fadeImage.material = m_fadeMaterial;

            m_fadeMaterial.SetColor("_Color", m_color);
            // The material used for rendering can differ from the assigned one, so the color is
            // written to both.
            if (m_fadeImage.materialForRendering)
            {
                m_fadeImage.materialForRendering.SetColor("_Color", m_color);
            }
        }

        private void OnDestroy()
        {
            Destroy(m_fadeMaterial);
        }

        private void OnEnable()
        {
            if (m_fadeImage && m_fadeImage.materialForRendering)
            {
                m_fadeImage.materialForRendering.SetFloat("_Opacity", m_isFadeActive ? m_opacity : 0);
            }
        }

        public void SetValue(float value)
        {
            // While inactive, calls are ignored and the last value stays in the material.
            if (!m_isFadeActive)
            {
                return;
            }

            if (m_fadeImage.materialForRendering)
            {
                m_fadeImage.materialForRendering.SetFloat("_Value", Mathf.Clamp(value, 0, 1));
            }
        }
        
        public void SetFadeActive(bool active)
        {
            if (m_isFadeActive == active)
            {
                return;
            }
            
            m_isFadeActive = active;
            
            if (m_fadeImage.materialForRendering)
            {
                m_fadeImage.materialForRendering.SetFloat("_Opacity", m_isFadeActive ? m_opacity : 0);
            }
        }
    }
}
