/*
 * Drives a floating combat or info label that scrolls and fades out. SetProperty places and
 * colours the label for its type and restarts the fade and animation. Each frame, Update moves the
 * label by type and speeds it up, and once it has fully faded it returns the label to
 * InfobarController for the assigned actor.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Fadeable))]
public class GuiInfoBarText: MonoBehaviour
{
    public enum TextType
    {
        None,
        Damage,
        Heal,
        Info,
        Gold
    }
    public float speedScroll = 50.0f;
    public Animator animator;
    public Actor assigneActor;

    /// <summary>
    /// Starts at 0.5 and grows by 5 each second, so it passes 3.7 after about 0.64 seconds and the
    /// fade-out begins.
    /// </summary>
    private float m_speedMultp = 0.5f;
    private Fadeable m_fadeable;
    private TextType m_textType;
    private Text m_TextWindow;
    private RectTransform m_rectTransform;

    void Awake()
    {
        m_TextWindow = gameObject.GetComponent<Text>();
        m_fadeable = gameObject.GetComponent<Fadeable>();
    }

    void Start()
    {
        m_rectTransform = gameObject.GetComponent<RectTransform>();
        StartFadeable();
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 vecPos = m_rectTransform.anchoredPosition;
        
        switch (m_textType)
        {
            case TextType.None:
            case TextType.Damage:
				{
                    // At speedScroll 50 with the starting multiplier of 0.5, damage text rises 25
                    // units per second.
                    vecPos.y += speedScroll * m_speedMultp * Time.deltaTime;
				}
                break;
            case TextType.Heal:
				{
                    // Heal text moves downward instead of up.
                    vecPos.y -= speedScroll * m_speedMultp * Time.deltaTime;
				}
                break;
            case TextType.Info:
            case TextType.Gold:
                {
                    // Info and gold text rise at half the damage speed.
                    vecPos.y += speedScroll * m_speedMultp * 0.5f * Time.deltaTime;
                }
                break;
            default:
                break;
        }
        m_speedMultp += 5.0f * Time.deltaTime;
        if (m_speedMultp > 3.7 && !m_fadeable.startFaded)
        {
            m_fadeable.FadeOut();
        }
        m_rectTransform.anchoredPosition = vecPos;

        if (m_fadeable.IsFadedOut ())
        {
            // Deactivation happens only after the fade has completed, not when it begins.
            InfobarController.Instance.DeactiveTextBar(assigneActor, gameObject);
        }
    }

    public void SetProperty(Vector2 initPos, TextType textType, Color color)
    {
        m_textType = textType;

        switch (m_textType)
        {
            case TextType.None:
            case TextType.Damage:
                {
                    Reset(initPos);
                    m_TextWindow.color = color;
                }
                break;
            case TextType.Heal:
                {
                    // Heal text ignores initPos and always starts at the anchor origin.
                    Reset(new Vector2(0.0f, 0.0f));
                    m_TextWindow.color = color;
                }
                break;
            case TextType.Gold:
                {
                    Reset(initPos);
                    m_TextWindow.color = color;
                }
                break;
            case TextType.Info:
                {
                    m_TextWindow.color = color;
                    // Info text sits 5 units lower and is centred horizontally.
                    initPos.y -= 5.0f;
                    initPos.x = 0.0f;
                    Reset(initPos);
                }
                break;
            default:
                break;
        }
    }

    private void Reset(Vector2 initPos)
    {
        // Looks up the RectTransform directly instead of using the field, so this works even
        // before Start has cached it.
        var rectTransform = gameObject.GetComponent<RectTransform> ();
        Vector2 vecPos = initPos;
        rectTransform.anchoredPosition = vecPos;

        StartFadeable();
        animator.Play("damage_text_idle");
        // Restoring the multiplier restarts the acceleration and the fade timing for a reused
        // label.
        m_speedMultp = 0.5f;
    }

    private void StartFadeable()
    {
        // Looks up the Fadeable again if it has not been cached yet.
        if (m_fadeable == null)
            m_fadeable = GetComponent<Fadeable>();

        m_fadeable.Show();
    }

}
