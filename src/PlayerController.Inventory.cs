/*
 * Handles the player's side of the inventory and the combat visuals: picking up items and runes
 * with on-screen notices, equipping, unequipping and stashing, and building the visible weapon
 * models with their trails and effects. Pickup, equip and unequip hand the actual inventory change
 * to PawnController, then refresh GUI panels and animation layers and store the stat snapshot
 * (attackRatingOriginal, defenceRatingOriginal, survivabilityOriginal) that the Compare*Color
 * methods measure new items against. The skill-slot methods keep the learned-gift list and the
 * Set1 skill helpers in step. Pause, sheathing and attack-variation methods set animator values
 * and particle speed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.AI;
using UnityEngine.UI;
using System.Linq;

public sealed partial class PlayerController : PawnController, ISerializationCallbackReceiver
{
    //inventory

    public override void Take(Item item, bool callRPC = true, bool silent = false)
    {
        // All notices and the full-inventory check happen only while the caption screen exists.
        // Without it, the item goes straight to Picked and base.Take below.
        if (GuiScreenCaption.Instance)
        {
            // When ReadyToTake returns true, the player gets the full-inventory notice and the
            // method returns early, so item.Picked and base.Take are never reached and the item
            // stays where it is.
            if (ReadyToTake(item))
            {
                if (showNotificationsInventoryIsFull)
                {
                    InfobarController.Instance.AddInfobarText(this, GFLanguageManager.GetText(202814), GuiInfoBarText.TextType.Info, false);
                    showNotificationsInventoryIsFull = true;
                    GuiScreenCaption.Instance.DisplaySideMessage(202814, true);
                    // Both the Game instance and its sound are checked, so a missing sound only
                    // skips the audio.
                    if (Game.Instance != null && Game.Instance.inventoryFullSound != null)
                    {
                        Game.Instance.inventoryFullSound.Play();
                    }
                }
                return;
            }
            else
            {
                // Only items with an ItemResource component carry a stack count; every other item
                // counts as 0 here.
                uint itemCount = item.GetComponent<ItemResource>() ? item.GetComponent<ItemResource>().count : 0;
                // Stacks of more than one ordinary item get a single counted side message. For
                // example, a count of 3 fills text 23101 with "3 " followed by the rarity-coloured
                // name.
                if (itemCount > 1 && !item.isGold && !item.isCandy && !silent)
                {
                    GuiScreenCaption.Instance.DisplaySideMessage(string.Format(GFLanguageManager.GetTextValue(23101), string.Format("{0} {1}", itemCount, Utils.Color(item.itemName.text, Utils.Colors.GetColors(item.itemRarity)))));
                }
                else
                {
                    // Gold and candy go only to the infobar as "+N name". They never get the icon
                    // popup below.
                    if ((item.isGold || item.isCandy) && !silent)
                    {
                        InfobarController.Instance.AddInfobarText(this, string.Format("+{0} {1}", UtilsGui.GetFormattedNumber(itemCount), item.itemName.text), GuiInfoBarText.TextType.Gold);
                    }
                    else
                    {
                        // The popup uses the item's own icon by default.
                        Sprite m_icon = item.icon;

                        if (item.itemReferencesObjectPart)
                        {
                            // Each reference that resolves replaces the icon, so the last
                            // resolvable reference in itemReferences decides the icon shown.
                            foreach (string itemRef in item.itemReferencesObjectPart.itemReferences)
                            {
                                Item referencedItem = Items.Instance.GetItem(itemRef, true);
                                if (referencedItem)
                                {
                                    m_icon = referencedItem.icon;
                                }
                            }
                        }
                        if (!silent)
                        {
                            // Quest items, books, notes and items that character None cannot use
                            // skip the equip preview. They get the plain popup with neutral
                            // colours further down.
                            if (item.itemRarity != IItem.ItemRarity.QUEST && item.itemType != Item.ItemType.BOOK && item.itemType != Item.ItemType.NOTE && Utils.CanUseItemType(item, Utils.PlayableCharacters.None))
                            {
                                //try automatic equip
                                Item.Slot old = Item.Slot.Inventory;//Find if item is already in any of the gear slots
                                old = item.eqiuppedSlot;//Find if item is already in any of the gear slots
                                // The item is marked as sitting in its own slot type only while
                                // CalculateStatsForItems runs. The previous eqiuppedSlot is put
                                // back straight afterwards, so the item is not left marked as
                                // equipped.
                                item.eqiuppedSlot = item.slotType;
                                Game.player.CalculateStatsForItems(new HashSet<Item>() { item }, new List<Item.Slot>() { item.slotType }, true);
                                item.eqiuppedSlot = old;
                                
                                if (GuiSlots.Instance)
                                {
                                    // The item is usable when the current character may use its
                                    // type and its required level is not above the player's level.
                                    bool canUse = Utils.CanUseItemType(item, Utils.GetPlayableCharacter(Game.player.uniqueName)) && !(item.requiredLvl > Game.player.level);
                                    bool canItemBeEquipped;
                                    // Rings are declared with slot type RingL but may go in either
                                    // ring slot, so a ring counts as equippable when the left slot
                                    // or, failing that, the right slot is empty.
                                    if (item.slotType == Item.Slot.RingL)
                                    {
                                        canItemBeEquipped = GuiSlots.GetEquippedItemBySlot(Item.Slot.RingL) == null;
                                        if (!canItemBeEquipped) canItemBeEquipped = GuiSlots.GetEquippedItemBySlot(Item.Slot.RingR) == null;
                                    }
                                    else
                                    {
                                        canItemBeEquipped = GuiSlots.GetEquippedItemBySlot(item.slotType) == null;
                                    }

                                    // Only when a slot is free and the item is usable does the
                                    // popup get header text 2287. Either way, the attack, armour
                                    // and health colours are computed against the current
                                    // snapshot.
                                    if (canItemBeEquipped && canUse)
                                    {
                                        GuiScreenCaption.Instance.DisplayMessageIco(GFLanguageManager.GetTextValue(2287), Utils.Color(item.itemName.text, Utils.Colors.GetColors(item.itemRarity)), string.Empty, 4f, m_icon, UtilsGui.GetItemRarityBackground(item.itemRarity), false,
                                           CompareAttackColor(item), CompareArmorColor(item), CompareHealthColor(item), false, item, item.requiredLvl);
                                    }
                                    else
                                    {
                                        GuiScreenCaption.Instance.DisplayMessageIco(string.Empty, Utils.Color(item.itemName.text, Utils.Colors.GetColors(item.itemRarity)), string.Empty, 4f, m_icon, UtilsGui.GetItemRarityBackground(item.itemRarity),
                                          false,
                                          CompareAttackColor(item), CompareArmorColor(item), CompareHealthColor(item), false, item, item.requiredLvl);
                                    }

                                }
                            }
                            else
                            {
                                GuiScreenCaption.Instance.DisplayMessageIco(string.Empty, Utils.Color(item.itemName.text, Utils.Colors.GetColors(item.itemRarity)), string.Empty, 4f, m_icon, UtilsGui.GetItemRarityBackground(item.itemRarity), false
                                    , PickedItemMessage.PickedItemColor.none, PickedItemMessage.PickedItemColor.none, PickedItemMessage.PickedItemColor.none, false, item, item.requiredLvl);
                            }
                        }

                       
                    }
                }
            }

            // Every non-silent pickup except gold and candy also gets an infobar line with the
            // item's name. This includes counted stacks, which therefore get both notices.
            if (!item.isGold && !item.isCandy && !silent)
            {
                InfobarController.Instance.AddInfobarText(this, item.itemName.text, GuiInfoBarText.TextType.Info, false, RPGActor.ElementType.Blunt, item);
            }
        }


        // Picked is told before the base class adds the item to the inventory.
        item.Picked(this, callRPC);
        base.Take(item, callRPC, silent);
        // The pickup bark fires only for equipment-like types. Gold, goods, ingredients, keys,
        // miscellaneous items, notes, books, potions, recipes and candy stay quiet, and so does
        // any silent pickup.
        if (item.itemType != Item.ItemType.GOLD && item.itemType != Item.ItemType.GOODS && item.itemType != Item.ItemType.INGREDIENT && item.itemType != Item.ItemType.KEY
            && item.itemType != Item.ItemType.MISCELLANEOUS && item.itemType != Item.ItemType.NOTE && item.itemType != Item.ItemType.BOOK && item.itemType != Item.ItemType.POTION && item.itemType != Item.ItemType.RECIPE && item.itemType != Item.ItemType.CANDY && !silent)
        {
            Game.player.Bark(BarkType.BARK_ITEM_PICKUP);
        }
        return;



    }
    public override void Take(Gem rune, int count)
    {
        // Unlike Take(Item), a rune always shows its popup with neutral colours, and no
        // full-inventory check is made first.
        rune.Picked();

        GuiScreenCaption.Instance.DisplayMessageIco(string.Empty, Utils.Color(rune.itemName.text, Utils.Colors.GetColors(rune.itemRarity))
                            , string.Empty, 4f, rune.icon, UtilsGui.GetItemRarityBackground(rune.itemRarity), false, PickedItemMessage.PickedItemColor.none, PickedItemMessage.PickedItemColor.none,
                            PickedItemMessage.PickedItemColor.none, false, rune.name);

        base.Take(rune, count);
    }

    public override void Drop(Item item)
    {
        base.Drop(item);
    }


    public void ProcessPumpkinHex(AIController ai)
    {
        // A hex duration of 0.01 or less counts as no hex. A disabled player also hexes nobody.
        if (this.pumpkinHexDuration <= 0.01f || !this.isEnabled)
        {
            return;
        }
        else
        {
            if (ai == null || ai.isDead || !ai.targettable || !ai.isEnabled)
            {
                return;
            }
            // Each AI is hexed at most once, because it is recorded in _pumpkinHexActorsProcessed
            // after a successful hex.
            if (this._pumpkinHexActorsProcessed.Contains(ai))
            {
                return;
            }
            bool shouldHex = ai.rpgCategory == RPGActor.RPGCategory.Minion;
            if (!shouldHex)
            {
                // Non-minions get a random roll. Range(0, 101) on ints returns 0 to 100, and only
                // 0 to 4 pass, so the chance is 5 in 101, about 4.95%. A failed roll is not
                // recorded, so the same AI is rolled again on the next call.
                shouldHex = UnityEngine.Random.Range(0, 101) < 5f;
            }
            if (shouldHex)
            {
                ai.Hex(this.pumpkinHexDuration, true);
                this._pumpkinHexActorsProcessed.Add(ai);
            }
        }
    }

    public override bool Equip(Item item, Item.Slot slot, int eqiupCounter = -1, bool refreshInventory = true, bool showRequiredMessage = true)
    {
        if (item == null)
            return false;

        // The owner is set before base.Equip runs, so it stays set even when equipping fails
        // below.
        item.owner = this;

        if (refreshInventory)
        {
            // When the inventory is refreshed, a ring sent to the left slot moves to the right
            // slot if the left is occupied and the right is empty. If both are occupied, it stays
            // on RingL.
            if (slot == Item.Slot.RingL)
            {
                var l = CheckEquip(Item.Slot.RingL, eqiupCounter);
                var r = CheckEquip(Item.Slot.RingR, eqiupCounter);
                if (l != null && r == null)
                {
                    slot = Item.Slot.RingR;
                }
            }
        }

        if (!base.Equip(item, slot, eqiupCounter, refreshInventory, showRequiredMessage))
            return false;

        // Everything from here on runs only after a successful base equip.
        UnjunkItem(item);

        if (slot == Item.Slot.Soulstone)
        {
            GuiMainPanel.Instance.RefreshSouls(item);
        }

        SetItemAnimLayer(item);


        if (GuiBackpack.Instance && refreshInventory)
            GuiBackpack.Instance.SelectElement(0);

        
        // Newly equipped effects are put on the same time scale as the paused game. For example, a
        // pauseFactor of 0.25 gives particle speed 4. The 0.0001 floor keeps a zero factor from
        // dividing by zero, giving 10000 instead.
        float particleSpeed = 1f / Mathf.Max(Game.Instance.pauseFactor, 0.0001f);
        FX[] childEffects = gameObject.GetComponentsInChildren<FX>(true);
        foreach (FX fx in childEffects)
        {
            fx.SetParticleSpeed(particleSpeed);
        }
        UpdateRpgActor();
        // These baselines are what CompareAttackColor, CompareArmorColor and CompareHealthColor
        // compare against, so they must be taken after UpdateRpgActor has recalculated the
        // ratings.
        attackRatingOriginal = attackRating;
        defenceRatingOriginal = defenceRating;
        survivabilityOriginal = survivability;
        // Listeners are told which single slot changed, but only on refreshing equips.
        if(Game.inventoryChange != null && refreshInventory)
        {
            FilterOptions filter = new FilterOptions();
            filter.slots = new List<Item.Slot>() { slot };
            Game.inventoryChange(filter);
        }

        //CHECK HEAVY KNIGHT
        Item[] data = GetInventoryBySlot(Item.Slot.Body);
        // Each slot's first inventory entry counts as the worn piece; an empty slot gives null and
        // ends the chain.
        Item body = data.Length > 0 ? data[0] : null;
        if (body && Item.IsHeavyArmor(body.itemType) && body.name == "heavy_armor_leg_04")
        {
            data = GetInventoryBySlot(Item.Slot.Helm);
            Item helmet = data.Length > 0 ? data[0] : null;
            if (helmet && Item.IsHeavyHelm(helmet.itemType) && helmet.name == "heavy_helm_leg_05")
            {
                data = GetInventoryBySlot(Item.Slot.Hands);
                Item hands = data.Length > 0 ? data[0] : null;
                if (hands && Item.IsHeavyGloves(hands.itemType) && hands.name == "heavy_gloves_leg_04")
                {
                    data = GetInventoryBySlot(Item.Slot.Boots);
                    Item boots = data.Length > 0 ? data[0] : null;
                    if (boots && Item.IsHeavyBoots(boots.itemType) && boots.name == "heavy_boots_leg_04")
                    {
                        // The INQUISITOR add event is sent only when body, helm, hands and boots
                        // are all heavy pieces with these exact object names. It is checked on
                        // every successful equip, so re-equipping any piece of a complete set
                        // sends it again.
                        ShadowNetwork.SendEvent(ShadowNetwork.EventType.INQUISITOR, NetworkManager.EventValueOp.Add);
                    }
                }
            }
        }

        return true;
    }

    public override bool CanEquip(Item item, Item.Slot slot, bool showRequiredMessage)
    {
        // The base checks come first; if they fail, no message is shown here and the result is
        // false.
        if (base.CanEquip(item, slot, showRequiredMessage))
        {
            bool usablePc = CanEquipItemType(item);
            bool usableOffhand = false;
            if (slot == Item.Slot.Offhand)
            {
                // The offhand slot takes weapons only while dual wielding. Light and heavy shields
                // always fit. Any other slot passes this check.
                if (isDualWield || item.itemType == Item.ItemType.HEAVY_SHIELD || item.itemType == Item.ItemType.LIGHT_SHIELD)
                {
                    usableOffhand = true;
                }
            }
            else
            {
                usableOffhand = true;
            }

            if (usablePc && usableOffhand)
            {
                return true;
            }
            else if (showRequiredMessage && !usablePc)
            {            
                MessageBox.Show(GFLanguageManager.GetText(203570), MessageBox.Style.Ok);
            }
        }
        return false;
    }

    /// <summary>
    /// Wheter is better or worst in relation with current player stats
    /// </summary>
    /// <param name="thisItem"></param>
    /// <returns></returns>
    public PickedItemMessage.PickedItemColor CompareAttackColor(Item thisItem)
    {
        var slot = GuiSlots.Instance ? GuiSlots.Instance.lastSelectedItemSlot : Item.Slot.Inventory;
        // Both values are rounded up before comparing. For example, 12.2 and 12.9 both become 13
        // and give gray. An item that is already equipped is always gray.
        int newItemAttack = (int) Mathf.Ceil((float)Game.player.GetAttackRatingFor(thisItem));
        int myAttack = 0;
        myAttack = (int) Mathf.Ceil((float)attackRatingOriginal);
        if (!thisItem.equipped)
        {            
            if (newItemAttack < myAttack)
            {
                return PickedItemMessage.PickedItemColor.red;
            }
            else if (newItemAttack > myAttack)
            {
                return PickedItemMessage.PickedItemColor.green;
            }
        }
        return PickedItemMessage.PickedItemColor.gray;
    }

    /// <summary>
    /// Wheter is better or worst in relation with current player stats
    /// </summary>
    /// <param name="thisItem"></param>
    /// <returns></returns>
    public PickedItemMessage.PickedItemColor CompareArmorColor(Item thisItem)
    {
        var slot = GuiSlots.Instance ? GuiSlots.Instance.lastSelectedItemSlot : Item.Slot.Inventory;              
        // The value compared here is the actor's current defenceRating, not a rating worked out
        // for thisItem. The item argument only decides whether the item is already equipped.
        int newItemArmor = (int)Mathf.Ceil((float)defenceRating);        
        int myArmor = 0;
        myArmor = (int)Mathf.Ceil((float)defenceRatingOriginal);

        if (!thisItem.equipped)
        {
            if (newItemArmor < myArmor)
            {
                return PickedItemMessage.PickedItemColor.red;
            }
            else if (newItemArmor > myArmor)
            {
                return PickedItemMessage.PickedItemColor.green;
            }
        }
        return PickedItemMessage.PickedItemColor.gray;
    }

    /// <summary>
    /// Wheter is better or worst in relation with current player stats
    /// </summary>
    /// <param name="thisItem"></param>
    /// <returns></returns>
    public PickedItemMessage.PickedItemColor CompareHealthColor(Item thisItem)
    {
        var slot = GuiSlots.Instance ? GuiSlots.Instance.lastSelectedItemSlot : Item.Slot.Inventory;
        // Survivability with the item, rounded up, is compared with the rounded-up snapshot from
        // the last equip or unequip.
        int newItemHealth = (int) Mathf.Ceil((float)GetSurvivabilityFor(thisItem));
        int my = 0;
        my = (int)Mathf.Ceil((float)survivabilityOriginal);

        if (!thisItem.equipped)
        {
            if (newItemHealth < my)
            {
                return PickedItemMessage.PickedItemColor.red;
            }
            else if (newItemHealth > my)
            {
                return PickedItemMessage.PickedItemColor.green;
            }
        }
        return PickedItemMessage.PickedItemColor.gray;
    }

    public bool CanEquipItemType(Item item)
    {
        // Soulstones can always be equipped, whatever usableItemTypes holds.
        if (usableItemTypes.Contains(item.itemType) || item.itemType == Item.ItemType.SOULSTONE)
        {
            return true;
        }
        return false;
    }

    public override bool Unequip(Item item, Item.Slot slot, int pos = -1, bool refreshInventory = true)
    {

        

        // Nothing below runs if the base class refuses the unequip.
        if (!base.Unequip(item, slot, pos, refreshInventory))
        {
            return false;
        }
        if (GuiMainPanel.Instance && slot == Item.Slot.Soulstone)
        {
            // Removing a soulstone refreshes the global soul stats before the panel, which is then
            // cleared with null.
            GameStats.RefreshSouls();
            GuiMainPanel.Instance.RefreshSouls(null);
        }
        SetItemAnimLayer(item, false);
        UpdateRpgActor();
        // The comparison baselines are taken again after the item's stats are removed, for the
        // same reason as in Equip.
        attackRatingOriginal = attackRating;
        defenceRatingOriginal = defenceRating;
        survivabilityOriginal = survivability;
        if (GuiBackpack.Instance && refreshInventory)
        {
            GuiBackpack.Instance.SelectElement(0);
        }
        return true;
    }

    public override void Stash(Item item, Item.Slot slot, bool refreshInventory = true)
    {
        base.Stash(item, slot, refreshInventory);

        // Both stash directions reset the backpack selection to the first element, but only when
        // the inventory is refreshed.
        if (GuiBackpack.Instance != null && refreshInventory)
        {
            GuiBackpack.Instance.SelectElement(0);
        }
    }

    public override void Unstash(Item item, Item.Slot slot, bool refreshInventory = true)
    {
        base.Unstash(item, slot, refreshInventory);

        if (GuiBackpack.Instance && refreshInventory)
        {
            GuiBackpack.Instance.SelectElement(0);
        }
    }

    public override void DestroyItem(Item item, Item.Slot slot = Item.Slot.Inventory)
    {
        base.DestroyItem(item, slot);
    }

    public override void RemoveStashBySlot(Item.Slot type, Item value)
    {
        base.RemoveStashBySlot(type, value);

    }

    //HERO

    public bool FaceControlDirection()
    {
        // A squared length above 0.2 means the stick or keys are pushed past about 0.447. For
        // example, (0.3, 0, 0.3) has a squared length of 0.18 and is ignored. The facing direction
        // is flattened so the player never tilts.
        if (m_controlDirection.sqrMagnitude > 0.2f)
        {
            Face(new Vector3(m_controlDirection.x, 0, m_controlDirection.z));
            return true;
        }
        return false;
    }
    public bool IsControlDirection()
    {
        // Same dead zone as FaceControlDirection, but only reports the result and does not turn
        // the player.
        if (m_controlDirection.sqrMagnitude > 0.2f)
        {
            return true;
        }
        return false;
    }

    public override void BlockDamage(bool enabled)
    {
        // Attack flags are cleared only on the change from blocking to not blocking, so an attack
        // that was held by the block does not resume.
        if (m_blockingDamage != enabled && !enabled)
        {
            isAttacking = false;
            isAttackSequence = false;
        }
        base.BlockDamage(enabled);
    }

    //ANIMATION CALLBACKS
    public void OnAttackEnd()
    {
        // With mouse input, a queued attack on the next target keeps its input timer running.
        // Every other input has its timer reset.
        MousePlayerInput mouseInput = m_input as MousePlayerInput;
        if (mouseInput != null)
        {
            if (!mouseInput.isAttackingNextTarget)
            {
                m_input.attackInputTimer = 0f;
            }
        }
        else
        {
            m_input.attackInputTimer = 0f;
        }
        isAttacking = false;
    }

    public void RegisterLearnGift(GiftBase gift)
    {
        // Gifts are appended without a duplicate check.
        m_learnGift.Add(gift);
    }

    public void ReassignSkill(int skillId, RPGSkillHelper.SlotPosition slotposition)
    {
 
        // Every registered gift with this skill id gets the new position, not just the first one.
        foreach (GiftBase giftbase in m_learnGift)
        {
            if (giftbase.idSkill == skillId)
            {
                giftbase.slotPosition = slotposition;
            }          
        }
    }

    public RPGSkillHelper.SlotPosition GetAssigneSkillPosition(int skillId)
    {
        // Returns the position of the first matching gift, or None when none matches.
        RPGSkillHelper.SlotPosition position = RPGSkillHelper.SlotPosition.None;
        foreach (GiftBase giftbase in m_learnGift)
        {
            if (giftbase.idSkill == skillId)
            {
                position = giftbase.slotPosition;
                break;
            }
        }

        return position;
    }

    public void ChangeCharacterSlot(RPGSkill skillChange, int idSkillBase, RPGSkillHelper.SlotPosition slotPosition)
    {

        // we need to change the prev Skill for the base skill BUT unequiping the skill
        foreach (GiftBase giftbase in m_learnGift)
        {
            // Other gifts in the target slot are moved out first, so the reassignment that follows
            // cannot be cleared by this loop.
            if (giftbase.idSkill != idSkillBase && giftbase.slotPosition == slotPosition)
            {
                giftbase.slotPosition = RPGSkillHelper.SlotPosition.None;
            }
        }

        // Reassing the giftbase
        ReassignSkill(idSkillBase, slotPosition);

        // Remove all skill helpers of this slot to make the negations of this slot
        List<RPGSkillHelper> ListskillHelps = GetSkillsHelpers(RPGActor.SkillSet.Set1, slotPosition);
        // Only skill set Set1 is touched. Helpers are cleared before the new one is placed so the
        // slot ends up holding exactly that one helper.
        foreach (RPGSkillHelper skillHelper in ListskillHelps)
        {
            skillHelper.slotPosition = RPGSkillHelper.SlotPosition.None;
        }

        // Assigne the skill in the slot
        RPGSkillHelper rpgHelperChanged = GetSkillsHelpers(RPGActor.SkillSet.Set1, skillChange);
        // If skillChange has no helper in Set1, the slot is left empty on the helper side while
        // the gift still points at it.
        if (rpgHelperChanged != null)
            rpgHelperChanged.slotPosition = slotPosition;

    }

    public void RemoveSkillFromSlot(RPGSkillHelper.SlotPosition slotPosition)
    {
        // Only the skill helpers are cleared. Learned gifts keep their slotPosition.
        List<RPGSkillHelper> ListskillHelps = GetSkillsHelpers(RPGActor.SkillSet.Set1, slotPosition);
        foreach (RPGSkillHelper skillHelper in ListskillHelps)
        {
            skillHelper.slotPosition = RPGSkillHelper.SlotPosition.None;
        }
    }

    public override void SetPaused(bool paused)
    {
        // Movement is stopped in every case, pausing or resuming.
        base.SetPaused(paused);
        StopMovement(false);
        // The player being resumed while the game stays paused runs at the inverse of the pause
        // factor. The normal animator speed is saved first so the next branch can put it back.
        // Attack, cast and move states are cleared so nothing carries on at the boosted speed.
        if (!paused && Game.Instance.paused)
        {
            float speedScale = 1f / Mathf.Max(Game.Instance.pauseFactor, 0.0001f);
            this._animatorPausedSpeed = bwu.speed;
            bwu.speed *= speedScale;

            FX[] childEffects = gameObject.GetComponentsInChildren<FX>(true);
            foreach (FX myFx in childEffects)
            {
                myFx.SetParticleSpeed(speedScale);
            }
            isCasting = false;
            isAttackSequence = false;
            isAttacking = false;
            StopMovement(false);
            SetAnimatorFloat("move_speed", 0);
        }
        else if (!paused)
        {
            // Resuming while the game is not paused restores the animator speed saved by the
            // branch above and resets effect speed to 1. Pausing the player does nothing beyond
            // the base call and StopMovement.
            bwu.speed = this._animatorPausedSpeed;
            FX[] childEffects = gameObject.GetComponentsInChildren<FX>(true);
            foreach (FX myFx in childEffects)
            {
                myFx.SetParticleSpeed(1f);
            }
        }
    }

    public void DoRageOverburn()
    {
        // Resets the rage overburn timer and shakes the isometric camera.
        m_rageOverburnTimer = 0f;
        Game.Instance.isometricCamera.Shake(1f, 0.5f);
    }
    #region WEAPONS

    public void SetWeaponSheathed(bool sheated, bool immediate = false)
    {
        // Calls that ask for the current state return at once, so the trigger is never fired
        // twice.
        if (isWeaponSheated == sheated)
            return;
       
        //FIRST TELL THE WEAPON OR DEFAULT MESHES TO ADD/REMOVE THEIR SLOTFX
        if (mainhand)
        {
            // Effects are switched before the flag changes. A slot with no item falls back to the
            // default mesh effects.
            SetItemFxSheathed(mainhand, sheated);
        }
        else
        {
            SetDefaultItemFxSheathed(Item.Slot.Mainhand, sheated);
        }

        if (offhand)
        {
            SetItemFxSheathed(offhand, sheated);
        }
        else
        {
            SetDefaultItemFxSheathed(Item.Slot.Offhand, sheated);
        }

        isWeaponSheated = sheated;

        if (sheated)
        {
            // An immediate sheathe jumps straight to the no-weapon layer at full weight and
            // restarts the auto-sheathe timer, with no animation.
            if (immediate)
            {
                SetAnimationLayerWeight("noweapon", 1f, true);
                SetAnimationLayerWeight("sheathe", 0f, true);
                m_autoSheatheTimer = 0f;
            }
            else
            {
                // The animated sheathe zeroes both layers, makes no-weapon the current layer and
                // starts the sheathe state from its beginning. m_isSheathingWeapon marks it as
                // running.
                SetAnimationLayerWeight("noweapon", 0f, true);
                SetAnimationLayerWeight("sheathe", 0f, true);
                m_currentAnimationLayer = bwu.GetLayerIndex("noweapon");
                SetAnimatorTrigger("sheathe_weapon");
                SetAnimatorInteger("sheathe_layer", 0);
                m_isSheathingWeapon = true;
                bwu.Play("sheathe", -1, 0f);
            }
        }
        else
        {
            // Drawing the weapon zeroes both extra layers and returns to the base layer.
            SetAnimationLayerWeight("sheathe", 0f, true);
            SetAnimationLayerWeight("noweapon", 0f, true);
            m_currentAnimationLayer = bwu.GetLayerIndex("base");
            m_autoSheatheTimer = 0f;
        }
    }

    public override Projectile DoShoot(Transform target)
    {
        return base.DoShoot(target);
    }
   
    public override Projectile DoShoot(Vector3 target)
    {
        // Fires the player's configured projectile at a world point.
        Projectile projectileShoot = DoShoot(projectile, target);
        projectileShoot.name = string.Format("{0}", projectileShoot.name);
        return projectileShoot;
    }


    public void RandomizeAttackVariation(int forceVariation = -1)
    {
        if (bwu)
        {
            // Variations are spread evenly from 0 to 1: four for melee, three with a bow.
            int numVariations = 4;
            if (hasEquippedBow)
            {
                numVariations = 3;
            }
            float variationValue = 1f / (numVariations - 1);
            // The integer Range excludes its upper bound, so melee draws 0 to 2, giving 0, 0.333
            // or 0.667, and a bow draws 0 or 1, giving 0 or 0.5. A value of 1 is reached only
            // through forceVariation, which is not clamped.
            int random = UnityEngine.Random.Range(0, numVariations - 1);

            if (forceVariation != -1)
            {
                random = forceVariation;
            }
            float finalvariation = random * variationValue;
            SetAnimatorFloat("attack_variation", finalvariation);
        }               
    }
    
    public override bool MoveTo(Vector3 destination)
    {
        if (!base.MoveTo(destination)) return false;
        // The agent speed is set again on every accepted move. For example, a realMoveSpeed of 5
        // and a factor of 1.2 give 6.
        m_agent.speed = realMoveSpeed * moveSpeedFactor;
        return true;
    }

    private GameObject CreateItemModel(GameObject prefab, Transform attachTransform, AttackSequence attackSequence)
    {
        // Weapon trails are set up lazily on the first model build.
        if (!m_weaponTrailInitialized)
            InitWeaponTrail();

        // Models with no attach point hang from the body-centre marker.
        if (!attachTransform)
            attachTransform = GetBodyMarker(BodyMarker.BodyCenter);
        
        GameObject cachedObject = GameObject.Instantiate(prefab);
        cachedObject.transform.SetParent(attachTransform);
        Transform cachedChild = null;

        bool setTrailStart = false, setTrailEnd = false, setFxMarker = false, flagOffHand = false;
        // Only direct children of the model root are searched for pose, trail and fx markers.
        for (int i = 0; i < cachedObject.transform.childCount; i++)
        {
            Transform child = cachedObject.transform.GetChild(i);
            // A child named after this character supplies the model's pose. For the offhand, a
            // "_offhand" child wins wherever it sits, because flagOffHand stops later plain
            // matches from replacing it.
            if (child.name == this.uniqueName && !flagOffHand)
            {
                cachedChild = child;
            }
            else if (attackSequence == AttackSequence.Offhand && child.name == this.uniqueName + "_offhand")
            {
                flagOffHand = true;
                cachedChild = child;
            }

            if (child.name.Contains("TrailStartPoint") || child.name.Contains("trailStart"))
            {
                // Every trail of this attack sequence gets the same start point.
                if (m_weaponTrailDatum.ContainsKey(attackSequence) && m_weaponTrailDatum[attackSequence].trails != null)
                {
                    for (int k = 0; k < m_weaponTrailDatum[attackSequence].trails.Count; k++)
                    {
                        m_weaponTrailDatum[attackSequence].trails[k].PointStart = child;
                    }
                }
                setTrailStart = true;
            }
            if (child.name.Contains("TrailEndPoint") || child.name.Contains("trailEnd"))
            {
                if (m_weaponTrailDatum.ContainsKey(attackSequence) && m_weaponTrailDatum[attackSequence].trails != null)
                {
                    for (int k = 0; k < m_weaponTrailDatum[attackSequence].trails.Count; k++)
                    {
                        m_weaponTrailDatum[attackSequence].trails[k].PointEnd = child;
                    }
                }
                setTrailEnd = true;
            }

            if (child.name.Contains("fx_marker"))
            {
                setFxMarker = true;
                if (attackSequence == AttackSequence.Mainhand)
                {
                    m_mainhandFxMarker = child;
                }
                else
                {
                    m_offhandFxMarker = child;
                }               
            }
        }

        // Without an fx marker on the new model, the stored marker is cleared so effects do not
        // stay on a marker from the previous model.
        if (!setFxMarker)
        {
            if (attackSequence == AttackSequence.Mainhand)
            {
                m_mainhandFxMarker = null;
            }
            else
            {
                m_offhandFxMarker = null;
            }
        }
        // A trail needs both points. If either is missing, every trail of this sequence is turned
        // off and its points are cleared, otherwise all of them are turned on.
        if (!setTrailStart || !setTrailEnd)
        {
            if (m_weaponTrailDatum.ContainsKey(attackSequence) && m_weaponTrailDatum[attackSequence].trails != null)
            {
                for (int k = 0; k < m_weaponTrailDatum[attackSequence].trails.Count; k++)
                {
                    m_weaponTrailDatum[attackSequence].trails[k].gameObject.SetActive(false);
                    m_weaponTrailDatum[attackSequence].trails[k].Valid = false;
                    m_weaponTrailDatum[attackSequence].trails[k].PointStart = null;
                    m_weaponTrailDatum[attackSequence].trails[k].PointEnd = null;
                }
            }
        }
        else if (setTrailStart && setTrailEnd)
        {
            if (m_weaponTrailDatum.ContainsKey(attackSequence) && m_weaponTrailDatum[attackSequence].trails != null)
            {
                for (int k = 0; k < m_weaponTrailDatum[attackSequence].trails.Count; k++)
                {
                    m_weaponTrailDatum[attackSequence].trails[k].gameObject.SetActive(true);
                    m_weaponTrailDatum[attackSequence].trails[k].Valid = true;
                }
            }
        }

        // The matching child's local pose is reused as the whole model's pose under the attach
        // point. Without a match, the model sits at the attach point with no offset.
        if (cachedChild != null)
        {
            cachedObject.transform.localPosition = cachedChild.localPosition;
            cachedObject.transform.localRotation = cachedChild.localRotation;
            cachedObject.transform.localScale = cachedChild.localScale;
        }
        else
        {
            cachedObject.transform.localPosition = Vector3.zero;
            cachedObject.transform.localRotation = Quaternion.identity;
            cachedObject.transform.localScale = Vector3.one;
        }


        // Only the root's layer is set. Children keep the layers from the prefab.
        cachedObject.layer = this.gameObject.layer;
        return cachedObject;
    }

    protected override bool SetVisibleItemModel(Item item, Item.Slot slot, bool value)
    {
        // Models are rebuilt only for items that have a mesh to attach. The base visibility logic
        // below runs either way.
        if (item.attachedMesh != null)
        {
            switch (slot)
            {
                case Item.Slot.Mainhand:
                    if (mainhandAttachSlot != null)
                    {
                        if (m_mainhandModel != null)
                        {
                            // The old renderer is removed from m_originalMaterials before its
                            // object is destroyed.
                            Renderer r = m_mainhandModel.GetComponent<Renderer>();
                            if (r)
                            {
                                m_originalMaterials.Remove(r);
                            }
                            GameObject.Destroy(m_mainhandModel);
                        }
                        // Showing the item builds its mesh and removes the default weapon's
                        // effects. Hiding it brings back the default mesh when one is set, or
                        // leaves the hand empty.
                        if (value)
                        {
                            m_mainhandModel = CreateItemModel(item.attachedMesh, mainhandAttachSlot, AttackSequence.Mainhand);
                            //Remove new slotFxs from default weapon
                            RemoveDefaultFx(Item.Slot.Mainhand);
                        }
                        else
                        {
                            if (defaultMainhandMesh != null)
                            {
                                m_mainhandModel = CreateItemModel(defaultMainhandMesh, mainhandAttachSlot, AttackSequence.Mainhand);
                            }
                        }
                    }
                    break;
                case Item.Slot.Offhand:
                    if (offhandAttachSlot != null)
                    {
                        if (m_offhandModel != null)
                        {
                            // The offhand model is removed with DestroyImmediate.
                            GameObject.DestroyImmediate(m_offhandModel);
                        }

                        if (value)
                        {
                            m_offhandModel = CreateItemModel(item.attachedMesh, offhandAttachSlot, AttackSequence.Offhand);
                            //Remove new slotFxs from default weapon
                            RemoveDefaultFx(Item.Slot.Offhand);
                        }
                        else
                        {
                            if (defaultOffhandMesh != null)
                            {
                                m_offhandModel = CreateItemModel(defaultOffhandMesh, offhandAttachSlot, AttackSequence.Offhand);
                            }
                        }
                    }
                    break;
            }
        }
        // Attack transforms are refreshed after any model swap, before the base visibility call.
        RefreshAttackTransforms();

        if (base.SetVisibleItemModel(item, slot, value))
        {
            switch (slot)
            {
                case Item.Slot.Helm:
                    // Without loaded settings, helms count as visible.
                    bool helmVisibleInSettings = VikingSerialization.settings != null ? VikingSerialization.settings.helmDisplayEnabled : true;
                    if (value && helmVisibleInSettings)
                    {
                        this.EnableActualHead(item.headType);
                    }
                    else
                    {
                        // A hidden or unequipped helm shows head type A.
                        this.EnableActualHead(Item.HeadType.HeadType_A);
                    }                
                    break;
                case Item.Slot.Mainhand:
                    ApplyRPGItemBat(item, value, Item.Slot.Mainhand);
                    if (m_mainhandModel)
                    {
                        ApplyItemFx(item, value, Item.Slot.Mainhand);
                        // On equip, the item's own slot effects are applied. On unequip, the
                        // default mainhand effects return and are synced to the current sheathed
                        // state.
                        if (value)
                        {
                            for (int i = 0; i < item.slotFxs.Count; i++)
                            {
                                ApplyDefaultFx(item.slotFxs[i], item.slotFxs[i].marker, Item.Slot.Mainhand);
                            }
                        }
                        else
                        {
                            for (int i = 0; i < defaultMainhandSlotFxs.Count; i++)
                            {
                                ApplyDefaultFx(defaultMainhandSlotFxs[i], defaultMainhandSlotFxs[i].marker, Item.Slot.Mainhand);
                            }
                            SetDefaultItemFxSheathed(Item.Slot.Mainhand, isWeaponSheated, true);
                        }
                        if (value)
                        {

                            // The item's material is applied to the newly built model, only when
                            // showing it.
                            this.SetMaterialModel(item, m_mainhandModel.transform);
                        }
                    }
                    break;
                case Item.Slot.Offhand:
                    // Shields in the offhand skip ApplyRPGItemBat. Effects and material follow the
                    // same rules as the mainhand.
                    if (!item.isShield)
                    {
                        ApplyRPGItemBat(item, value, Item.Slot.Offhand);
                    }

                    if (m_offhandModel)
                    {
                        ApplyItemFx(item, value, Item.Slot.Offhand);

                        if (value)
                        {
                            for (int i = 0; i < item.slotFxs.Count; i++)
                            {
                                ApplyDefaultFx(item.slotFxs[i], item.slotFxs[i].marker, Item.Slot.Offhand);
                            }
                        }
                        else
                        {
                            for (int i = 0; i < defaultOffhandSlotFxs.Count; i++)
                            {
                                ApplyDefaultFx(defaultOffhandSlotFxs[i], defaultOffhandSlotFxs[i].marker, Item.Slot.Offhand);
                            }
                            SetDefaultItemFxSheathed(Item.Slot.Offhand, isWeaponSheated, true);
                        }
                        if (value)
                        {

                            this.SetMaterialModel(item, m_offhandModel.transform);
                        }
                    }
                    break;
            }

            // Returns true only when the base class accepted the visibility change. The model swap
            // above happens even when it returns false.
            return true;
        }
        return false;
    }


    #endregion
}
