/*
 * CraftingResourceObject is a gatherable node. An interacting player whose talent is at most four
 * ranks below the node's rank starts a timed gather. Moving or taking damage cancels it, while
 * completion rolls loot by the rank difference, hides the graphics and disables interaction. After
 * GameStats.minigResourceObjectResetDuration the node reappears. While the player targets it,
 * Update shows a description colored by that same difference, and only the gathered flag is saved.
 */
using UnityEngine;

public class CraftingResourceObject : ObjectScript
{
    public PlayerController.CraftingTalentType resourceSource = PlayerController.CraftingTalentType.Mining;
    public int rank = 0;
    public Item[] mainDrop;
    public int gartherDuration; //in seconds
    public GameObject graphicsToEnable;
    public FX gatheringFx;
    public FX onGatherFx;

    /// <summary>
    /// A gather in progress, a node that is used up and waiting to reset, the timers for both
    /// states, the reusable gathering effect, and the player whose movement or damage cancels the
    /// gather.
    /// </summary>
    private bool m_gathering = false;
    private bool m_gathered = false;
    private float m_lifeTimer = 0.0f;
    private float m_gatheringTimer = 0.0f;
    private FX m_gatheringFX = null;
    private PlayerController m_lastInteractor = null;

    public override void OnEnable()
    {
        base.OnEnable();
        // Re-applying the gathered state on enable keeps interactability and graphics in step,
        // including after a load restored m_gathered.
        Script.obj.makeInteractable(m_object, !m_gathered);
        graphicsToEnable.SetActive(!m_gathered);
    }

    protected void Update()
    {
        if (m_gathered)
        {
            // The reset countdown runs only while the node is used up; once it expires, the node
            // becomes interactable and visible again.
            if (m_lifeTimer < GameStats.minigResourceObjectResetDuration)
                m_lifeTimer += Time.deltaTime;
            else
            {
                Script.obj.makeInteractable(m_object, true);
                graphicsToEnable.SetActive(true);
                m_gathered = false;
                m_gathering = false;
                m_lifeTimer = 0.0f;
            }
        }
        else
        {
            // Any movement by the last interactor cancels progress and hides the bar; this is
            // checked every frame, even when no gather is running.
            if (m_lastInteractor != null && m_lastInteractor.isMoving)
            {
                m_gathering = false;
                m_gatheringTimer = 0.0f;
                if (m_gatheringFX)
                {
                    m_gatheringFX.FadeOut(FX.ComponentMask.All, 3.0f);
                }
                InfobarController.Instance.HideProgress();
            }

            if (m_gathering)
            {
                if (m_gatheringTimer < gartherDuration)
                {
                    m_gatheringTimer += Time.deltaTime;
                    // Progress is the elapsed fraction; with gartherDuration 5, 2.5 s shows 0.5. A
                    // duration of 0 skips this branch and completes on the next frame, without
                    // dividing.
                    InfobarController.Instance.ShowProgress(m_object, Mathf.Clamp01(m_gatheringTimer / gartherDuration));
                }
                else
                {
                    m_gathering = false;
                    m_gathered = true;
                    m_gatheringTimer = 0.0f;
                    if (m_gatheringFX)
                    {
                        m_gatheringFX.FadeOut(FX.ComponentMask.All, 3.0f);
                    }

                    if (onGatherFx)
                    {
                        FX.Spawn(onGatherFx, transform.position, Quaternion.identity);
                    }
                    InfobarController.Instance.HideProgress();
                    InfobarController.Instance.HideCraftingResourceDescription();
                    PlayerController player = m_lastInteractor;

                    graphicsToEnable.SetActive(false);
                    // Loot is rolled only when the interactor is known, but the node is used up
                    // either way.
                    if (player != null)
                    {
                        int skillRankDelta = player.craftingTalents[resourceSource] - rank;
                        ProcessChancesAndDrop(skillRankDelta);
                    }
                    Script.obj.makeInteractable(m_object, false);
                }
            }
            else if (Game.player.target == m_object)
            {
                PlayerController p = m_lastInteractor == null ? Game.player : m_lastInteractor;
                int dif = p.craftingTalents[resourceSource] - rank;
                GuiCraftingResourceDescription.CraftDescriptionColor color = GuiCraftingResourceDescription.CraftDescriptionColor.White;
                // A difference of -5 or less shows red and matches the rank gate in
                // OnInteractSource. -4 to -1 shows white, and 0 or more shows green.
                if (dif < -4)
                {
                    color = GuiCraftingResourceDescription.CraftDescriptionColor.Red;
                }
                else if (dif > -5 && dif < 0)
                {
                    color = GuiCraftingResourceDescription.CraftDescriptionColor.White;
                }
                else if (dif > -1)
                {
                    color = GuiCraftingResourceDescription.CraftDescriptionColor.Green;
                }
                InfobarController.Instance.ShowCraftingResourceDescription(m_object, resourceSource.ToString() + " " + rank, color);
            }
            else if (Game.player.target != null)
            {
                //lets check if it`s another CraftingResourceObject
                var otherResource = Game.player.target.GetComponent<CraftingResourceObject>();
                // When the player targets another resource, the description is left alone because
                // that object's own Update shows it.
                if (!otherResource)
                    InfobarController.Instance.HideCraftingResourceDescription();
            }
            else
            {
                InfobarController.Instance.HideCraftingResourceDescription();
            }
        }
    }

