/*
 * Shows one actor in a selector slot with a portrait, name, life display, death tint and icon, and
 * a progress bar. RegisterActor fills all of these from the actor and resets progress to hidden
 * and zero. UnregisterActor only clears progress and the actor reference. Selection is stored
 * solely in the highlight image's enabled flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiCharacterSelector : MonoBehaviour
{
    #region components
    public Text nameText;
    public Image portret;
    public GuiLife life;
    public Image highlight;
    public Image deathIcon;
    public GameObject progressBarObj;
    public Image progressBarImg;
    public Image cooldownImage;
    public Text cooldownText;

    #endregion components
    #region private variables
    Actor m_actor;
    Sprite m_portret;
    /// <summary>
    /// Both tints are read from ColorsConfig when the component is created.
    /// </summary>
    Color m_activeColor = ColorsConfig.GuiCharacters.SELECTOR_ACTIVE;
    Color m_deathColor = ColorsConfig.GuiCharacters.SELECTOR_DEATH;
    #endregion private variables
    #region public methods

    /// <summary>
    /// An empty actorName makes the slot use the actor's display name.
    /// </summary>
    public void RegisterActor(Actor actor, string actorName = "")
    {
        m_portret = actor.portretInventory;
        m_actor = actor;

        if (actorName.Length == 0)
        {
            nameText.text = actor.displayName.text;
        }
        else
        {
            nameText.text = actorName;
        }

        portret.sprite = m_portret;

        life.SetActor(actor);
        SetProgressActive(false);
        SetProgress(0.0f);
        SetDeathIcon();
    }

    public void UnregisterActor(Actor actor)
    {
        SetProgressActive(false);
        SetProgress(0f);
        m_actor = null;
    }

    /// <summary>
    /// The stored sprite is applied only while an actor is registered. A later RegisterActor
    /// overwrites any portrait set through ChangeActorPortret.
    /// </summary>
    public void RefreshActorPortrait()
    {
        if (m_actor)
        {
            portret.sprite = m_portret;
        }
    }

    public void ChangeActorPortret(Sprite portret)
    {
        m_portret = portret;
        RefreshActorPortrait();
    }

    /// <summary>
    /// IsSelected reads this same enabled flag back.
    /// </summary>
    public void SetHighlight(bool value)
    {
        RectTransform rectTransform = highlight.GetComponent<RectTransform>();
        if (value)
        {
            highlight.enabled = true;
        }
        else
        {
            highlight.enabled = false;
        }
    }

    public bool IsSelectedAndAlive()
    {
        return IsSelected() && !IsDead();
    }

    public bool IsSelected()
    {
        return highlight.enabled;
    }

    public Actor GetActor()
    {
        return m_actor;
    }
    /// <summary>
    /// Reports false when no actor is registered.
    /// </summary>
    public bool IsDead()
    {
        return m_actor != null && m_actor.isDead;
    }

    /// <summary>
    /// Does nothing without an actor, so the icon and tint keep their last state.
    /// </summary>
    public void SetDeathIcon()
    {
        if (m_actor)
        {
            if (m_actor.isDead)
            {
                deathIcon.gameObject.SetActive(true);
                portret.color = m_deathColor;
            }
            else
            {
                deathIcon.gameObject.SetActive(false);
                portret.color = m_activeColor;
            }
        }
    }

    public void SetProgressActive(bool value)
    {
        if (progressBarObj)
        {
            progressBarObj.SetActive(value);
        }
    }

    public void SetProgress(float value)
    {
        progressBarImg.fillAmount = value;
    }

    #endregion public methods
}
