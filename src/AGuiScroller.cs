using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System.Collections.Generic;
using System.Collections.ObjectModel;

public abstract class AGuiScroller : MonoBehaviour {
	#region DEFINITIONS
	public class Element {
		public Element(object content, bool excluded=false, int guiSize=1){
			this.content = content;
			this.excluded = excluded;
			this.guiSize = guiSize;
			if(guiSize<1){ this.guiSize = 1; }
		}
		public Element(object content, List<bool> excludedInRow, int guiSize=1){
			this.content = content;
			this.excludedInRow = excludedInRow;
			this.guiSize = guiSize;
			if(guiSize<1){ this.guiSize = 1; }
		}
		public object content = null;
		public int guiSize = 1;
		public bool excluded = false;
		public List<bool> excludedInRow = new List<bool>();

		private bool HasFullRowExcluded(){
			if(excludedInRow == null){ return false; }
			if(excludedInRow.Count==0){ return false; }
			// return true only if all is excluded in list
			foreach(bool isExcluded in excludedInRow){ if(!isExcluded){ return false; } }
			return true;
		}
		public bool Excluded {
			get{ return excluded || HasFullRowExcluded(); }
		}
	}
	public delegate void ElementSelectedDelegate();
	public delegate void ElementDeselectedDelegate(Element element, int inRowIndex, int elementIndex);
	public delegate void ElementClickedDelegate(PointerEventData.InputButton buttonPressed);
	public delegate void ElementClickedSideDelegate();
	public delegate void ElementSubmittedDelegate();

	public enum Navigation {
		Vertical,
		Horizontal
	}
	#endregion

	#region FIELDS
	/// <summary> Location where elements will appear (on this transform children GameObjects).</summary>
	[Header("Scroller")]
	[SerializeField] private Transform m_guiElementsParent = null;
	/// <summary> Offset between elements (Z makes no sense here..).</summary>
	[SerializeField] private Vector2 m_guiElementOffset = new Vector2(0f, 0f);
	/// <summary> GameObject to be created for displaying element.</summary>
	[SerializeField] private AGuiScrollable m_guiElementPrefab = null;
	/// <summary> Amount of gui elements to be created.</summary>
	[SerializeField] private int m_guiElementCount = 0;
	[SerializeField] private Navigation m_navigation = Navigation.Vertical;

	public ElementSelectedDelegate OnElementSelectedDelegate = null;
	public ElementDeselectedDelegate OnElementDeselectedDelegate = null;
	public ElementClickedDelegate OnElementClickedDelegate = null;
	public ElementClickedSideDelegate OnElementLeftClickedDelegate = null;
	public ElementClickedSideDelegate OnElementRightClickedDelegate = null;
	public ElementClickedSideDelegate OnElementMiddleClickedDelegate = null;
	public ElementSubmittedDelegate OnElementSubmittedDelegate = null;
	
	// NON-CONSTS
	/// <summary> Elements that are added to scroller and may not be visible.</summary>
	private List<Element> m_elements = new List<Element>();
	/// <summary> Index of first visible element (not GUI element).</summary>
	private int m_firstVisibleElementIndex = 0;
	/// <summary> Index of last visible element (not GUI element).</summary>
	private int m_lastVisibleElementIndex = 0;
	/// <summary> Index of currently selected element.</summary>
	private int m_selectedElementIndex = 0;
	/// <summary> GUI element associated with element that is currently selected.</summary>
	private int m_selectedGuiElementIndex = 0;
	/// <summary> Previously selected GUI element (to check if doing a final selection).</summary>
	private int m_previousSelectedGuiElementIndex = 0;
	/// <summary> Which element need to be selected at start. -1 indactes to not select.</summary>
	private int m_needSelectElementWithIndex = -1;
	/// <summary> List containing all the prefab instances that this script manages.</summary>
	private List<AGuiScrollable> m_guiElements = new List<AGuiScrollable>();
	/// <summary> Boundaries of gui element parent.</summary>
	private Rect m_guiElementParentRect = new Rect();
	/// <summary> Does pointer inside of parent area.</summary>
	private bool m_canScrollByMouse = false;
	/// <summary> Should highlight be forced only with mouse event?.</summary>
	private bool m_forceReselectWithMouse = false;
	/// <summary> Should elements be replaced in next update.</summary>
	private bool m_replaceElementOnUpdateForceWithMouse = false;
	/// <summary> Replacement list.</summary>
	private List<ReplaceElementOnUpdateHelper> m_replaceElementOnUpdateHelperList = new List<ReplaceElementOnUpdateHelper>();

