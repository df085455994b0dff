/*
 * Runs the player's inventory routing, equipment visuals, gift and skill learning, mana handling
 * and enable/disable switching. Calls for the general Inventory slot go to m_globalInventory, with
 * _globalJunkInventory kept in step on removal; other slots fall through to the base actor, and
 * Soulstone queries go to Game.dreamPlayer. SwitchActor toggles mesh, lights, collider, animator,
 * NavMesh agent, body markers, minimap and effects together, and keeps Game.players in step.
 * LearnGift and ResetSkillsAndTalents share each gift's skillLevel as the index into its skill
 * list, and the reset refunds points from those levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public sealed partial class PlayerController
{
	/// <summary>
	/// Every child of "slot_head" is switched off, then the ones whose name contains the substring
	/// for the head type are switched on: A matches "_default", B "_a", C "_b". Matching uses
	/// Contains, so more than one child can be switched on. Nothing changes when m_slotNode is null
	/// or has no "slot_head" child.
	/// </summary>
	private void EnableActualHead(Item.HeadType headType)
	{
		if (m_slotNode == null)
		{
			return;
		}

		Transform headBase = m_slotNode.Find("slot_head");
		if (headBase)
		{
			Transform defaultHeadObj = null;
			bool canEnable = false;
			// Switching each child off before testing it means a child from an earlier call stays
			// visible only if it matches again.
			for (int i = 0; i < headBase.childCount; i++)
			{
				headBase.GetChild(i).gameObject.SetActive(false);
				if (headBase.GetChild(i).name.Contains("_default"))
				{
					defaultHeadObj = headBase.GetChild(i);
				}
				switch (headType)
				{
					case Item.HeadType.HeadType_A:
						if (headBase.GetChild(i).name.Contains("_default"))
						{
							headBase.GetChild(i).gameObject.SetActive(true);
							canEnable = true;
						}
						break;
					case Item.HeadType.HeadType_B:
						if (headBase.GetChild(i).name.Contains("_a"))
						{
							headBase.GetChild(i).gameObject.SetActive(true);
							canEnable = true;
						}
						break;
					case Item.HeadType.HeadType_C:
						if (headBase.GetChild(i).name.Contains("_b"))
						{
							headBase.GetChild(i).gameObject.SetActive(true);
							canEnable = true;
						}
						break;
				}
			}
			// After any match, headTransform is the "slot_head" container, not the matched child.
			headTransform = headBase.transform;
			// When nothing has matched, the "_default" head is shown and becomes
			// headTransform.
			if (!canEnable && defaultHeadObj)
			{
				defaultHeadObj.gameObject.SetActive(true);
				headTransform = defaultHeadObj.transform;
			}
		}
	}

	public void FailGame(int reasonFirstLine, int reasonSecondLine)
	{
		// Returns at once; the fail sequence itself runs in the coroutine over later frames.
		StartCoroutine(_FailGame(reasonFirstLine, reasonSecondLine));
	}

	public void RefreshPassiveSkill(RPGActor.SkillSet skillSet)
	{
		// Every current passive is unregistered first, then removed in a second pass so
		// m_skillsPassive is not changed while it is being enumerated.
		List<RPGSkillHelper> passiveToBeRemoved = new List<RPGSkillHelper>();
		foreach (RPGSkillHelper helper in m_skillsPassive)
		{
			UnregisterPassiveSkill(helper.skill);
			passiveToBeRemoved.Add(helper);
		}

		foreach (RPGSkillHelper helper in passiveToBeRemoved)
		{
			m_skillsPassive.Remove(helper);
		}

		// Register new remove skills
		List<RPGSkillHelper> list = GetSkillsHelpers(skillSet, RPGSkillHelper.SlotPosition.SlotPassive);
		// A null list from GetSkillsHelpers leaves the player with no passives, since the old ones
		// are already gone.
		if (list != null)
		{
			foreach (RPGSkillHelper helper in list)
			{
				RegisterPassiveSkill(helper);
			}
		}
	}

	public bool isPath(Transform target)
	{
		NavMeshPath path = new NavMeshPath();
		// True only for a full path; a partial path, or a failed calculation, gives false.
		if (NavMesh.CalculatePath(transform.position, target.position, NavMesh.AllAreas, path))
		{
			if (path.status == NavMeshPathStatus.PathComplete)
			{
				return true;
			}
		}
		return false;
	}

	public float GetPathLengthToTarget(Transform target)
	{
		// Sums the straight segments between path corners, e.g. corners (0,0,0), (3,0,0), (3,0,4)
		// give 3 + 4 = 7. Returns -1 when there is no complete path, and 0 for a single corner.
		NavMeshPath navPath = new NavMeshPath();
		if (NavMesh.CalculatePath(transform.position, target.position, NavMesh.AllAreas, navPath))
		{
			if (navPath.status == NavMeshPathStatus.PathComplete && navPath.corners != null)
			{
				float pathDist = 0f;
				for (int i = 1; i < navPath.corners.Length; i++)
				{
					pathDist += Vector3.Distance(navPath.corners[i - 1], navPath.corners[i]);
				}
				return pathDist;
			}
		}
		return -1;
	}

	public void BloodPicked(uint bloodValue)
	{
		// The 3-second window starts only if it isn't already running, so further pickups within
		// it add to the same accumulated value without extending the window.
		if (m_bloodCheckTimer <= 0f)
		{
			m_bloodCheckTimer = 3f;
		}
		m_pickedBloodValue += bloodValue;
	}

	public void EnemyKilled()
	{
		// Each kill zeroes the timer and raises the count, so the count keeps growing across kills
		// while the timer only measures time since the latest one.
		m_enemyKillTimer = 0f;
		m_enemyKillCount += 1;
	}

	#region Shapeshifting management

	public void HideHelm()
	{
		Transform weaponHelmTransform = null;
		Transform helmTransform = null;
		Item helm = null;
		FindHelm(ref weaponHelmTransform, ref helmTransform, ref helm);

		// Both transforms must be found; a missing helm item alone does not stop the helm from
		// being hidden.
		if (weaponHelmTransform && helmTransform)
		{
			SetVisibleDefault(helmTransform, true);
			weaponHelmTransform.gameObject.SetActive(false);

			EnableActualHead(Item.HeadType.HeadType_A); //head type A = hair
		}
	}

	public void ShowHelm()
	{
		Transform weaponHelmTransform = null;
		Transform helmTransform = null;
		Item helm = null;
		FindHelm(ref weaponHelmTransform, ref helmTransform, ref helm);

		// The helm model is shown whenever both transforms exist, but the head variant and
		// material are applied only when FindHelm also returned an item.
		if (weaponHelmTransform && helmTransform)
		{
			SetVisibleDefault(helmTransform, false);
			weaponHelmTransform.gameObject.SetActive(true);

			if (helm)
			{
				EnableActualHead(helm.headType);

				SetMaterialModel(helm, weaponHelmTransform);
			}
		}
	}

	#endregion Shapeshifting management

	public void SwitchActor(bool active)
	{
		if (playerMeshBase)
		{
			playerMeshBase.SetActive(active);
		}
		// On disable the inventory camera is always turned off; on enable it is turned on only
		// while one of the listed GUI panels is open.
		if (!active || (active && GuiMain.Instance && (GuiMain.Instance.inventoryEnabled || GuiMain.Instance.statsEnabled || GuiMain.Instance.skillTreeEnabled ||
											GuiMain.Instance.talentsEnabled || GuiMain.Instance.journalEnabled || GuiMain.Instance.booksEnabled ||
											GuiMain.Instance.shopSellEnabled || GuiMain.Instance.stashGiveEnabled || GuiMain.Instance.runesEnabled)))
		{
			enableInventoryCamera = active;
		}

		if (playerLight)
		{
			playerLight.SetActive(active);
		}
		environmentLightActive = active;

		// Assumes a CapsuleCollider on the same GameObject.
		gameObject.GetComponent<CapsuleCollider>().enabled = active;
		if (bwu)
		{
			bwu.enabled = active;
		}
		if (!gameObject.activeSelf && active)
		{
			gameObject.SetActive(true);
		}

		isEnabled = active;

		// Membership checks keep Game.players free of duplicates when SwitchActor is called twice
		// with the same value.
		if (active && !Game.players.Contains(this))
		{
			Game.players.Add(this);
		}
		else if (!active && Game.players.Contains(this))
		{
			Game.players.Remove(this);
		}

		if (!active && m_lowHpSound && m_lowHpSound.isPlaying)
		{
			m_lowHpSound.Stop();
		}
		if (active)
		{
			// Adapt position to the navmesh
			PickOnGround(transform.position, 1f, 1f);
			if (GuiMain.Instance && GuiMain.Instance.panel && GuiMain.Instance.panel.life)
			{
				//togle back fast progress
				GuiMain.Instance.panel.life.GetComponent<GuiLife>().fastChangeProgress = true;
			}

			// Taken after PickOnGround so it holds the snapped position.
			m_previousPosition = transform.position;
		}
		if (m_agent)
		{
			m_agent.enabled = active;
			// Velocity, path and movement are cleared so the re-enabled agent starts from rest.
			if (m_agent.enabled)
			{
				// Reset NavMesh properties
				m_agent.velocity = Vector3.zero;
				m_agent.ResetPath();
				m_agent.Stop();
			}
		}

		Transform marker;
		// Each of the seven markers is toggled only if it exists.
		marker = TryGetBodyMarker(BodyMarker.BodyCenter);
		if (marker != null)
		{
			marker.gameObject.SetActive(active);
		}
		marker = TryGetBodyMarker(BodyMarker.OverHead);
		if (marker != null)
		{
			marker.gameObject.SetActive(active);
		}
		marker = TryGetBodyMarker(BodyMarker.WeaponOffset);
		if (marker != null)
		{
			marker.gameObject.SetActive(active);
		}
		marker = TryGetBodyMarker(BodyMarker.WeaponTip);
		if (marker != null)
		{
			marker.gameObject.SetActive(active);
		}
		marker = TryGetBodyMarker(BodyMarker.HitPoint);
		if (marker != null)
		{
			marker.gameObject.SetActive(active);
		}
		marker = TryGetBodyMarker(BodyMarker.DialogueOffset);
		if (marker != null)
		{
			marker.gameObject.SetActive(active);
		}
		marker = TryGetBodyMarker(BodyMarker.BodyBase);
		if (marker != null)
		{
			marker.gameObject.SetActive(active);
		}

		if (MiniMapConroller.Instance)
		{
			MiniMapConroller.Instance.SetShowMinimap(this, active);
		}

		if (actorEffects.list != null && actorEffects.list.Count > 0)
		{
			foreach (VisualEffect it in actorEffects.list)
			{
				it.SetActive(active);
			}
		}

		if (m_input != null)
		{
			m_input.ResetAttack();
		}

		// The animator disabled above is switched back on so the "stand" state can be played, with
		// attack flags and triggers cleared first; the coroutine then runs over later frames.
		if (!active)
		{
			SetAnimatorBool("attack_action", false);
			ResetAnimatorTrigger("idle");
			ResetAnimatorTrigger("attack");
			bwu.Play("stand", 0, 0f);
			bwu.enabled = true;
			StartCoroutine(DisableInactiveAnimatorDelayed());
		}
		// Runs for both enable and disable.
		GameStats.UpdatePlayerInfo(this);
	}

	/// <summary>
	/// The animator move parameters are set to 1 and velocity follows the current facing at
	/// realMoveSpeed. The control direction is the facing flattened to the ground plane, e.g.
	/// forward (0, 0.6, 0.8) becomes (0, 0, 0.8) and normalizes to (0, 0, 1).
	/// </summary>
	public void SetMoveState()
	{
		SetAnimatorFloat("move_speed", 1.0f);
		SetAnimatorFloat("move_scale", 1.0f);
		Vector3 direction = transform.forward;
		m_moveVelocity = direction * realMoveSpeed;
		m_controlDirection = direction;
		m_controlDirection.y = 0f;
		m_controlDirection.Normalize();
		bwu.Play("move", 0, 0f);
		m_moving = false;
	}

	#region Items management
	public override Item[] GetInventoryBySlot(Item.Slot type, bool ignoreFakeInventory = false)
	{
		// Inventory comes from the global inventory as a copied array.
		if (type == Item.Slot.Inventory)
		{
			return m_globalInventory.GetItems(type, ignoreFakeInventory).ToArray();
		}
		else if (type == Item.Slot.Soulstone && Game.dreamPlayer != this)
		{
			// The dream player answers its own Soulstone query through the base, so this redirect
			// cannot loop back to itself.
			return Game.dreamPlayer.GetInventoryBySlot(type, ignoreFakeInventory);
		}
		else
		{
			return base.GetInventoryBySlot(type, ignoreFakeInventory);
		}
	}

	public bool CheckItemBySlotType(Item.Slot itemSlot)
	{
		// Gems are checked by rune count instead of by inventory contents.
		if (itemSlot == Item.Slot.Gem)
		{
			return GameStats.GetRunesCount() > 0;
		}
		else
		{
			Item[] inventory = m_globalInventory.GetItems(Item.Slot.Inventory, false).ToArray();
			bool result = false;

			for (int i = 0; i < inventory.Length; i++)
			{
				// A query for either ring slot accepts a ring of either side. An empty inventory
				// gives false.
				if (itemSlot == Item.Slot.RingR || itemSlot == Item.Slot.RingL)
				{
					if (inventory[i] != null)
					{
						if (inventory[i].slotType == Item.Slot.RingL || inventory[i].slotType == Item.Slot.RingR)
						{
							result = true;
							break;
						}
					}
				}

				if (inventory[i] != null && inventory[i].slotType == itemSlot)
				{
					result = true;
					break;
				}
			}

			return result;
		}
	}

	public bool CheckItemInOffHandDualWield()
	{
		bool result = false;

		// Only the five listed item types count as off-hand items. The dual-wield test reads
		// Game.player, while the search runs on this controller's inventory.
		if (Game.player && Game.player.isDualWield)
		{
			Item[] inventory;
			inventory = m_globalInventory.GetItems(Item.Slot.Inventory, false).ToArray();

			for (int i = 0; i < inventory.Length; i++)
			{
				if (inventory[i] != null)
				{
					if (inventory[i].itemType == Item.ItemType.LIGHT_BLADE || inventory[i].itemType == Item.ItemType.LIGHT_BLUNT || inventory[i].itemType == Item.ItemType.LIGHT_BLADE_ASSASSIN || inventory[i].itemType == Item.ItemType.LIGHT_SHIELD || inventory[i].itemType == Item.ItemType.HEAVY_SHIELD)
					{
						result = true;
						break;
					}
				}
			}
		}
		return result;
	}

	public override void AddInventoryBySlot(Item.Slot type, Item item, int pos = -1)
	{
		if (type != Item.Slot.Inventory)
		{
			base.AddInventoryBySlot(type, item, pos);
		}
		else if (item.stackable)
		{
			bool doMerge = false;
			// Stays true only if the matched stack was already seen; an unseen stack was counted
			// by the notificator before, so it is not counted again.
			bool wasSeen = true; //prevent add item to unseenlist
			Item.Slot slotType = Item.Slot.Inventory;
			// Placeholder values; they are used only after a merge has overwritten them.
			IItem.ItemRarity itemRarity = IItem.ItemRarity.QUEST;
			Item stackableItem = null;

			Item[] inventory = GetInventoryBySlot(Item.Slot.Inventory);
			for (int i = 0; i < inventory.Length; i++)
			{
				if (inventory[i] && inventory[i].slotType == item.slotType && inventory[i].serializableName == item.serializableName && inventory[i].count > 0)
				{
					if (inventory[i].isSeen == false)
					{
						wasSeen = false;
					}

					inventory[i].count += 1;
					stackableItem = inventory[i];
					slotType = inventory[i].slotType;
					itemRarity = inventory[i].itemRarity;

					GameObject.Destroy(item.gameObject);
					doMerge = true;
				}
			}

			if (!doMerge)
			{
				m_globalInventory.AddItem(type, item, pos);
				if (GuiMain.Instance && GuiMain.Instance.notificatorItemCounter != null && item.isSeen == false)
				{
					GuiMain.Instance.notificatorItemCounter.Increment(item.slotType, item.itemRarity);
				}
			}

			// Example: picking up a potion with a seen stack of 2 gives a stack of 3, raises the
			// counter once and marks the stack unseen. A second pickup before viewing finds the
			// stack unseen and does not raise it again.
			if (wasSeen && doMerge && GuiMain.Instance && GuiMain.Instance.notificatorItemCounter != null)
			{
				GuiMain.Instance.notificatorItemCounter.Increment(slotType, itemRarity);
				if (stackableItem)
				{
					stackableItem.isSeen = false;
				}
			}
		}
		else
		{
			m_globalInventory.AddItem(type, item, pos);
			if (GuiMain.Instance && GuiMain.Instance.notificatorItemCounter != null && item.isSeen == false)
			{
				GuiMain.Instance.notificatorItemCounter.Increment(item.slotType, item.itemRarity);
			}
		}
	}

	public override Item FindItemBySlot(string itemId, string inventoryId, Item.Slot itemSlot)
	{
		// A null or empty id returns null before any slot is searched.
		if (string.IsNullOrEmpty(itemId))
		{
			return null;
		}

		if (itemSlot != Item.Slot.Inventory)
		{
			return base.FindItemBySlot(itemId, inventoryId, itemSlot);
		}

		Item[] inventory = m_globalInventory.GetItems(itemSlot).ToArray();
		foreach (Item item in inventory)
		{
			// Both the serializable name and the inventory unique id must match, so two items of
			// the same kind are told apart.
			if (item != null && item.serializableName == itemId && item.inventoryUniqueId == inventoryId)
			{
				return item;
			}
		}

		return null;
	}

	public override void RemoveInventoryBySlot(Item.Slot type, Item value)
	{
		if (type != Item.Slot.Inventory)
		{
			base.RemoveInventoryBySlot(type, value);
		}
		else
		{
			m_globalInventory.RemoveItem(type, value);
			// The item is removed from the junk list as well, so that list holds no item that has
			// left the inventory.
			_globalJunkInventory.RemoveItem(value);
		}
		// Runs for every slot type, not only Inventory.
		HideNotificatorOnRemoveQuestItem(value);
	}

	private void DestroyItemsInSlot(Item.Slot slot, Predicate<Item> predicate)
	{
		Item[] inventory = GetInventoryBySlot(slot);
		foreach (Item item in inventory)
		{
			if (item != null && predicate(item))
			{
				if (item.equipped)
				{
					// Equipped items are unequipped before they are destroyed.
					Unequip(item, item.slotType);
				}
				DestroyItem(item);
			}
		}
	}

	public Item GetEquippedItem(Item.Slot slot)
	{
		// Reads Game.player's inventory, not this controller's.
		Item[] list = Game.player.GetInventoryBySlot(slot, false);
		for (int i = 0; i < list.Length; i++)
		{
			var it = list[i];
			if (!it)
				continue;
			if (list[i].itemRarity == IItem.ItemRarity.QUEST)
				continue;
			// Null and quest items are skipped. For Inventory and RingR, any other item qualifies,
			// and for Offhand any item flagged isOffhand does too; the equipped flag is not
			// checked and the first match is returned.
			if (list[i].slotType == slot || slot == Item.Slot.Inventory || (slot == Item.Slot.Offhand && list[i].isOffhand) || (slot == Item.Slot.RingR))
			{
				return it;
			}
		}

		return null;
	}

	public override int GetInventoryCount(Item.Slot type)
	{
		if (type != Item.Slot.Inventory)
		{
			return base.GetInventoryCount(type);
		}
		else
		{
			return m_globalInventory.CountItem(type);
		}
	}

	public override Item GetInventoryItemName(string name)
	{
		// Looks only in the global inventory, never in the base.
		return m_globalInventory.GetItemName(Item.Slot.Inventory, name);
	}
	public override Item.Slot GetInventoryItemSlot(Item item)
	{
		// The global inventory answers for items it holds; any other item is looked up by the
		// base.
		if (m_globalInventory.HasItem(item))
		{
			return m_globalInventory.GetItemsSlot(item);
		}
		else
		{
			return base.GetInventoryItemSlot(item);
		}
	}

	public override uint GetInventoryPos(Item item)
	{
		if (m_globalInventory.HasItem(item))
		{
			return m_globalInventory.GetInventoryPos(item);
		}
		else
		{
			return base.GetInventoryPos(item);
		}
	}

	public uint GetInventoryItemCount(Item item)
	{
		return (uint)m_globalInventory.GetItemCount(item);
	}

	public void CountItemsByRarity(out int common, out int magic, out int rare, out int unique, out int quest, out int none, out int artefact)
	{
		m_globalInventory.CountItemsByRarity(out common, out magic, out rare, out unique, out quest, out none, out artefact);
	}

	public uint GetInventoryItemCount(string itemName)
	{
		// The name is resolved through Items.Instance to an Item before counting; an unknown name
		// gives 0.
		Item item = Items.Instance.GetItem(itemName, true);
		if (item != null)
		{
			return (uint)m_globalInventory.GetItemCount(item);
		}
		else
		{
			return 0u;
		}
	}
	#endregion

	#region Barks management
	public void Bark(int barkNumber)
	{
		// Both overloads forward to the BarkManager singleton.
		BarkManager.Instance.ShowBark(barkNumber);
	}

	public void Bark(BarkType bark)
	{
		BarkManager.Instance.ShowBark(bark);
	}

	#endregion

	#region Item management

	public void ClearGlobalInventory()
	{
		// Clears only the shared global inventory; the personal one is cleared separately below.
		if (m_globalInventory != null)
		{
			m_globalInventory.Clear();
		}
	}

	public void ClearPersonalInventory()
	{
		if (m_inventory != null)
		{
			m_inventory.Clear();
		}
	}

	#endregion

	#region Skill and talents

	public override void ChangeSkillSet(RPGActor.SkillSet newSkillSet)
	{
		// The base change comes first so listeners of skillRefresh see the new set.
		base.ChangeSkillSet(newSkillSet);
		if (skillRefresh != null)
			skillRefresh();
	}

	#endregion

	public override void SwitchToMeshVariation(int index)
	{
		// The base switch runs only while the player is enabled. While disabled, the mesh is moved
		// to first sibling and the animator controller is swapped directly.
		if (isEnabled)
		{
			base.SwitchToMeshVariation(index);
		}

		var mv = actorMeshVariations[index];

		if (mv.mesh != null)
		{
			if (!isEnabled)
			{
				mv.mesh.transform.SetAsFirstSibling();
				if (mv.controller != null)
				{
					animator.runtimeAnimatorController = mv.controller;
				}
			}
			// playerMeshBase follows the new mesh in both cases, so SwitchActor and MakeVisible
			// toggle the current variation.
			playerMeshBase = mv.mesh;
		}
		if (mv.avatar != null)
		{
			animator.avatar = mv.avatar;
		}
	}

	#region Barks
	public void ShowSilencedMsg()
	{
		// After a message is shown the timer is set to MaximumWaterDepth, and calls made while it
		// is above 0 show nothing.
		if (m_silenceMsgTimer <= 0)
		{
			InfobarController.Instance.AddInfobarText(this, GFLanguageManager.GetText(200802), GuiInfoBarText.TextType.Info);
			m_silenceMsgTimer = MaximumWaterDepth;
		}
	}
	public void ShowLowManaMsg()
	{
		if (m_lowManaMsgTimer <= 0)
		{
			InfobarController.Instance.AddInfobarText(this, GFLanguageManager.GetText(202835), GuiInfoBarText.TextType.Info);
			m_lowManaMsgTimer = MaximumWaterDepth;
		}
	}
	#endregion

	#region Skills
	public void UnlearnGift(GiftNode giftNode)
	{
		// Only the gift's level and flag are reset; its granted skills are removed elsewhere, e.g.
		// in ResetSkillsAndTalents.
		giftNode.skillLevel = 0;
		giftNode.learned = false;
	}

	public void LearnGift(GiftNode giftNode, RPGSkillHelper.SlotPosition slotPosition)
	{
		giftNode.learned = true;
		// skillLevel indexes the next skill, so the skill of the current level is at skillLevel -
		// 1. Example: three skills at level 1 removes skills[0], adds skills[1] and moves to level
		// 2.
		if (giftNode.skillLevel > 0)
		{
			var index = giftNode.skillLevel - 1;
			if (index < giftNode.skills.Count)
			{
				RemoveSkill(giftNode.skills[index]);
			}
		}

		if (giftNode.skillLevel < giftNode.skills.Count)
		{
			AddSkill(giftNode.skills[giftNode.skillLevel], slotPosition, giftNode.animationSpeed);
		}

		giftNode.skillLevel++;

		// Example: three skills at level 2 becomes level 3, which meets both conditions and sends
		// the SPECIALIST event, unless uniqueName is "devourer_meta".
		if (giftNode.skills.Count >= 3 && giftNode.skillLevel >= giftNode.skills.Count && uniqueName != "devourer_meta")
		{
			ShadowNetwork.SendEvent(ShadowNetwork.EventType.SPECIALIST, NetworkManager.EventValueOp.Add);
		}
		RegisterLearnGift(new GiftBase(giftNode.id, slotPosition));
	}

	public void ResetSkillsAndTalents()
	{
		// Skills are removed from a copy, so the loop is unaffected if RemoveSkill changes
		// skills.list.
		var _talentSkills = new List<RPGSkill>();
		foreach (var item in skills.list)
		{
			_talentSkills.Add(item.skill);
		}

		foreach (var item in _talentSkills)
		{
			RemoveSkill(item);
		}

		var skillLevelSum = 0;
		GiftNode gift = null;
		var giftsByCharacter = new Dictionary<int, int>();
		foreach (GiftBase giftBase in m_learnGift)
		{
			// Each gift's level is read before UnlearnGift sets it to 0. If the same gift appears
			// twice, the later reading is 0, and keeping the maximum holds the real level.
			gift = Game.Instance.GetGift(giftBase.idSkill);
			if (!giftsByCharacter.ContainsKey(gift.id))
			{
				giftsByCharacter.Add(gift.id, gift.skillLevel);
			}
			else
			{
				if (giftsByCharacter[gift.id] < gift.skillLevel)
				{
					giftsByCharacter[gift.id] = gift.skillLevel;
				}
			}
			UnlearnGift(gift);
		}

		foreach (var item in giftsByCharacter)
		{
			// Refunds 1 + 2 + … + level per gift, e.g. a gift at level 3 returns 6 points.
			for (var i = 1; i <= item.Value; i++)
			{
				skillLevelSum += i;
			}
		}
		skillPoints += skillLevelSum;
		m_storedTalents.Clear();
		m_learnGift.Clear();

		// The point taken here pays for relearning the first active gift into Slot1.
		skillPoints -= 1;

		LearnGift(Game.Instance.GetGift(Utils.ActualCharacterSlot(this), GuiGift.TreePosition.Active_1), RPGSkillHelper.SlotPosition.Slot1);

		if (skillRefresh != null)
			skillRefresh();
	}

	public void ResetAttributePoints()
	{
		int attributePointsSum = 0;
		attributePointsSum += rpgStrength.points;
		attributePointsSum += rpgAgility.points;
		attributePointsSum += rpgEndurance.points;
		attributePointsSum += rpgWillpower.points;

		rpgStrength.points = 0;
		rpgAgility.points = 0;
		rpgEndurance.points = 0;
		rpgWillpower.points = 0;

		attributePoints += attributePointsSum;

		// The pool is raised to at least the points granted by past levels. Example: 5 points per
		// level at level 4 gives a floor of 15, so 2 free plus 10 refunded becomes 15.
		var attributesLevelThreshold = GameStats.attributePointsPerLevel * (level - 1);
		if (attributePoints < attributesLevelThreshold)
		{
			attributePoints = attributesLevelThreshold;
		}
	}
	#endregion

	public void MakeVisible(bool visible)
	{
		// Toggles only the mesh root; lights, collider and markers are left as they are.
		playerMeshBase.SetActive(visible);
	}

	public override void AddMana(float value)
	{
		// A negative value is spent through SpendMana instead, so the record-mode block and the
		// lower bound of 0 apply.
		if (value < 0)
		{
			SpendMana(-value);
			return;
		}

		mana += value;
		mana = Mathf.Min(maximumMana, mana);
	}

	/// <summary>
	/// Spends mana (can not drop below 0)
	/// </summary>
	public override void SpendMana(float value, bool showDamageText = false)
	{
		// blocking all mana speding in record
		if (Game.gameType == Game.GAME_TYPE.RECORD)
			return;

		// Zero or negative values leave mana unchanged.
		if (value > 0f)
		{
			mana -= value;
			mana = Mathf.Max(0, mana);
		}

		if (showDamageText)
		{
			string text = Mathf.CeilToInt(value).ToString();
		}
	}

	public override void SetMana(float value)
	{
		// Clamped to maximumMana only.
		mana = value;
		mana = Mathf.Min(maximumMana, mana);
	}

	public override void SetMaterialRecursive(Material material, bool changeTexture)
	{
		base.SetMaterialRecursive(material, changeTexture);

		if (m_mainhandModel)
		{
			Renderer mainhandRenderer = m_mainhandModel.GetComponent<Renderer>();
			// Assigning sharedMaterial puts the given material on the renderer without creating a
			// per-renderer copy.
			mainhandRenderer.sharedMaterial = material;
		}

		if (m_offhandModel)
		{
			Renderer offhandRenderer = m_offhandModel.GetComponent<Renderer>();
			offhandRenderer.sharedMaterial = material;
		}
	}

	public void CalculateStatsForItems(HashSet<Item> items, bool excludeCurrentSlotType = false)
	{
		// One slot per item, in the set's enumeration order.
		List<Item.Slot> slots = new List<Item.Slot>();
		foreach (Item item in items)
		{
			slots.Add(item.slotType);
		}

		CalculateStatsForItems(items, slots, excludeCurrentSlotType);
	}

	public void CalculateStatsForItems(HashSet<Item> items, List<Item.Slot> slots, bool excludeCurrentSlotType = false)
	{
		// Life and rage are kept as fractions, capped at 1, across the stat reset. Example: 50 of
		// 100 life is 0.5, so a new maximum of 120 gives 60.
		float currentLifeRatio = Mathf.Min((life / maximumLife), 1f);
		float currentRageRatio = Mathf.Min((rage / maximumRage), 1f);

		ResetRPGStatus();

		_PrepareEffectsForIterationForItems(items, excludeCurrentSlotType, slots);

		// The iteration array ends at its first null entry. Effects are ticked in two passes, with
		// 16 and then 1 as the third argument.
		for (int i = 0; i < m_effectsIteration.Length; i++)
		{
			if (m_effectsIteration[i] == null)
			{
				break;
			}

			RPGEffectStatus it = m_effectsIteration[i];
			it.effect.Tick(this, it, 16);
		}
		for (int i = 0; i < m_effectsIteration.Length; i++)
		{
			if (m_effectsIteration[i] == null)
			{
				break;
			}

			RPGEffectStatus it = m_effectsIteration[i];
			it.effect.Tick(this, it, 1);
		}

		// Cleared before life and rage are restored, once both passes are done.
		_ClearEffectsForIteration();

		life = maximumLife * currentLifeRatio;
		rage = maximumRage * currentRageRatio;
	}

	public override void SpawnBodyFXs()
	{
		base.SpawnBodyFXs();
		// Base body effects are spawned, then the mesh is hidden again if the player is disabled.
		if (!isEnabled)
		{
			if (playerMeshBase && playerMeshBase.activeSelf)
			{
				playerMeshBase.SetActive(false);
			}
		}
	}

	public void PushActorAttribIgnores()
	{
	}
	public void PopActorAttribIgnores()
	{
	}

	public void DoJumpAttack()
	{
		// Without a target no jump attack starts.
		if (target != null)
		{
			_jumpAttack = true;
			SetAttackMoveSpeedMulti(jumpToSpeed);

			Vector3 dir = target.transform.position - transform.position;
			dir.y = 0;
			dir.Normalize();

			// The plane is vertical, faces back toward the player and sits 0.75 of attack range
			// short of the target. Example: player at 0, target at (10,0,0), range 4 gives a point
			// at (7,0,0) with normal (-1,0,0).
			_jumpAttackPlane = new Plane(-dir, target.transform.position - dir * attackRange * 0.75f);
		}
	}

	public AttackAnimState GetAttackAnimState()
	{
		// None without an attack sequence or animator.
		if (!m_attackSequence || bwu == null)
		{
			return AttackAnimState.None;
		}

		if (!isAttacking)
		{
			// After an attack, the state stays InAttack for 0.2 s after the last fire event, then
			// turns to PostAttack.
			if (Time.time - _lastFireEventTime > 0.2f)
			{
				return AttackAnimState.PostAttack;
			}
			return AttackAnimState.InAttack;
		}

		var animState = bwu.GetCurrentAnimatorStateInfo(0);
		// Only the fraction of normalizedTime counts, so looping clips restart their phase, e.g.
		// 2.3 gives 0.3.
		float phase = animState.normalizedTime % 1f;
		if (phase < AttackAnimTurnLockPercent)
		{
			return AttackAnimState.PreAttack;
		}

		return AttackAnimState.InAttack;
	}

	public float GetPreAttackFactor()
	{
		if (!m_attackSequence || bwu == null || !isAttacking)
		{
			return 0f;
		}

		var animState = bwu.GetCurrentAnimatorStateInfo(0);
		float phase = animState.normalizedTime % 1f;
		// Rises from 0 to 1 across the turn-lock part of the clip, e.g. lock 0.4 and phase 0.2
		// give 0.5, and any phase past the lock gives 1.
		return Mathf.Clamp01(phase / AttackAnimTurnLockPercent);
	}

	/// <summary>
	/// This function sets weapon visible by forcing default weapon model on slot.
	/// </summary>
	/// <param name="slot"></param>
	public void ForceDefaultItemModel(Item.Slot slot)
	{
		// The last equipped item found in the slot is used; with none, nothing changes.
		Item item = null;
		Item[] items = GetInventoryBySlot(slot);
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i] && items[i].equipped)
			{
				item = items[i];
			}
		}

		if (item)
		{
			SetVisibleItemModel(item, slot, false);
		}
	}

	public void RefreshItemModel(Item.Slot slot)
	{
		// Same search as ForceDefaultItemModel, but it passes true to SetVisibleItemModel.
		Item item = null;
		Item[] items = GetInventoryBySlot(slot);
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i] && items[i].equipped)
			{
				item = items[i];
			}
		}

		if (item)
		{
			SetVisibleItemModel(item, slot, true);
		}
	}

	public void SetWeaponModelsEnabled(bool enabled)
	{
		// Each weapon model is toggled only if it exists.
		if (m_mainhandModel != null)
		{
			m_mainhandModel.SetActive(enabled);
		}
		if (m_offhandModel != null)
		{
			m_offhandModel.SetActive(enabled);
		}
	}

	public void RecieveSharedRpgEffects()
	{
		var dp = Game.dreamPlayer;
		if (dp != null)
		{
			// Each shared effect from the dream player is added again with its remaining time as
			// duration, its original obtained time and source, and the
			// givenByAddedActorAllPuppetsEffect flag.
			var effectList = dp.GetSharedRpgEffects();
			if (effectList != null && effectList.Count > 0)
			{
				for (int i = 0; i < effectList.Count; i++)
				{
					var tempEff = new RPGEffect();

					tempEff = effectList[i].effect;
					tempEff.duration = effectList[i].timeLeft;
					tempEff.timeObtainedOverride = effectList[i].timeObtained;
					tempEff.givenByAddedActorAllPuppetsEffect = true;
					AddRPGEffect(tempEff, effectList[i].source);
				}
			}
		}
	}

	public void JunkItem(IItem item)
	{
		// Adds the item to the junk list; RemoveInventoryBySlot also takes it off that list.
		_globalJunkInventory.AddItem(item);
	}

	public bool UnjunkItem(IItem item)
	{

		// Passes on RemoveItem's result, false when the item was not in the junk list.
		if (_globalJunkInventory.RemoveItem(item))
		{
			return true;
		}
		return false;
	}

	public IItem[] UnjunkAllItems()
	{
		// Empties the junk list and returns the removed items.
		return _globalJunkInventory.RemoveAllItems();

	}

	public IItem[] GetJunkItems()
	{
		return _globalJunkInventory.GetItems();
	}

	public bool HasJunkItems()
	{
		// True only when the junk list has at least one item.
		return _globalJunkInventory.GetItems().Length > 0;
	}
}
