/*
 * Draws one sprite with optional background layers. SetImage and SetBackgroundImages fill the
 * components, then PostSet sizes the content area to the largest of them before GuiPopUp places
 * the item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuiPopUpImage : GuiPopUpDrawable
{
    #region Instances

    public struct Image
    {
        public Sprite sprite;
        public Vector2 size;
        public Material material;

        /// <summary>
        /// A zero size, the default, means the sprite's native size whenever a sprite is present.
        /// </summary>
        public Image(Sprite sprite, Vector2 size = new Vector2(), Material material = null)
        {
            this.sprite = sprite;
            this.size = size;
            this.material = material;
        }
    }

    #endregion

    #region Fields

    [SerializeField]
    protected Transform m_contentParent;
    [SerializeField]
    protected UnityEngine.UI.Image m_image;
    protected List<UnityEngine.UI.Image> m_backgroundImages = new List<UnityEngine.UI.Image>();

    #endregion

    public virtual void SetImage(Image image)
    {
        m_image.sprite = image.sprite;
        // size is zero and has sprite
        if ((image.size == new Vector2()) && (image.sprite))
        {
            m_image.SetNativeSize();
        }
        else
        {
            m_image.rectTransform.sizeDelta = image.size;
        }
        // A null material keeps whatever material the component already had.
        if (image.material != null)
        {
            m_image.material = image.material;
        }
    }

    public virtual void SetBackgroundImages(params Image[] backgroundImages)
    {
        GuiPopUpDrawableUtils.SetBackgroundImages(m_backgroundImages, m_contentParent, backgroundImages);
    }

    public virtual void SetHorizontalAlignment(HorizontalAlignment alignment)
    {
        if (horizontalLayoutGroup)
        {
            horizontalLayoutGroup.childAlignment = ConvertAlignment(alignment, horizontalLayoutGroup.childAlignment);
        }
    }

    #region LateSet

    /// <summary>
    /// Runs after SetImage and SetBackgroundImages, so the content area fits the largest active
    /// layer.
    /// </summary>
    public override void PostSet()
    {
        base.PostSet();

        Vector2 maxSize = GuiPopUpDrawableUtils.GetImageWithBackgroundsMaxSize(m_image, m_backgroundImages);
        (m_contentParent as RectTransform).sizeDelta = maxSize;
    }
    #endregion
}