	#region Arrow Navigation
	[SerializeField] private Gui.Scroll.Scrollbar m_scrollbar = null;
	private float m_scrollTimer = 0;
	#endregion
	#region Mouse Scrolling
	/// <summary> Mouse scrolling parameters.</summary>
	[Tooltip("Scrolling with mouse wheel")]
	public MouseScrolling m_mouseScrolling = new MouseScrolling();
	[System.Serializable]
	public class MouseScrolling {
		public bool enabled = true;
		/// <summary> How many entries skip per mouse scroll up/down.</summary>
		[Tooltip("Elements per scroll")]
		public int speed = 1;
		/// <summary> Is mouse scroll allowed only if pointer is on GUI element?</summary>
		public bool ifPointerOver = true;
	}
	private static int m_pointerOverScrollNum = 0;
	#endregion

	#region Row Scrolling
	/// <summary> If it's row with several selectables.</summary>
	private bool m_inRows = false;
	/// <summary> Amount of selectables when scroller is in rows.</summary>
	private int m_inRowsSelectableCount = 0;
	/// <summary> Which elements in row is selected.</summary>
	private int m_inRowsSelectedIndex = 0;
	#endregion

	#region FakeMode
	/// <summary> Helper for fake mode saving.</summary>
	private class FakeModeHelper {
		public bool isActive = false;
		public int selectedElementIndex = -1;
		public int selectedGuiElementIndex = -1;
		public List<bool> wasInteractableList = new List<bool>();
		public List<List<bool>> wasInteractableInRowList = new List<List<bool>>();
	} private FakeModeHelper m_fakeMode = new FakeModeHelper();
	#endregion

	/// <summary> ReplaceOnUpdate helper.</summary>
	private class ReplaceElementOnUpdateHelper {
		public ReplaceElementOnUpdateHelper(Element element, int index){
			this.element = element;
			this.index = index;
		}
		public Element element = null;
		public int index = -1;
	}

	/// <summary> Maximum value for guiIndex parameter, which means automatic guiIndex calculation.</summary>
	private const int AutoGuiIndex = int.MinValue;
	#endregion

	#region METHODS
	// UNITY //

