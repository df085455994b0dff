/*
 * Moves a highlight between skill slots with a gamepad and swaps skills between neighbouring
 * slots. Each SkillSlotHolder links a slot to its left, right, up and down neighbours. Update
 * follows those links from stick or d-pad input, paced by the required ScrollTimer, and calls
 * SelectSlot, DeselectSlot and the public callbacks. SetIsSelected enters or leaves this mode;
 * Update does nothing until a slot is selected.
 */
using Gui.Scroll;
using System.Collections.Generic;
using UnityEngine;

namespace Gui.Windows
{
	[RequireComponent(typeof(ScrollTimer))]
	public class SkillSlotsSelector : MonoBehaviour
	{
		[System.Serializable]
		public class SkillSlotHolder
		{
			public SkillSlot skillSlot;
			public SkillSlot slotOnLeft;
			public SkillSlot slotOnRight;
			public SkillSlot slotOnUp;
			public SkillSlot slotOnDown;
		}

		[SerializeField]
		private List<SkillSlotHolder> m_skillSlotHolders;
		public delegate void OnSlot(SkillSlot slot);
		public OnSlot OnSlotSelected;
		public OnSlot OnSlotDeselected;

		private SkillSlotHolder m_selectedSlotHolder;
		private bool m_isSlotSelected;
		private bool m_canGoDown;
		private bool m_canSwapSlots = true;
		private ScrollTimer m_scrollTimer;




		private void Awake()
		{
			m_scrollTimer = GetComponent<ScrollTimer>();
		}

		private void Update()
		{
			// This is cleared every frame, so CanGoDown is true only in a frame where a down press
			// found no slot below.
			m_canGoDown = false;
			if(m_isSlotSelected == false || m_selectedSlotHolder == null || m_selectedSlotHolder.skillSlot == null)
				return;

			if(VInput.lastActiveDevice == VInput.InputDevice.Gamepad && !MessageBox.visible)
			{
				SkillSlotHolder old = m_selectedSlotHolder;
				SkillSlotHolder next = null;
				// direction stays -1 when there is no input or the pressed side has no link; 0 to
				// 3 mean left, right, up and down.
				int direction = -1;
				// Stick axes count from 0.2: a value of 0.15 is ignored, while 0.3 acts like a
				// d-pad press.
				float analogLimit = 0.2f;

				if(VInput.GuiLSLeft.Value >= analogLimit || VInput.GuiLeft.IsPressed)
				{
					if(m_selectedSlotHolder.slotOnLeft != null)
					{
						var holder = GetHolder(m_selectedSlotHolder.slotOnLeft);
						if(holder != null)
							next = holder;
						direction = 0;
					}
				}
				else if(VInput.GuiLSRight.Value >= analogLimit || VInput.GuiRight.IsPressed)
				{
					if(m_selectedSlotHolder.slotOnRight != null)
					{
						var holder = GetHolder(m_selectedSlotHolder.slotOnRight);
						if(holder != null)
							next = holder;
						direction = 1;
					}
				}
				else if(VInput.GuiLSUp.Value >= analogLimit || VInput.GuiUp.IsPressed)
				{
					if(m_selectedSlotHolder.slotOnUp != null)
					{
						var holder = GetHolder(m_selectedSlotHolder.slotOnUp);
						if(holder != null)
							next = holder;
						direction = 2;
					}
				}
				else if(VInput.GuiLSDown.Value >= analogLimit || VInput.GuiDown.IsPressed)
				{
					if(m_selectedSlotHolder.slotOnDown != null)
					{
						var holder = GetHolder(m_selectedSlotHolder.slotOnDown);
						if(holder != null)
							next = holder;
						direction = 3;
					}
					else
					{
						m_canGoDown = true;
					}
				}
				
				// The timer decides whether this frame may move; when it refuses, a pending down
				// exit is dropped too.
				if(m_scrollTimer.NextSelect(direction))
				{
					if(next != null)
						m_selectedSlotHolder = next;
				}
				else if(m_canGoDown)
				{
					m_canGoDown = false;
				}

				var toShow = m_selectedSlotHolder;
				if(old != m_selectedSlotHolder)
				{
					// After a move, the swap below acts on the slot that was selected before it,
					// since one press can both navigate and swap.
					toShow = old;
					if(old.skillSlot != null)
					{
						old.skillSlot.DeselectSlot();
						if(OnSlotDeselected != null)
							OnSlotDeselected(old.skillSlot);
					}
					if(m_selectedSlotHolder.skillSlot != null)
					{
						m_selectedSlotHolder.skillSlot.SelectSlot();
						if(OnSlotSelected != null)
							OnSlotSelected(m_selectedSlotHolder.skillSlot);
					}
				}

				// -- swap --

				if(GuiMain.Instance && m_canSwapSlots && VInput.GuiEnableSkillSwap.IsPressed)
				{
					// Swapping needs the swap input held plus an edge: the stick crossing 0.2 this
					// frame, or a d-pad press. Each assignment runs only if that side holds a
					// node, so an empty neighbour only receives the selected skill.
					if((VInput.GuiLSLeft.Value >= analogLimit && VInput.GuiLSLeft.LastValue < analogLimit) || VInput.GuiLeft.WasPressed)
					{
						if(toShow != null && toShow.skillSlot != null && toShow.slotOnLeft != null)
						{
							var cornerGift = toShow.slotOnLeft.GiftNode;
							var selectedGift = toShow.skillSlot.GiftNode;

							if(selectedGift)
								GuiMain.Instance.skillTree.AssignSkillToSlot(selectedGift,
									toShow.slotOnLeft.SlotPosition);
							if(cornerGift)
								GuiMain.Instance.skillTree.AssignSkillToSlot(cornerGift,
									toShow.skillSlot.SlotPosition);
						}
					}
					else if((VInput.GuiLSRight.Value >= analogLimit && VInput.GuiLSRight.LastValue < analogLimit) || VInput.GuiRight.WasPressed)
					{
						if(toShow != null && toShow.skillSlot != null && toShow.slotOnRight != null)
						{
							var cornerGift = toShow.slotOnRight.GiftNode;
							var selectedGift = toShow.skillSlot.GiftNode;

							if(selectedGift)
								GuiMain.Instance.skillTree.AssignSkillToSlot(selectedGift,
									toShow.slotOnRight.SlotPosition);
							if(cornerGift)
								GuiMain.Instance.skillTree.AssignSkillToSlot(cornerGift,
									toShow.skillSlot.SlotPosition);
						}
					}
				}
			}
		}




