// Stand-in of Unity's UI: Image and RawImage (hold their sprite/texture, fill amount and colour; nothing is drawn).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private bool m_PreserveAspect;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public bool preserveAspect { get { return m_PreserveAspect; } set { m_PreserveAspect = value; } }

        // Sizes the rect to the sprite's pixel size.
        public override void SetNativeSize()
        {
            RectTransform rt = rectTransform;
            if (m_Sprite == null || rt == null)
                return;
            Rect r = m_Sprite.rect;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(r.width, r.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }
}
