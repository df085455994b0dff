// Stand-in of the Unity engine: Canvas, CanvasGroup and CanvasRenderer (plain holders of their values; nothing is drawn).
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public sealed class CanvasRenderer : Component
    {
        private Color m_Color = new Color(1f, 1f, 1f, 1f);

        public void SetAlpha(float alpha) { m_Color = new Color(m_Color.r, m_Color.g, m_Color.b, alpha); }
        public float GetAlpha() { return m_Color.a; }
    }
}
