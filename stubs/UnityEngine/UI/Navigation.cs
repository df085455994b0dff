// Stand-in of Unity's UI: Navigation and SpriteState (plain value structs of a Selectable).
namespace UnityEngine.UI
{
    /// <summary>
    /// defaultNavigation gives mode Automatic and is Selectable's starting value; here it is
    /// internal, where Unity's is public.
    /// </summary>
    [System.Serializable]
    public struct Navigation
    {
        public enum Mode
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Automatic = 3,
            Explicit = 4
        }

        [SerializeField] private Mode m_Mode;
        [SerializeField] private Selectable m_SelectOnUp;
        [SerializeField] private Selectable m_SelectOnDown;
        [SerializeField] private Selectable m_SelectOnLeft;
        [SerializeField] private Selectable m_SelectOnRight;

        public Mode mode { get { return m_Mode; } set { m_Mode = value; } }
        public Selectable selectOnUp { get { return m_SelectOnUp; } set { m_SelectOnUp = value; } }
        public Selectable selectOnDown { get { return m_SelectOnDown; } set { m_SelectOnDown = value; } }
        public Selectable selectOnLeft { get { return m_SelectOnLeft; } set { m_SelectOnLeft = value; } }
        public Selectable selectOnRight { get { return m_SelectOnRight; } set { m_SelectOnRight = value; } }

        internal static Navigation defaultNavigation
        {
            get
            {
                Navigation n = new Navigation();
                n.m_Mode = Mode.Automatic;
                return n;
            }
        }
    }

    [System.Serializable]
    public struct SpriteState
    {
        [SerializeField] private Sprite m_PressedSprite;

        public Sprite pressedSprite { get { return m_PressedSprite; } set { m_PressedSprite = value; } }
    }
}
