/*
 * Provides a ten-box option slider for menus and a yield instruction that waits in real time.
 * GuiSlider keeps currentValue as the number of filled boxes, from 0 to 10, and redraws the box
 * sprites through FillBoxes whenever that value changes. It takes input from box clicks, arrow
 * clicks and, while selected, the stick or the GUI left and right actions polled in Update.
 * Subclasses set currentValue before Start calls Refresh and forward each change to the setting
 * they control.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Waits in unscaled real time, so it still finishes when Time.timeScale is zero. The end time is
/// fixed when the object is built: built at 12.0 s with 0.1, it stops waiting once
/// realtimeSinceStartup reaches 12.1.
/// </summary>
public class WaitForRealSeconds : CustomYieldInstruction
{
    private readonly float m_endTime;

    public WaitForRealSeconds(float seconds)
    {
        m_endTime = Time.realtimeSinceStartup + seconds;
    }

    public override bool keepWaiting
    {
        get { return m_endTime > Time.realtimeSinceStartup; }
    }
}

public class GuiSlider : MonoBehaviour
{
    public Image background;
    public Sprite emptyBox;
    public Sprite fullBox;
    public Sprite arrowOff;
    public Button arrowLeft;
    public Button arrowRight;

    public Transform boxesParent;

    /// <summary>
    /// Box images in fill order. FillBoxes(n) fills indices 0 to n-1.
    /// </summary>
    protected Image[] m_boxes;
    protected const int NUMBER_OF_BOXES = 10;
    protected bool m_selected;
    /// <summary>
    /// Set after one step from stick or arrow input. It is cleared only when the stick is back
    /// inside the dead zone between -0.5 and 0.5, so holding the stick moves the value by a single
    /// step.
    /// </summary>
    protected bool m_moved;
    /// <summary>
    /// Makes Init run once, even when EmptyBoxes is reached before Awake, for example through
    /// Refresh on a slider that is not awake yet.
    /// </summary>
    private bool m_init;

    /// <summary>
    /// Number of filled boxes. The arrow methods keep it within 0 to 10, and it is 5 until a
    /// subclass or caller sets it.
    /// </summary>
    [HideInInspector]
    public int currentValue = 5;

    protected virtual void Awake()
    {
        if (!m_init)
        {
            Init();
        }
    }

    protected virtual void Start()
    {
        Refresh();
    }

    /// <summary>
    /// Input is read only while the slider is selected, so other sliders on the screen do not react
    /// to the same stick. A GUI button press with the stick centred steps once and clears m_moved
    /// in the same frame, because X is inside the dead zone, so every press counts.
    /// </summary>
    protected virtual void Update()
    {
        if (m_selected)
        {
            if (VInput.Move.X >= 0.5f || VInput.GuiRight.WasPressed)
            {
                if (!m_moved)
                {
                    m_moved = true;
                    ClickedRight();
                }
            }

            if (VInput.Move.X <= -0.5f || VInput.GuiLeft.WasPressed)
            {
                if (!m_moved)
                {
                    m_moved = true;
                    ClickedLeft();
                }
            }

            if (m_moved && VInput.Move.X > -0.5f && VInput.Move.X < 0.5f)
            {
                m_moved = false;
            }
        }
    }

    /// <summary>
    /// Looks up children named button1 to button10 under boxesParent, or under this object when
    /// boxesParent is null. If a child is missing, Find returns null and the GetComponent call
    /// throws.
    /// </summary>
    protected void Init()
    {
        m_boxes = new Image[NUMBER_OF_BOXES];

        for (int i = 1; i <= NUMBER_OF_BOXES; i++)
        {
            string boxName = "button" + i;
            if (boxesParent != null)
            {
                m_boxes[i - 1] = boxesParent.Find(boxName).GetComponent<Image>();
            }
            else
            {
                m_boxes[i - 1] = transform.Find(boxName).GetComponent<Image>();
            }
        }

        m_init = true;
    }

    protected void EmptyBoxes()
    {
        if (!m_init)
        {
            Init();
        }

        foreach (Image box in m_boxes)
        {
            box.sprite = emptyBox;
        }
    }

    /// <summary>
    /// Empties all boxes, then fills the first index of them; for example, index 3 fills boxes 0, 1
    /// and 2. index must not exceed 10.
    /// </summary>
    protected void FillBoxes(int index)
    {
        EmptyBoxes();

        for (int i = 0; i < index; i++)
        {
            m_boxes[i].sprite = fullBox;
        }
    }

    /// <summary>
    /// Shows the button's pressed sprite for 0.1 real seconds, then sets arrowOff rather than the
    /// sprite the button had before.
    /// </summary>
    protected IEnumerator PressRightArrow()
    {
        arrowRight.GetComponent<Image>().sprite = arrowRight.spriteState.pressedSprite;
        yield return new WaitForRealSeconds(0.1f);
        arrowRight.GetComponent<Image>().sprite = arrowOff;
    }

    protected IEnumerator PressLeftArrow()
    {
        arrowLeft.GetComponent<Image>().sprite = arrowLeft.spriteState.pressedSprite;
        yield return new WaitForRealSeconds(0.1f);
        arrowLeft.GetComponent<Image>().sprite = arrowOff;
    }

    public virtual void Refresh()
    {
        FillBoxes(currentValue);
    }

    /// <summary>
    /// id is the zero-based box index, so clicking box 3 gives a value of 4, with boxes 0 to 3
    /// filled.
    /// </summary>
    public virtual void BoxClicked(int id)
    {
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
        currentValue = id + 1;
        FillBoxes(currentValue);
    }

    public virtual void ClickedLeft()
    {
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
        StartCoroutine(PressLeftArrow());
        // Clamped at zero. At 0 the click still plays the sound and animates the arrow.
        currentValue = Mathf.Max(0, currentValue - 1);
        FillBoxes(currentValue);
    }

    public virtual void ClickedRight()
    {
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
        StartCoroutine(PressRightArrow());
        currentValue = Mathf.Min(NUMBER_OF_BOXES, currentValue + 1);
        FillBoxes(currentValue);
    }

    /// <summary>
    /// Lights the background's children, though not the background itself, and turns on stick input
    /// in Update.
    /// </summary>
    public void OnButtonSelect()
    {
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);

        if (background != null)
        {
            for (int i = 0; i < background.transform.childCount; i++)
            {
                background.transform.GetChild(i).gameObject.SetActive(true);
            }
        }

        m_selected = true;
    }

    public void OnButtonDeselect()
    {
        // Deselection is ignored while the mouse hovers over or presses anything under this
        // slider. Clicking its own arrows or boxes therefore keeps it highlighted and responsive
        // to the stick.
        GameObject hoveringButton = UnityEngine.EventSystems.CustomInputModule.MouseHovering;
        if (hoveringButton && UnityUtils.IsTransformChildRecursive(hoveringButton.transform, this.transform))
        {
            return;
        }

        GameObject pressedButton = UnityEngine.EventSystems.CustomInputModule.MousePressing;
        if (pressedButton && UnityUtils.IsTransformChildRecursive(pressedButton.transform, this.transform))
        {
            return;
        }

        if (background != null)
        {
            for (int i = 0; i < background.transform.childCount; i++)
            {
                background.transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        m_selected = false;
    }

    public bool selected
    {
        get { return m_selected; }
    }

    /// <summary>
    /// Coroutine that yields every frame until sec real seconds have passed, regardless of
    /// timeScale.
    /// </summary>
    public IEnumerator WaitFor(float sec)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < (start + sec))
        {
            yield return null;
        }
    }
}
