/*
 * Shows one skill-tree node as a scroller element, with a plus button and drag support. OnSet
 * fills the icon, lock, tint, assigned badge, name and level text from the GiftNode in
 * HolderContent, using the player's level and equipped slots. OnSelect and OnDeselect toggle the
 * highlight and the plus button, which only selection can reveal. A plus click asks the skill tree
 * in GuiMain to assign a skill point, and dragging hands the node to drop targets. Content that is
 * not a GiftNode is ignored by the set and select paths.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Gui.Scroll;

namespace Gui.Windows
{
	public class SkillElement : AScrollerElement
	{
		[SerializeField]
		private Image m_iconImage;
		[SerializeField]
		private Image m_iconLockImage;
		[SerializeField]
		private Image m_iconAssignedImage;
		[SerializeField]
		private Image m_iconBlackTintImage;
		[SerializeField]
		private Image m_iconSelectorImage;
		
		[Space]
		[SerializeField]
		private Image m_bgSelectorImage;
		
		[Space]
		[SerializeField]
		private Text m_skillNameText;
		[SerializeField]
		private Text m_skillLevelText;
		[SerializeField]
		private GuiColor m_textsSelectedColor;
		[SerializeField]
		private GuiColor m_textsDefaultColor;
		
		[Space]
		[SerializeField]
		private Image m_increaseImage;
		[SerializeField]
		private Sprite m_increaseDefaultSprite;
		[SerializeField]
		private Sprite m_increaseHoverSprite;
		[SerializeField]
		private ManualMouseSelectorNoRay m_increaseSelector;

		[Space]
		[SerializeField]
		private DragAndDropObject m_dragObject;




		protected override void Awake()
		{
			base.Awake();

			SetSelectedGraphics(false);
		}

		private void OnEnable()
		{
			// Each handler is removed before it is added, so repeated enables never stack
			// duplicate subscriptions.
			m_increaseSelector.OnClick -= PlusClick;
			m_increaseSelector.OnClick += PlusClick;
			m_increaseSelector.OnPointerEnter -= PlusEnter;
			m_increaseSelector.OnPointerEnter += PlusEnter;
			m_increaseSelector.OnPointerExit -= PlusExit;
			m_increaseSelector.OnPointerExit += PlusExit;

			if(m_dragObject)
			{
				// The callback returns what gets dragged, or null to refuse the drag: nothing
				// while a message box is up, a GiftNode only once learned, and any other content
				// as it is.
				m_dragObject.OnDrag(delegate ()
				{
					if(MessageBox.visible)
						return null;

					if(HolderContent is GiftNode)
					{
						// Only skillNodes
						var node = HolderContent as GiftNode;
						if(node.learned)
							return node;
						else
							return null;
					}
					else
					{
						return HolderContent;
					}
				});
				m_dragObject.OnEndDrag(delegate()
				{
				});
			}
		}

		private void OnDisable()
		{
			m_increaseSelector.OnClick -= PlusClick;
			m_increaseSelector.OnPointerEnter -= PlusEnter;
			m_increaseSelector.OnPointerExit -= PlusExit;
		}

		/// <summary>
		/// Only the left button assigns; non-GiftNode content reaches AssignSkillPoint as null
		/// through the cast.
		/// </summary>
		private void PlusClick(PointerEventData.InputButton buttonPressed)
		{
			if(buttonPressed != PointerEventData.InputButton.Left)
				return;

			if(GuiMain.Instance)
				GuiMain.Instance.skillTree.AssignSkillPoint(HolderContent as GiftNode);
		}

		/// <summary>
		/// Hovering swaps in the hover sprite and PlusExit restores the default; each does nothing
		/// if its sprite is unassigned.
		/// </summary>
		private void PlusEnter()
		{
			if(m_increaseImage && m_increaseHoverSprite)
				m_increaseImage.sprite = m_increaseHoverSprite;
		}

		private void PlusExit()
		{
			if(m_increaseImage && m_increaseDefaultSprite)
				m_increaseImage.sprite = m_increaseDefaultSprite;
		}

		private void SetSelectedGraphics(bool selected)
		{
			if(m_iconSelectorImage)
				m_iconSelectorImage.gameObject.SetActive(selected);
			if(m_bgSelectorImage)
				m_bgSelectorImage.gameObject.SetActive(selected);

			if(m_skillNameText)
				m_skillNameText.color = selected ? m_textsSelectedColor : m_textsDefaultColor;
			if(m_skillLevelText)
				m_skillLevelText.color = selected ? m_textsSelectedColor : m_textsDefaultColor;
		}

		/// <summary>
		/// Looks up the skill variant for the current level in the three player slots. The index is
		/// skillLevel minus one, clamped at zero: level 3 reads skills[2], and level 0 still reads
		/// skills[0].
		/// </summary>
		private bool IsSkillActive(GiftNode node)
		{
			RPGSkill skill = node.skills[Mathf.Max(node.skillLevel - 1, 0)];
			bool active = false;
			if(Game.player.GetSkill(Game.player.skillSet, RPGSkillHelper.SlotPosition.Slot1) == skill)
				active = true;
			if(active == false)
			if(Game.player.GetSkill(Game.player.skillSet, RPGSkillHelper.SlotPosition.Slot2) == skill)
				active = true;
			if(active == false)
			if(Game.player.GetSkill(Game.player.skillSet, RPGSkillHelper.SlotPosition.Slot3) == skill)
				active = true;
			return active;
		}




		protected override void OnSet()
		{
			if((HolderContent is GiftNode) == false)
				return;
			
			GiftNode node = HolderContent as GiftNode;
			if(node.skills == null)
				return;

			if(!Game.player)
				return;


			// we want to lock the nodes that the player has not yet gained the required level for
			bool unlocked = (node.skillRequiredLevel[0] <= Game.player.level);
			// Unlocking checks only skillRequiredLevel[0], the requirement of the node's first
			// level.
			bool active = IsSkillActive(node);


			if(m_iconImage)
			{
				// The icon always comes from the first variant; unlearned nodes get the grayscale
				// material, and learned ones have it cleared.
				m_iconImage.sprite = node.skills.Count > 0 ? node.skills[0].icon : null;
				if(GuiResources.Instance)
					m_iconImage.material = (node.learned ? null : GuiResources.Instance.material_grayscale);
			}

			if(m_iconLockImage)
				m_iconLockImage.gameObject.SetActive(!unlocked);
			if(m_iconBlackTintImage)
				m_iconBlackTintImage.gameObject.SetActive(!unlocked);

			if(m_iconSelectorImage)
			{
				Color c = m_iconSelectorImage.color;
				c.a = unlocked ? 1f : 0.2f;
				m_iconSelectorImage.color = c;
			}


			if(m_iconAssignedImage)
			{
				m_iconAssignedImage.gameObject.SetActive(active);
			}



			if(m_skillNameText)
			{
				m_skillNameText.text = node.displayName.text;
			}

			if(m_skillLevelText)
			{
				// Level 0 hides the text; otherwise it shows a localized label and the level, plus
				// a second localized tag in the equipped colour when the skill is in a slot.
				if(node.skillLevel > 0)
				{
					m_skillLevelText.gameObject.SetActive(true);
					if(active)
						m_skillLevelText.text = string.Format(GFLanguageManager.GetText(90068) + " {0}  {1}", node.skillLevel, Utils.Color(GFLanguageManager.GetText(200010), ColorsConfig.GuiColors.ITEM_EQUIPPED));
					else
						m_skillLevelText.text = string.Format(GFLanguageManager.GetText(90068) + " {0}", node.skillLevel);
				}
				else
				{
					m_skillLevelText.gameObject.SetActive(false);
				}
			}



			// Binding new content always resets the element to unselected, with the plus button
			// hidden.
			SetSelectedGraphics(false);

			if(m_increaseImage)
			{
				m_increaseImage.gameObject.SetActive(false);
			}
		}



		protected override void OnSelect()
		{
			if((HolderContent is GiftNode) == false)
				return;
			
			GiftNode node = HolderContent as GiftNode;
			if(node.skills == null)
				return;

			if(!Game.player)
				return;


			SetSelectedGraphics(true);

			if(m_increaseImage)
			{
				// The plus button stays hidden while a gamepad was the last input device, even if
				// a point could be spent.
				bool usingController = VInput.lastActiveDevice == VInput.InputDevice.Gamepad;
				// determining if the UI skill can be assigned a skill point
				bool verifyPoints = ((node.skillLevel + 1) <= Game.player.skillPoints);
				// verifying skillLevel < amount of versions of the skillNode, making sure that if the playerLevel can meet the requirements for leveling up
				bool verifyPlayerlevel = (node.skillLevel < node.skills.Count && (node.skillRequiredLevel[node.skillLevel] <= Game.player.level));



				// Example: at skillLevel 2 the player needs at least 3 points and
				// skillRequiredLevel[2] must be met; at skillLevel 3 with 3 variants the count
				// check fails first, so that index is never read.
				m_increaseImage.gameObject.SetActive(verifyPoints && verifyPlayerlevel && !usingController);
			}
		}

		protected override void OnDeselect()
		{
			if((HolderContent is GiftNode) == false)
				return;
			
			GiftNode node = HolderContent as GiftNode;

			SetSelectedGraphics(false);

			if(m_increaseImage)
			{
				m_increaseImage.gameObject.SetActive(false);
			}
		}
	}
}