	/// <summary> In Awake, instantiate prefab and parent them to provided object with some offset.</summary>
	protected virtual void Awake(){

		// Slots are built only once; the rest of the class assumes m_guiElements holds exactly
		// guiElementCount instances, indexed by slot position.
		m_guiElements.Clear();
		if(!m_guiElementPrefab){ return; }

		// store row info
		m_inRows = m_guiElementPrefab.isRow;
		// Every slot copies the prefab's row layout, so all rows share this selectable count and
		// excludedInRow lists are padded to it.
		m_inRowsSelectableCount = m_guiElementPrefab.selectables.Count;

		for(int i = 0; i < guiElementCount; i++){
			AGuiScrollable g =  GameObject.Instantiate<AGuiScrollable>(m_guiElementPrefab, m_guiElementsParent.transform);
			// set position
			var rect = g.gameObject.GetComponent<RectTransform>();
			// Slot i sits at i times the offset from the parent; for example, an offset of (0,-40)
			// puts slot 3 at (0,-120).
			rect.anchoredPosition = m_guiElementOffset*i;
			rect.localScale = new Vector3(1,1,1);
			// store index and set callbacks
			g._SetGuiElementIndex(i);
			g._onSelectDelegate = ElementSelected;
			g._onDeselectDelegate = ElementDeselected;
			g._onClickDelegate = ElementClicked;
			g._onSubmitDelegate = ElementSubmitted;

			// add event triggers if required
			AddEventTriggersScrollable(g);

			// store interactables
			if(m_inRows){
				// One remembered-interactable flag per selectable in each row slot, or one per
				// slot when not in rows.
				var sList = new List<bool>();
				foreach(var sel in g.selectables){ sList.Add(false); }
				m_fakeMode.wasInteractableInRowList.Add(sList);
			}
			else{
				m_fakeMode.wasInteractableList.Add(false);
			}

			m_guiElements.Add(g);
		}
	}
	/// <summary> In Update, perform interaction with keyboard.</summary>
	protected virtual void Update(){
		// STOP IN FAKE MODE //
		if(m_fakeMode.isActive){ return; }
		// STOP IN FAKE MODE //

		if(m_needSelectElementWithIndex!=-1){
			// The pending request is cleared before selecting. SelectElement only records a new
			// index while a request is still pending.
			int i = m_needSelectElementWithIndex;
			m_needSelectElementWithIndex = -1;
			SelectElement(i);
		}

		// is pointer over scroll area?
		if(m_mouseScrolling.enabled){
			bool pointerOver = true;
			if(m_mouseScrolling.ifPointerOver){
				// Only when ifPointerOver is set does the pointer have to be inside the parent's
				// rect for the wheel to scroll.
				if(!m_guiElementParentRect.Contains(Input.mousePosition)){ pointerOver = false; }
			}
			// The static counter changes only on a state change, so each scroller adds at most one
			// to it while the pointer is over it.
			if(m_canScrollByMouse!=pointerOver){
				if(pointerOver){ m_pointerOverScrollNum++; }
				else { if(m_pointerOverScrollNum > 0){ m_pointerOverScrollNum--; } }

				m_canScrollByMouse = pointerOver;
			}
			// mouse scrolling element
			if(pointerOver){
				// A positive wheel delta scrolls toward the start of the list; each notch moves by
				// speed entries.
				if(Input.mouseScrollDelta.y>0){ ManualScrollUp(m_mouseScrolling.speed); }
				else if(Input.mouseScrollDelta.y<0){ ManualScrollDown(m_mouseScrolling.speed); }
			}
		}

		bool navigateUp = false;
		bool navigateDown = false;
		// detect up and down movement
		switch(m_navigation){
			case Navigation.Vertical:
				// A stick deflection past 0.5, or a GUI up or down press, counts as navigation.
				navigateUp = VInput.Move.Y>0.5f || VInput.GuiUp.WasPressed;
				navigateDown = VInput.Move.Y<-0.5f || VInput.GuiDown.WasPressed;
			break;
			case Navigation.Horizontal:
				// In horizontal mode, left acts as "up" (toward the start of the list) and right
				// as "down".
				navigateUp = VInput.Move.X<-0.5f || VInput.GuiLeft.WasPressed;
				navigateDown = VInput.Move.X>0.5f || VInput.GuiRight.WasPressed;
			break;
		}

		// check navigation arrows
		if(navigateUp){
			// Repeat only while the same slot stays selected. A slot change in this frame resets
			// the timer below.
			if(m_selectedGuiElementIndex==m_previousSelectedGuiElementIndex){
				m_scrollTimer += Time.unscaledDeltaTime;
				// Holding a direction moves at most once every 0.15 s of unscaled time, so a
				// paused timescale does not block it.
				if(m_scrollTimer>=0.15f){
					m_scrollTimer = 0;
					bool canSelect = false;
					// The scroller moves the list itself only when no interactable slot remains
					// above the current one.
					for(int i = m_selectedGuiElementIndex-1; i >= 0 && m_selectedGuiElementIndex <= guiElementCount; i--){
						if(m_guiElements[i].HasInteractable()){ canSelect =  true; break; }
					}
					if(!canSelect){ ManualSelectElementAbove(); }
				}
			}
		}
		else if(navigateDown){
			if(m_selectedGuiElementIndex==m_previousSelectedGuiElementIndex){
				m_scrollTimer += Time.unscaledDeltaTime;
				if(m_scrollTimer>=0.15f){
					m_scrollTimer = 0;
					bool canSelect = false;
					// Same rule going down: the list moves only when no interactable slot lies
					// below the current one.
					for(int i = m_selectedGuiElementIndex+1; i < guiElementCount && m_selectedGuiElementIndex >= -1; i++){
						if(m_guiElements[i].HasInteractable()){ canSelect =  true; break; }
					}
					if(!canSelect){ ManualSelectElementBelow(); }
				}
			}
		}
		else { m_scrollTimer = 0.15f; }
		if(m_selectedGuiElementIndex!=m_previousSelectedGuiElementIndex){ m_scrollTimer = 0; }
		m_previousSelectedGuiElementIndex = m_selectedGuiElementIndex;

		// replace after update
		if(m_replaceElementOnUpdateHelperList.Count > 0){
			// Queued replacements run here without reselecting, then the view is reselected once
			// for the whole batch.
			foreach(var helper in m_replaceElementOnUpdateHelperList){
				ReplaceElement(helper.element, helper.index, false, false);
			}
			m_replaceElementOnUpdateHelperList.Clear();
			ReselectCurrentElement(m_replaceElementOnUpdateForceWithMouse);
			m_replaceElementOnUpdateForceWithMouse = false;
		}
	}
	/// <summary> In OnEnable if event can't be found, create it.</summary>
	protected virtual void OnEnable(){
		// update rect
		var corners = new Vector3[4];
		(m_guiElementsParent as RectTransform).GetWorldCorners(corners);
		// Corner 0 is bottom-left and corner 2 is top-right, giving the rect that the mouse
		// position is tested against.
		m_guiElementParentRect = new Rect(corners[0].x, corners[0].y, corners[2].x-corners[0].x, corners[2].y-corners[0].y);

		// This defers selecting the first element to the next Update.
		m_needSelectElementWithIndex = 0;

		m_scrollbar.OnStepChangedByPointer += OnScrollStepChangedByPointer;

		// Removing before adding keeps a single subscription if OnEnable runs again without
		// OnDisable.
		VInput.onInputDeviceChanged -= OnDeviceChanged;
		VInput.onInputDeviceChanged += OnDeviceChanged;
	}
	/// <summary> In OnDisable reset own status, unregister own events.</summary>
	protected virtual void OnDisable(){
		// deselect
		if(m_selectedGuiElementIndex>=0 && m_selectedGuiElementIndex < guiElementCount && elementCount>0){
			// Guarded because the slot index may be out of range when no elements were set.
			m_guiElements[m_selectedGuiElementIndex].Deselect();
		}
		// remove selection
		m_selectedElementIndex = 0;
		m_selectedGuiElementIndex = 0;
		m_inRowsSelectedIndex = 0;

		m_scrollbar.OnStepChangedByPointer -= OnScrollStepChangedByPointer;

		VInput.onInputDeviceChanged -= OnDeviceChanged;

		// substract pointer scroll
		if(m_canScrollByMouse){
			m_canScrollByMouse = false;
			if(m_pointerOverScrollNum>0){ m_pointerOverScrollNum--; }
		}
	}
	#endregion

