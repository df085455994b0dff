/*
 * Shows one player attribute by itself, with its name, its value and an icon for the configured
 * attributeType. It refreshes when enabled and each time GameStats raises playerAttributeChanged,
 * and it unsubscribes when disabled. Each refresh sets the texts, icon and visibility at once. A
 * candy widget hides itself outside the Halloween holiday.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GuiAttributeStandalone : MonoBehaviour
{
    //====================================================================================================================================
    // ELEMENTS:
    //====================================================================================================================================

    public Image                iconImage;
    public Text                 nameText;
    public Text                 valueText;
    public PlayerAttribute.Type attributeType;

    //====================================================================================================================================
    // FUNCTIONS:
    //====================================================================================================================================

    //--------------------------------------------------------------------------
    private void OnEnable()
    {
        // The subscription is made before the first refresh, so a change raised right afterwards
        // still updates the widget; OnDisable removes it, so a disabled widget is not refreshed.
        GameStats.playerAttributeChanged += EnqueueRefresh;

        EnqueueRefresh();
    }

    //--------------------------------------------------------------------------
    private void OnDisable()
    {
        GameStats.playerAttributeChanged -= EnqueueRefresh;
    }

    //--------------------------------------------------------------------------
    private void Update()
    {
    }

    //--------------------------------------------------------------------------
    private void EnqueueRefresh()
    {
        UtilsGui.AttributeInfo info = UtilsGui.GetAttributeInfo(attributeType);
        string name  = info.name;
        string value = info.param;
        // Only gold, candy and the three main ratings get icons, and only while GuiResources
        // exists; any other type is left with a null icon, and its image is hidden.
        Sprite icon  = null;
        if (GuiResources.Instance)
        {
            switch (attributeType)
            {
                case PlayerAttribute.Type.Gold:             icon = GuiResources.Instance.custom_priceSprite;    break;
                case PlayerAttribute.Type.Candy:            icon = GuiResources.Instance.custom_candySprite;    break;
                case PlayerAttribute.Type.AttackRating:     icon = GuiResources.Instance.itemAttackDefault;     break;
                case PlayerAttribute.Type.DefenceRating:    icon = GuiResources.Instance.itemArmorDefault;      break;
                case PlayerAttribute.Type.Survivability:    icon = GuiResources.Instance.itemHealthDefault;     break;
            }
        }

        // All three parts are first shown and then hidden if they have nothing to display, so a
        // part hidden by an earlier refresh comes back once it has content.
        if ( nameText != null ) nameText.gameObject.SetActive( true );
        if ( iconImage != null ) iconImage.gameObject.SetActive( true );
        if ( valueText != null ) valueText.gameObject.SetActive( true );

        if ( string.IsNullOrEmpty( name ) && nameText != null ) nameText.gameObject.SetActive( false );
        if ( string.IsNullOrEmpty( value ) && valueText != null ) valueText.gameObject.SetActive( false );
        if ( icon == null && iconImage != null ) iconImage.gameObject.SetActive( false );

        if ( nameText != null ) nameText.text = name;
        if ( valueText != null ) valueText.text = value;
        if ( iconImage != null ) iconImage.sprite = icon;

        // Resizes the image to the sprite's own pixel size; with a null sprite the image has
        // already been hidden above.
        if ( iconImage != null )
            iconImage.SetNativeSize();

        // Deactivating its own object fires OnDisable, which removes the listener, so the candy
        // widget stays hidden until something enables it again.
        if (attributeType == PlayerAttribute.Type.Candy &&
            Game.CurrentHolidayType() != HolidaySwitcher.HolidayType.Halloween)
        {
            gameObject.SetActive(false);
        }
    }
}
