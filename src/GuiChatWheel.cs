/*
 * Builds a radial chat wheel by cloning one template text around the background, one slot for each
 * language-text id in texts. While the wheel is enabled, Update turns the Roll stick's direction
 * into a slot index and colours that slot, and LateUpdate reads the selection in the same frame to
 * confirm or cancel. The static SetActive opens or closes the single instance, blocks player input
 * while it is open, and clears the highlight on every call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuiChatWheel : MonoBehaviour
{
    public Transform background;
    public Text textTemplate;
    /// <summary>
    /// Language text ids, one for each wheel slot; index k is also the id shown as a bark when slot
    /// k is confirmed.
    /// </summary>
    public List<int> texts;

    public Color unselectedColor = Color.white;
    public Color selectedColor = Color.red;


    List<Text> m_texts = new List<Text>();
    List<GameObject> m_button = new List<GameObject>();

    bool m_initialized = false;
    /// <summary>
    /// m_prevSelectedText caches the last coloured slot so colours are reapplied only when the
    /// selection changes.
    /// </summary>
    protected bool m_enabled = false;
    protected int m_prevSelectedText = -1;
    protected int m_selectedText = -1;
    static GuiChatWheel s_instance = null;
    public static bool IsActive
    {
        get
        {
            return s_instance != null && s_instance.m_enabled;
        }
    }

    void Awake()
    {
        s_instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        // Overrides any selected colour set in the inspector.
        selectedColor = new Color32(253,210,98,255);
        if (!m_initialized)
        {
            if (textTemplate != null)
            {
                // The template itself becomes slot 0 at its own position, and its first child is
                // that slot's selection marker.
                m_texts.Add(textTemplate);
                m_button.Add(textTemplate.transform.GetChild(0).gameObject);
                m_button[0].SetActive(false);

                // The template's distance from its parent origin becomes the radius for every
                // clone.
                float radius = textTemplate.transform.localPosition.magnitude;
                int numberOfCommands = texts.Count;
                for (int i = 0; i < numberOfCommands-1; ++i)
                {
                    // Clone k sits at k/n of a clockwise turn from up, with x = sin and y =
                    // cos·|cos|. For example, with n = 4, clone 1 goes to (r, 0), clone 2 to (0,
                    // -r) and clone 3 to (-r, 0). Off-axis slots sit nearer the horizontal than a
                    // circle would place them: at 0.125 of a turn the slot is at (0.707r, 0.5r).
                    float pos = (float)(i+1) / (float)numberOfCommands;

                    GameObject newSlot = GameObject.Instantiate(textTemplate.gameObject,background);
                    Text newText = newSlot.GetComponent<Text>();
                    newText.gameObject.SetActive(true);
                    newText.transform.SetParent(background, false);//to tell GameObject.Instantiate keep local coordinate
                    float x = Mathf.Sin(pos * Mathf.PI * 2f) * radius;
                    float sinCostheta = Mathf.Cos(pos * Mathf.PI * 2f);
                    float y = sinCostheta * sinCostheta * radius;
                    if(sinCostheta < 0.0f){
                        y *= -1.0f;
                    }
                    newText.transform.localPosition = new Vector3(x,y,0f);
                    newText.color = unselectedColor;
                    m_button.Add(newText.transform.GetChild(0).gameObject);
                    m_button[i+1].SetActive(false);
                    m_texts.Add(newText);
                }
                // Labels are set after all clones exist, so each slot k gets the text for id
                // texts[k].
                for (int i = 0; i < numberOfCommands; ++i)
                {
                    Text text = m_texts[i];
                    text.text = GFLanguageManager.GetText(texts[i]);
                }
            }

            m_initialized = true;
        }
    }

    void OnDestroy()
    {
        s_instance = null;
    }

    /// <summary>
    /// Player input is ignored while the wheel is open and restored when it closes.
    /// </summary>
    public static void SetActive(bool enabled){
        if (s_instance!=null)
        {
            if (Game.Instance!=null && Game.player!=null)
                Game.player.SetIgnoreInput(enabled);
                
            // Clears any previous highlight and markers before the new state is applied.
            if(s_instance.m_prevSelectedText >= 0){
                s_instance.m_prevSelectedText = -1;
                s_instance.m_selectedText = -1;
                for (int i = 0, c = s_instance.m_texts.Count; i < c; ++i)
                {
                    s_instance.m_texts[i].color = s_instance.unselectedColor;
                    s_instance.m_button[i].SetActive(false);
                }
            }
            
            s_instance.background.gameObject.SetActive(enabled);
            s_instance.m_enabled = enabled;
            // prevSelected is left at 0, so the next Update tilt toward slot 0 does not repaint.
            s_instance.m_prevSelectedText = 0;
            s_instance.m_selectedText = -1;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (!m_enabled)
            return;

        // Any open menu, inventory, stats screen or main menu closes the wheel.
        if (Game.Instance && GuiInventory.Instance && GuiMain.Instance)
        {
            if (Game.Instance.inMenus || GuiInventory.Instance.open || GuiMain.Instance.stats.open || GuiMain.Instance.menu.activeSelf)
            {
                SetActive(false);
                return;
            }
        }

        Vector2 ratation = new Vector2(VInput.Roll.X, VInput.Roll.Y);
        if (ratation.magnitude > 0.01f)
        {
            // Vector2.Angle is unsigned, 0 to 180. The cross product's z is -x, so a stick on the
            // left side gets 360 - angle, giving a clockwise angle from up in 0 to 360.
            float angleForUp = Vector2.Angle(Vector2.up, ratation);
            if(Vector3.Cross(Vector2.up, ratation).z > 0 )
            {// because sign of angleForUp is only positive number, it's necessary to get angle of Counterclockwise
                angleForUp = 360.0f - angleForUp;
            }
            int numberOfText = m_texts.Count;
            // Adding half a slot width centres each slot on its direction. For example, with n = 4
            // and the stick pointing right, (90 + 45) / 360 × 4 = 1.5, giving slot 1. At 350° the
            // result is 4, which wraps to 0.
            m_selectedText = (int)((angleForUp + 360.0f / numberOfText * 0.5f)/360.0f*(float)numberOfText);//0, 1, 2, 3 ... num is coresspond to up, right, down, left ...
            if(m_selectedText < 0){
                m_selectedText = numberOfText - 1;
            }
            else if(m_selectedText >= numberOfText){
                m_selectedText = 0;
            }
            if(m_selectedText != m_prevSelectedText){
                m_prevSelectedText = m_selectedText;
                for (int i = 0; i < numberOfText; ++i)
                {
                    m_texts[i].color = (i == m_selectedText) ? selectedColor : unselectedColor;
                    m_button[i].SetActive(i == m_selectedText ? true : false);
                }
            }
        }
        else
        {
            // With the stick centred, colours reset and prev becomes -1, so the next tilt always
            // repaints.
            if(m_prevSelectedText >= 0){
                m_prevSelectedText = -1;
                m_selectedText = -1;
                for (int i = 0, c = m_texts.Count; i < c; ++i)
                {
                    m_texts[i].color = unselectedColor;
                }
            }
        }
	}
    /// <summary>
    /// Runs after Update, so a confirm press uses the slot chosen in the same frame.
    /// </summary>
    private void LateUpdate()
    {
        if (!m_enabled)
            return;

        if (VInput.MapOpen.WasPressed)
        {
            // A bark for the selected id is shown on the player for 1.5 seconds at high priority;
            // closing happens after it with or without a selection.
            if(m_selectedText >= 0 && m_selectedText < texts.Count){
                int text = texts[m_selectedText];
                Script.showBark(Game.player, text, 1.5f, true,true, VoiceoverManager.Priority.High);
            }
            SetActive(false);
            VInput.ResetInput();
        }

        if(VInput.Cancel.WasPressed)
        {
            SetActive(false);
            VInput.ResetInput();
        }
    }

}