	#region ELEMENT METHODS
	/// <summary> Replaces whole element list for new one and resets internal counters.</summary>
	public void SetElements(List<Element> elements){
		// ADDED: for fake mode
		SetFakeModeActive(false);

		// replace elements
		m_elements.Clear();
		for(int i = 0; i < elements.Count; i++){
			// Appending at index Count takes the "add new" path, which also inserts filler entries
			// for multi-slot elements.
			AddOrReplaceElement(elements[i], m_elements.Count);
		}

		// clear to prevent eventsystem selecting gameobjedct that is being reset
		if(EventSystem.current && !EventSystem.current.alreadySelecting){
			EventSystem.current.SetSelectedGameObject(null);
		}
		// reset gui elements
		for(int i = 0; i < guiElementCount; i++){
			m_guiElements[i].Reset();
		}

		RefreshScrollbarSteps();

		// "reset" camera position
		m_firstVisibleElementIndex = m_elements.Count;
		m_lastVisibleElementIndex = -1;

		// refresh what's shown
		SelectElement(0);
	}
	private struct AddOrReplaceElementResult {
		public int elementsRemoved;
		public int elementsAdded;
	}
	/// <summary> Replaces single element for a new one.</summary>
	public void ReplaceElement(Element element, int index, bool reselectCurrentElement=true, bool forceReselectWithMouse=false){

		// STOP IN FAKE MODE //
		if(m_fakeMode.isActive){ return; }
		// STOP IN FAKE MODE //

		// ignore indexes out of range
		if(index < 0 || index >= m_elements.Count) {	return; }

		// replace element
		AddOrReplaceElement(element, index);
		// update scrollbar steps
		RefreshScrollbarSteps();

		// refresh current view
		if(reselectCurrentElement){ ReselectCurrentElement(forceReselectWithMouse); }
	}
	/// <summary> Set element to be replaced on update (usefull when updating on enable/disable)</summary>
	public void ReplaceElementOnUpdate(Element element, int index, bool forceReselectWithMouse=false){
		m_replaceElementOnUpdateHelperList.Add(new ReplaceElementOnUpdateHelper(element, index));
		m_replaceElementOnUpdateForceWithMouse = forceReselectWithMouse;
	}
	/// <summary> Add or replace element, pass index of -1 to insert at the begining.</summary>
	private AddOrReplaceElementResult AddOrReplaceElement(Element element, int index){
		AddOrReplaceElementResult r = new AddOrReplaceElementResult();
		r.elementsAdded = 0;
		r.elementsRemoved = 0;
		// replace or add element
		if(index >=0 && index < m_elements.Count){
			// if bigger than 1, remove
			r.elementsRemoved = m_elements[index].guiSize;
			// The old element's trailing filler entries are removed before the swap, so the new
			// element's fillers are not added on top of them.
			if(m_elements[index].guiSize>1){ m_elements.RemoveRange(index+1, m_elements[index].guiSize-1); }
			// replace
			m_elements[index] = element;
		}
		// insert at begining
		else if(index<0) {
			// A negative index always inserts at the front.
			m_elements.Insert(0, element);
			index = 0;
		}
		// add new
		else {
			m_elements.Add(element);
			index = m_elements.Count-1;
		}
		// add some nulls for keeping empty space
		Element e = m_elements[index];
		// An element without content is excluded, so selection skips it.
		if(e==null || e.content==null){ e.excluded = true; }
		// guiSize is capped below the slot count. With 5 slots, a size of 7 becomes 4.
		if(e.guiSize>=guiElementCount){ e.guiSize = guiElementCount-1; }
		r.elementsAdded = e.guiSize;
		// Outside row mode the per-row flags are dropped, so Excluded depends only on the excluded
		// flag.
		if(!m_inRows){ e.excludedInRow = null; }
		else {
			// create helper values
			if(e.excludedInRow==null){ e.excludedInRow = new List<bool>(); }
			// The row flags are padded with "not excluded" up to the prefab's selectable count.
			// Existing entries are kept.
			for(int i = 0; i < m_inRowsSelectableCount; i++){
				if(e.excludedInRow.Count<=i){ e.excludedInRow.Add(false); }
			}
		}
		// A multi-slot element is followed by guiSize-1 excluded filler entries, one per extra
		// slot. For example, guiSize 3 at index 2 puts fillers at 3 and 4 and shifts later
		// elements by 2.
		for(int k = 1; k < e.guiSize; k++){
			if(index+1>=m_elements.Count){ m_elements.Add(new Element(null, true, 1)); }
			else { m_elements.Insert(index+1, new Element(null, true, 1)); }
		}

		return r;
	}

