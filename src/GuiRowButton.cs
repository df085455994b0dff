/*
 * Base class for option rows that are changed with left and right. Selected and Deselected toggle
 * m_selected and the background's child highlights. While selected, Update turns stick or GUI
 * left/right input into Clicked(0) or Clicked(1), repeating while the input is held. Clicked plays
 * a sound, fires onNavigateLeft or onNavigateRight and flashes the arrow's pressed sprite.
 * Subclasses override Clicked to change their value after calling this base.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[DisallowMultipleComponent]
public class GuiRowButton : MonoBehaviour
{
    public UnityEvent onNavigateLeft;
    public UnityEvent onNavigateRight;

    public Image background;

    public Sprite arrowOff;

    public Button arrowLeft;
    public Button arrowRight;

    public Image arrowLeftImage;
    public Image arrowRightImage;

    protected bool m_selected;
    protected bool m_moved;

    /// <summary>
    /// Seconds the current direction has been held, in unscaled time, and the timer value at the
    /// last repeated click.
    /// </summary>
    protected float m_timerFastChange;
    protected float m_prevTimerFastChange;
    /// <summary>
    /// Becomes true once a held direction starts repeating, and suppresses per-click arrow flashes
    /// until release.
    /// </summary>
    protected bool m_bFastChange;

#region Overrides

    // Called on destroy or deactivate
    protected virtual void OnDisable()
    {
        Deselected();
    }

    void Update()
    {
        if(m_selected)
        {
            // The first push in a direction clicks once and latches m_moved, so no further single
            // click happens until the stick returns to the dead zone.
            if (VInput.Move.X >= 0.5f || VInput.GuiRight.WasPressed)
            {
                if (!m_moved)
                {
                    m_timerFastChange = 0.0f;
                    m_prevTimerFastChange = 0.0f;
                    m_moved = true;
                    Clicked(1);
                }
            }
            if (VInput.Move.X <= -0.5f || VInput.GuiLeft.WasPressed)
            {
                if (!m_moved)
                {
                    m_timerFastChange = 0.0f;
                    m_prevTimerFastChange = 0.0f;
                    m_moved = true;
                    Clicked(0);
                }
            }
            // Releasing the stick resets the timers, and if repeats were running, both arrows go
            // back to arrowOff after 0.1 s. Only the stick's X value releases the latch.
            if(m_moved && VInput.Move.X > -0.5f && VInput.Move.X < 0.5f)
            {
                m_timerFastChange = 0.0f;
                m_prevTimerFastChange = 0.0f;
                m_moved = false;
                if (m_bFastChange == true)
                {
                    StartCoroutine(ResetPressArrow());
                }
                m_bFastChange = false;
            }

            if (VInput.Move.X >= 0.5f || VInput.GuiRight.WasPressed)
            {
                if(m_moved)
                {
                    m_timerFastChange += Time.unscaledDeltaTime;
                    // Holding repeats after 0.5 s, then each time more than 0.1 s has passed since
                    // the last repeat. At 60 fps, repeats begin about 0.52 s in and then come
                    // roughly every 0.1 to 0.12 s.
                    if (m_timerFastChange > 0.5f && m_timerFastChange - m_prevTimerFastChange > 0.1)
                    {
                        m_prevTimerFastChange = m_timerFastChange;
                        Clicked(1);
                        m_bFastChange = true;
                    }
                }
            }
            if (VInput.Move.X <= -0.5f || VInput.GuiLeft.WasPressed)
            {
                if (m_moved)
                {
                    m_timerFastChange += Time.unscaledDeltaTime;
                    if (m_timerFastChange > 0.5f && m_timerFastChange - m_prevTimerFastChange > 0.1)
                    {
                        m_prevTimerFastChange = m_timerFastChange;
                        Clicked(0);
                        m_bFastChange = true;
                    }
                }
            }
        }
    }

    public virtual void Clicked(int dir)
    {
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);

        if (dir == 1)//right--
        {
            if (onNavigateRight != null)
            {
                this.onNavigateRight.Invoke();
            }

            if (arrowRight != null && arrowRightImage != null && arrowOff != null)
            {
                if(!m_bFastChange)
                {
                    StartCoroutine(PressRightArrow());
                }
            }
        }
        else if (dir == 0)//left --
        {
            if (onNavigateLeft != null)
            {   
                this.onNavigateLeft.Invoke();
            }

            if (arrowLeft != null && arrowLeftImage != null && arrowOff != null)
            {
                if (!m_bFastChange)
                {
                    StartCoroutine(PressLeftArrow());
                }
            }
        }
    }

    public virtual void Selected(UnityEngine.UI.Button button)
    {
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);

        if (background != null)
        {
            for (int i = 0; i < background.transform.childCount; ++i)
            {
                background.transform.GetChild(i).gameObject.SetActive(true);                
            }
        }

        m_selected = true;
    }

    public virtual void Deselected()
    {
        m_selected = false;

        // When IsTransformChildRecursive places the object the mouse is pressing under this row's
        // parent, the highlight stays on. m_selected is still cleared, so stick input stops.
        var mousePressing = CustomInputModule.MousePressing;
        if (mousePressing && UnityUtils.IsTransformChildRecursive(mousePressing.transform, transform.parent))
        {
            return;
        }

        if (background != null)
        {
            for (int i = 0; i < background.transform.childCount; ++i)
            {
                background.transform.GetChild(i).gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Shows the Button's pressed sprite for 0.1 s, then arrowOff.
    /// </summary>
    protected IEnumerator PressRightArrow()
    {
        arrowRightImage.sprite = arrowRight.spriteState.pressedSprite;
        yield return new WaitForRealSeconds(0.1f);
        arrowRightImage.sprite = arrowOff;
    }

    protected IEnumerator PressLeftArrow()
    {
        arrowLeftImage.sprite = arrowLeft.spriteState.pressedSprite;
        yield return new WaitForRealSeconds(0.1f);
        arrowLeftImage.sprite = arrowOff;
    }

    protected IEnumerator ResetPressArrow()
    {
        yield return new WaitForRealSeconds(0.1f);
        if (arrowLeftImage != null) arrowLeftImage.sprite = arrowOff;
        if (arrowRightImage != null) arrowRightImage.sprite = arrowOff;
    }

#endregion

    public float timerFastChange { get { return m_timerFastChange; } }
    public float prevTimerFastChange { get { return m_prevTimerFastChange; } }
}
