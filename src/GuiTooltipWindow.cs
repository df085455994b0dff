using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A single tooltip popup shared by all callers. Showing a new one replaces the current text and
/// position.
/// </summary>
public class GuiTooltipWindow : MonoBehaviour
{
    [HideInInspector]
    public GuiColoredText text = null;      // The text to display.

    [HideInInspector]
    public RectTransform rect = null;       // The actual tooltip.

    [HideInInspector]
    public Fadeable fade = null;

    IEnumerator m_clampCoroutine = null;

    private float m_clampForceOffset_x = 5.0f;
    private float m_clampForceOffset_y = 5.0f;

    private int m_lastIndex = -1;

    private Transform m_rectParent = null;

    /// <summary>
    /// The clamp coroutine runs on Game or GuiMainMenu rather than on this object, so it must be
    /// stopped on those owners explicitly.
    /// </summary>
    private void OnDisable()
    {
        if( m_clampCoroutine != null )
        {
            if( Game.Instance )
                Game.Instance.StopCoroutine( m_clampCoroutine );

            if( GuiMainMenu.Instance )
                GuiMainMenu.Instance.StopCoroutine( m_clampCoroutine );

            m_clampCoroutine = null;
        }
    }

    public void Reset()
    {
        if( text )
            text.text = string.Empty;

        if( rect )
        {
            if( m_rectParent != null )
                rect.SetParent( m_rectParent );

            rect.anchoredPosition = Vector2.zero;
            rect.transform.rotation = Quaternion.identity;
        }

        gameObject.SetActive( false );
        fade.Hide();
    }

    public void ShowTooltipPopup( GameObject obj, int key, Vector2 offset = new Vector2(), int index = -1, bool centered = false )
    {
        ShowTooltipPopup( obj, GFLanguageManager.GetTextValue( key ), offset, index, centered );
    }

    public void ShowTooltipPopup( GameObject obj, string value, Vector2 offset = new Vector2(), int index = -1, bool centered = false )
    {
        // Tooltips are suppressed while a message box, tutorial message or fake loading screen is
        // visible.
        if( MessageBox.visible || TutorialMessage.visible || ( GuiMain.Instance && GuiMain.Instance.fakeLoading && GuiMain.Instance.fakeLoading.activeSelf ) )
            return;

        RectTransform rt = null;

        // Reset deactivates the window before it is set up again and reactivated below.
        Reset();

        Vector2 pivot;

        if( centered )
            pivot = new Vector2( 0.5f, 1.0f );
        else
            pivot = new Vector2( 0.0f, 1.0f );

        rect.anchorMin = pivot;
        rect.anchorMax = pivot;
        rect.pivot = pivot;

        // If desired, set the display to appear next to an object.
        if( obj != null )
        {
            rt = obj.GetComponent< RectTransform >();

            // We make the tooltip a child of the object - the tooltip will move relative to the object.
            // The tooltip will also retain the same scale, keeping the canvas proportions
            if( m_rectParent == null )
                m_rectParent = rect.parent;

            rect.SetParent( rt );

            rect.anchoredPosition = offset;
            rect.transform.rotation = Quaternion.identity;

            m_clampCoroutine = ClampToScreen();

            // The coroutine is started on another object, so it keeps running while this window is
            // inactive.
            if( Game.Instance )
                Game.Instance.StartCoroutine( m_clampCoroutine );

            if( GuiMainMenu.Instance )
                GuiMainMenu.Instance.StartCoroutine( m_clampCoroutine );
        }
        else
        {
            transform.position = Input.mousePosition;
            rect.anchoredPosition += offset;
        }
        
        m_lastIndex = index;
        
        text.text = value;

        gameObject.SetActive( true );
        fade.FadeIn();
    }

    public void HideTooltipPopup( int index = -1 )
    {
        if( !fade )
            return;

        if( index >= 0 && index != m_lastIndex )
            return;

        Reset();
    }

    /// <summary>
    /// Ensure the tooltip stays inside the screen boundary
    /// </summary>
    IEnumerator ClampToScreen()
    {
        // Waits for the end of the frame so the layout has final sizes and positions before they
        // are measured.
        yield return new WaitForEndOfFrame();

        // Shifts the tooltip left or up by the overflow plus a 5-pixel margin. Example: width
        // 300 at x 1700 on a 1920 screen gives 1920 - 2005 = -85.
        float x_offset = Screen.width < rect.sizeDelta.x + rect.transform.position.x ? Screen.width - ( rect.sizeDelta.x + rect.transform.position.x + m_clampForceOffset_x ) : 0.0f;
        float y_offset = rect.transform.position.y - rect.sizeDelta.y < 0.0f ? rect.sizeDelta.y - rect.transform.position.y + m_clampForceOffset_y : 0.0f;
        
        rect.anchoredPosition += new Vector2( x_offset, y_offset );

        m_clampCoroutine = null;
    }
}
