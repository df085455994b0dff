// Stand-in of Unity's UI: Graphic and MaskableGraphic (colour, material and the canvas renderer's alpha; nothing is drawn).
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Nothing is rebuilt here: the dirty calls do nothing and OnPopulateMesh only clears the mesh,
    /// whereas Unity's Graphic marks itself for a canvas rebuild and fills a coloured quad from its
    /// rect.
    /// </summary>
    [RequireComponent(typeof(RectTransform)), RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        protected static Texture2D s_WhiteTexture = null;

        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = new Color(1f, 1f, 1f, 1f);
        [SerializeField] private bool m_RaycastTarget = true;

        // Each CrossFadeAlpha call ends the fades started before it.
        private int m_FadeId;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        // No default UI material exists here (no shaders), so an unset material reads as null.
        public virtual Material defaultMaterial { get { return null; } }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set { m_Material = value; }
        }

        public virtual Material materialForRendering { get { return material; } }

        /// <summary>
        /// s_WhiteTexture stays null unless something sets it, so this gives null where Unity's
        /// Graphic gives the engine's white texture.
        /// </summary>
        public virtual Texture mainTexture { get { return s_WhiteTexture; } }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer r = GetComponent<CanvasRenderer>();
                if (r == null)
                    r = gameObject.AddComponent<CanvasRenderer>();
                return r;
            }
        }

        public virtual void SetVerticesDirty() { }

        public virtual void SetMaterialDirty() { }

        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }

        public virtual void SetNativeSize() { }

        // Moves the canvas renderer's alpha to the target over the duration, frame by frame.
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            m_FadeId++;
            CanvasRenderer r = canvasRenderer;
            if (duration <= 0f || !isActiveAndEnabled)
            {
                r.SetAlpha(alpha);
                return;
            }
            StartCoroutine(CrossFadeAlphaRoutine(m_FadeId, r, r.GetAlpha(), alpha, duration, ignoreTimeScale));
        }

        private IEnumerator CrossFadeAlphaRoutine(int id, CanvasRenderer r, float from, float to, float duration, bool ignoreTimeScale)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                yield return null;
                if (id != m_FadeId)
                    yield break;
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                r.SetAlpha(Mathf.Lerp(from, to, Mathf.Clamp01(elapsed / duration)));
            }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