	/// <summary> Refresh single element gui.</summary>
	public void RefreshGuiElement(int guiElementIndex){
		if(guiElementIndex < 0 || guiElementIndex >= guiElementCount){ return; }
		m_guiElements[guiElementIndex].Refresh();
	}
	/// <summary> Refresh all elements guis. Feature for momentarily changing appearance, nothing more!</summary>
	public void RefreshGuiElements(){
		for(int i = 0; i < guiElementCount; i++){ m_guiElements[i].Refresh(); }
	}

	/// <summary> Select new element to show (with default guiIndex determining).</summary>
	public void SelectElement(int index){
		// AutoGuiIndex tells the overload to move the visible window only as far as needed.
		SelectElement(index, AutoGuiIndex);
	}
	/// <summary> Select new element to show.</summary>
	public void SelectElement(int index, int guiIndex, int inRowIndex=-1){

		// STOP IN FAKE MODE //
		if(m_fakeMode.isActive){ return; }
		// STOP IN FAKE MODE //

		// ignore
		if(elementCount==0){ return; }

		// remember requested index while initial selection is pending
		if(m_needSelectElementWithIndex!=-1){ m_needSelectElementWithIndex = index; }

		// clamp value
		index = Mathf.Clamp(index, 0, elementCount-1);

		// ADDED: update first element if excluded and needed
		if(index==m_selectedElementIndex && m_elements[index].Excluded){
			if(index < elementCount-1){ index++; }
			else { index--; }
		}

		// ADDED: check excluded elements and select previous or later one
		if(index < m_selectedElementIndex){
			bool elementSearch = false;
			// search up
			for(int j = index; j < m_selectedElementIndex; j++){
				if(!m_elements[j].Excluded){
					index = j; elementSearch = true; break;
				}
			}
			// search down
			if(!elementSearch){
				for(int j = index-1; j >= 0; j--){
					if(!m_elements[j].Excluded){
						index = j; elementSearch = true; break;
					}
				}
			}
			// no match, stop
			if(!elementSearch){ return; }
		}
		else if(index > m_selectedElementIndex){
			bool elementSearch = false;
			// search down
			for(int j = index; j > m_selectedElementIndex; j--){
				if(!m_elements[j].Excluded){
					index = j; elementSearch = true; break;
				}
			}
			// search up
			if(!elementSearch){
				for(int j = index+1; j < elementCount; j++){
					if(!m_elements[j].Excluded){
						index = j; elementSearch = true; break;
					}
				}
			}
			// no match, stop
			if(!elementSearch){ return; }
		}

		// store values
		if(elementCount<guiElementCount){
			m_firstVisibleElementIndex = 0;
			m_lastVisibleElementIndex = elementCount-1;
		}
		else if(guiIndex==AutoGuiIndex){
			// change camera
			if(index < m_firstVisibleElementIndex){
				// bring up
				m_firstVisibleElementIndex = index;
				// The window keeps guiElementCount entries. Scrolling up to index 4 with 5 slots
				// shows entries 4 to 8.
				m_lastVisibleElementIndex = index+(guiElementCount-1);
			}
			else if(index > m_lastVisibleElementIndex){
				// bring down
				m_firstVisibleElementIndex = index - (guiElementCount-1);
				m_lastVisibleElementIndex = index;
			}
		}
		else {
			// use requested gui index, clamped to valid range
			guiIndex = Mathf.Clamp(guiIndex, index - (elementCount-guiElementCount), index);
			m_selectedGuiElementIndex = guiIndex;
			m_firstVisibleElementIndex = index - m_selectedGuiElementIndex;
			m_lastVisibleElementIndex = m_firstVisibleElementIndex + (guiElementCount-1);
		}

		// update scrollbar
		m_scrollbar.SetPosition(m_firstVisibleElementIndex);

		// clear to prevent eventsystem selecting gameobjedct that is being reset
		if(EventSystem.current && !EventSystem.current.alreadySelecting){
			EventSystem.current.SetSelectedGameObject(null);
		}

		// reset all elements to appropriate order and index
		int curGuiIndex = 0;
		// With fewer elements than slots, any unused slots are neither reset nor filled by this
		// loop.
		for(int i = m_firstVisibleElementIndex; i <= m_lastVisibleElementIndex; i++){
			
			// Slots are taken by their position in the window. curGuiIndex counts only slots that
			// display an element.
			AGuiScrollable g = m_guiElements[i-m_firstVisibleElementIndex];

			// if valid element
			if(i>=0 && i<m_elements.Count && m_elements[i].content!=null){
				
				// is visible to fit the limit
				if(i+(m_elements[i].guiSize-1)>m_lastVisibleElementIndex){
					// select self from previous, since previous will not fit! (self have incorrect positions)
					if(i==index){
						// select based on last index
						SelectElement(index, guiElementCount-m_elements[i].guiSize, inRowIndex);
						// The recursive call has already drawn everything, so this pass stops.
						return;
					}
					else { g.Reset(); }
				}
				else {
					// if excluded element
					if(m_elements[i].Excluded){
						g.SetExcluded(m_elements[i]);
					}
					// valid element, display and increase
					else {
						g._SetGuiElementPosition(curGuiIndex++);
						g.Set(m_elements[i]);
						// select new
						if(i == index){
							// Keyboard and mouse users get no EventSystem selection unless a
							// forced reselect was requested.
							if(VInput.lastActiveDevice != VInput.InputDevice.KeyboardMouse || m_forceReselectWithMouse){
								// The force flag stays set while an initial selection is pending,
								// so that selection still takes effect.
								if(m_needSelectElementWithIndex==-1){ m_forceReselectWithMouse = false; }
									Selectable s = null;
									if(m_inRows){
										if(inRowIndex>=0){ m_inRowsSelectedIndex = inRowIndex; }
										// make closest index
										m_inRowsSelectedIndex = g.GetClosestInteractableIndex(m_inRowsSelectedIndex);
										// then fetch
										s = g.selectables[m_inRowsSelectedIndex];
									}
									else {
										s = g.selectable;
									}
									// "if alreadySelecting" results in bug when IK interacting after using keyboard/pad (so maybe to allow mouse only)
									if(EventSystem.current){
										if(!EventSystem.current.alreadySelecting){ if(s){ EventSystem.current.SetSelectedGameObject(s.gameObject); } }
									}
							}
						}
					}
				}
			}
			// reset
			else { g.Reset(); }
		}

	}
	/// <summary> Reselect current element.</summary>
	public void ReselectCurrentElement(bool forceWithMouse=false){
		if(m_fakeMode.isActive){ return; }

		if(elementCount>0 && m_selectedElementIndex>=0 && m_selectedElementIndex < elementCount){
			m_forceReselectWithMouse = forceWithMouse;
			// Passing the stored slot keeps the element where it is on screen, instead of
			// scrolling it to an edge.
			SelectElement(m_selectedElementIndex, m_selectedGuiElementIndex, m_inRowsSelectedIndex);
		}
	}

