/*
 * Shows a popup, only on a gamepad, for a quest that is not completed. Holding the up button for
 * one second makes that quest active. ShowNotificator opens a seven-second window. Update closes
 * the popup when the window ends unless the button is held, fills the circle during a hold, and
 * resets the fill when the button is released.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiQuestNotificator : MonoBehaviour
{
    private float m_time = 0f;
    private bool m_started;
    private const float HOLD_TIME = 1f;
    private const float POPUP_TIME = 7f;
    private Quest m_newQuest;
    private float m_pressedLeft = HOLD_TIME;
    private bool m_pressed = false;
    [HideInInspector]
    public Text text;
    public Image circle;

    void Start()
    {
        if (text)
        {
            text.text = GFLanguageManager.GetTextValue(200886);
        }
    }

    void Update()
    {
        if (m_started)
        {
            // A hold in progress keeps the popup open past its time. Releasing after the time has
            // passed clears m_pressed, and the popup closes on the frame after that.
            if (Time.timeSinceLevelLoad >= m_time && !m_pressed)
            {
                m_started = false;
                gameObject.SetActive(false);
            }
            else if (VInput.Gamepad_up.IsPressed)
            {
                m_pressed = true;
                m_pressedLeft -= Time.deltaTime;
                // The fill runs from 0 to 1 over the hold. For example, after 0.25 seconds
                // m_pressedLeft is 0.75, giving (1 - 0.75) / 1 = 0.25.
                circle.fillAmount = (HOLD_TIME - m_pressedLeft) / HOLD_TIME;
                if (m_pressedLeft <= 0f)
                {
                    m_pressedLeft = HOLD_TIME;
                    m_started = false;
                    if (QuestManager.Instance)
                    {
                        QuestManager.Instance.SetQuestActive(m_newQuest);
                    }
                    gameObject.SetActive(false);
                }
            }
            else
            {
                m_pressed = false;
                m_pressedLeft = HOLD_TIME;
                circle.fillAmount = 0f;
            }
        }
    }

  public void ShowNotificator(Quest quest)
  {
      if (!quest.Completed && VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
      {
          circle.fillAmount = 0f;
          m_time = Time.timeSinceLevelLoad + POPUP_TIME;
          m_newQuest = quest;
          m_pressedLeft = HOLD_TIME;
          m_started = true;
          m_pressed = false;
          gameObject.SetActive(true);
      }
  }
}
