/*
 * Draws a top-bar slot for one party member: portrait, name, life, RPG effects, a dead or locked
 * status icon, a key-binding label and selection graphics. RegisterActor shows the single-player
 * group only for PlayerController actors and subscribes to their damage callback. UnregisterActor
 * switches back to a locked, background-only look and unsubscribes. Damage to a living registered
 * actor starts a one-second blink material on an unselected portrait, which Update counts down
 * before restoring the normal or inactive material.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GuiCharacterTopBar : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    #region public viariables

    public GameObject singlplayer;
    public Text name_singl;
    public Image portret_singl;
    public GuiLife life_singl;
    public GuiRPGEffects rpgEffects_singl;
    public Image background;

    public Image statusIcon;
    public Sprite deathSprite;
    public Sprite lockSprite;

    public GameObject fade;

    public GameObject kmBinding;
    public Text kmBindingText;
    public RectTransform kmBindingRect;

    public GameObject selectorGraphics;
    public GameObject chosenGraphics;

    public GameObject notificator;
    #endregion public viariables
    #region private variables

    private Actor m_actor;
    private Sprite m_portret;
    private bool m_isSelected;

    private bool m_isRegistered;

    /// <summary>
    /// Seconds of blinking left; a value above zero means a blink is in progress.
    /// </summary>
    private float m_timeToStopBlick;

    Color m_activeColor = ColorsConfig.GuiCharacters.SELECTOR_ACTIVE;
    Color m_deathColor = ColorsConfig.GuiCharacters.SELECTOR_DEATH;

    #endregion private variables
    #region unity methods

    /// <summary>
    /// Time.deltaTime is scaled, so the countdown stops while timeScale is 0. Once the timer
    /// reaches zero or below, the material is restored in that frame only, and later frames skip
    /// the block.
    /// </summary>
    private void Update()
    {
        if (m_isRegistered && m_actor && portret_singl)
        {
            if (m_timeToStopBlick > 0.0f)
            {
                m_timeToStopBlick -= Time.deltaTime;
                if (m_timeToStopBlick <= 0.0f)
                {
                    if (!m_actor.isDead)
                    {
                        portret_singl.material = null;
                    }
                    else
                    {
                        portret_singl.material = GuiCharactersManager.Instance.guiInactiveMaterial;
                    }
                }
            }
        }
    }

    #endregion unity methods

    /// <summary>
    /// The previous actor is unsubscribed before anything else, so a reused slot stops hearing its
    /// old actor's damage. For an actor that is not a PlayerController, the group stays hidden and
    /// m_actor keeps its earlier value.
    /// </summary>
    public void RegisterActor(Actor actor, string actorName = "")
    {
        singlplayer.SetActive(false);

        m_portret = actor.portretInventory;
        if (m_actor)
        {
            m_actor.onDamageDelegate -= OnDamage;
        }
        
        if (actor is PlayerController)
        {
            singlplayer.SetActive(true);

            m_actor = actor;

            if (actorName.Length == 0)
            {
                name_singl.text = actor.displayName.text;
            }
            else
            {
                name_singl.text = actorName;
            }

            portret_singl.sprite = m_portret;

            life_singl.SetActor(actor);
            life_singl.transform.parent.gameObject.SetActive(true);

            if (actor is RPGActor)
            {
                rpgEffects_singl.SelectActor(actor as RPGActor);
            }

            // Removing before adding leaves one subscription even when the same actor is
            // registered twice.
            m_actor.onDamageDelegate -= OnDamage;
            m_actor.onDamageDelegate += OnDamage;
        }
        background.enabled = false;
        portret_singl.enabled = true;
        kmBinding.SetActive(true);
        SetDeathIcon();

        RefreshNotificator();

        m_isRegistered = true;
    }

    /// <summary>
    /// Resets the slot to the locked look: portrait hidden with the inactive material, background
    /// shown, status icon and binding hidden.
    /// </summary>
    public void UnregisterActor(Actor actor)
    {
        if (actor != null)
        {
            if (actor is RPGActor)
            {
                rpgEffects_singl.DeselectActor();
            }
        }
        life_singl.transform.parent.gameObject.SetActive(false);
        life_singl.actor = null;

        portret_singl.enabled = false;
        portret_singl.material = GuiCharactersManager.Instance.guiInactiveMaterial;
        background.enabled = true;

        statusIcon.sprite = lockSprite;
        statusIcon.SetNativeSize();
        statusIcon.gameObject.SetActive(false);
        kmBinding.SetActive(false);
        if (m_actor)
        {
            m_actor.onDamageDelegate -= OnDamage;
            m_actor = null;
        }

        m_isRegistered = false;
    }

    /// <summary>
    /// Shows the marker when any of a PlayerController's first three lvlupNotificators flags is
    /// set, and hides it for every other actor or when none is registered.
    /// </summary>
    public void RefreshNotificator()
    {
        if (!notificator)
        {
            return;
        }

        PlayerController pc = m_actor as PlayerController;
        if (pc)
        {
            if (pc.lvlupNotificators[0] || pc.lvlupNotificators[1] || pc.lvlupNotificators[2])
            {
                notificator.SetActive(true);
            }
            else
            {
                notificator.SetActive(false);
            }
        }
        else
        {
            notificator.SetActive(false);
        }
    }

    public void RefreshActorPortrait()
    {
        if (m_actor)
        {
            portret_singl.sprite = m_portret;
        }
    }

    public void ChangeActorPortret(Sprite portret)
    {
        m_portret = portret;
        RefreshActorPortrait();
    }

    /// <summary>
    /// When selected, the binding label takes the equipped colour at y 3; otherwise it takes the
    /// normal text colour at y 8. A blink in progress is hidden while selected and shown again on
    /// deselect, so only unselected slots show the blink.
    /// </summary>
    public void SetHighlight(bool value)
    {
        if (kmBindingText && kmBindingRect)
        {
            if (value)
            {
                kmBindingText.color = ColorsConfig.GuiColors.ITEM_EQUIPPED;
                kmBindingRect.anchoredPosition = new Vector2(0f, 3f);
            }
            else
            {
                kmBindingText.color = ColorsConfig.GuiColors.TEXT_UI;
                kmBindingRect.anchoredPosition = new Vector2(0f, 8f);
            }
        }

        m_isSelected = value;
        selectorGraphics.SetActive(m_isSelected);
        chosenGraphics.SetActive(m_isSelected);
        GuiMain.Instance.inventory.topBar.RefreshNotificators();

        if (m_isRegistered && m_timeToStopBlick > 0.0f && portret_singl && m_actor && !m_actor.isDead)
        {
            portret_singl.material = (!m_isSelected && GuiResources.Instance) ? GuiResources.Instance.material_blickColor : null;
        }
    }

    /// <summary>
    /// A dead actor shows the death icon and inactive material with no binding. A living actor is
    /// shown locked when PlayerManager refuses it, when it belongs to the other world while world
    /// switching is off and no switch is under way, or when actor switching is off and this slot is
    /// unselected. Example: in the dreamworld, a real-world actor with canSwitchWorlds false and no
    /// switch in progress is locked.
    /// </summary>
    public void SetDeathIcon()
    {
        if (m_actor)
        {
            if (m_actor.isDead)
            {
                statusIcon.sprite = deathSprite;
                statusIcon.SetNativeSize();
                statusIcon.gameObject.SetActive(true);
                portret_singl.material = GuiCharactersManager.Instance.guiInactiveMaterial;
                kmBinding.gameObject.SetActive(false);
            }
            else
            {
                statusIcon.sprite = lockSprite;
                statusIcon.SetNativeSize();

                if (!PlayerManager.CanUsePlayer(m_actor.name) || (Game.isDreamworld && m_actor.switcherType == WorldType.REALWORLD && !Game.canSwitchWorlds && !Game.Instance.IsSwitchingWorlds)
                    || (!Game.isDreamworld && m_actor.switcherType == WorldType.DREAMWORLD && !Game.canSwitchWorlds && !Game.Instance.IsSwitchingWorlds)
                    || (!Game.canSwitchActors && !m_isSelected)
                    )
                {
                    kmBinding.gameObject.SetActive(false);
                    statusIcon.gameObject.SetActive(true);
                    portret_singl.material = GuiCharactersManager.Instance.guiInactiveMaterial;
                }
                else
                {
                    statusIcon.gameObject.SetActive(false);
                    kmBinding.gameObject.SetActive(true);
                    portret_singl.material = null;
                }
            }
        }
    }

    public Actor GetActor()
    {
        return m_actor;
    }

    #region IPointerEnterHandler && IPointerExitHandler

    /// <summary>
    /// Hover shows chosenGraphics only for a registered slot and plays the hover sound.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (m_isRegistered && !TutorialMessage.visible)
        {
            chosenGraphics.SetActive(true);
            GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INGAME_GUI_HOVER);
        }
    }

    /// <summary>
    /// Leaving keeps chosenGraphics visible when this slot is selected.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (!m_isSelected && !TutorialMessage.visible)
        {
            chosenGraphics.SetActive(false);
        }
    }

    #endregion IPointerEnterHandler && IPointerExitHandler

    /// <summary>
    /// Ignores the damage amount and config. Each hit resets the timer to one second, so repeated
    /// hits extend the blink.
    /// </summary>
    private void OnDamage(float damage, GameObject damager, DamageConfig cfg)
    {
        if (m_isRegistered && m_actor && !m_actor.isDead && portret_singl && GuiResources.Instance)
        {
            m_timeToStopBlick = 1.0f;
            if (!m_isSelected)
            {
                portret_singl.material = GuiResources.Instance.material_blickColor;
            }
        }
    }
}