	// callbacks
	private void ElementSelected(Element element, int inRowIndex=-1){
		// check selection
		for(int i = 0; i < m_elements.Count; i++){
			// Elements are matched by reference. Each filler is a separate instance, so only the
			// shown element itself matches.
			if(element==m_elements[i]){
				m_previousSelectedGuiElementIndex = m_selectedGuiElementIndex;
				// The slot is derived from the window. With first visible 15 and element 17, the
				// slot is 2.
				m_selectedGuiElementIndex = i - m_firstVisibleElementIndex;
				m_selectedElementIndex = i;
				break;
			}
		}
		// -1 means the event did not come from a row button, so the in-row index is kept.
		if(m_inRows && inRowIndex!=-1){ m_inRowsSelectedIndex = inRowIndex; }


		OnElementSelected();
		if(OnElementSelectedDelegate!=null){ OnElementSelectedDelegate(); }
	}
	protected virtual void OnElementSelected(){}
	private void ElementDeselected(Element element, int inRowIndex=-1){
		int index = -1;
		// check selection
		for(int i = 0; i < m_elements.Count; i++){
			if(element==m_elements[i]){
				index = i;
				break;
			}
		}

		// The index is -1 when the element is no longer in the list.
		OnElementDeselected(element, inRowIndex, index);
		if(OnElementDeselectedDelegate!=null){ OnElementDeselectedDelegate(element, inRowIndex, index); }
	}
	protected virtual void OnElementDeselected(Element deselectedElement, int deselectedInRowIndex, int deselectedElementIndex){}
	private void ElementClicked(Element element, int inRowIndex=-1, PointerEventData.InputButton buttonPressed = PointerEventData.InputButton.Left){
		OnElementClicked(buttonPressed);
		if(OnElementClickedDelegate!=null){ OnElementClickedDelegate(buttonPressed); }
		switch(buttonPressed){
			case PointerEventData.InputButton.Left:
				if(OnElementLeftClickedDelegate!=null){ OnElementLeftClickedDelegate(); }
				OnElementLeftClicked();
			break;
			case PointerEventData.InputButton.Middle:
				if(OnElementMiddleClickedDelegate!=null){ OnElementMiddleClickedDelegate(); }
				OnElementMiddleClicked();
			break;
			case PointerEventData.InputButton.Right:
				if(OnElementRightClickedDelegate!=null){ OnElementRightClickedDelegate(); }
				OnElementRightClicked();
			break;
		}
	}
	protected virtual void OnElementClicked(PointerEventData.InputButton buttonPressed){}
	protected virtual void OnElementLeftClicked(){}
	protected virtual void OnElementMiddleClicked(){}
	protected virtual void OnElementRightClicked(){}
	private void ElementSubmitted(Element element, int inRowIndex=-1){
		OnElementSubmitted();
		if(OnElementSubmittedDelegate!=null){ OnElementSubmittedDelegate(); }
	}
	protected virtual void OnElementSubmitted(){}

