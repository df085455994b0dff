/*
 * Drives one slot of a gift tree in the UI. SetGiftNode binds a GiftNode, makes the node point
 * back to this component, and draws its name, tier count, icon and its locked or grayed state from
 * the player's level. SelectGift and DeselectGift toggle the highlight and the selected flag that
 * Update reads each frame to open skill assignment or to start learning. LearnSelectedSkill checks
 * points and level, asks for confirmation and calls LearnSkill, which marks the node learned,
 * unlocks child slots and hands the node to the player; ResetSkill undoes the learned and lock
 * state. learnSkillCount is a view of the node's skillLevel.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using System.Text.RegularExpressions;

public class GuiGift : MonoBehaviour
{
    /// <summary>
    /// The XmlEnum names fix the text XmlSerializer writes for each member, so renaming a member
    /// keeps stored data readable only while its attribute name stays the same.
    /// </summary>
    public enum characterSlot
    {
        [System.Xml.Serialization.XmlEnumAttribute(Name = "None")]
        None,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Devourer")]
        Devourer,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Evia")]
        Evia,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Urshak")]
        Urshak,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "IroncladZombie")]
        IroncladZombie,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Carissa")]
        Carissa,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Jasker")]
        Jasker,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Zaar")]
        Zaar,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Sebekan")]
        Sebekan,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "ThornWasp")]
        ThornWasp,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "WoodElemental")]
        WoodElemental,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Kalig")]
        Kalig,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Darius")]
        Darius,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Falon")]
        Falon,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Shadowhand")]
        Shadowhand,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Draconite")]
        Draconite,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Necromancer")]
        Necromancer,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Chromaton")]
        Chromaton
    }

    /// <summary>
    /// Active_1 to Active_8 select a node's required-level table, and only Active_1 to Active_3 map
    /// to a slot position.
    /// </summary>
    public enum TreePosition
    {
        [System.Xml.Serialization.XmlEnumAttribute(Name = "None")]
        None,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Active_1")]
        Active_1,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Active_2")]
        Active_2,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Active_3")]
        Active_3,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Active_4")]
        Active_4,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Active_5")]
        Active_5,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Active_6")]
        Active_6,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Active_7")]
        Active_7,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Active_8")]
        Active_8,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Passive_minor")]
        Passive_minor,
        [System.Xml.Serialization.XmlEnumAttribute(Name = "Passive_major")]
        Passive_major,
    }

    public characterSlot character;
    public TreePosition treePosition;
    public UnityEngine.UI.Image iconTexture;
    public UnityEngine.UI.Image iconBackground;
    public UnityEngine.UI.Image iconLock;
    public UnityEngine.UI.Image iconBlack;
    public GiftNode giftNode;
    public UnityEngine.UI.Text countSkills;
    public UnityEngine.UI.Image tier;
    public GameObject infoBox;
    public UnityEngine.UI.Text nameSkill;
    public Material materialGrayScale;
    public GameObject learnButtonKb;
    public GameObject asssigned;
    
    
    /// <summary>
    /// Set once ConnectChilds has run, so links to children are added only on the first load-time
    /// learn of this slot.
    /// </summary>
    private bool m_bLineDraw = false;
    /// <summary>
    /// True between SelectGift and DeselectGift or OnDisable; Update and RefreshLearnSkillKb act
    /// only while it is set.
    /// </summary>
    private bool m_selected = false;

    private void Awake()
    {
        
    }

    private void Update()
    {
        // Input is ignored while a message box or the assignment window is open, and in any slot
        // that is not selected.
        if (!MessageBox.visible && m_selected && !GuiSkillAssignment.isVisible)
        {
            // Assignment opens only once at least one tier is learned.
            if (VInput.Submit.WasPressed && learnSkillCount > 0)
            {
                GuiSkillAssignment.Show(this);
            }
            // Learning is offered only while another tier remains, that is, while skillLevel is
            // below the number of skills.
            if (VInput.DestroyItem.WasPressed && giftNode.skills.Count > 0 && giftNode.skills.Count > giftNode.skillLevel)
            {
                LearnSelectedSkill();
            }
        }
    }

    void OnEnable()
    {
        UpdateDescription();
        RefreshSkillCount();

        // Subscribed here and removed in OnDisable, so only enabled slots react to device changes.
        VInput.onInputDeviceChanged += ChangeDevice;
    }

    void OnDisable()
    {
        m_selected = false;

        VInput.onInputDeviceChanged -= ChangeDevice;
        
        // Resets the background to the deselected look, as DeselectGift does, so a slot hidden
        // while selected shows as unselected when enabled again.
        iconBackground.sprite = GuiResources.Instance.skill_deselectedBackground;
        iconBackground.material = null;
    }

    /// <summary>
    /// Returns a fixed id string for fifteen characters; None, Necromancer and Chromaton have no
    /// case and give an empty string.
    /// </summary>
    public static string GetPlayerNameFromCharacterSlot(characterSlot slot)
    {
        switch (slot)
        {
            case characterSlot.Carissa:
                return "carissa_meta";
            case characterSlot.Darius:
                return "darius_meta";
            case characterSlot.Devourer:
                return "devourer_meta";
            case characterSlot.Draconite:
                return "draconite_meta";
            case characterSlot.Evia:
                return "evia_meta";
            case characterSlot.Falon:
                return "falon_meta";
            case characterSlot.IroncladZombie:
                return "ironclad_meta";
            case characterSlot.Jasker:
                return "jasker_meta";
            case characterSlot.Kalig:
                return "kalig_meta";
            case characterSlot.Sebekan:
                return "sebekan_meta";
            case characterSlot.Shadowhand:
                return "shadowhand_meta";
            case characterSlot.ThornWasp:
                return "wasp_meta";
            case characterSlot.Urshak:
                return "ishkai_meta";
            case characterSlot.WoodElemental:
                return "woodman_meta";
            case characterSlot.Zaar:
                return "zaar_meta";
            default:
                return string.Empty;
        }
    }

    public void RefreshAssigned()
    {
        if (asssigned && GuiMain.Instance && GuiMain.Instance.panel && GuiMain.Instance.panel.skills)
        {
            // Hidden first so a skill that is no longer in any slot loses the marker; the loop
            // turns it back on at the first match.
            asssigned.gameObject.SetActive(false);
            for (int i = 0; i < GuiMain.Instance.panel.skills.m_skills.Count; i++)
            {
                // A slot counts as holding this skill when its icon sprite is the same sprite as
                // the node's first skill; a node with no skills never counts as assigned.
                if (giftNode.skills.Count > 0 && GuiMain.Instance.panel.skills.m_skills[i].icon.sprite == giftNode.skills[0].icon)
                {
                    asssigned.SetActive(true);
                    break;
                }
            }
        }
    }

    public void LearnSelectedSkill()
    {
        // Learning tier index skillLevel costs skillLevel + 1 points, so with one tier learned two
        // points are needed.
        bool pointsAvail = giftNode.skillLevel + 1 <= Game.player.skillPoints;

        // Stays false when every tier is learned, so the first branch cannot run then.
        bool reqLevel = false;

        if (giftNode.skillLevel < giftNode.skills.Count)
        {
            reqLevel = giftNode.skillRequiredLevel[giftNode.skillLevel] <= Game.player.level;
        }

        //unlocked
        if (giftNode.skillLevel < giftNode.skills.Count && giftNode.unlocked && pointsAvail && giftNode && reqLevel)
        {
            string learnMsg = string.Format(GFLanguageManager.GetText(203906), giftNode.displayName.text);

            MessageBox.Show(learnMsg, MessageBox.Style.YesNo, delegate(MessageBox.DialogResult result)
            {
                if (result.button == MessageBox.ResultButton.Yes)
                {
                    // The current UI selection is kept and restored after learning and the refresh
                    // calls, so focus ends on the same object.
                    GameObject selected = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
                    LearnSkill(Game.player, false);
                    if (GuiMain.Instance && GuiMain.Instance.inventory && GuiMain.Instance.inventory.topBar)
                    {
                        GuiMain.Instance.inventory.topBar.RefreshNotificators();
                    }
                    UpdateDescription();
                    if (Game.Instance.mapScript)
                    {
                        Game.Instance.mapScript.OnGiftLearned(giftNode.displayName.text);
                    }
                    UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(selected);
                    // Reports the node id with skillLevel as it reads after LearnSkill has run.
                    GameAnalytics.OnSkillPointAssigned(giftNode.id, giftNode.skillLevel);
                }
            });
        }
        else if (!reqLevel)
        {
            if (giftNode.skills[giftNode.skillLevel] is PassiveRPGSkill)
            {
                MessageBox.Show(string.Format(GFLanguageManager.GetTextValue(200823), giftNode.skillRequiredLevel[giftNode.skillLevel]), MessageBox.Style.Ok);
            }
            else
            {
                MessageBox.Show(string.Format(GFLanguageManager.GetTextValue(200823), giftNode.skillRequiredLevel[giftNode.skillLevel]), MessageBox.Style.Ok);
            }
        }
        else if (!pointsAvail)
        {
            MessageBox.Show(200039, MessageBox.Style.Ok);
        }

        // Runs whatever the outcome, refreshing the highlight, the texts and the keyboard learn
        // button.
        SelectGift();
    }

    public void ShowSkillAssigment()
    {
        if (giftNode.learned)
        {
            GuiSkillAssignment.Show(this);
        }
    }

    public void UpdateDescription()
    {
        // Shows the popup only when the node has skills; with 3 skills it shows for skillLevel 0
        // to 3, since max(0, skillLevel - 1) stays below 3.
        if (giftNode && giftNode.skills.Count > Mathf.Max(0,giftNode.skillLevel - 1))
        {
            GuiPopUpManager.ShowPopUpGift(giftNode); 
        }
    }

    /// <summary>
    /// Tests only the player's level against the tier at index; an index outside the three-entry
    /// table throws.
    /// </summary>
    public bool ConditionRequiredLevel(int index)
    {
        if (Game.player.level >= giftNode.skillRequiredLevel[index])
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only for the tier learned last, where index + 1 equals the tier count.
    /// </summary>
    public bool ConditionGiftLearned(int index)
    {
        if (index + 1 == learnSkillCount)
        {
            return true;
        }
        return false;
    }

    public void SelectLearneSkill()
    {
        // Clearing the EventSystem selection first leaves no other object selected while this slot
        // takes the highlight.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        this.SelectGift();
    }

    public void SelectGift()
    {
        UpdateDescription();
        iconBackground.sprite = GuiResources.Instance.skill_selectedBackground;
        iconBackground.material = GuiResources.Instance.material_AlphaPremultiply;
        m_selected = true;

        nameSkill.text = Utils.Color(giftNode.displayName.text, ColorsConfig.GuiColors.PRIMARY_ACCENT);
        // Label text followed by the number of learned tiers, in the accent color while selected.
        countSkills.text = Utils.Color(string.Format(GFLanguageManager.GetText(90068) + " {0}", giftNode.skillLevel), ColorsConfig.GuiColors.PRIMARY_ACCENT);

        // The keyboard learn button is refreshed only for keyboard and mouse; ChangeDevice hides
        // it on a gamepad.
        if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
        {
            RefreshLearnSkillKb();
        }

        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);
    }

    public void DeselectGift()
    {
        if (learnButtonKb)
        {
            learnButtonKb.SetActive(false);
        }
        iconBackground.sprite = GuiResources.Instance.skill_deselectedBackground;
        iconBackground.material = null;
        m_selected = false;

        nameSkill.text = Utils.Color(giftNode.displayName.text, ColorsConfig.GuiColors.PRIMARY);
        countSkills.text = Utils.Color(string.Format(GFLanguageManager.GetText(90068) + " {0}", giftNode.skillLevel), ColorsConfig.GuiColors.PRIMARY);
    }

    public void SetGiftNode(GiftNode giftNode)
    {
        // A null node is ignored and the previous binding stays in place.
        if (giftNode)
        {
            this.giftNode = giftNode;
            // The back-reference lets LockSkillChilds and UnlockSkillChilds on other slots reach
            // this slot's icons.
            this.giftNode.owner = this;
            nameSkill.text = Utils.Color(giftNode.displayName.text, ColorsConfig.GuiColors.PRIMARY);
            countSkills.text = Utils.Color(string.Format(GFLanguageManager.GetText(90068) + " {0}", giftNode.skillLevel), ColorsConfig.GuiColors.PRIMARY_ACCENT);

            RefreshSkillCount();
            SetSkillTexture();
            RefreshAssigned();
        }
    }

    /// <summary>
    /// Rewrites each &lt;...&gt; tag whose parts match a formatting flag. The flag at the 1-based
    /// position equal to the learned tier count becomes an accent color tag and other flags become
    /// a gray one, while a closing /flag becomes /color.
    /// </summary>
    public string ReplaceText(string text)
    {
        Regex formatTag = new Regex(@"\<(.+?)\>");
        MatchCollection matches = formatTag.Matches(text);

        StringBuilder stringBuilder = new StringBuilder(text);
        // Match indices refer to the original text, so offset sums how much earlier replacements
        // grew or shrank the builder, keeping later positions aligned.
        int offset = 0;

        foreach (Match match in matches)
        {
            string[] values = match.Groups[1].Value.Split('=');

            for (int i = 0; i < values.Length; ++i)
            {
                int count = 1;
                foreach (string tag in GuiMain.Instance.skillTree.formatingFlags)
                {
                    if (values[i] == tag)
                    {
                        // ToHtmlStringRGBA gives eight hex digits, so the new text is 15
                        // characters long; a four-character flag thus grows the builder by 11.
                        string first = "color=#"+ColorUtility.ToHtmlStringRGBA((count == learnSkillCount ? ColorsConfig.GuiColors.PRIMARY_ACCENT : Color.gray));
                        // The start and count limit the replace to the current tag's span, so the
                        // same flag text elsewhere is left alone.
                        stringBuilder.Replace(tag, first, match.Index + offset, match.Length);
                        if (tag.Length != first.ToString().Length)
                        {
                            offset += first.Length - tag.Length;
                        }
                    }
                    string last = "/" + tag;
                    if (values[i] == last)
                    {
                        stringBuilder.Replace(last, "/color", match.Index + offset, match.Length);

                        // "/color" is six characters and a closing four-character flag is five, so
                        // offset grows by 1 in that case.
                        if (last.Length != "/color".Length)
                        {
                            offset += "/color".Length - last.Length;
                        }
                    }
                    // count advances once per flag in list order, giving each flag its 1-based
                    // position.
                    count++;
                }
            }
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Removes from the player the skill of the last learned tier, at index skillLevel - 1, and
    /// leaves skillLevel unchanged.
    /// </summary>
    public void ResetSkill()
    {
        if (giftNode.skillLevel > 0 && Game.Instance && Game.player)
        {
            Game.player.RemoveSkill(giftNode.skills[giftNode.skillLevel - 1]);
        }
        // The icon is redrawn only when a next tier exists and is an active skill.
        if (giftNode.skills.Count > giftNode.skillLevel && giftNode.skills[giftNode.skillLevel] is ActiveRPGSkill)
        {
            SetSkillTexture();
        }
        iconLock.gameObject.SetActive(true);
        iconBlack.gameObject.SetActive(true);
        Color c = iconBackground.color;
        // Alpha 0.2 is the dimmed look for locked slots; learned and unlocked slots use 1.
        c.a = 0.2f;
        iconBackground.color = c;

        giftNode.learned = false;

        // Locks this node and its direct children; grandchildren keep their flags.
        LockSkillChilds(giftNode);
    }

    /// <summary>
    /// loadSave marks a restore from saved data: no skill point is spent, no sound plays, and the
    /// child links are built once.
    /// </summary>
    public void LearnSkill(PlayerController player, bool loadSave = false)
    {
        if (tier)
        {
            tier.gameObject.SetActive(true);
        }
        giftNode.learned = true;
        if (loadSave && !m_bLineDraw)
        {
            ConnectChilds();
        }

        // Runs before the empty-skills return, so a node with no skills still counts as learned
        // and unlocks its children.
        UnlockSkillChilds(giftNode);

        if (giftNode.skills.Count < 1)
        {
            return;
        }

        // The slot position is looked up from the player by this node's id.
        player.LearnGift(giftNode, player.GetAssigneSkillPosition(giftNode.id));
        
        if (!loadSave)
        {
            // Passes skillLevel as it stands after LearnGift.
            GameStats.SpendSkillPoint(giftNode.skillLevel);
        }
        
        if (!loadSave)
        {
            GuiAudio.PlaySFX(GuiAudio.SFX.SFX_ADD_SKILL_ATTRIBUTE_TALENT);
        }

        iconLock.gameObject.SetActive(false);
        iconBlack.gameObject.SetActive(false);
        Color c = iconBackground.color;
        c.a = 1f;
        iconBackground.color = c;

        RefreshSkillCount();

        CheckGiftAchievement();
        VInput.ResetInput();
    }

    public void CheckGiftAchievement()
    {
        if (VikingSerialization.isDeserializing)
        {
            return;
        }

        foreach (GuiGift.characterSlot natives in Game.Instance.gifts.Keys)
        {
            bool unordered = false;

            foreach (GiftNode gift in Game.Instance.gifts.GetValues(natives, true))
            {
                if (!gift.learned)
                {
                    unordered = true;
                    break;
                }
            }

            if (unordered == false)
            {
            }
        }

    }

    /// <summary>
    /// Shows the first tier's icon whatever the learned count, or no sprite when the node has no
    /// skills.
    /// </summary>
    void SetSkillTexture()
    {
        if (giftNode.skills.Count > 0)
        {
            iconTexture.sprite = giftNode.skills[0].icon;
        }
        else
        {
            iconTexture.sprite = null;
        }

        iconTexture.gameObject.SetActive(true);
    }

    /// <summary>
    /// The info box appears only once a tier is learned. Lock and dimming depend on the first
    /// tier's required level alone, and past it the icon stays gray until the node is learned. For
    /// example, Active_4 needs level 3, so a level 2 player sees it locked.
    /// </summary>
    private void RefreshSkillCount()
    {
        if (giftNode && giftNode.skills != null && countSkills)
        {
            if (giftNode.skillLevel > 0)
            {
                infoBox.SetActive(true);
                countSkills.gameObject.SetActive(true);
            }
            else if (infoBox)
            {
                infoBox.SetActive(false);
            }

            if (giftNode.skillRequiredLevel[0] > Game.player.level)
            {
                iconLock.gameObject.SetActive(true);
                iconBlack.gameObject.SetActive(true);
                iconTexture.material = materialGrayScale;
                Color c = iconBackground.color;
                c.a = 0.2f;
                iconBackground.color = c;
            }
            else
            {
                iconBlack.gameObject.SetActive(false);
                iconLock.gameObject.SetActive(false);
                Color c = iconBackground.color;
                c.a = 1f;
                iconBackground.color = c;
                if (giftNode.learned)
                {
                    iconTexture.material = null;
                }
                else
                {
                    iconTexture.material = materialGrayScale;
                }
            }
        }
    }

    /// <summary>
    /// Flags the node and its direct children as unlocked, then brightens and unlocks the slot of
    /// each child also found in this slot's giftNode.childConnects, matched by id and reached
    /// through the node's owner.
    /// </summary>
    private void UnlockSkillChilds(GiftNode findGift)
    {
        findGift.unlocked = true;

        foreach (GiftNode child in findGift.childs)
        {
            child.unlocked = true;
            foreach (ChildConnected cChild in giftNode.childConnects)
            {
                if (cChild.node.id == child.id)
                {
                    Color c = cChild.node.owner.iconBackground.color;
                    c.a = 1f;
                    cChild.node.owner.iconBackground.color = c;
                    cChild.node.owner.iconBlack.gameObject.SetActive(false);
                    cChild.node.owner.iconLock.gameObject.SetActive(false);
                }
            }
        }
    }

    private void RefreshLearnSkillKb()
    {
        if (learnButtonKb)
        {
            // The same point and level tests as in LearnSelectedSkill, plus the selected flag,
            // decide whether the keyboard learn button shows.
            bool pointsAvail = giftNode.skillLevel + 1 <= Game.player.skillPoints;

            bool reqLevel = false;

            if (giftNode.skillLevel < giftNode.skills.Count)
            {
                reqLevel = giftNode.skillRequiredLevel[giftNode.skillLevel] <= Game.player.level;
            }

            if (reqLevel && pointsAvail && m_selected)
            {
                learnButtonKb.SetActive(true);
            }
            else
            {
                learnButtonKb.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Mirror of UnlockSkillChilds: flags go false, alpha drops to 0.2 and the lock icons show.
    /// </summary>
    private void LockSkillChilds(GiftNode findGift)
    {
        findGift.unlocked = false;

        foreach (GiftNode child in findGift.childs)
        {
            child.unlocked = false;
            foreach (ChildConnected cChild in giftNode.childConnects)
            {
                if (cChild.node.id == child.id)
                {
                    Color c = cChild.node.owner.iconBackground.color;
                    c.a = 0.2f;
                    cChild.node.owner.iconBackground.color = c;
                    cChild.node.owner.iconBlack.gameObject.SetActive(true);
                    cChild.node.owner.iconLock.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Links each child not yet listed here by id in both directions: the child's list gets this
    /// node and this node's list gets the child. A repeated call therefore adds nothing for
    /// children already listed.
    /// </summary>
    private void ConnectChilds()
    {
        m_bLineDraw = true;
        foreach (GiftNode child in giftNode.childs)
        {
            bool bFound = false;

            foreach (ChildConnected cChild in giftNode.childConnects)
            {
                if (cChild.node.id == child.id)
                {
                    bFound = true;
                    break;
                }
            }

            if (!bFound)
            {
                child.childConnects.Add(new ChildConnected(giftNode));
                giftNode.childConnects.Add(new ChildConnected(child));
            }
        }
    }

    /// <summary>
    /// Builds the label, then each tier's required level joined by slashes, white when reached and
    /// red otherwise. Active_1 at player level 5 gives 1/3/10 with 1 and 3 in white and 10 in red.
    /// </summary>
    string RequiredLevelText()
    {
        string returnText = string.Empty; 
      
        string requiredLevelText = Utils.Color(GFLanguageManager.GetTextValue(90048), Color.white) + " ";
        int count = 0;
        foreach (int levelRequired in giftNode.skillRequiredLevel)
        {
            count++;
            requiredLevelText += Utils.Color(levelRequired.ToString(), (Game.player.level >= levelRequired ? Color.white : Color.red));
            requiredLevelText += count < giftNode.skillRequiredLevel.Length ? "/" : string.Empty; 
        }

        returnText += requiredLevelText;
        return returnText;
    }

    private void ChangeDevice(VInput.InputDevice newDevice)
    {
        // A gamepad hides the keyboard learn button; any other device recomputes it.
        if (newDevice == VInput.InputDevice.Gamepad)
        {
            if (learnButtonKb)
            {
                learnButtonKb.SetActive(false);
            }
        }
        else
        {
            RefreshLearnSkillKb();
        }
    }

    //Childs Properties
    public int learnSkillCount
    {
        // Reads and writes the node's skillLevel directly, so both names share one value.
        set { giftNode.skillLevel = value; }
        get { return giftNode.skillLevel; }
    }
}
