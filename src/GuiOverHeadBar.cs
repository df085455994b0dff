/*
 * Holds the parts of a bar shown above a character (life, shield, bark, name, quest marker,
 * portrait and progress bars) and reports whether any of them is showing. Start removes 2D
 * colliders and rigidbodies from its children when the platform turns off over-head bar physics.
 * The visibleLife setter toggles the life, background, shield and effects parts together, and
 * GetProgressBar picks the bar that matches the last-used input device.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class GuiOverHeadBar : MonoBehaviour
{
    public GameObject lifebar;
    public GameObject shieldbar;
    public GameObject lifeBarBackground;
    public GameObject textbar;
    public GuiBark barkBar;
    public GameObject gamepadButtonAndNameArea;
    public ScaleInObject gamepadButtonImage;
    public GameObject questMarker;
    public GameObject nameArea;

    public bool visibleRotationElement;

    public bool visibleProgressElement;

    public bool visibleCraftingResourceDescriptionElement;

    public bool isLite;

    public Text nameAreaText;
    public RectTransform nameAreaRect;

    public LinkedList<GameObject> activeText = new LinkedList<GameObject>();

    public GameObject targeting;
    public Sprite empty;
    public Sprite targeted;
    public GuiRPGEffects rpgEffects;
    public Image portret;
    public GameObject potretArea;

    public GuiProgressBar progressBarGamepad;
    public GuiProgressBar progressBarKeyboard;

    public RectTransform nameAndGamepadRect;

    private bool m_isVisibleElement;

    void Start()
    {
        if (!PlatformSettings.OverHeadBarPhysicsEnabled)
        {
            BoxCollider2D[] boxColliders = GetComponentsInChildren<BoxCollider2D>();
            Rigidbody2D[] rBodies = GetComponentsInChildren<Rigidbody2D>();

            if (boxColliders != null)
            {
                foreach (BoxCollider2D b in boxColliders)
                    Destroy(b);
            }

            if (rBodies != null)
            {
                foreach (Rigidbody2D r in rBodies)
                    Destroy(r);
            }
        }
    }

    /// <summary>
    /// A full bar counts as visible if the life bar, a bark that is not faded out, the gamepad/name
    /// area, the quest marker or any of the three flag elements is showing. A lite bar checks only
    /// the gamepad/name area, the quest marker and the name area. Full mode reads lifebar, barkBar
    /// and questMarker without null checks, so they must be assigned.
    /// </summary>
    public bool visibleElement
    {
        get
        {
            if (isLite == false)
            {
                if (lifebar.activeSelf || !barkBar.barkFeadeable.IsFadedOut() || gamepadButtonAndNameArea.gameObject.activeSelf || questMarker.activeSelf || visibleRotationElement || visibleProgressElement || visibleCraftingResourceDescriptionElement)
                {
                    return true;
                }
            }
            else
            {
                if (gamepadButtonAndNameArea.gameObject.activeSelf || questMarker.activeSelf || nameArea.activeSelf)
                {
                    return true;
                }
            }

            return false;
        }
    }

    public bool visibleLife
    {
        // True if either the life bar or its background is active; each one is null-checked first.
        get { return lifebar != null && lifebar.activeSelf || lifeBarBackground != null && lifeBarBackground.activeSelf; }
        set
        {
            if (lifebar)
            {
                lifebar.SetActive(value);
            }
            if (lifeBarBackground)
            {
                lifeBarBackground.SetActive(value);
            }
            if (shieldbar)
            {
                shieldbar.SetActive(value);
            }
            if (rpgEffects)
            {
                rpgEffects.gameObject.SetActive(value);
            }
        }
    }

    public int counInfoText { get; set; }

    public void EnableTargetingImage(bool enabled)
    {
        if (targeting && SelectionDecal.Instance)
        {
            targeting.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Gamepad input gets its own bar; keyboard/mouse and any other device get the keyboard bar.
    /// </summary>
    public GuiProgressBar GetProgressBar()
    {
        if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
            return progressBarGamepad;

        return progressBarKeyboard;
    }
}
