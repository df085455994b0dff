/*
 * Drives the in-game main panel: life, mana and soul-charge counters, the soulstone slot with its
 * cooldown overlay, and shortcuts that spend souls on healing or mana. Awake publishes the static
 * Instance and subscribes to input-device changes, and Start caches the player and follows later
 * switches through Game.playerChanged. Each Update counts down the cooldown that SetSoulsCooldown
 * starts, rewrites each counter at most once per 0.7 s of unscaled time unless fastProgress is
 * set, and polls the chat-wheel, heal and mana inputs. RefreshSouls switches the slot between an
 * equipped item and a locked state and takes the cooldown length from the item.
 */
using System.Collections.Generic;
using Gui;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GuiMainPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; a later panel overwrites it.
    /// </summary>
    public static GuiMainPanel Instance;

    public GameObject life;
    public Text guiLifeText;

    public GuiSkills skills;
    public Text guiManaText;

    public GameObject guiSoulsIconMask;
    public Image guiSoulsIconImage;
    public Image guiSoulsRarity;
    public Text guiSoulsText;
    public GameObject guiSouls_lock;
    public List<GameObject> guiSoulsHideElements;
    public Image guiSoulsNextCharge;
    public GuiLife soulsEdge;
    public Image guiSoulsCooldown;
    public Material guiSoulsCooldownMaterial;
    public Text guiSoulsCooldownText;

    public GuiToolTipObject customTooltip;

    public int guiMaxSoulsTextSize = 16;
    public Color guiMaxSoulsTextColor = new Color(1f, 1f, 1f, 1f);
    
    public Sprite kmBindSprite;
    public Sprite kmBindSpriteSelected;
    public Image kmBindLife;
    public Image kmBindMana;

    /// <summary>
    /// When true, the next Update checks the counters without waiting out the 0.7 s throttle. It is
    /// cleared as soon as any one counter's text changes, so a life change can clear it before mana
    /// and souls are checked in the same frame.
    /// </summary>
    public bool fastProgress { get; set; }

    private PlayerController m_player;
    protected AudioSource m_skillCooldownSound;

    protected bool m_rageMsgVisible;

    private Image   m_lifeImage;
    /// <summary>
    /// Cooldown length in seconds: 2 until RefreshSouls gets an item, then that item's cooldown.
    /// Update divides the remaining time by it to get the overlay fill.
    /// </summary>
    private float   m_soulsCooldown         = 2f;
    /// <summary>
    /// Last values written to the texts; starting at -1 makes the first check differ from any
    /// non-negative reading, so the text is written.
    /// </summary>
    private int     m_cachedPlayerLifeInt      = -1;
    private int     m_cachedPlayerMaxLifeInt    = -1;
    private int     m_cachedPlayerMaxManaInt    = -1;
    private int     m_cachedPlayerManaInt       = -1;
    private int     m_cachedPlayerSoulsInt      = -1;
    private int     m_cachedPlayerMaxSoulsInt   = -1;
    /// <summary>
    /// Remaining cooldown seconds. 0 means ready, and it is the only value that lets the heal and
    /// mana inputs act or SetSoulsCooldown start a new cooldown.
    /// </summary>
    private float   m_soulsCooldownProgress = 0f;
    private Item    m_soulstone;
    /// <summary>
    /// Unscaled seconds since each text was last rewritten, compared with 0.7 s in Update.
    /// </summary>
    private float   m_timeChangeLifeText;
    private float   m_timeChangeManaText;
    private float   m_timeChangeSoulsText;

    void Awake()
    {
        Instance = this;

        // Puts the slot into its locked state before any item is known.
        RefreshSouls(null);

        VInput.onInputDeviceChanged += OnInputChange;
    }

    void Start()
    {
        m_player = Game.player;

        Game.playerChanged += _PlayerSwitchListener;

        // Makes a private copy of the cooldown sound under this panel and stops it, so it plays
        // only through PlaySkillCooldownSound.
        if (Game.Instance.skillIsCooldown || m_skillCooldownSound)
        {
            m_skillCooldownSound = Instantiate(Game.Instance.skillIsCooldown);
            m_skillCooldownSound.transform.SetParent(gameObject.transform, false);
            m_skillCooldownSound.Stop();
        }

        m_lifeImage = life.GetComponent<Image>();
    }

    void OnDisable()
    {
        if (kmBindLife)
        {
            kmBindLife.sprite = kmBindSprite;
        }
        if (kmBindMana)
        {
            kmBindMana.sprite = kmBindSprite;
        }
    }

    void _PlayerSwitchListener(PlayerController oldP, PlayerController newP)
    {
        m_player = newP;
    }

    void OnDestroy()
    {
        VInput.onInputDeviceChanged -= OnInputChange;

        Game.playerChanged -= _PlayerSwitchListener;

        Instance = null;
    }

    void Update()
    {
        // Counts down in unscaled time, so the cooldown keeps running when the game time scale
        // changes. Example: a 2 s cooldown with 0.5 s left gives a fill of 0.25.
        if (m_soulsCooldownProgress > 0f && guiSoulsCooldown && guiSoulsIconImage && guiSoulsCooldownText)
        {
            m_soulsCooldownProgress -= Time.unscaledDeltaTime;

            float val = Mathf.Clamp(m_soulsCooldownProgress / m_soulsCooldown, 0f, 1f);

            guiSoulsCooldown.fillAmount = val;

            // Snaps to exactly 0 on expiry, because the input checks below and SetSoulsCooldown
            // test for equality with 0.
            if (m_soulsCooldownProgress <= 0f)
            {
                m_soulsCooldownProgress = 0f;
                guiSoulsCooldown.gameObject.SetActive(false);
                guiSoulsIconImage.material = null;
                guiSoulsCooldownText.text = string.Empty;
            }
        }

        // While the timer is at most 0.7 s, the else branch only adds time. Past that point the
        // values are checked every frame, but the timer resets only when the shown values change,
        // so the first change after a quiet spell appears at once. Values are rounded up, so 0.2
        // life shows as 1.
        if (guiLifeText != null && (m_timeChangeLifeText > 0.7f || fastProgress))
        {
            int playerLifeInt = Mathf.CeilToInt(m_player.life);
            int playerMaxLifeInt = Mathf.CeilToInt(m_player.maximumLife);

            if (playerLifeInt != m_cachedPlayerLifeInt || playerMaxLifeInt != m_cachedPlayerMaxLifeInt)
            {
                m_cachedPlayerLifeInt = playerLifeInt;
                m_cachedPlayerMaxLifeInt = playerMaxLifeInt;
                guiLifeText.text = string.Format("{0}/{1}",
                    UtilsGui.GetFormattedNumber(playerLifeInt),
                    UtilsGui.GetFormattedNumber(playerMaxLifeInt));

                m_timeChangeLifeText = 0f;
                fastProgress = false;
            }
        }
        else
        {
            m_timeChangeLifeText += Time.unscaledDeltaTime;
        }

        if (guiManaText != null && (m_timeChangeManaText > 0.7f || fastProgress))
        {
            int playerManaInt = Mathf.CeilToInt(Game.player.mana);
            int playerMaxManaInt = Mathf.CeilToInt(Game.player.maximumMana);

            if (playerManaInt != m_cachedPlayerManaInt || playerMaxManaInt != m_cachedPlayerMaxManaInt)
            {
                m_cachedPlayerManaInt = playerManaInt;
                m_cachedPlayerMaxManaInt = playerMaxManaInt;
                guiManaText.text = string.Format("{0}/{1}",
                    UtilsGui.GetFormattedNumber(playerManaInt),
                    UtilsGui.GetFormattedNumber(playerMaxManaInt));

                m_timeChangeManaText = 0f;
                fastProgress = false;
            }
        }
        else
        {
            m_timeChangeManaText += Time.unscaledDeltaTime;
        }

        if (guiSoulsText != null && (m_timeChangeSoulsText > 0.7f || fastProgress))
        {
            int playerSoulsInt = Mathf.CeilToInt(GameStats.soulsCharges);
            int playerMaxSoulsInt = Mathf.CeilToInt(GameStats.maxSoulCharges);
                
            // With the inventory faked as empty the count reads 0, but the maximum still comes
            // from GameStats.
            if (GuiMain.Instance.fakeEmptyInventory)
            {
                playerSoulsInt = 0;
            }

            if (playerSoulsInt != m_cachedPlayerSoulsInt || playerMaxSoulsInt != m_cachedPlayerMaxSoulsInt)
            {
                m_cachedPlayerSoulsInt = playerSoulsInt;
                m_cachedPlayerMaxSoulsInt = playerMaxSoulsInt;
                // The count is plain and "/max" is tinted with guiMaxSoulsTextColor, for example
                // "3" followed by a coloured "/5".
                guiSoulsText.text = string.Format("{0}", playerSoulsInt) +
                    Utils.Color(string.Format("/{0}", playerMaxSoulsInt), guiMaxSoulsTextColor);

                m_timeChangeSoulsText = 0f;
                fastProgress = false;

                // The ring markers are rebuilt only when the text changed, with one image per
                // maximum charge spaced evenly around 360 degrees. A maximum of 4 gives angles 0,
                // 90, 180 and 270; a maximum of 0 places none.
                if (soulsEdge)
                {
                    soulsEdge.DisableImages();

                    float fraction = 360f / playerMaxSoulsInt;
                    float angle = 0f;

                    for (int n = 0; n < playerMaxSoulsInt; n++)
                    {
                        soulsEdge.SetImage(angle);
                        angle += fraction;
                    }
                }
            }
        }
        else
        {
            m_timeChangeSoulsText += Time.unscaledDeltaTime;
        }

        if (Game.Instance.pausedState == false && VInput.ChatWheel.WasPressed && GuiMain.Instance && GuiMain.Instance.enableChatWheel)
        {
            GuiChatWheel.SetActive(!GuiChatWheel.IsActive);
            // The press that opens the wheel is also its confirm (MapOpen, the same D-pad down).
            VInput.ResetInput();
        }

        // The heal and mana shortcuts are ignored while a soulstone cooldown is running.
        if (VInput.HealForCharg.WasPressed && m_soulsCooldownProgress == 0f)
        {
            Game.Instance.HealForSouls();
        }

        if (VInput.ManaForCharg.WasPressed && m_soulsCooldownProgress == 0f)
        {
            Game.Instance.ManaForSouls();
        }
    }

    public void OnInputChange(VInput.InputDevice newDevice)
    {
        // Clears the UI selection whenever the input device changes.
        EventSystem.current.SetSelectedGameObject(null);
    }

    public void SetVisible(bool value)
    {
        gameObject.SetActive(value);
    }

    public void ShowSoulstoneTooltip()
    {
        if (!customTooltip)
        {
            return;
        }

        if (m_soulstone)
        {
            customTooltip.customString = m_soulstone.itemName.text;
            customTooltip.ShowCustomTooltip();
        }
    }

    /// <summary>
    /// Unlike the input shortcuts in Update, this and UseManaReplenish do not check the cooldown
    /// here.
    /// </summary>
    public void UseHeal()
    {
        if (Game.Instance)
        {
            Game.Instance.HealForSouls();
        }
    }

    public void UseManaReplenish()
    {
        if (Game.Instance)
        {
            Game.Instance.ManaForSouls();
        }
    }

    /// <summary>
    /// Swaps the heal or mana binding image to its selected sprite and plays the hover sound. The
    /// deselect handler and OnDisable put the plain sprite back.
    /// </summary>
    public void HealManaButtonSelect(Image image)
    {
        if (image)
        {
            image.sprite = kmBindSpriteSelected;
            GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INGAME_GUI_HOVER);
        }
    }

    public void HealManaButtonDeselect(Image image)
    {
        if (image)
        {
            image.sprite = kmBindSprite;
        }
    }

    /// <summary>
    /// A null item locks the slot and hides the extra elements but keeps the previous cooldown
    /// length. An item shows its icon and rarity background and sets the length used by the next
    /// SetSoulsCooldown. Nothing happens unless the icon, mask and rarity images are all assigned.
    /// </summary>
    public void RefreshSouls(Item item)
    {
        if (guiSoulsIconImage && guiSoulsIconMask && guiSoulsRarity)
        {
            if (item)
            {
                guiSoulsIconMask.SetActive(true);
                guiSoulsIconImage.sprite = item.icon;
                guiSoulsRarity.sprite = UtilsGui.GetItemRarityBackground(item.itemRarity);
                guiSouls_lock.SetActive(false);

                for (int n = 0; n < guiSoulsHideElements.Count; n++)
                {
                    guiSoulsHideElements[n].SetActive(true);
                }
                m_soulstone = item;
                m_soulsCooldown = item.cooldown;
            }
            else
            {
                guiSoulsIconMask.SetActive(false);
                guiSouls_lock.SetActive(true);

                for (int n = 0; n < guiSoulsHideElements.Count; n++)
                {
                    guiSoulsHideElements[n].SetActive(false);
                }
                m_soulstone = null;
            }
        }
    }

    public void ChangeExposureTexture(Sprite exposureSprite, Sprite exposureLifeSprite, ref bool activeExposure)
    {
    }

    public void PlaySkillCooldownSound()
    {
        if (m_skillCooldownSound)
        {
            m_skillCooldownSound.Play();
        }
    }

    /// <summary>
    /// Starts only when no cooldown is running, so repeated calls during a cooldown do not restart
    /// it. It applies the cooldown material and shows the fill overlay, and Update later counts
    /// down and removes both.
    /// </summary>
    public void SetSoulsCooldown()
    {
        if (m_soulsCooldownProgress == 0f)
        {
            guiSoulsIconImage.material = guiSoulsCooldownMaterial;
            guiSoulsCooldown.gameObject.SetActive(true);
            m_soulsCooldownProgress = m_soulsCooldown;
        }
    }
}