	/// <summary> Try to select element above.</summary>
	private void ManualSelectElementAbove(){
		if(m_selectedElementIndex>0){ SelectElement(m_selectedElementIndex-1); }
	}
	/// <summary> Try to select element below.</summary>
	private void ManualSelectElementBelow(){
		if(m_selectedElementIndex<elementCount-1){ SelectElement(m_selectedElementIndex+1); }
	}
	/// <summary> Scroll up and reselect (ignores navigation arrays).</summary>
	private void ManualScrollUp(int amount){
		// Raising the slot while keeping the same element moves the window toward the start. This
		// stops once the window starts at element 0.
		if(m_selectedGuiElementIndex < m_selectedElementIndex){
			SelectElement(m_selectedElementIndex, m_selectedGuiElementIndex+amount);
		}
	}
	/// <summary> Scroll down and reselect (ignores navigation arrays).</summary>
	private void ManualScrollDown(int amount){
		// This is the mirror limit: the window cannot start after elementCount-guiElementCount.
		if(m_selectedGuiElementIndex > m_selectedElementIndex - (elementCount - guiElementCount)){
			SelectElement(m_selectedElementIndex, m_selectedGuiElementIndex-amount);
		}
	}
	/// <summary> When input device changed reselect element for keyboard mode.</summary>
	private void OnDeviceChanged(VInput.InputDevice newDevice){
		// deselect current gui element, then select first element
		if(m_selectedGuiElementIndex>=0 && m_selectedGuiElementIndex < guiElementCount && elementCount>0){
			m_guiElements[m_selectedGuiElementIndex].Deselect();
		}
		// Any device change returns the list to the first element, first slot and first row
		// button.
		SelectElement(0, 0, 0);
	}
	/// <summary> Refresh scrollbar steps to reflect list changes.</summary>
	private void RefreshScrollbarSteps(){
		if(elementCount > guiElementCount){
			m_scrollbar.SetVisible(true);
			// Steps equal the number of window start positions minus one. With 12 elements and 5
			// slots there are 7.
			m_scrollbar.SetStepsCount(elementCount - guiElementCount);
		}
		else {
			m_scrollbar.SetVisible(false);
			m_scrollbar.SetPosition(0, true);
		}
	}
	/// <summary> When scrollbar steps changes, change selected gui index.</summary>
	private void OnScrollStepChangedByPointer(float normalizedPosition, float position, int step){
		// The step is the first visible index, so the selected element's slot becomes selected
		// minus step. For example, selected 10 at step 7 uses slot 3.
		SelectElement(m_selectedElementIndex, m_selectedElementIndex - step);
	}
	#endregion

	#region FAKE MODE METHODS
	/// <summary> Set this gui into fake mode - deseletc and enable only selected one (while remembering all).</summary>
	public void SetFakeModeActive(bool active){
		// ignore if same
		if(active==m_fakeMode.isActive){ return; }
		m_fakeMode.isActive = active;
		// cannot be on if no indexes
		if(elementCount==0 || guiElementCount==0){ m_fakeMode.isActive = false; return; }

		if(active){
			// stop mouse scrolling
			if(m_canScrollByMouse){
				m_canScrollByMouse = false;
				// Fake mode gives up this scroller's pointer-over count, as OnDisable does.
				if(m_pointerOverScrollNum>0){ m_pointerOverScrollNum--; }
			}

			// not in fake state, remember values
			m_fakeMode.selectedElementIndex = selectedElementIndex;
			m_fakeMode.selectedGuiElementIndex = selectedGuiElementIndex;

			// remember and set to non-interactable
			for(int i = 0; i < guiElementCount; i++){
				// Interactable states are saved before everything is disabled, so turning fake
				// mode off restores them.
				m_guiElements[i].RememberSelectables();
				m_guiElements[i].SetInteractables(false);
			}

			// perform extra selection
			if(m_fakeMode.selectedGuiElementIndex>=0 && m_fakeMode.selectedGuiElementIndex < guiElementCount){
				m_guiElements[m_fakeMode.selectedGuiElementIndex].FakeSelect();
			}
		}
		else {
			// not in fake state, retur past values
			for(int i = 0; i < guiElementCount; i++){
				m_guiElements[i].SetSelectablesRemembered();
			}
			
			// get good position
			if(m_fakeMode.selectedGuiElementIndex>=0 && m_fakeMode.selectedGuiElementIndex < guiElementCount){
				m_guiElements[m_fakeMode.selectedGuiElementIndex].FakeDeselect();
			}
			// Both saved indexes are restored, so the list reappears at the same scroll position.
			SelectElement(m_fakeMode.selectedElementIndex, m_fakeMode.selectedGuiElementIndex);
		}

		m_scrollbar.SetVisible(!active);
	}
	/// <summary> Is this gui in fake mode?.</summary>
	public bool IsFakeModeActive(){ return m_fakeMode.isActive; }
	#endregion

