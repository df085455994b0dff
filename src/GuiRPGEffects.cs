/*
 * Shows the status effects of one actor as a row or column of icons, merging effects that share a
 * guid into one icon with a stack count. The actor comes from the local player, through Start and
 * player-change events, or from SelectActor. Either way, the actor's add and remove events then
 * drive AddRPGEffect and RemoveRPGEffect. Each of those updates the status-to-icon map and the
 * description list, then rebuilds every icon through UpdateRPGEffets. changeRpgEffect fires after
 * each change so other UI can follow. Initialize must run before any effect is added, because it
 * prepares the icon pool those methods index into.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Working record used only while rebuilding icons: one status that stands for its guid group, plus
/// how many statuses share that guid.
/// </summary>
[System.Serializable]
public sealed class StackableRPGEffectStatus
{
    public RPGEffectStatus rpgStatus;
    public int stacks;
}

public class GuiRPGEffects : MonoBehaviour
{
    public GameObject icon;
    public int countEffects = 16;

    /// <summary>
    /// Icon pool. In horizontal mode it is filled by Initialize. In vertical mode it must already
    /// hold at least countEffects icons, since Initialize indexes it up to that count.
    /// </summary>
    public List<GameObject> m_effetsIcons = new List<GameObject>();

    [HideInInspector]
    public List<TranslatableText> effectsDescriptions = new List<TranslatableText>();
    public int stackCounterFontSize = 30;

    public bool isPlayerRPGEffects;
    public bool isVertical;

    public RPGActor actor;

    [HideInInspector]
    public System.Action changeRpgEffect;
    /// <summary>
    /// Counts shown statuses, not icons, so stacked statuses still use up capacity and the next add
    /// writes at this index.
    /// </summary>
    private int m_countVisibleEffects = 0;

    public int countVisibleEffects
    {
        get {return m_countVisibleEffects;}
    }

    /// <summary>
    /// Maps each shown status to an icon. UpdateRPGEffets reassigns icons after every change, so an
    /// entry's icon can move.
    /// </summary>
    Dictionary<RPGEffectStatus, GameObject> m_effectsControler = new Dictionary<RPGEffectStatus, GameObject>();

    bool m_initialized = false;

    void Start()
    {
        Initialize();
        if (isPlayerRPGEffects)
        {
            // Removing before adding keeps exactly one subscription even if Start runs its
            // registration again.
            Game.DoCoroutine(RefreshPlayer());

            Game.playerChanged -= OnPlayerChanged;
            Game.playerChanged += OnPlayerChanged;
        }
        
    }

    void Update()
    {
    }

    void OnDestroy()
    {
        Game.playerChanged -= OnPlayerChanged;
        if (actor != null)
        {
            actor.addRPGEffect -= AddRPGEffect;
            actor.removeRPGEffect -= RemoveRPGEffect;
            actor.clearRPGEffect -= ClearRpgEffects;
        }
    }

    public void Initialize()
    {
        // Guards against a second call, which in horizontal mode would instantiate a second set of
        // icons.
        if (m_initialized)
        {
            return;
        }

        if (!isVertical)
        {
            for (int e = 0; e < countEffects; ++e)
            {
                // Icons are laid out 36 units apart, so with the default 16 icons the last one
                // sits at x = 540.
                GameObject obj = GameObject.Instantiate(icon, new Vector3(36 * e, 0, 0), Quaternion.identity) as GameObject;
                obj.transform.SetParent(gameObject.transform, false);
                obj.SetActive(false);
                m_effetsIcons.Add(obj);
                obj.GetComponent<GuiRPGEffectObject>().stacksText.fontSize = stackCounterFontSize;
            }
        }
        else
        {
            for (int e = 0; e < countEffects; ++e)
            {
                m_effetsIcons[e].gameObject.SetActive(false);

                // In vertical mode an icon that has an inactive Text component also has its parent
                // row hidden.
                if (m_effetsIcons[e].GetComponent<Text>() != null && !m_effetsIcons[e].GetComponent<Text>().IsActive())
                {
                    m_effetsIcons[e].transform.parent.gameObject.SetActive(false);
                }

            }
        }

        m_initialized = true;
    }

    public void AddRPGEffect(RPGEffectStatus status)
    {
        // A status is shown only if its effect has an icon, there is a free slot, and the same
        // status instance is not already shown. Otherwise nothing changes, but the callback below
        // still fires.
        if (status.effect.icon && m_countVisibleEffects < countEffects && !m_effectsControler.ContainsKey(status))
        {
            m_effetsIcons[m_countVisibleEffects].SetActive(true);
            if (isVertical)
            {
                m_effetsIcons[m_countVisibleEffects].gameObject.GetComponent<Image>().sprite = status.effect.icon;
                m_effetsIcons[m_countVisibleEffects].gameObject.GetComponentInChildren<Text>().text = status.effect.effectName.text;
                m_effetsIcons[m_countVisibleEffects].transform.parent.gameObject.SetActive(true);
            }

            else
            {
                m_effetsIcons[m_countVisibleEffects].gameObject.GetComponent<Image>().sprite = status.effect.icon;
            }

            effectsDescriptions.Add(status.effect.effectDescription);
            m_effectsControler.Add(status, m_effetsIcons[m_countVisibleEffects]);

            m_countVisibleEffects++;

            // The direct sprite writes above are provisional; this rebuild redraws every icon from
            // the merged groups.
            UpdateRPGEffets();
        }

        if (changeRpgEffect != null)
        {
            changeRpgEffect();
        }

    }

    public void RemoveRPGEffect(RPGEffectStatus status)
    {
        GameObject effectObject;
        // A status that was never shown, for example one with no icon or added when the pool was
        // full, is ignored apart from the notification.
        if (!m_effectsControler.TryGetValue(status, out effectObject))
        {
            if (changeRpgEffect != null)
            {
                changeRpgEffect();
            }
            return;
        }
            
        effectsDescriptions.Remove(status.effect.effectDescription);

        if (effectObject != null)
        {
            effectObject.SetActive(false);
        }

        m_countVisibleEffects--;
        m_effectsControler.Remove(status);

        UpdateRPGEffets();

        if (changeRpgEffect != null)
        {
            changeRpgEffect();
        }
    }

    public void ClearRpgEffects()
    {
        // Keys are copied first because RemoveRPGEffect removes entries from the dictionary, which
        // would break a foreach over it.
        List<RPGEffectStatus> removeList = new List<RPGEffectStatus>();
        foreach (KeyValuePair<RPGEffectStatus, GameObject> entry in m_effectsControler)
        {
            removeList.Add(entry.Key);
        }

        foreach (RPGEffectStatus entry in removeList)
        {
            RemoveRPGEffect(entry);
        }
    }

    public void SelectActor(RPGActor selectActor)
    {
        actor = selectActor;
        // Subscribes to add and remove only, then rebuilds from the actor's current effects.
        actor.addRPGEffect += AddRPGEffect;
        actor.removeRPGEffect += RemoveRPGEffect;
        RefreshActorRpgEffect();
    }

    public void DeselectActor()
    {
        if (actor != null)
        {
            actor.addRPGEffect -= AddRPGEffect;
            actor.removeRPGEffect -= RemoveRPGEffect;
            actor = null;
        }
    }

    /// <summary>
    /// Hides every icon, groups shown statuses by effect guid in dictionary enumeration order, and
    /// then fills one icon per group from index 0. For example, three statuses where two share a
    /// guid give two icons, and the first of them shows the count "2".
    /// </summary>
    void UpdateRPGEffets()
    {
        for (int i = 0; i < m_effetsIcons.Count; i++)
        {
            m_effetsIcons[i].SetActive(false);
        }

        List<StackableRPGEffectStatus> stacks = new List<StackableRPGEffectStatus>();

        foreach (KeyValuePair<RPGEffectStatus, GameObject> entry in m_effectsControler)
        {
            var stackableStatus = new StackableRPGEffectStatus();
            stackableStatus.rpgStatus = entry.Key;
            stackableStatus.stacks = 1;

            bool found = false;

            for (int i = 0; i < stacks.Count; i++)
            {
                // The first status seen for a guid becomes the group's representative; later ones
                // only raise its count.
                if (stacks[i].rpgStatus.effect.guid == stackableStatus.rpgStatus.effect.guid)
                {
                    found = true;
                }
            }

            if (found)
            {
                for (int i = 0; i < stacks.Count; i++)
                {
                    if (stacks[i].rpgStatus.effect.guid == stackableStatus.rpgStatus.effect.guid)
                    {
                        stacks[i].stacks++;
                    }
                }
            }
            else
            {
                stacks.Add(stackableStatus);
            }
        }

        for (int i = 0; i < stacks.Count; i++)
        {
            m_effetsIcons[i].SetActive(true);
            if (isVertical)
            {
                m_effetsIcons[i].gameObject.GetComponent<Image>().sprite = stacks[i].rpgStatus.effect.icon;
                m_effetsIcons[i].gameObject.GetComponentInChildren<Text>().text = stacks[i].rpgStatus.effect.effectName.text;
                m_effetsIcons[i].transform.parent.gameObject.SetActive(true);
            }
            var statusObject = m_effetsIcons[i].gameObject.GetComponent<GuiRPGEffectObject>();
            if (statusObject)
            {
                statusObject.rpgEffectIcon.sprite = stacks[i].rpgStatus.effect.icon;
                statusObject.stacksBackground.enabled = false;

                if (stacks[i].stacks > 1)
                {
                    statusObject.stacksBackground.enabled = true;
                    statusObject.stacksText.fontSize = stackCounterFontSize;
                    statusObject.stacksText.text = string.Format("{0}", stacks[i].stacks);

                }
                else
                {
                    statusObject.stacksBackground.enabled = false;
                    statusObject.stacksText.text = string.Empty;
                }
            }

            // Only the representative status of each group is pointed at its new icon slot.
            m_effectsControler[stacks[i].rpgStatus] = m_effetsIcons[i];

        }
    }

    void RefreshActorRpgEffect()
    {
        // Clears all state, then re-adds every status the actor holds. Each add rebuilds the icons
        // and fires changeRpgEffect, and one more notification follows the loop.
        m_effectsControler.Clear();
        effectsDescriptions.Clear();

        foreach (GameObject obj in m_effetsIcons)
        {
            obj.SetActive(false);
        }

        m_countVisibleEffects = 0;

        // actor.effects is grouped by a GameObject key, with several statuses per key.
        foreach (GameObject effecter in actor.effects.Keys)
        {
            foreach (RPGEffectStatus status in actor.effects.GetValues(effecter))
            {
                AddRPGEffect(status);
            }
        }

        if (changeRpgEffect != null)
        {
            changeRpgEffect();
        }
    }

    void OnPlayerChanged(PlayerController oldPlayer, PlayerController newPlayer)
    {
        if (isPlayerRPGEffects)
        {
            Game.DoCoroutine(RefreshPlayer());
        }
    }

    IEnumerator RefreshPlayer()
    {
        // Waits until the local player has started, so Game.player is set before it is read.
        yield return new WaitWhile(() => !Game.isStartLocalPlayer);
        if (actor != null)
        {
            // Detaches from the previous actor first, so events from it stop updating this
            // display.
            actor.addRPGEffect -= AddRPGEffect;
            actor.removeRPGEffect -= RemoveRPGEffect;
            actor.clearRPGEffect -= ClearRpgEffects;
        }

        if (Game.Instance)
        {
            actor = Game.player;
        }

        if (actor != null)
        {
            actor.addRPGEffect += AddRPGEffect;
            actor.removeRPGEffect += RemoveRPGEffect;
            actor.clearRPGEffect += ClearRpgEffects;

            RefreshActorRpgEffect();

            UpdateRPGEffets();
        }

    }
}
