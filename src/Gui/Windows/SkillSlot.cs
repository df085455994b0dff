/*
 * One equip slot bound to a fixed RPGSkillHelper slot position. RefreshThisSlot reads the player's
 * skill in that slot, maps it back to its GiftNode and shows its icon. Drag-and-drop callbacks
 * preview a hovered node's icon, assign it through the skill tree on drop, and refresh. Pointer
 * enter and exit toggle the highlight and show the node's popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gui.Windows
{
	public class SkillSlot : MonoBehaviour
	{
		[SerializeField]
		private ManualMouseSelector m_mouseSelector;
		[SerializeField]
		private RPGSkillHelper.SlotPosition m_slotPosition;
		[SerializeField]
		private Image m_iconImage;
		[SerializeField]
		private Image m_iconSelectorImage;

		[SerializeField]
		private DragAndDropTarget m_dropTarget;
		[SerializeField]
		private DragAndDropObject m_dragObject;

		private bool m_isSelected;
		private GiftNode m_currentNode;



		private void Awake()
		{
			SetSelectedGraphics(false);

			// Only a GiftNode different from the current one is accepted; OnDrop refuses the same
			// node again.
			m_dropTarget.OnEnter(delegate(object content) 
			{
				return (content is GiftNode) && ((GiftNode)(content) != m_currentNode);
			});
			m_dropTarget.OnImageArrive(delegate (object content)
			{
				if(content is GiftNode == false)
					return;
				
				GiftNode node = content as GiftNode;
				if(node.skills.Count > 0)
					SetIcon(node.skills[0].icon);
			});
			// Leaving without a drop restores the icon that OnImageArrive overwrote as a preview.
			m_dropTarget.OnExit(delegate()
			{
				RefreshThisSlot();
			});
			m_dropTarget.OnDrop(delegate(object content)
			{
				if(content is GiftNode == false)
					return false;

				GiftNode node = content as GiftNode;
				if(node == m_currentNode)
					return false;

				AssignToThisSlot(node);
				return true;
			});


			// Dragging out offers the current node; this is null for an empty slot or while a
			// message box is visible.
			m_dragObject.OnDrag(delegate ()
			{
				if(MessageBox.visible)
					return null;
				
				return m_currentNode;
			});
		}

		private void OnEnable()
		{
			if(m_mouseSelector)
			{
				m_mouseSelector.OnPointerEnter -= SelectSlot;
				m_mouseSelector.OnPointerEnter += SelectSlot;
				m_mouseSelector.OnPointerExit -= DeselectSlot;
				m_mouseSelector.OnPointerExit += DeselectSlot;
			}
		}

		private void OnDisable()
		{
			if(m_mouseSelector)
			{
				m_mouseSelector.OnPointerEnter -= SelectSlot;
				m_mouseSelector.OnPointerExit -= DeselectSlot;
			}
		}

		private void AssignToThisSlot(GiftNode node)
		{
			if(node == null)
				return;

			if(GuiMain.Instance)
				GuiMain.Instance.skillTree.AssignSkillToSlot(node, m_slotPosition);
			
			RefreshThisSlot();
		}

		public void RefreshThisSlot()
		{
			if(!Game.Instance || !Game.player)
				return;

			RPGSkill skill = Game.player.GetSkill(Game.player.skillSet, m_slotPosition);

			// A null skill clears m_currentNode, so the icon is hidden below.
			m_currentNode = skill ? Game.Instance.GetGift(skill) : null;

			if(m_currentNode)
			{
				// A node without skills returns here, keeping the old icon and skipping the popup
				// refresh.
				if(m_currentNode.skills == null || m_currentNode.skills.Count == 0)
					return;

				SetIcon(m_currentNode.skills[0].icon);
			}
			else
			{
				SetIcon(null);
			}

			// While hovered, the popup is shown again so it follows a newly assigned node.
			if(m_isSelected && m_currentNode)
			{
				GuiPopUpManager.ShowPopUpGift(m_currentNode);
			}
		}

		public void SetIcon(Sprite icon)
		{
			if(m_iconImage)
			{
				m_iconImage.sprite = icon;
				m_iconImage.gameObject.SetActive(icon != null);
			}
		}

		public void SetSelectedGraphics(bool enabled)
		{
			if(m_iconSelectorImage)
				m_iconSelectorImage.gameObject.SetActive(enabled);
		}

		public void SelectSlot()
		{
			if(m_isSelected)
				return;
			
			SetSelectedGraphics(true);
			m_isSelected = true;

			// show related gift
			if(m_currentNode)
			{
				GuiPopUpManager.ShowPopUpGift(m_currentNode);
			}
		}

		public void DeselectSlot()
		{
			if(!m_isSelected)
				return;

			SetSelectedGraphics(false);
			m_isSelected = false;
		}



		public bool Interactable
		{
			set
			{
				m_mouseSelector.Interactable = value;
			}
		}

		public GiftNode GiftNode
		{
			get
			{
				return m_currentNode;
			}
		}

		public RPGSkillHelper.SlotPosition SlotPosition
		{
			get
			{
				return m_slotPosition;
			}
		}
	}
}