	#region SCROLLABLE TRIGGER EVENTS
	/// <summary> Use provided scrollable object to create event triggers (add to all selectables).</summary>
	private void AddEventTriggersScrollable(AGuiScrollable scrollable){

		// The same four entries are shared by every selectable of a slot. Each one forwards to the
		// slot, which resolves its own element.
		EventTrigger.Entry eSelect = UtilsGui.MakeEntry(EventTriggerType.Select, (eventData) => { scrollable.Select(eventData); });
		EventTrigger.Entry eDeselect = UtilsGui.MakeEntry(EventTriggerType.Deselect, (eventData) => { scrollable.Deselect(); });
		EventTrigger.Entry ePointerClick = UtilsGui.MakeEntry(EventTriggerType.PointerClick, (eventData) => { scrollable.Click(eventData); });
		EventTrigger.Entry eSubmit = UtilsGui.MakeEntry(EventTriggerType.Submit, (eventData) => { scrollable.Submit(); });

		// add selectables
		if(scrollable.isRow){
			if(scrollable.selectables!=null){
				foreach(var sel in scrollable.selectables){
					EventTrigger et = sel.gameObject.GetComponent<EventTrigger>();
					// An existing EventTrigger on the selectable is reused instead of adding a
					// second one.
					if(!et){ et = sel.gameObject.AddComponent<EventTrigger>(); }
					UtilsGui.AddEntry(et, eSelect);
					UtilsGui.AddEntry(et, eDeselect);
					UtilsGui.AddEntry(et, ePointerClick);
					UtilsGui.AddEntry(et, eSubmit);
				}
			}
		}
		else {
			if(scrollable.selectable){
				EventTrigger et = scrollable.selectable.gameObject.GetComponent<EventTrigger>();
				if(!et){ et = scrollable.selectable.gameObject.AddComponent<EventTrigger>(); }
				UtilsGui.AddEntry(et, eSelect);
				UtilsGui.AddEntry(et, eDeselect);
				UtilsGui.AddEntry(et, ePointerClick);
				UtilsGui.AddEntry(et, eSubmit);
			}
		}
	}
	#endregion
	
	#region ACCESS
	/// <summary> Refrence to prefab instances that this script is using.</summary>
	public ReadOnlyCollection<AGuiScrollable> guiElements { get { return m_guiElements.AsReadOnly(); } }
	/// <summary> Refrence to content (usually GameObjects) that this script is providing prefab instances.</summary>
	public ReadOnlyCollection<Element> elements { get { return m_elements.AsReadOnly(); } }
	/// <summary> Amount of elements added to script.</summary>
	public int elementCount { get{ return m_elements.Count; } }
	/// <summary> Amount of gui elements instantiated.</summary>
	public int guiElementCount { get{ return m_guiElementCount; } }
	/// <summary> Gui element index associated with element that is currently selected.</summary>
	public int selectedGuiElementIndex { get{ return m_selectedGuiElementIndex; } }
	/// <summary> Element list index associated with gui element that currently selected.</summary>
	public int selectedElementIndex { get{ return m_selectedElementIndex; } }
	/// <summary> While in rows, selected element index inside of row.</summary>
	public int selectedInRowIndex { get{ return m_inRowsSelectedIndex; } }
	/// <summary> Currently selected element.</summary>
	public Element selectedElement { get{ return elementCount>0 ? m_elements[m_selectedElementIndex] : null; } }
	/// <summary> Currently selected gui element.</summary>
	public AGuiScrollable selectedGuiElement { get{ return m_guiElements[m_selectedGuiElementIndex]; } }
	/// <summary> Content at selected element.</summary>
	public object selectedElementContent { get{ return selectedElement != null ? selectedElement.content : null; } }

	/// <summary> Script direction, vertical or horizontal.</summary>
	public Navigation navigation { get { return m_navigation; } }

	/// <summary> Is pointer over gui area?</summary>
	public static bool IsPointerOverScrollArea { get{ return m_pointerOverScrollNum>0; } }
	#endregion

}