		public void SetIsSelected(bool selected)
		{
			if(selected)
			{
				if(m_isSlotSelected)
					return;

				// Entering again keeps the last selected holder; only on first entry is the first
				// holder with a slot used.
				if(m_selectedSlotHolder == null)
				{
					for(int i = 0; i < m_skillSlotHolders.Count; i++)
					{
						if(m_skillSlotHolders[i].skillSlot != null)
						{
							m_selectedSlotHolder = m_skillSlotHolders[i];
							break;
						}
					}
				}

				if(m_selectedSlotHolder != null)
				{
					m_isSlotSelected = true;
					m_selectedSlotHolder.skillSlot.SelectSlot();
					if(OnSlotSelected != null)
						OnSlotSelected(m_selectedSlotHolder.skillSlot);
				}

				// Starts the timer's first-threshold delay, so the first move after entering has
				// to wait.
				m_scrollTimer.MakeDelay(ScrollTimer.ScrollThreshold.FirstThreshold);
			}
			else
			{
				if(!m_isSlotSelected)
					return;

				if(m_selectedSlotHolder != null)
				{
					if(m_selectedSlotHolder.skillSlot != null)
					{
						m_selectedSlotHolder.skillSlot.DeselectSlot();
						if(OnSlotDeselected != null)
							OnSlotDeselected(m_selectedSlotHolder.skillSlot);
					}
				}

				m_isSlotSelected = false;
			}
			// Swapping is re-enabled only on a real enter or leave, because the early returns skip
			// this line.
			SetSwapSlotsEnabled(true);
		}

		public void SetSwapSlotsEnabled(bool enabled)
		{
			m_canSwapSlots = enabled;
		}

		/// <summary>
		/// Linear search by slot reference; a null list, null entries and slots not in the list all
		/// give null.
		/// </summary>
		public SkillSlotHolder GetHolder(SkillSlot slot)
		{
			if(m_skillSlotHolders == null)
				return null;

			for(int i = 0; i < m_skillSlotHolders.Count; i++)
			{
				var holder = m_skillSlotHolders[i];
				if(holder != null && holder.skillSlot != null)
				{
					if(holder.skillSlot == slot)
						return holder;
				}
			}
			return null;
		}

		public void RefreshAll()
		{
			for(int i = 0; i < m_skillSlotHolders.Count; i++)
			{
				var holder = m_skillSlotHolders[i];
				if(holder != null && holder.skillSlot != null)
					holder.skillSlot.RefreshThisSlot();
			}
		}




		public bool IsSlotSelected
		{
			get
			{
				return m_isSlotSelected;
			}
		}

		public SkillSlot SelectedSlot
		{
			get
			{
				return (m_selectedSlotHolder == null) ? null : m_selectedSlotHolder.skillSlot;
			}
		}

		public bool CanGoDown
		{
			get
			{
				return m_canGoDown;
			}
		}
	}
}
