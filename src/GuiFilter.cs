/*
 * Drives a radial filter menu: while it is active, the stick's direction picks one of the
 * filterContainer entries around a circle, highlights it, and reports the choice through the
 * callbacks that whoFiltered selects. Start fills a table from each filter type to the item types
 * it covers, and the Item and Merchant modes pass that table's sets to their callbacks. A change
 * callback fires when the picked entry's value differs from the stored one, and once after each
 * OnEnable; the matching accept callback fires when the Equipped input is pressed. OnDisable saves
 * the picked index and OnEnable restores it, falling back to the first entry when the index is out
 * of range.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GuiFilter : MonoBehaviour
{

    /// <summary>
    /// Entry object currently picked. The dead zone in Update reselects it, and isActive sends
    /// pointer events to its ramik object.
    /// </summary>
    GameObject m_selectItem;
    /// <summary>
    /// Entries around the circle in angle order: index i covers the i-th equal sector of 360
    /// degrees. OnEnable needs at least one entry.
    /// </summary>
    public List<FilterContainer> filterContainer = new List<FilterContainer>();

    /// <summary>
    /// Gate for all of Update's work, set through isActive.
    /// </summary>
    private bool m_isActiveUpdate;
    public GameObject center;
	/// <summary>
	/// Filter type of the picked entry, used as the key into m_itemFilterType in Item and Merchant
	/// modes.
	/// </summary>
	private FilterContainer.FilterType m_equipedItemSlot;
    /// <summary>
    /// Slot of the picked entry. It is passed with the item types to itemFilterChangeSelect, and
    /// MerchantSell mode compares it on its own.
    /// </summary>
    private Item.Slot m_selectSlot;
    /// <summary>
    /// Set by OnEnable so the next active Update reports the restored selection once. It is cleared
    /// only when a change callback for the mode exists, so the report waits until one is
    /// subscribed.
    /// </summary>
    private bool m_isEnable;
    /// <summary>
    /// Maps a filter type to the item types it covers and is filled in Start. For a type with no
    /// entry, the Item and Merchant callbacks skip the call.
    /// </summary>
    private MultiMap< FilterContainer.FilterType,Item.ItemType> m_itemFilterType = new MultiMap< FilterContainer.FilterType,Item.ItemType>();

    private VisualLevel.BuildingCategory m_selectedbuildingCategory = VisualLevel.BuildingCategory.Altar;
    private Item.ExperienceCategory m_selectedExperienceCategory = Item.ExperienceCategory.None;
    private FilterContainer m_selectFilter = null;
    /// <summary>
    /// Chooses which stored value is compared and which callback pair Update and the accept press
    /// use.
    /// </summary>
    public GuiFilter.WhoFiltered whoFiltered;
    [HideInInspector]
    public FilterBackDelegate filterBack;
    /// <summary>
    /// Top text of the picked entry, refreshed with every pick.
    /// </summary>
    private string m_selectSlotTopText = string.Empty;
    public string selectSlotTopText
    {
        get
        {
            return m_selectSlotTopText;
        }
    }

    private FilterContainer.MerchantType m_selectMechantType;

    
    /// <summary>
    /// Setting this clears the EventSystem selection and sends a pointer event to the picked
    /// entry's ramik object: pointer exit when turning on, pointer enter when turning off. No event
    /// is sent when no entry is picked.
    /// </summary>
    public bool isActive
    {
        get
        {
            return m_isActiveUpdate;
        }
        set
        {
            if (EventSystem.current)
            {
                EventSystem.current.SetSelectedGameObject(null);
            }
            PointerEventData pointer = new PointerEventData(EventSystem.current);
            if (value == true)
            {if (m_selectItem)
                    ExecuteEvents.Execute(m_selectItem.GetComponent<GuiItem>().ramik.GetComponent<Selectable>().gameObject, pointer, ExecuteEvents.pointerExitHandler);
            }
            else
            {if (m_selectItem)
                ExecuteEvents.Execute(m_selectItem.GetComponent<GuiItem>().ramik.GetComponent<Selectable>().gameObject, pointer, ExecuteEvents.pointerEnterHandler);
            }
            m_isActiveUpdate = value;
        }
    }

    /// <summary>
    /// Accept callbacks fire from Update when the Equipped input is pressed, each receiving the
    /// current value for its mode.
    /// </summary>
    public delegate void ItemFilterAcceptDelegate(HashSet<Item.ItemType> itemType);
	[HideInInspector]
	public ItemFilterAcceptDelegate  itemFilterAccept;

    public delegate void MeadhallFilterAcceptDelegate(VisualLevel.BuildingCategory buildingCategory);
    [HideInInspector]
    public MeadhallFilterAcceptDelegate  meadheallFilterAccept;

    public delegate void PowersFilterAccepetDelegate(Item.ExperienceCategory experienceCategory);
    [HideInInspector]
    public PowersFilterAccepetDelegate powersFilterAccept;

    public delegate void MerchantFilterAccepetDelegate(FilterContainer.MerchantType merchantType);
    [HideInInspector]
    public MerchantFilterAccepetDelegate merchantFilterAccepet;

    public delegate void MerchantSellFilterAcceptDelegate(Item.Slot slot);
    [HideInInspector]
    public MerchantSellFilterAcceptDelegate merchantSellFilterAccept;

    /// <summary>
    /// Change callbacks fire when the picked entry's value changes, and once after each OnEnable.
    /// </summary>
    public delegate void ItemFilterChangeSelect(HashSet<Item.ItemType> itemType, Item.Slot slot);
	[HideInInspector]
	public ItemFilterChangeSelect itemFilterChangeSelect;

    public delegate void MeadhallChangeSelect(VisualLevel.BuildingCategory buidlingCategory);
    [HideInInspector]
    public MeadhallChangeSelect meadhallFilterChangeSelect;

    public delegate void PowersChangeSelect(Item.ExperienceCategory experienceCategory);
    [HideInInspector]
    public PowersChangeSelect powersFilterChangeSelect;

    public delegate void MerchantChangeSelect(FilterContainer.MerchantType merchantType);
    [HideInInspector]
    public MerchantChangeSelect merchantFilterChangeSelect;

    public delegate void MerchantSellChangeSelect(Item.Slot slot);
    [HideInInspector]
    public MerchantSellChangeSelect merchantSellFilterChangeSelect;

    public delegate void FilterBackDelegate();

    // Use this for initialization
    void Start()
    {
        // The table is only read in Update, which Unity runs after Start, so OnEnable running
        // before Start on first activation does not matter. A key can hold several types; for
        // example, Ring maps to RING and RUNE_RING.
        m_itemFilterType.Add(FilterContainer.FilterType.None, Item.ItemType.DEFAULT);
        m_itemFilterType.Add(FilterContainer.FilterType.Ring, Item.ItemType.RING);
		m_itemFilterType.Add(FilterContainer.FilterType.Ring, Item.ItemType.RUNE_RING);

		m_itemFilterType.Add(FilterContainer.FilterType.Boots, Item.ItemType.HEAVY_BOOTS);
        m_itemFilterType.Add(FilterContainer.FilterType.Boots, Item.ItemType.LIGHT_BOOTS);
		m_itemFilterType.Add(FilterContainer.FilterType.Boots, Item.ItemType.HEAVY_BOOTS_EVIA);
		m_itemFilterType.Add(FilterContainer.FilterType.Boots, Item.ItemType.HEAVY_BOOTS_JASKER);
		m_itemFilterType.Add(FilterContainer.FilterType.Boots, Item.ItemType.HEAVY_BOOTS_KALIG);
		m_itemFilterType.Add(FilterContainer.FilterType.Boots, Item.ItemType.HEAVY_BOOTS_TIER1);
		m_itemFilterType.Add(FilterContainer.FilterType.Boots, Item.ItemType.HEAVY_BOOTS_TIER2);

        m_itemFilterType.Add(FilterContainer.FilterType.Cloak, Item.ItemType.CLOAK);

        m_itemFilterType.Add(FilterContainer.FilterType.Hands, Item.ItemType.HEAVY_GLOVES);
        m_itemFilterType.Add(FilterContainer.FilterType.Hands, Item.ItemType.LIGHT_GLOVES);
        m_itemFilterType.Add(FilterContainer.FilterType.Hands, Item.ItemType.WOOD_HANDS);
		m_itemFilterType.Add(FilterContainer.FilterType.Hands, Item.ItemType.HEAVY_GLOVES_EVIA);
		m_itemFilterType.Add(FilterContainer.FilterType.Hands, Item.ItemType.HEAVY_GLOVES_JASKER);
		m_itemFilterType.Add(FilterContainer.FilterType.Hands, Item.ItemType.HEAVY_GLOVES_KALIG);
		m_itemFilterType.Add(FilterContainer.FilterType.Hands, Item.ItemType.HEAVY_GLOVES_TIER1);
		m_itemFilterType.Add(FilterContainer.FilterType.Hands, Item.ItemType.HEAVY_GLOVES_TIER2);


        m_itemFilterType.Add(FilterContainer.FilterType.Accessories, Item.ItemType.COLLAR);

        m_itemFilterType.Add(FilterContainer.FilterType.Others, Item.ItemType.GOODS);
        m_itemFilterType.Add(FilterContainer.FilterType.Others, Item.ItemType.MISCELLANEOUS);

        m_itemFilterType.Add(FilterContainer.FilterType.Belt, Item.ItemType.BELT);
        // RUNE_ACCESSORIES is filed under Others, not Accessories, so the Others filter covers
        // three item types.
        m_itemFilterType.Add(FilterContainer.FilterType.Others, Item.ItemType.RUNE_ACCESSORIES);
        
        m_itemFilterType.Add(FilterContainer.FilterType.Helm, Item.ItemType.ISHKAI_HEAD);
        m_itemFilterType.Add(FilterContainer.FilterType.Helm, Item.ItemType.SEBEKAN_HEAD);
        m_itemFilterType.Add(FilterContainer.FilterType.Helm, Item.ItemType.LIGHT_HELM);
		m_itemFilterType.Add(FilterContainer.FilterType.Helm, Item.ItemType.RUNE_HELM);
        m_itemFilterType.Add(FilterContainer.FilterType.Helm, Item.ItemType.HEAVY_HELM);
        m_itemFilterType.Add(FilterContainer.FilterType.Helm, Item.ItemType.HEAVY_HELM_EVIA);
        m_itemFilterType.Add(FilterContainer.FilterType.Helm, Item.ItemType.HEAVY_HELM_JASKER);
        m_itemFilterType.Add(FilterContainer.FilterType.Helm, Item.ItemType.HEAVY_HELM_KALIG);
        m_itemFilterType.Add(FilterContainer.FilterType.Helm, Item.ItemType.HEAVY_HELM_TIER1);
        m_itemFilterType.Add(FilterContainer.FilterType.Helm, Item.ItemType.HEAVY_HELM_TIER2);
        m_itemFilterType.Add(FilterContainer.FilterType.Helm, Item.ItemType.HEAVY_HELM_SPECIAL);

        m_itemFilterType.Add(FilterContainer.FilterType.Weapon, Item.ItemType.LIGHT_BLADE);
		m_itemFilterType.Add(FilterContainer.FilterType.Weapon, Item.ItemType.LIGHT_BLADE_ASSASSIN);
        m_itemFilterType.Add(FilterContainer.FilterType.Weapon, Item.ItemType.HEAVY_BLADE);
        m_itemFilterType.Add(FilterContainer.FilterType.Weapon, Item.ItemType.LIGHT_BLUNT);
        m_itemFilterType.Add(FilterContainer.FilterType.Weapon, Item.ItemType.HEAVY_BLUNT);
        m_itemFilterType.Add(FilterContainer.FilterType.Weapon, Item.ItemType.LIGHT_BOW);
        m_itemFilterType.Add(FilterContainer.FilterType.Weapon, Item.ItemType.HEAVY_BOW);
		m_itemFilterType.Add(FilterContainer.FilterType.Weapon, Item.ItemType.STAFF);
		m_itemFilterType.Add(FilterContainer.FilterType.Weapon, Item.ItemType.WASP_PINCER);
		m_itemFilterType.Add(FilterContainer.FilterType.Weapon, Item.ItemType.RUNE_MELEE);
		m_itemFilterType.Add(FilterContainer.FilterType.Weapon, Item.ItemType.RUNE_MAGIC);
		m_itemFilterType.Add(FilterContainer.FilterType.Weapon, Item.ItemType.FIST);
		m_itemFilterType.Add(FilterContainer.FilterType.Weapon, Item.ItemType.HEAVY_BLADE_KALIG);
		m_itemFilterType.Add(FilterContainer.FilterType.Weapon, Item.ItemType.STAFF_EVIA);
		m_itemFilterType.Add(FilterContainer.FilterType.Weapon, Item.ItemType.LIGHT_BOW_JASKER);

        m_itemFilterType.Add(FilterContainer.FilterType.Armor, Item.ItemType.LIGHT_ARMOR);
        m_itemFilterType.Add(FilterContainer.FilterType.Armor, Item.ItemType.HEAVY_ARMOR);
        m_itemFilterType.Add(FilterContainer.FilterType.Armor, Item.ItemType.IRONCLAD_ARMOR);
        m_itemFilterType.Add(FilterContainer.FilterType.Armor, Item.ItemType.ISHKAI_BODY);
        m_itemFilterType.Add(FilterContainer.FilterType.Armor, Item.ItemType.SEBEKAN_BODY);
		m_itemFilterType.Add(FilterContainer.FilterType.Armor, Item.ItemType.WASP_BODY);
        m_itemFilterType.Add(FilterContainer.FilterType.Armor, Item.ItemType.WOOD_BODY);
		m_itemFilterType.Add(FilterContainer.FilterType.Armor, Item.ItemType.RUNE_BODY);
		m_itemFilterType.Add(FilterContainer.FilterType.Armor, Item.ItemType.HEAVY_ARMOR_EVIA);
		m_itemFilterType.Add(FilterContainer.FilterType.Armor, Item.ItemType.HEAVY_ARMOR_JASKER);
		m_itemFilterType.Add(FilterContainer.FilterType.Armor, Item.ItemType.HEAVY_ARMOR_KALIG);
		m_itemFilterType.Add(FilterContainer.FilterType.Armor, Item.ItemType.HEAVY_ARMOR_TIER1);
		m_itemFilterType.Add(FilterContainer.FilterType.Armor, Item.ItemType.HEAVY_ARMOR_TIER2);

        m_itemFilterType.Add(FilterContainer.FilterType.Shield, Item.ItemType.HEAVY_SHIELD);
        m_itemFilterType.Add(FilterContainer.FilterType.Shield, Item.ItemType.LIGHT_SHIELD);
		
    }

	/// <summary>
	/// Index the stick last picked. OnDisable copies it into m_lastSelectedIndex.
	/// </summary>
	private int m_currentCounter = 0;
	public int currentSelectesIndex
	{
		get{
			return m_currentCounter;
		}
	}
    
    /// <summary>
    /// Index OnEnable restores.
    /// </summary>
    private int m_lastSelectedIndex = 0;

	public int lastSelectedIndex
	{
		get{
			return m_lastSelectedIndex;
		}
	}

    /// <summary>
    /// Merchant mode behaves like Item. Meadhall, Powers and MerchantSell each compare and report
    /// their own stored value.
    /// </summary>
    public enum WhoFiltered
    {
        Item,
        Meadhall,
        Powers,
        Merchant,
        MerchantSell
    }

    // Update is called once per frame
    void Update()
    {
        // All input is ignored while a message box shows, and that includes the pending OnEnable
        // report.
        if (MessageBox.visible == true)
        {
            return;
        }
        if (m_isActiveUpdate)
        {
            // One-time report after OnEnable. In Item and Merchant modes the flag is cleared even
            // when the filter type has no mapping, so that type is never reported.
            if (m_isEnable == true)
            {
                switch (whoFiltered)
                {
                    case WhoFiltered.Item:
                        if (itemFilterChangeSelect != null)
                        {
                            if (m_itemFilterType.ContainsKey(m_equipedItemSlot) == true)
                            {
                                itemFilterChangeSelect.Invoke(m_itemFilterType[m_equipedItemSlot], m_selectSlot);
                            }
                            m_isEnable = false;
                        }
                        break;
                    case WhoFiltered.Meadhall:
                        if (meadhallFilterChangeSelect != null)
                        {
                            meadhallFilterChangeSelect.Invoke(m_selectedbuildingCategory);
                            m_isEnable = false;
                        }
                        break;
                    case WhoFiltered.Powers:
                        if (powersFilterChangeSelect != null)
                        {
                            powersFilterChangeSelect.Invoke(m_selectedExperienceCategory);
                            m_isEnable = false;
                        }
                        break;
                    // Merchant mode reuses the item callbacks and the item-type table.
                    case WhoFiltered.Merchant:
                        if (itemFilterChangeSelect != null)
                        {
                            if (m_itemFilterType.ContainsKey(m_equipedItemSlot) == true)
                            {
                                itemFilterChangeSelect.Invoke(m_itemFilterType[m_equipedItemSlot], m_selectSlot);
                            }
                            m_isEnable = false;
                        }
                        break;
                    case WhoFiltered.MerchantSell:
                        if (merchantSellFilterChangeSelect != null)
                        {
                            merchantSellFilterChangeSelect.Invoke(m_selectSlot);
                            m_isEnable = false;
                        }
                        break;
                }
            }
            // Vertical goes into x and Horizontal into y. Horizontal fully positive with Vertical
            // at rest gives l_input equal to Vector3.up, an angle of zero, and so index 0.
            Vector3 l_input = new Vector3(Input.GetAxis("Vertical"), Input.GetAxis("Horizontal"), 0.0f);
            float l_angle = UnityUtils.SignedAngleBetween(Vector3.up, l_input, Vector3.forward);
            // Dead zone: with both axes inside ±0.3, the picked entry is reselected to keep its
            // highlight, and nothing else changes.
            if (Input.GetAxis("Vertical") < 0.3f && Input.GetAxis("Horizontal") < 0.3f && Input.GetAxis("Vertical") > -0.3f && Input.GetAxis("Horizontal") > -0.3f)
            {
                if (m_selectItem != null)
                {
                    m_selectItem.GetComponent<GuiItem>().ramik.GetComponent<Selectable>().Select();
                }
            }
            else
            {
                // Each entry owns 360 / Count degrees. With 8 entries (45 degrees each), an angle
                // of 100 gives floor(2.22) = 2; an angle of -100 gives floor(-2.22) = -3, and
                // adding 8 gives 5. Adding Count once brings angles down to -360 into range.
                int l_counter = 0;
                if (Mathf.FloorToInt(l_angle / ( 360.0f / filterContainer.Count)) < 0)
                {
                    l_counter = Mathf.FloorToInt(l_angle / ( 360.0f / filterContainer.Count)) + filterContainer.Count;
                }
                else
                {
                    l_counter = Mathf.FloorToInt(l_angle / ( 360.0f / filterContainer.Count));
                }
				// The UI object is selected every frame the stick is outside the dead zone, but
				// the callbacks below fire only when the value differs.
				m_currentCounter = l_counter;
				filterContainer[l_counter].filterItem.GetComponent<GuiItem>().ramik.GetComponent<Selectable>().Select();
                m_selectItem = filterContainer[l_counter].filterItem;
                m_selectSlotTopText = filterContainer[l_counter].filterTopText.text;
                m_selectFilter = filterContainer[l_counter];
                switch (whoFiltered)
                {
                    case WhoFiltered.Item:
                        // Only filter types are compared, so moving between two entries with the
                        // same type but different slots sends no new report. The click sound plays
                        // only when a callback is subscribed.
                        if (m_equipedItemSlot != filterContainer[l_counter].filterType)
                        {
                            m_equipedItemSlot = filterContainer[l_counter].filterType;
                            m_selectSlot = filterContainer[l_counter].filterSlot;
                            if (itemFilterChangeSelect != null)
                            {
                                if (m_itemFilterType.ContainsKey(m_equipedItemSlot) == true)
                                {
                                    itemFilterChangeSelect.Invoke(m_itemFilterType[m_equipedItemSlot], m_selectSlot);
                                }
                                GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
                            }
                        }
                        break;
                    case WhoFiltered.Meadhall:
                        // Holding the stick in one sector keeps the category equal, so the
                        // callback and sound fire once per change.
                        if (m_selectedbuildingCategory != filterContainer[l_counter].filterBuildingCategory)
                        {
                            m_selectedbuildingCategory = filterContainer[l_counter].filterBuildingCategory;
                            if (meadhallFilterChangeSelect != null)
                            {
                                meadhallFilterChangeSelect.Invoke(m_selectedbuildingCategory);
                                GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
                            }
                        }
                        break;
                    case WhoFiltered.Powers:
                        if (m_selectedExperienceCategory != filterContainer[l_counter].filterExperienceCategory)
                        {
                            m_selectedExperienceCategory = filterContainer[l_counter].filterExperienceCategory;
                            if (powersFilterChangeSelect != null)
                            {
                                powersFilterChangeSelect.Invoke(m_selectedExperienceCategory);
                                GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
                            }
                        }
                        break;
                    case WhoFiltered.Merchant:
                        if (m_equipedItemSlot != filterContainer[l_counter].filterType)
                        {
                            m_equipedItemSlot = filterContainer[l_counter].filterType;
                            m_selectSlot = filterContainer[l_counter].filterSlot;
                            if (itemFilterChangeSelect != null)
                            {
                                if (m_itemFilterType.ContainsKey(m_equipedItemSlot) == true)
                                {
                                    itemFilterChangeSelect.Invoke(m_itemFilterType[m_equipedItemSlot], m_selectSlot);
                                }
                                GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
                            }
                        }
                        break;
                    case WhoFiltered.MerchantSell:
                        // MerchantSell compares slots instead of filter types.
                        if (m_selectSlot != filterContainer[l_counter].filterSlot)
                        {
                            m_selectSlot = filterContainer[l_counter].filterSlot;
                            if (merchantSellFilterChangeSelect != null)
                            {
                                merchantSellFilterChangeSelect.Invoke(m_selectSlot);
                                GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
                            }
                        }
                        break;
                }
            }



            // Accept works in any stick position, including the dead zone, and sends the last
            // stored value. In Item and Merchant modes, an unmapped filter type sends nothing.
            if (VInput.Equipped.WasPressed)
            {

                switch (whoFiltered)
                {
                    case WhoFiltered.Item:
                        if (itemFilterAccept != null)
                        {
                            if (m_itemFilterType.ContainsKey(m_equipedItemSlot) == true)
                            {
                                itemFilterAccept(m_itemFilterType[m_equipedItemSlot]);
                            }
                        }
                        break;
                    case WhoFiltered.Meadhall:
                        if (meadheallFilterAccept != null)
                        {
                            meadheallFilterAccept(m_selectedbuildingCategory);
                        }
                        break;
                    case WhoFiltered.Powers:
                        if (powersFilterAccept != null)
                        {
                            powersFilterAccept(m_selectedExperienceCategory);
                        }
                        break;
                    case WhoFiltered.Merchant:
                        if (itemFilterAccept != null)
                        {
                            if (m_itemFilterType.ContainsKey(m_equipedItemSlot) == true)
                            {
                                itemFilterAccept(m_itemFilterType[m_equipedItemSlot]);
                            }
                        }
                        break;
                    case WhoFiltered.MerchantSell:
                        if (merchantSellFilterAccept != null)
                        {
                            merchantSellFilterAccept(m_selectSlot);
                        }
                        break;
                }
            }
        }
    }

    void OnEnable()
    {
        // A saved index past the end of the list falls back to entry 0.
        int l_selectedIndex = m_lastSelectedIndex;
        if (filterContainer.Count <= m_lastSelectedIndex)
        {
            l_selectedIndex = 0;
        }

        m_selectItem = filterContainer[l_selectedIndex].filterItem;
        m_equipedItemSlot = filterContainer[l_selectedIndex].filterType;
        m_selectedbuildingCategory = filterContainer[l_selectedIndex].filterBuildingCategory;
        m_selectedExperienceCategory = filterContainer[l_selectedIndex].filterExperienceCategory;
        m_selectSlotTopText = filterContainer[l_selectedIndex].filterTopText.text;
        m_selectSlot = filterContainer[l_selectedIndex].filterSlot;
        m_selectFilter = filterContainer[l_selectedIndex];
        m_selectMechantType = filterContainer[l_selectedIndex].filterMerchantType;
		
        // Makes the next active Update report this restored selection through the change callback.
        m_isEnable = true;
		
    }

    public void OnDisable()
    {

        m_selectFilter = null;
		// Only the stick updates m_currentCounter, so a pick made only through SelectFilter is not
		// the one restored.
		m_lastSelectedIndex = m_currentCounter;
    }

    /// <summary>
    /// Stores entry pos as the picked one without selecting its UI object, playing a sound or
    /// calling any callback; pos must be a valid index. A later stick pick whose value equals the
    /// stored one sends no report.
    /// </summary>
    public void SelectFilter(int pos)
    {
        m_selectItem = filterContainer[pos].filterItem;
        m_equipedItemSlot = filterContainer[pos].filterType;
        m_selectedbuildingCategory = filterContainer[pos].filterBuildingCategory;
        m_selectedExperienceCategory = filterContainer[pos].filterExperienceCategory;
        m_selectSlotTopText = filterContainer[pos].filterTopText.text;
        m_selectSlot = filterContainer[pos].filterSlot;
        m_selectFilter = filterContainer[pos];
        m_selectMechantType = filterContainer[pos].filterMerchantType;
    }
}
