/*
 * Shared helpers for image drawables. They fill a list of background Image components from
 * descriptors, reusing, adding or disabling entries as needed, and measure an image together with
 * its active backgrounds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuiPopUpDrawableUtils
{
    #region Fields

    // static resource
    private static GameObject m_emptyImagePrefab;

    #endregion

    /// <summary>
    /// Entry i of the list is reused for descriptor i, new entries are created for any surplus, and
    /// entries past the last descriptor are disabled, so the active backgrounds always sit at the
    /// front of the list. A zero size with a sprite means the sprite's native size. A null material
    /// leaves the previous one on a reused entry.
    /// </summary>
    public static void SetBackgroundImages(List<Image> toBackgroundImages, Transform parent, params GuiPopUpImage.Image[] backgroundImages)
    {
        int i;
        // reuse or instantiate new
        for (i = 0; i < backgroundImages.Length; ++i)
        {
            GuiPopUpImage.Image image = backgroundImages[i];
            Image bkImage;
            // reset exist
            if (i < toBackgroundImages.Count)
            {
                bkImage = toBackgroundImages[i];
            }
            // or add
            else
            {
                bkImage = AddBackgroundImage(toBackgroundImages, parent);
            }

            bkImage.sprite = image.sprite;
            // size is zero and has sprite
            if ((image.size == new Vector2()) && (image.sprite))
            {
                bkImage.SetNativeSize();
            }
            else
            {
                bkImage.rectTransform.sizeDelta = image.size;
            }
            if (image.material != null)
            {
                bkImage.material = image.material;
            }
            if (!bkImage.gameObject.activeSelf)
            {
                bkImage.gameObject.SetActive(true);
            }
        }

        // disable the rest
        for (int j = i; j < toBackgroundImages.Count; ++j)
        {
            toBackgroundImages[j].gameObject.SetActive(false);
        }
    }

    #region Utils

    /// <summary>
    /// Template object created once, on first use; raycastTarget is off so backgrounds do not catch
    /// pointer input.
    /// </summary>
    private static GameObject emptyImagePrefab
    {
        get
        {
            if (!m_emptyImagePrefab)
            {
                m_emptyImagePrefab = new GameObject("PopUpGeneratedImage");
                Image newImage = m_emptyImagePrefab.AddComponent<Image>();
                newImage.raycastTarget = false;
            }
            return m_emptyImagePrefab;
        }
    }

    private static Image AddBackgroundImage(List<Image> m_backgroundImages, Transform parent)
    {
        GameObject bkImage = GameObject.Instantiate(emptyImagePrefab, parent);
        // New backgrounds are moved to the first sibling slot so they render behind the parent's
        // existing children.
        bkImage.transform.SetAsFirstSibling();
        Image bkImageComponent = bkImage.GetComponent<Image>();
        // save for reuse
        m_backgroundImages.Add(bkImageComponent);
        return bkImageComponent;
    }

    /// <summary>
    /// Stops at the first inactive background and relies on the front-packed order above. With a
    /// 40x40 image and active backgrounds of 60x20 and 30x50, the result is 60x50.
    /// </summary>
    public static Vector2 GetImageWithBackgroundsMaxSize(Image image, List<Image> backgroundImages)
    {
        Vector2 maxSize = image.rectTransform.sizeDelta;
        foreach (Image bkImage in backgroundImages)
        {
            if (!bkImage.gameObject.activeSelf)
            {
                break;
            }
            maxSize = Vector2.Max(maxSize, bkImage.rectTransform.sizeDelta);
        }

        return maxSize;
    }
    #endregion
}
