/*
 * Shows a picked-item message whose row can be clicked to jump to that content. Update watches
 * pickedContent for changes and allows interaction only when the content is an Item or a string.
 * Pointer enter and exit toggle a hover background. A left click opens the books view for books
 * and notes, the inventory at the item's slot for other items, or the gem slot with the essence
 * for string content. Start hooks the selector events and OnDestroy unhooks them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PickedItemMessage : MonoBehaviour
{
	public enum PickedItemColor : int
	{
		gray = 0,
		green,
		red,
		none
	}
	
	public Text line1, line2, line3;
	public Image icon, iconBackground;
	
	public RectTransform rec_line1_ico, rec_line2_ico, rec_line3_ico;
	
	public Image background;
	public Image itemAttackImage;
	public Image itemArmorImage;
	public Image itemHealthImage;
	public Sprite itemAttackDefault;
	public Sprite itemAttackBetter;
	public Sprite itemAttackWorse;
	public Sprite itemArmorDefault;
	public Sprite itemArmorBetter;
	public Sprite itemArmorWorse;
	public Sprite itemHealthDefault;
	public Sprite itemHealthBetter;
	public Sprite itemHealthWorse;
	public Sprite itemEmpty;
	
	public object pickedContent;
	public Text requiredLevelText;

	[SerializeField] Gui.ManualMouseSelector selector;
	[SerializeField] Image selectorBackground;

	/// <summary>
	/// Caches whether pickedContent is usable and the last value checked, so the type test runs
	/// only when the reference changes. The comparison is by reference, so a different string with
	/// the same text still counts as a change.
	/// </summary>
	bool pickedContentIsValid;//do once
	object lastPickedContent;//do once

        void OnEnable()
        {
		#region click-handling
		if(selectorBackground)
			selectorBackground.gameObject.SetActive(false);

		// Each enable starts with the hover effect hidden and clicks turned off; Update turns
		// clicks on again when it sees a valid new value.
		if(selector)//disable interactions by default
			selector.Interactable = false;
		#endregion
	}

	void Start()
	{
		#region click-handling
		if(selector)
		{
			Gui.ManualMouseSelector _selector = selector;

			// Removing before adding keeps each handler attached at most once, even if Start runs
			// its hooks on a selector that already has them.
			_selector.OnPointerEnter -= PointerEnter;
			_selector.OnPointerEnter += PointerEnter;

			_selector.OnPointerExit -= PointerExit;
			_selector.OnPointerExit += PointerExit;

			_selector.OnClick -= PointerClick;
			_selector.OnClick += PointerClick;
		}
		#endregion
	}

	void OnDestroy()
	{
		#region click-handling
		if(selector)
		{
			Gui.ManualMouseSelector _selector = selector;
			_selector.OnPointerEnter -= PointerEnter;
			_selector.OnPointerExit -= PointerExit;
			_selector.OnClick -= PointerClick;
		}
		#endregion
	}

        void Update()
        {
		//do once
		if(lastPickedContent != pickedContent)
		{
			// Null fails both type tests, so clearing pickedContent turns interaction off on the
			// next frame.
			pickedContentIsValid = ((pickedContent is Item) || (pickedContent is string));

			#region click-handling
			if(selector)//disable interactions if there is no valid picked content
				selector.Interactable = pickedContentIsValid;

			// Hides the hover background only when the content became invalid, so a pointer
			// already over a valid row keeps its effect.
			if(!pickedContentIsValid && selectorBackground)//also hide the over effect
				selectorBackground.gameObject.SetActive(false);
			#endregion

			lastPickedContent = pickedContent;
		}
        }

	void PointerEnter()
	{
		if(!pickedContentIsValid)
			return;

		#region click-handling
		if(selectorBackground)
			selectorBackground.gameObject.SetActive(true);
		#endregion
	}

	void PointerExit()
	{
		#region click-handling
		if(selectorBackground)
			selectorBackground.gameObject.SetActive(false);
		#endregion
	}

	void PointerClick(PointerEventData.InputButton buttonPressed)
	{
		// Only the left button acts; other buttons and invalid content are ignored before GuiMain
		// is touched.
		if(buttonPressed != PointerEventData.InputButton.Left)
			return;

		if(!pickedContentIsValid)
			return;

		if(!GuiMain.Instance)
			return;

		if(pickedContent is Item)
		{
			Item item = pickedContent as Item;
			switch(item.itemType)
			{
				// Books and notes share one path and are located by the item's name.
				case Item.ItemType.BOOK://show the book if we pick a book
				case Item.ItemType.NOTE:
					GuiMain.Instance.SetBooksEnable(true);
					if(GuiMain.Instance.books)
						GuiMain.Instance.books.FindAndSelectBookByNameId(item.name, true);
					break;

				default:
					GuiMain.Instance.ActivateInventory();
					if(GuiInventory.Instance)
					{
						GuiInventory.Instance.SubmitSlot(item.slotType, true);
						if(GuiBackpack.Instance && Game.player)
						{
							// SetVisibility is called only when the backpack is not showing
							// everything and the player cannot equip this item type.
							if(!GuiBackpack.Instance.visibleAll && !Game.player.CanEquipItemType(item))
								GuiInventory.Instance.SetVisibility();
						}
						
						GuiInventory.Instance.FindAndSelectItem(item, true);

						if(GuiSlots.Instance)
						{
							// Both fields are set after FindAndSelectItem, recording the item's
							// slot for GuiSlots.
							GuiSlots.Instance.lastSelectedItemSlot = item.slotType;
							GuiSlots.Instance.ignoreSelectItemSlot = true;
						}
					}
					break;
			}
		}
		else if(pickedContent is string)
		{
			string essenceID = pickedContent as string;

			//handle null or empty strings as 'no essence type'
			if(string.IsNullOrEmpty(pickedContent as string))
			{
				pickedContent = null;
				return;
			}

			GuiMain.Instance.ActivateInventory();
			if(GuiInventory.Instance)
			{
				GuiInventory.Instance.SubmitSlot(Item.Slot.Gem, true);
				GuiInventory.Instance.FindAndSelectEssence(essenceID, true);
			}
		}
	}
}
