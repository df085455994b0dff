/*
 * Shows and hides the panel window's background pieces and sets the alpha of the Image on the same
 * object. Those pieces are the background with its animated copy, the characters, the close button
 * and the top and bottom lines. Awake registers a single live instance in a static field and
 * OnDestroy clears it. The public static methods forward to that instance and do nothing while
 * none exists. Start reads the Image's alpha, sizes the saved-state list to the number of Element
 * names and records the current visibility. SaveState and RestoreState then snapshot and re-apply
 * each element's activeSelf.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//handles all background elements of panel window
public class BackgroundBack : MonoBehaviour
{
    public enum Element
    {
        Background,
        Characters,
        XButton,
        TopLine,
        BottomLine,
    }

    [SerializeField]
    private GameObject m_background;
    [SerializeField]
    private GameObject m_background_anim;
    [SerializeField]
    private GameObject m_characters;
    [SerializeField]
    private GameObject m_xButton;
    [SerializeField]
    private GameObject m_topLine;
    [SerializeField]
    private GameObject m_bottomLine;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; every static entry point checks it for null first.
    /// </summary>
    private static BackgroundBack m_instance = null;

    private Image m_image;
    /// <summary>
    /// Read once in Start and used by ChangeBlackAlphaToDefault; stays 0 if the object has no
    /// Image.
    /// </summary>
    private float m_defaultImageAlpha;

    /// <summary>
    /// One flag per Element, indexed by the enum's integer value, because SaveStateIn and
    /// RestoreStateIn cast the index back to Element; reordering the enum changes which flag
    /// belongs to which element.
    /// </summary>
    private List<bool> m_savedState = new List<bool>();

    void Awake()
    {
        m_instance = this;
    }

    void Start()
    {
        m_image = GetComponent<Image>();
        if( m_image )
            m_defaultImageAlpha = m_image.color.a;
        // Until this runs the list is empty, so RestoreState before Start loops zero times and
        // changes nothing.
        Utils.Resize(m_savedState, System.Enum.GetNames(typeof(Element)).Length, false);
        SaveState();
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    /// <summary>
    /// Every flag defaults to true, so SetVisible() with no arguments shows every element.
    /// </summary>
    public static void SetVisible( bool background = true, bool characters = true, bool xButton = true, bool topLine = true, bool bottomLine = true )
    {
        if (m_instance == null)
            return;
        m_instance.SetVisibleIn( background, characters, xButton, topLine, bottomLine );
    }

    public static void SetVisible( Element element, bool visible)
    {
        if (m_instance == null)
            return;
        m_instance.SetVisibleIn(element, visible);
    }

    public static void ShowAll()
    {
        SetVisible( true, true, true, true, true );
    }

    public static void HideAll()
    {
        SetVisible(false, false, false, false, false);
    }

    public static void SaveState()
    {
        if (m_instance == null)
            return;
        m_instance.SaveStateIn();
    }

    public static void RestoreState()
    {
        if (m_instance == null)
            return;
        m_instance.RestoreStateIn();
    }

    public static void ChangeBlackAlphaTo( float alpha )
    {
        if (m_instance == null)
            return;
        m_instance.ChangeBlackAlphaToIn( alpha );
    }

    public static void ChangeBlackAlphaToDefault()
    {
        if (m_instance == null)
            return;
        m_instance.ChangeBlackAlphaToDefaultIn();
    }

    private void SetVisibleIn( bool background = true, bool characters = true, bool xButton = true, bool topLine = true, bool bottomLine = true )
    {
        SetVisibleIn(Element.Background, background);
        SetVisibleIn(Element.Characters, characters);
        SetVisibleIn(Element.XButton, xButton);
        SetVisibleIn(Element.TopLine, topLine);
        SetVisibleIn(Element.BottomLine, bottomLine);
    }

    /// <summary>
    /// Each case skips unassigned objects and calls SetActive only when activeSelf differs from the
    /// requested state.
    /// </summary>
    public void SetVisibleIn(Element element, bool visible)
    {
        switch (element)
        {
            // The background and its animated copy are always switched together.
            case Element.Background:
                if (m_background && m_background.activeSelf != visible)
                    m_background.SetActive(visible);
                if (m_background_anim && m_background_anim.activeSelf != visible)
                    m_background_anim.SetActive(visible);
                break;
            case Element.Characters:
                if (m_characters && m_characters.activeSelf != visible)
                    m_characters.SetActive(visible);
                break;
            case Element.XButton:
                // Showing the close button only activates it when the last input device was
                // keyboard and mouse; with another device a show request leaves it inactive.
                if (m_xButton && m_xButton.activeSelf != visible)
                    m_xButton.SetActive(VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse && visible);
                break;
            case Element.TopLine:
                if (m_topLine && m_topLine.activeSelf != visible)
                    m_topLine.SetActive(visible);
                break;
            case Element.BottomLine:
                if (m_bottomLine && m_bottomLine.activeSelf != visible)
                    m_bottomLine.SetActive(visible);
                break;
        }
    }

    private void SaveStateIn()
    {
        for (int i = 0; i < m_savedState.Count; ++i)
        {
            Element element = ((Element)i);

            switch (element)
            {
                case Element.Background:
                    // An unassigned object is recorded as false, which RestoreStateIn later
                    // applies as a hide that SetVisibleIn skips anyway.
                    m_savedState[i] = m_background && m_background.activeSelf;
                    break;
                case Element.Characters:
                    m_savedState[i] = m_characters && m_characters.activeSelf;
                    break;
                case Element.XButton:
                    m_savedState[i] = m_xButton && m_xButton.activeSelf;
                    break;
                case Element.TopLine:
                    m_savedState[i] = m_topLine && m_topLine.activeSelf;
                    break;
                case Element.BottomLine:
                    m_savedState[i] = m_bottomLine && m_bottomLine.activeSelf;
                    break;
            }
        }
    }

    /// <summary>
    /// Goes through SetVisibleIn, so a restored close button still depends on the current input
    /// device, not the device active at save time.
    /// </summary>
    private void RestoreStateIn()
    {
        for (int i = 0; i < m_savedState.Count; ++i)
        {
            Element element = ((Element)i);
            SetVisibleIn(element, m_savedState[i]);
        }
    }

    /// <summary>
    /// Changes only the alpha channel and keeps the Image's RGB; without an Image this is a no-op.
    /// </summary>
    private void ChangeBlackAlphaToIn( float alpha )
    {
        if (!m_image)
            return;

        var color = m_image.color;
        color.a = alpha;
        m_image.color = color;
    }

    private void ChangeBlackAlphaToDefaultIn()
    {
        // Routes through the static ChangeBlackAlphaTo, so it acts on the registered instance.
        ChangeBlackAlphaTo(m_defaultImageAlpha);
    }
}