    #region Callbacks

    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
    }

    public override void OnInteractSource(Actor source)
    {
        base.OnInteractSource(source);
        if (!m_gathered)
        {
            PlayerController p = source as PlayerController;
            // The interactor is recorded even when source is not a player, which clears the
            // reference.
            m_lastInteractor = p;
            if (!p)
                return;
            // Removing before adding keeps repeated interactions from attaching StopGathering more
            // than once.
            p.onDamageDelegate -= StopGathering;
            p.onDamageDelegate += StopGathering;
            int dif = p.craftingTalents[resourceSource] - rank;
            // Gathering starts only when the player is at most four ranks below the node's rank.
            if (p && dif > -5)
            {
                m_gathering = true;
                if (m_gatheringFX == null)
                {
                    if (gatheringFx)
                        m_gatheringFX = FX.Spawn(gatheringFx, transform.position, Quaternion.identity).GetComponent<FX>();
                }
                else
                {
                    // An existing gathering effect is restarted instead of a new one being
                    // spawned.
                    m_gatheringFX.OnSpawn();
                }
            }
        }
    }

    #endregion Callbacks

    private void DropLoot()
    {
        // Each call drops one of every item in mainDrop.
        for (int i = 0; i < mainDrop.Length; i++)
        {
            Script.spawn.spawnItemSynced(mainDrop[i].name, 1, transform.position, true, string.Empty);
        }
    }

    private void ProcessChancesAndDrop(int gatherinkRankDelta)
    {
        int actualDelta = gatherinkRankDelta;
        int guaranteedItemChance = 0;
        int bonusItemChance = 0;
        int additionalItemDrop = 0;

        // The chances are percentages checked against a roll from 0 to 100 inclusive. A delta of
        // -2 gives 100 - 40 = 60% for the main drop. A delta of 7 gives a roll value of 140: one
        // extra guaranteed drop (two in all) plus a 40% chance of a third.
        if (actualDelta == 0)
            guaranteedItemChance = 100;
        //резы сложнее собирательства игрока
        else if (actualDelta < 0)
            guaranteedItemChance = Mathf.Clamp(100 - Mathf.Abs(actualDelta) * 20, 0, 100);
        //игрок умнее чем резы
        else if (actualDelta > 0)
        {
            guaranteedItemChance = 100;
            int bonusItemRoll = actualDelta * 20;
            additionalItemDrop = bonusItemRoll / 100;
            bonusItemChance = bonusItemRoll % 100;
        }

        int value = UnityEngine.Random.Range(0, 101);
        if (value <= guaranteedItemChance)
        {
            for (int i = 0; i < additionalItemDrop + 1; i++)
            {
                DropLoot();
            }
        }

        int value2 = UnityEngine.Random.Range(0, 101);
        if (value2 <= bonusItemChance)
        {
            DropLoot();
        }
    }

    /// <summary>
    /// Its signature matches onDamageDelegate, so any damage to the gatherer resets progress, fades
    /// the effect and hides the bar.
    /// </summary>
    private void StopGathering(float damage, UnityEngine.GameObject damager, DamageConfig cfg)
    {
        m_gathering = false;
        m_gatheringTimer = 0.0f;
        if (m_gatheringFX)
        {
            m_gatheringFX.FadeOut(FX.ComponentMask.All, 3.0f);
        }
        InfobarController.Instance.HideProgress();
    }

    public override bool Serialize(ref SaveList data)
    {
        // Base data is written first, then the gathered flag. Deserialize must read in the same
        // order.
        if (!base.Serialize(ref data))
            return false;

        SerializationStorage s = new SerializationStorage();
        s.set<bool>("isGathered", m_gathered);
        return Serialization.Serialize(s, ref data);
    }

    public override bool Deserialize(ref SaveList data)
    {
        if (!base.Deserialize(ref data))
            return false;

        // The reset countdown is not saved, so a node loaded as gathered starts its reset timer
        // from zero.
        SerializationStorage s = Serialization.Deserialize<SerializationStorage>(ref data);
        if (s != null)
        {
            m_gathered = s.get<bool>("isGathered");
            return true;
        }
        return false;
    }
}
