/*
 * Registers a component with the minimap for as long as it is enabled. OnEnable adds it to the
 * shared static list and asks the minimap controller for a blip. OnDisable and OnDestroy take it
 * off the list and have the controller destroy the blip for this transform. CreateMarker sends
 * either the world-marker settings or plain defaults, then can replace the blip's image with a
 * custom sprite scaled per axis. ShowToolTip and HideToolTip pass the translatable key to the main
 * GUI tooltip window.
 */
using UnityEngine;

using System.Collections.Generic;

public class MiniMapMarker : MonoBehaviour
{
    public Sprite sprite;
    public GameObject world;                                    
 
    public bool isWorldMarker = false;
    [ShowWhen("isWorldMarker")] public Sprite worldMarkerImage;
    [ShowWhen("isWorldMarker")] public RuntimeAnimatorController worldMarkerAnimator;
 
    /// <summary>
    /// Shared by all instances; Spawn adds and Despawn removes. Despawn can run from both OnDisable
    /// and OnDestroy, so on the second call the marker is no longer in the list.
    /// </summary>
    public static List<MiniMapMarker> markers = new List<MiniMapMarker>();

    /// <summary>
    /// Blip returned by the controller. Null means none exists yet, which lets CreateMarker skip
    /// repeated calls; Despawn resets it so the next enable builds a fresh blip.
    /// </summary>
    MiniMapBlip m_marker;

    protected void Start()
    {
 
    }

    [Header("ToolTip Options")]
    public TranslatableText toolTipId;
 
    public bool clampToBounds = true;

    public Vector2 minimapMarkerScale = new Vector2(1.0f, 1.0f);

    [ShowWhen("isWorldMarker")] public Vector2 worldMarkerSize = new Vector2(50, 50);
    [ShowWhen("isWorldMarker")] public Vector3 worldMarkerOffset = new Vector3(0, 50, 0);
 
    public void CreateMarker()
    {
        // Nothing is created while no controller exists or while this component already owns a
        // blip.
        if(MiniMapConroller.Instance && m_marker == null)
        {
            if(isWorldMarker == true)
            {
                m_marker = MiniMapConroller.Instance.CreateObjectMarker(transform, world, true, worldMarkerImage, worldMarkerSize.x, worldMarkerSize.y, worldMarkerAnimator, toolTipId._key);
            }
            else
            {
                // Plain markers pass no image or animator and a fixed 50x50 size.
                m_marker = MiniMapConroller.Instance.CreateObjectMarker(transform, world, false, null, 50f, 50f, null, toolTipId._key);
            }
 
            if(sprite)
            {
                // SetNativeSize runs first, then both axes are overwritten with the sprite rect
                // times the scale; a 32x32 sprite with scale (1.5, 1) ends up 48x32.
                var image = m_marker.GetComponent<UnityEngine.UI.Image>();
                image.sprite = sprite;
                image.SetNativeSize();
                image.rectTransform.SetSizeWithCurrentAnchors(UnityEngine.RectTransform.Axis.Horizontal, image.sprite.rect.width * minimapMarkerScale.x);
                image.rectTransform.SetSizeWithCurrentAnchors(UnityEngine.RectTransform.Axis.Vertical, image.sprite.rect.height * minimapMarkerScale.y);
            }

            m_marker.keepInBounds = clampToBounds;
        }
    }

    public void ShowToolTip()
    {
        if(GuiMain.Instance && (GuiMain.Instance.tooltipWindow != null))
        {
            GuiMain.Instance.tooltipWindow.ShowTooltipPopup(gameObject, toolTipId._key, Vector2.zero);
        }
    }

    public void HideToolTip()
    {
        if(GuiMain.Instance && (GuiMain.Instance.tooltipWindow != null))
        {
            GuiMain.Instance.tooltipWindow.HideTooltipPopup(-1);
        }
    }

    protected void Spawn()
    {
        markers.Add(this);
        CreateMarker();
    }

    protected void Despawn()
    {
        markers.Remove(this);
        // m_marker is only cleared when a controller exists to destroy the blip.
        if(MiniMapConroller.Instance)
        {
            MiniMapConroller.Instance.DestroyObjectInMinimap(transform);
            m_marker = null;
        }
    }

    protected void OnDisable()
    {
        Despawn();
    }

    protected void OnEnable()
    {
        Spawn();
    }

    protected void OnDestroy()
    {
        Despawn();
    }
}
