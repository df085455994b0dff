/*
 * Shows a countdown with a radial fill, a percentage label and an optional task caption, and runs
 * a callback once when the countdown ends or is reset. ShowTimer starts it, Update decrements it
 * each frame unless it is paused, and ResetTimer hides it and fires the callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiTimer : MonoBehaviour
{
    public delegate void OnEndCallback();

    public Image        timerSprite = null;
    public GameObject   timerBackground = null; 
    public Text         progress = null;
    public Text         task = null;

    public float        m_timerTime         = 0.0f;
    public bool         m_runTimer          = false;
    public float        m_startTimerTime    = 0.0f;
    public bool         m_pausedTimer       = false;

    private OnEndCallback   m_onEndCallback = null;

    private void Awake()
    {
        ResetTimer();
    }

    private void Start()
    {
    }

    private void Update()
    {
        if( m_runTimer )
        {
            if( !m_pausedTimer )
            {
                // Uses Utils.deltaTimeCap rather than raw frame time. Once the remaining time
                // reaches zero or below, ResetTimer hides the timer and fires the callback.
                m_timerTime -= Utils.deltaTimeCap;
                if( m_timerTime <= 0.0f )
                {
                    ResetTimer();
                }
            }
            
            // Remaining time divided by the start time. For example, 2.5 of 10 seconds gives a
            // fill of 0.25 and the text "25%". While paused, the display still refreshes, but the
            // value does not change.
            float percentage = m_timerTime / m_startTimerTime;
            timerSprite.fillAmount = percentage;
            progress.text = ( percentage * 100.0f ).ToString( "0" ) + "%";
        }
    }

    public void ShowTimer( float time, string text = "", OnEndCallback onEndCallback = null )
    {
        m_timerTime = time;
        m_startTimerTime = time;
        m_runTimer = true;

        // An empty caption hides the task label instead of showing blank text.
        if( text == string.Empty )
            task.enabled = false;
        else
        {
            task.enabled = true;
            task.text = text;
        }
        
        RectTransform rect = timerBackground.GetComponent< RectTransform >();
        
        SetVisibilityTimer( true );

        m_onEndCallback = onEndCallback;
    }

    public void ResetTimer()
    {
        m_runTimer = false;
        m_timerTime = 0.0f;
        m_startTimerTime = 0.0f;
        SetVisibilityTimer( false );

        // The callback is cleared before it is invoked, so it runs only once, and a callback that
        // calls ShowTimer keeps its newly set callback. Any exception the callback throws is
        // swallowed.
        OnEndCallback onEndCallback = m_onEndCallback;
        m_onEndCallback = null;

        if( onEndCallback != null )
        {
            try
            {
                onEndCallback();
            }
            catch( System.Exception )
            {
            }
        }
    }

    /// <summary>
    /// Pausing replaces the caption in the same way as ShowTimer, so calling it with no text hides
    /// the label.
    /// </summary>
    public void PauseTimer( string text = "" )
    {
        m_pausedTimer = true;
        if( text == string.Empty )
            task.enabled = false;
        else
        {
            task.enabled = true;
            task.text = text;
        }
    }

    public void ResumeTimer( string text = "" )
    {
        m_pausedTimer = false;
        if( text == string.Empty )
            task.enabled = false;
        else
        {
            task.enabled = true;
            task.text = text;
        }
    }

    public bool IsVisible()
    {
        return timerBackground.activeSelf;
    }

    public float CurrentTimer()
    {
        return m_timerTime;
    }

    /// <summary>
    /// The quick quest panel, when present, is shown only while the timer is hidden.
    /// </summary>
    private void SetVisibilityTimer( bool value )
    {
        timerBackground.SetActive( value );

        if( GuiMain.Instance && GuiMain.Instance.quickQuest )
            GuiMain.Instance.quickQuest.SetVisibility( !value );
    }
}
