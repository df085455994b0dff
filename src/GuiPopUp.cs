/*
 * Builds popup contents in an immediate-mode style. A caller gets a popup with BeginDraw(key),
 * adds items in order with the Draw*, Begin* and End calls, then calls EndDraw to lay them out.
 * Popups live in a static key table, and the first instance to wake while the table is empty is
 * stored under key 0 as the template that GetPopUp clones for any other key. Each draw call takes
 * an item from a per-type pool, configures it, and places it under the parent on top of the layout
 * stack at the next sibling slot. Begin* pushes an item's inner transform so that the items after
 * it nest inside it until End. BeginDraw clears the stack and the pools, so the whole content must
 * be redrawn each time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Gui.Scroll;

public class GuiPopUp : MonoBehaviour
{
    #region Definitions

    /// <summary>
    /// Signature for the static notification raised when a popup's scroll rect becomes scrollable
    /// or stops being scrollable; key says which popup it was.
    /// </summary>
    public delegate void OnIsScrollableChanged(bool isScrollable, int key);

    #endregion

    #region Instances

    /// <summary>
    /// One nesting level: the transform that new drawables go under, and the sibling slot the next
    /// one will take there.
    /// </summary>
    private class LayoutLevel
    {
        public int siblingIndex;
        public Transform parent;

        public LayoutLevel(Transform parent)
        {
            this.siblingIndex = 0;
            this.parent = parent;
        }
    }

    /// <summary>
    /// Stack of nesting levels whose bottom entry is the draw area root. The constructor pushes it
    /// and neither Pop nor Clear removes it, so currentLevel never reads from an empty list.
    /// </summary>
    private class LayoutLevels
    {
        private List<LayoutLevel> m_levels = new List<LayoutLevel>();

        public LayoutLevels(Transform root)
        {
            Push(root);
        }

        public void Clear()
        {
            // Drops every nested level and rewinds the root's slot counter to 0, so the next draw
            // fills the root from its first child again.
            m_levels.RemoveRange(1, m_levels.Count - 1);
            m_levels[0].siblingIndex = 0;
        }

        public void Push(Transform parent)
        {
            m_levels.Add(new LayoutLevel(parent));
        }

        public void Pop()
        {
            // With only the root left, Pop does nothing, so an extra End cannot empty the stack.
            if (m_levels.Count > 1)
            {
                m_levels.RemoveAt(m_levels.Count - 1);
            }
        }

        public LayoutLevel currentLevel
        {
            get
            {
                return m_levels[currentLevelIndex];
            }
        }

        /// <summary>
        /// Depth of the top level: 0 for the root, 1 inside one open Begin* section, and so on.
        /// Drawables store it for rebuild ordering and for their depth limit.
        /// </summary>
        public int currentLevelIndex
        {
            get
            {
                return m_levels.Count - 1;
            }
        }
    }

    /// <summary>
    /// Defaults used by the overloads of DrawSpace, DrawSeparator, BeginImage and DrawTextImage
    /// that take no size or spacing.
    /// </summary>
    [Header("Resizable")]

    [SerializeField]
    private float m_defaultSpaceSize = 25;
    [SerializeField]
    private float m_defaultSeparatorSize = 25;
    [SerializeField]
    private float m_defaultFlexibleSpacing = 7;
    [SerializeField]
    private float m_defaultTextImageSpacing = 2;

    #endregion

    #region Fields

    /// <summary>
    /// Template instantiated by GetPopUp when a key has no popup yet; only the value on the popup
    /// registered under key 0 is read.
    /// </summary>
    [Tooltip("Need for instantiating new popups. Set only in scene popup.")]
    [SerializeField]
    private GuiPopUp m_thisPopUpAsPrefab;

    [Space, SerializeField]
    private Gui.Scroll.ScrollRect m_scrollRect;

    /// <summary>
    /// Root of the layout stack and default parent of every pool; Rebuild ends with a forced layout
    /// pass on it.
    /// </summary>
    [Tooltip("Should have VerticalLayoutGroup and ContentSizeFitter.")]
    [SerializeField]
    private Transform m_drawArea;

    [SerializeField]
    private UnityEngine.UI.Image m_defaultBackgroundImage;

    [Header("Drawable Prefabs")]

    [SerializeField]
    private GuiPopUpResizable m_spacePrefab;
    [SerializeField]
    private GuiPopUpResizable m_separatorPrefab;
    [SerializeField]
    private GuiPopUpText m_textPrefab;
    [SerializeField]
    private GuiPopUpImage m_imagePrefab;
    [SerializeField]
    private GuiPopUpTextImage m_textImagePrefab;

    [Header("Flexible Drawable Prefabs")]

    [SerializeField]
    private GuiPopUpImageFlexible m_imageFlexiblePrefab;

    #endregion

    #region Fields Private

    /// <summary>
    /// Items drawn since BeginDraw that have layout groups or nested content, and so get their own
    /// rebuild in EndDraw.
    /// </summary>
    private List<GuiPopUpDrawable> m_drawablesToRebuild;

    /// <summary>
    /// One pool per drawable type. BeginDraw disables every pooled item, and later draw calls take
    /// them again.
    /// </summary>
    private ObjectPool<GuiPopUpResizable> m_spacePool;
    private ObjectPool<GuiPopUpResizable> m_separatorPool;
    private ObjectPool<GuiPopUpText> m_textPool;
    private ObjectPool<GuiPopUpImage> m_imagePool;
    private ObjectPool<GuiPopUpTextImage> m_textImagePool;
    private ObjectPool<GuiPopUpImageFlexible> m_imageFlexiblePool;

    private LayoutLevels m_layoutLevels;

    /// <summary>
    /// Static key-to-popup table shared by all instances; entry 0 is the template used for cloning.
    /// </summary>
    private static Dictionary<int, GuiPopUp> m_popupList = new Dictionary<int, GuiPopUp>();
    /// <summary>
    /// Captured when the template wakes and copied into each clone, so that BeginDraw and
    /// ResetAnchoredPosition can restore them.
    /// </summary>
    private Sprite m_originalBackgroundSprite;
    private Vector2 m_originalAnchoredPosition;
    private int m_thisPopUpKey;

    public static OnIsScrollableChanged OnIsScrollableChangedDelegate;

    #endregion

    /// <summary>
    /// Every instance builds its pools and is hidden, but only the first instance, while the table
    /// is empty, registers itself as key 0 and captures the originals. The scroll handler is
    /// removed before it is added so it is never subscribed twice.
    /// </summary>
    void Awake()
    {
        Initialize();
        if (m_popupList.Count == 0)
        {
            // Set first popup as prefab
            m_popupList.Add(0, this);
            m_originalAnchoredPosition = ((transform as RectTransform).anchoredPosition);
            m_originalBackgroundSprite = (m_defaultBackgroundImage ? m_defaultBackgroundImage.sprite : null);
        }
        gameObject.SetActive(false);

        if (m_scrollRect)
        {
            m_scrollRect.OnIsScrollableChangedDelegate -= IsRectScrollableChanged;
            m_scrollRect.OnIsScrollableChangedDelegate += IsRectScrollableChanged;
        }
    }

    /// <summary>
    /// Empties this popup's pools and the whole static table, so the next popup to wake becomes the
    /// new key 0 template.
    /// </summary>
    void OnDestroy()
    {
        Destroy();
        m_popupList.Clear();
        if (m_scrollRect)
        {
            m_scrollRect.OnIsScrollableChangedDelegate -= IsRectScrollableChanged;
        }
    }

    /// <summary>
    /// Returns null when no popup has woken yet, the stored popup for a known key, or otherwise a
    /// fresh clone of the template. A clone is placed after the template in sibling order by the
    /// table size: with the template at index 3 and two entries stored, the new one goes to index
    /// 5. Because of this, Hide and the other static calls also create a popup for an unknown key.
    /// </summary>
    private static GuiPopUp GetPopUp(int key)
    {
        if (m_popupList.Count < 1)
        {
            return null;
        }
        // find popup
        else if (m_popupList.ContainsKey(key))
        {
            return m_popupList[key];
        }
        else
        {
            // create new popup from prefab (v[0] is prefab)
            GuiPopUp prefab = m_popupList[0];
            GuiPopUp newPopUp = Instantiate(prefab.m_thisPopUpAsPrefab, prefab.transform.parent);
            newPopUp.transform.SetSiblingIndex(prefab.transform.GetSiblingIndex() + m_popupList.Count);
            (newPopUp.transform as RectTransform).anchoredPosition = prefab.m_originalAnchoredPosition;
            newPopUp.m_originalAnchoredPosition = prefab.m_originalAnchoredPosition;
            newPopUp.m_originalBackgroundSprite = prefab.m_originalBackgroundSprite;
            newPopUp.name = prefab.name + " " + key;
            newPopUp.m_thisPopUpKey = key;
            m_popupList.Add(key, newPopUp);
            return newPopUp;
        }
    }

    #region PopUp Management

    /// <summary>
    /// Creates/gets PopUp and Begin drawing
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static GuiPopUp BeginDraw(int key = 0)
    {
        GuiPopUp popup = GetPopUp(key);
        if (!popup)
        {
            return null;
        }

        // Returns all pooled drawables and resets the layout stack before the caller draws anew.
        popup.Clear();
        // set default background
        if (popup.m_defaultBackgroundImage)
        {
            // Undoes any HideDefaultBackground from an earlier draw.
            popup.m_defaultBackgroundImage.sprite = popup.m_originalBackgroundSprite;
        }
        // activate if not
        if (!popup.gameObject.activeSelf)
        {
            popup.gameObject.SetActive(true);
        }
        return popup;
    }

    /// <summary>
    /// Call it at the end
    /// </summary>
    public void EndDraw()
    {
        // Runs the layout pass for everything drawn since BeginDraw; no other method here triggers
        // it.
        Rebuild();
    }

    public static void Hide(int key = 0)
    {
        GuiPopUp popup = GetPopUp(key);
        if (!popup)
        {
            return;
        }

        // deactivate if active
        if (popup.gameObject.activeSelf)
        {
            popup.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hide the background sprite
    /// </summary>
    /// <param name="key"></param>
    public static void HideDefaultBackground(int key = 0)
    {
        GuiPopUp popup = GetPopUp(key);
        if (!popup)
        {
            return;
        }

        if (popup.m_defaultBackgroundImage)
        {
            // Swaps in the shared empty sprite; the next BeginDraw restores the captured one.
            popup.m_defaultBackgroundImage.sprite = GuiResources.Instance.emptySprite;
        }
    }

    /// <summary>
    /// Sets popup anchored position
    /// </summary>
    /// <param name="anchoredPosition"></param>
    /// <param name="key"></param>
    public static void SetAnchoredPosition(Vector2 anchoredPosition, int key = 0)
    {
        GuiPopUp popup = GetPopUp(key);
        if (!popup)
        {
            return;
        }

        (popup.gameObject.transform as RectTransform).anchoredPosition = anchoredPosition;
    }

    /// <summary>
    /// Resets set anchored position
    /// </summary>
    /// <param name="key"></param>
    public static void ResetAnchoredPosition(int key = 0)
    {
        GuiPopUp popup = GetPopUp(key);
        if (!popup)
        {
            return;
        }

        // Restores the position captured from the template on wake, which each clone received when
        // it was created.
        SetAnchoredPosition(popup.m_originalAnchoredPosition, key);
    }

    #endregion

    #region General

    #region Initialization

    /// <summary>
    /// Called from Awake before the stack, the rebuild list or the pools are used; the stack root
    /// and each pool's default parent are the draw area.
    /// </summary>
    void Initialize()
    {
        m_layoutLevels = new LayoutLevels(m_drawArea);
        m_drawablesToRebuild = new List<GuiPopUpDrawable>();
        CustomInitialize(m_drawArea);
    }

    void Clear()
    {
        m_layoutLevels.Clear();
        m_drawablesToRebuild.Clear();
        CustomClear();
    }

    void Destroy()
    {
        CustomDestroy();
    }

    /// <summary>
    /// Sorts by layout level, descending, so the deepest drawables are rebuilt first: items at
    /// levels 2, 0 and 1 are rebuilt as 2, 1, 0, giving outer groups the settled sizes of their
    /// children. The final pass on the draw area then lays out the root.
    /// </summary>
    void Rebuild()
    {
        // sort from bottom to top
        m_drawablesToRebuild.Sort((GuiPopUpDrawable d1, GuiPopUpDrawable d2) =>
        {
            return d2.currentLayoutLevel.CompareTo(d1.currentLayoutLevel);
        });

        foreach (GuiPopUpDrawable drawable in m_drawablesToRebuild)
        {
            drawable.Rebuild();
        }
        // force rebuild for root. it will rebuild all children (trickle down the hierarchy)
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_drawArea as RectTransform);
    }

    /// <summary>
    /// PostSet runs before Activate so the drawable finishes its own sizes before it is placed. The
    /// slot counter is post-incremented, so the first item under a parent gets index 0 and the next
    /// gets 1. The counter advances even when Activate refuses the drawable for its depth limit. In
    /// that case the method returns false, and the drawable, already deactivated, is not queued for
    /// rebuild.
    /// </summary>
    bool Draw(GuiPopUpDrawable drawable)
    {
        drawable.PostSet();

        LayoutLevel current = m_layoutLevels.currentLevel;
        bool result = drawable.Activate(current.parent, m_layoutLevels.currentLevelIndex, current.siblingIndex++);

        if (!result)
        {
            return false;
        }

        if (drawable.IsRebuildable())
        {
            m_drawablesToRebuild.Add(drawable);
        }
        return true;
    }

    /// <summary>
    /// Pushes the inner transform only if the drawable was placed, so a refused container does not
    /// become the parent of the items that follow.
    /// </summary>
    void Begin(GuiPopUpFlexible drawable)
    {
        if (!Draw(drawable))
        {
            return;
        }

        // next after this drawable will be drawn inside this one (depends on the layout)
        m_layoutLevels.Push(drawable.flexible);
    }

    /// <summary>
    /// Close Begin* sections
    /// </summary>
    public void End()
    {
        // Pops one level; the root level is never popped.
        m_layoutLevels.Pop();
    }

    #endregion

    #endregion

    #region Callbacks

    /// <summary>
    /// Forwards the scroll rect's change with this popup's key, but only while this popup's object
    /// is active and someone is listening.
    /// </summary>
    void IsRectScrollableChanged(bool isScrollable)
    {
        if (gameObject.activeSelf && OnIsScrollableChangedDelegate != null)
        {
            OnIsScrollableChangedDelegate(isScrollable, m_thisPopUpKey);
        }
    }

    #endregion

    #region Specific

    #region Initialization

    void CustomInitialize(Transform defaultParent)
    {
        m_spacePool = new ObjectPool<GuiPopUpResizable>(m_spacePrefab, defaultParent);
        m_separatorPool = new ObjectPool<GuiPopUpResizable>(m_separatorPrefab, defaultParent);
        m_textPool = new ObjectPool<GuiPopUpText>(m_textPrefab, defaultParent);
        m_imagePool = new ObjectPool<GuiPopUpImage>(m_imagePrefab, defaultParent);
        m_textImagePool = new ObjectPool<GuiPopUpTextImage>(m_textImagePrefab, defaultParent);
        m_imageFlexiblePool = new ObjectPool<GuiPopUpImageFlexible>(m_imageFlexiblePrefab, defaultParent);
    }

    /// <summary>
    /// Disables every pooled item so each draw starts from nothing; later Get calls reuse them.
    /// </summary>
    void CustomClear()
    {
        m_spacePool.DisableAll();
        m_separatorPool.DisableAll();
        m_textPool.DisableAll();
        m_imagePool.DisableAll();
        m_textImagePool.DisableAll();
        m_imageFlexiblePool.DisableAll();
    }

    /// <summary>
    /// Called from OnDestroy; empties every pool.
    /// </summary>
    void CustomDestroy()
    {
        m_spacePool.Clear();
        m_separatorPool.Clear();
        m_textPool.Clear();
        m_imagePool.Clear();
        m_textImagePool.Clear();
        m_imageFlexiblePool.Clear();
    }
    #endregion

    #region Draws

    public float defaultSpaceSize
    {
        get { return m_defaultSpaceSize; }
    }

    /// <summary>
    /// Negative sizes are clamped, so -10 becomes an empty space of size 0.
    /// </summary>
    public void DrawSpace(float spaceSize)
    {
        if (spaceSize < 0)
        {
            spaceSize = 0;
        }

        GuiPopUpResizable space = m_spacePool.Get(false);
        space.SetSize(spaceSize);
        Draw(space);
    }

    public void DrawSpace()
    {
        DrawSpace(m_defaultSpaceSize);
    }

    public float defaultSeparatorSize
    {
        get { return m_defaultSeparatorSize; }
    }

    public void DrawSeparator(float separatorSize)
    {
        if (separatorSize < 0)
        {
            separatorSize = 0;
        }

        GuiPopUpResizable separator = m_separatorPool.Get(false);
        separator.SetSize(separatorSize);
        Draw(separator);
    }

    public void DrawSeparator()
    {
        DrawSeparator(m_defaultSeparatorSize);
    }

    public void DrawText(GuiPopUpText.Text text, Font font, GuiPopUpDrawable.HorizontalAlignment alignment = GuiPopUpDrawable.HorizontalAlignment.Left)
    {
        GuiPopUpText popUpText = m_textPool.Get(false);
        popUpText.SetText(text, alignment, font);
        Draw(popUpText);
    }

    /// <summary>
    /// Uses the font from GuiResources.Instance.GetUsableFont with a fixed argument.
    /// </summary>
    public void DrawText(GuiPopUpText.Text text, GuiPopUpDrawable.HorizontalAlignment alignment = GuiPopUpDrawable.HorizontalAlignment.Left)
    {
        DrawText(text, GuiResources.Instance.GetUsableFont(50), alignment);
    }

    public void DrawTitle(GuiPopUpText.Text text, GuiPopUpDrawable.HorizontalAlignment alignment = GuiPopUpDrawable.HorizontalAlignment.Left)
    {
        DrawText(text, GuiResources.Instance.GetUsableFont(50), alignment);
    }

    /// <summary>
    /// Sprite and backgrounds are set before Draw, so PostSet sees them when it sizes the content
    /// area.
    /// </summary>
    public void DrawImage(GuiPopUpImage.Image image, GuiPopUpDrawable.HorizontalAlignment alignment = GuiPopUpDrawable.HorizontalAlignment.Left, params GuiPopUpImage.Image[] backgroundImages)
    {
        GuiPopUpImage popUpImage = m_imagePool.Get(false);
        popUpImage.SetImage(image);
        popUpImage.SetBackgroundImages(backgroundImages);
        popUpImage.SetHorizontalAlignment(alignment);
        Draw(popUpImage);
    }

    public float defaultFlexibleSpacing
    {
        get { return m_defaultFlexibleSpacing; }
    }

    /// <summary>
    /// Opens a nested section: items drawn before the matching End go inside this image's flexible
    /// transform. The alignment changes only the row part of the horizontal group's child
    /// alignment, and spacing sets that group's gap.
    /// </summary>
    public void BeginImage(GuiPopUpImage.Image image, float spacing, GuiPopUpDrawable.VerticalAlignment alignment = GuiPopUpDrawable.VerticalAlignment.Middle, params GuiPopUpImage.Image[] backgroundImages)
    {
        GuiPopUpImageFlexible popUpImage = m_imageFlexiblePool.Get(false);
        popUpImage.SetImage(image);
        popUpImage.SetBackgroundImages(backgroundImages);
        popUpImage.SetHorizontalAlignment(alignment);
        popUpImage.SetSpacing(spacing);
        Begin(popUpImage);
    }

    public void BeginImage(GuiPopUpImage.Image image, GuiPopUpDrawable.VerticalAlignment alignment = GuiPopUpDrawable.VerticalAlignment.Middle, params GuiPopUpImage.Image[] backgroundImages)
    {
        BeginImage(image, m_defaultFlexibleSpacing, alignment, backgroundImages);
    }

    public float defaultTextImageSize
    {
        get { return m_defaultTextImageSpacing; }
    }

    /// <summary>
    /// The TextAnchor is split into its column and row and each is applied separately: MiddleRight
    /// becomes Right and Middle.
    /// </summary>
    public void DrawTextImage(GuiPopUpText.Text text, Font font, GuiPopUpImage.Image image, float spacing, TextAnchor alignment = TextAnchor.MiddleLeft, params GuiPopUpImage.Image[] backgroundImages)
    {
        GuiPopUpTextImage popUpImageText = m_textImagePool.Get(false);
        popUpImageText.SetText(text, font);
        popUpImageText.SetImage(image);
        popUpImageText.SetBackgroundImages(backgroundImages);
        popUpImageText.SetHorizontalAlignment(GuiPopUpDrawable.ConvertToHorizontalAlignment(alignment));
        popUpImageText.SetVerticalAlignment(GuiPopUpDrawable.ConvertToVerticalAlignment(alignment));
        popUpImageText.SetSpacing(spacing);
        Draw(popUpImageText);
    }

    public void DrawTextImage(GuiPopUpText.Text text, Font font, GuiPopUpImage.Image image, TextAnchor alignment = TextAnchor.MiddleLeft, params GuiPopUpImage.Image[] backgroundImages)
    {
        DrawTextImage(text, font, image, m_defaultTextImageSpacing, alignment, backgroundImages);
    }

    public void DrawTextImage(GuiPopUpText.Text text, GuiPopUpImage.Image image, float spacing, TextAnchor alignment = TextAnchor.MiddleLeft, params GuiPopUpImage.Image[] backgroundImages)
    {
        DrawTextImage(text, GuiResources.Instance.GetUsableFont(50), image, spacing, alignment, backgroundImages);
    }

    /// <summary>
    /// Uses both the resource font and the default text-image spacing.
    /// </summary>
    public void DrawTextImage(GuiPopUpText.Text text, GuiPopUpImage.Image image, TextAnchor alignment = TextAnchor.MiddleLeft, params GuiPopUpImage.Image[] backgroundImages)
    {
        DrawTextImage(text, GuiResources.Instance.GetUsableFont(50), image, m_defaultTextImageSpacing, alignment, backgroundImages);
    }
    #endregion
    #endregion
}
