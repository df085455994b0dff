/*
 * Base component for one item of a scrolling list. A scroller hands it an AGuiScroller.Element
 * through Set, SetExcluded or Reset. It turns the element's excluded flags into interactable
 * Selectables and invisible raycast Images, then calls abstract and virtual hooks for subclasses
 * to draw. In row mode one item holds several Selectables, and the one last selected is tracked in
 * m_indexInRow; Click, Submit and the fake select calls reuse that index. Selection events go
 * first to the hooks, then to the optional public delegates, which get -1 as row index outside row
 * mode. Select, Deselect, Click, Submit and the fake calls do nothing while no content is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public abstract class AGuiScrollable : MonoBehaviour {

	public delegate void OnDeselectDelegate(AGuiScroller.Element element, int inRowIndex = -1);
	public delegate void OnSelectDelegate(AGuiScroller.Element element, int inRowIndex = -1);
	public delegate void OnClickDelegate(AGuiScroller.Element element, int inRowIndex = -1, PointerEventData.InputButton buttonPressed = PointerEventData.InputButton.Left);
	public delegate void OnSubmitDelegate(AGuiScroller.Element element, int inRowIndex = -1);

	[Header("Scrollable")]

	public bool isRow;

	[Tooltip("Don't use this selectable as graphic component, for graphic transition or custom logic operations. Use it just as selector for input device. Rect of this selectable is used for automatic navigation and collision with pointer.")]
	[ShowWhen("isRow", ShowWhenAttribute.Condition.Equals, false)]
	public Selectable selectable;

	[Tooltip("Have to be in order (left/up -> right/down).\n " +
			"Don't use these selectables as graphic components, for graphic transition or custom logic operations. Use them just as selectors for input device. Rect of these selectables are used for automatic navigation and collision with pointer.")]
	[ShowWhen("isRow", ShowWhenAttribute.Condition.Equals, true)]
	public Selectables selectables = new Selectables();

	/// <summary>
	/// Created on first read for the single selectable. It stays null while selectable is unset, so
	/// callers check it before use.
	/// </summary>
	private RaycastImage m_selectableRaycastImage = null;
	private RaycastImage selectableRaycastImage {
		get {
			if (m_selectableRaycastImage == null && selectable) {
				m_selectableRaycastImage = new RaycastImage(selectable.gameObject);
			}
			return m_selectableRaycastImage;
		}
	}
	/// <summary>
	/// Snapshot of selectable.interactable taken by RememberSelectables and restored by
	/// SetSelectablesRemembered; it is false until the first snapshot.
	/// </summary>
	private bool m_rememberedSelectable = false;

	public OnSelectDelegate _onSelectDelegate = null;
	public OnDeselectDelegate _onDeselectDelegate = null;
	public OnClickDelegate _onClickDelegate = null;
	public OnSubmitDelegate _onSubmitDelegate = null;

  protected abstract void OnSet();

  protected abstract void OnReset();

	protected abstract void OnSelect();

	protected abstract void OnDeselect();

	/// <summary>
	/// By default an excluded element is shown as empty. Reset also clears m_element, so
	/// SetExcluded then skips its row hooks unless this is overridden.
	/// </summary>
	protected virtual void OnSetExcluded() {
		Reset();
	}

	protected virtual void OnSetInRow(int indexInRow) { }

	protected virtual void OnSetExcludedInRow(int indexInRow) { }

	protected virtual void OnSelectInRow(int indexInRow) { }

	protected virtual void OnDeselectInRow(int indexInRow) { }

	protected virtual void OnClick(PointerEventData.InputButton buttonPressed) { }

	protected virtual void OnClickInRow(int indexInRow, PointerEventData.InputButton buttonPressed) { }

	protected virtual void OnSubmit() { }

	protected virtual void OnSubmitInRow(int indexInRow) { }

	protected virtual void OnRefresh() { }

	protected virtual void OnFakeSelect() { }

	protected virtual void OnFakeDeselect() { }

	protected virtual void OnFakeSelectInRow(int index) { }

	protected virtual void OnFakeDeselectInRow(int index) { }

	/// <summary>
	/// Cleared by SetInteractables, so Set, SetExcluded and Reset drop the selection without
	/// calling OnDeselect or the deselect delegate.
	/// </summary>
	private bool m_isSelected = false;
	public bool isSelected {
		get { return m_isSelected; }
  }

	private AGuiScroller.Element m_element = null;
	public object content {
		get { return m_element != null ? m_element.content : null; }
	}
	/// <summary>
	/// Row index from the last Select, reused by Click, Submit and the fake calls. It is 0 when the
	/// pointer or selected object matched no row selectable.
	/// </summary>
	private int m_indexInRow = 0;

	private int m_guiElementIndex = -1;
	public int guiElementIndex {
		get { return m_guiElementIndex; }
	}

	private int m_guiElementPosition = -1;
	public int guiElementPosition {
		get { return m_guiElementPosition; }
	}

	public void _SetGuiElementIndex(int guiElementIndex) {
		m_guiElementIndex = guiElementIndex;
	}

	public void _SetGuiElementPosition(int guiElementPosition) {
		m_guiElementPosition = guiElementPosition;
	}

	/// <summary>
	/// Interactables are set before OnSet, so the hooks run with row selectables already enabled or
	/// disabled per excludedInRow. That array needs at least selectables.Count entries because both
	/// loops index it by row position. A null element or null content falls back to Reset.
	/// </summary>
	public void Set(AGuiScroller.Element element) {
		m_element = element;
		if (content != null) {
			SetInteractables(true);
			OnSet();
			if (isRow) {
				for (int i = 0; i < selectables.Count; i++) {
					if (!m_element.excludedInRow[i]) {
            OnSetInRow(i);
          }
					else {
						OnSetExcludedInRow(i);
					}
				}
			}
		}
		else {
			Reset();
    }
	}

  /// <summary>
  /// For elements that stay visible but cannot be picked: the position is cleared to -1 and every
  /// selectable is made non-interactable before the hooks run.
  /// </summary>
  public void SetExcluded(AGuiScroller.Element element) {
		m_guiElementPosition = -1;
    m_element = element;
    if (content != null) {
      SetInteractables(false);
      OnSetExcluded();
      if (isRow && m_element != null) {
				for (int i = 0; i < selectables.Count; i++) {
					OnSetExcludedInRow(i);
        }
      }
    }
    else {
      Reset();
    }
  }

	public void Reset() {
		m_guiElementPosition = -1;
		m_element = null;
		SetInteractables(false);
		OnReset();
	}

	/// <summary>
	/// Replays the hooks for the current element without touching interactables, selection or
	/// position. With no content only OnReset runs, not Reset. OnRefresh runs last in every case.
	/// </summary>
	public void Refresh() {
		if (content == null) {
			OnReset();
		}
    else {
      if (m_element.excluded) {
        OnSetExcluded();
        if (isRow && m_element != null) {
          for (int i = 0; i < selectables.Count; i++) {
            OnSetExcludedInRow(i);
          }
        }
      }
      else {
        OnSet();
				if (isRow) {
          for (int i = 0; i < selectables.Count; i++) {
            if (!m_element.excludedInRow[i]) {
              OnSetInRow(i);
            }
            else {
              OnSetExcludedInRow(i);
            }
          }
        }
      }
    }
    OnRefresh();
  }

	public void Select(BaseEventData eventData) {
		// Ignored when already selected, so a repeated enter or select event does not fire the
		// hooks and delegate twice.
		if (content != null && !m_isSelected) {
			if (isRow) {
				m_indexInRow = 0;
				// Pointer events report the hovered object, others the selected object; the row
				// index is the position of the selectable with that GameObject. Example:
				// pointerEnter is selectables[2].gameObject, so m_indexInRow becomes 2 and the
				// delegate gets 2.
				var go = eventData is PointerEventData ? (eventData as PointerEventData).pointerEnter : eventData.selectedObject;
				if (go) {
          for (int i = 0; i < selectables.Count; i++) {
            if (selectables[i].gameObject == go) {
              m_indexInRow = i;
              break;
            }
          }
        }
      }
      m_isSelected = true;
      OnSelect();
			if (isRow) {
				OnSelectInRow(m_indexInRow);
			}
      if (_onSelectDelegate != null) {
        _onSelectDelegate(m_element, isRow ? m_indexInRow : -1);
      }
		}
	}

	public void Deselect() {
    if (content != null && m_isSelected) {
      m_isSelected = false;
      OnDeselect();
			// The range check keeps a stored index from reaching past a shorter selectables list.
			if (isRow && m_indexInRow >= 0 && m_indexInRow < selectables.Count) {
				OnDeselectInRow(m_indexInRow);
			}
      if (_onDeselectDelegate != null) {
        _onDeselectDelegate(m_element, isRow ? m_indexInRow : -1);
      }
    }
  }

	public void Click(BaseEventData eventData) {
		if (content != null) {
			// Only pointer clicks count, since the pressed button is passed on; other event data
			// returns silently.
			if (!(eventData is PointerEventData)) {
				return;
			}
      var data = eventData as PointerEventData;
      OnClick(data.button);
			if (isRow && m_indexInRow >= 0 && m_indexInRow < selectables.Count) {
				OnClickInRow(m_indexInRow, data.button);
			}
      if (_onClickDelegate != null) {
        _onClickDelegate(m_element, isRow ? m_indexInRow : -1, data.button);
      }
		}
	}

	public void Submit() {
		if (content != null) {
      OnSubmit();
			if (isRow && m_indexInRow >= 0 && m_indexInRow < selectables.Count) {
				OnSubmitInRow(m_indexInRow);
			}
      if (_onSubmitDelegate != null) {
        _onSubmitDelegate(m_element, isRow ? m_indexInRow : -1);
      }
    }
  }

	/// <summary>
	/// Fake calls run only visual hooks: isSelected, the delegates and m_indexInRow stay unchanged.
	/// </summary>
	public void FakeSelect() {
		if (content != null) {
			OnFakeSelect();
			if (isRow && m_indexInRow >= 0 && m_indexInRow < selectables.Count) {
				OnFakeSelectInRow(m_indexInRow);
			}
		}
	}

	public void FakeDeselect() {
		if (content != null) {
			OnFakeDeselect();
			if (isRow && m_indexInRow >= 0 && m_indexInRow < selectables.Count) {
				OnFakeDeselectInRow(m_indexInRow);
			}
		}
	}

	/// <summary>
	/// Also clears isSelected. In row mode each selectable stays enabled and becomes interactable
	/// only when interactable is true and its row is not excluded. Its raycast image follows the
	/// result, so excluded rows stop catching the pointer. m_element is read only on the true
	/// branch, so Reset can call this with no element.
	/// </summary>
	public void SetInteractables(bool interactable) {
		m_isSelected = false;
		if (isRow) {
			for (int i = 0; i < selectables.Count; i++) {
				var selectable = selectables[i];
        if (selectable) {
          selectable.enabled = true;
          if (interactable) {
            selectable.interactable = !m_element.excludedInRow[i];
          }
          else {
            selectable.interactable = false;
          }
					selectables.SetRaycastImageActive(i, selectable.interactable);
        }
      }
    }
		else if (selectable) {
			selectable.enabled = true;
			selectable.interactable = interactable;
			if (selectableRaycastImage != null) {
				selectableRaycastImage.SetRaycast(interactable);
			}
		}
	}

	/// <summary>
	/// Null entries are skipped; returns true when any row selectable, or the single one, is
	/// interactable.
	/// </summary>
	public bool HasInteractable() {
		if (isRow) {
			foreach (var s in selectables) {
				if (s && s.interactable) {
					return true;
				}
			}
		}
		else if (selectable && selectable.interactable) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Pair with SetSelectablesRemembered to save the interactable flags now and put them back
	/// later.
	/// </summary>
	public void RememberSelectables() {
		if (isRow) {
			selectables.RememberSelectables();
		}
		else {
			m_rememberedSelectable = selectable && selectable.interactable;
		}
	}

	public void SetSelectablesRemembered() {
		if (isRow) {
			selectables.SetSelectablesRemembered();
		}
		else if (selectable) {
			selectable.interactable = m_rememberedSelectable;
		}
	}

	/// <summary>
	/// Searches outwards from fromIndex, clamped into the list, checking the lower neighbour before
	/// the higher one at each distance. Example with 5 selectables where only 1 and 3 are
	/// interactable: fromIndex 2 checks 1 first and returns 1; fromIndex 9 clamps to 4, then
	/// returns 3. Returns 0 outside row mode, for an empty list, or when none is interactable.
	/// </summary>
	public int GetClosestInteractableIndex(int fromIndex) {
		if (isRow) {
			if (selectables.Count == 0) {
				return 0;
			}
			if (fromIndex < 0) {
				fromIndex = 0;
			}
			else if (fromIndex >= selectables.Count) {
				fromIndex = selectables.Count - 1;
			}
			if (selectables[fromIndex].interactable) {
				return fromIndex;
			}
			for (int i = 1; i < selectables.Count; i++) {
				var lowerIndex = fromIndex - i;
				if (lowerIndex >= 0 && lowerIndex < selectables.Count && selectables[lowerIndex].interactable) {
					return lowerIndex;
				}
				var greaterIndex = fromIndex + i;
				if (greaterIndex >= 0 && greaterIndex < selectables.Count && selectables[greaterIndex].interactable) {
					return greaterIndex;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Makes a GameObject catch UI raycasts. An existing Image is reused; otherwise a fully
	/// transparent one is added so nothing is drawn. A GraphicRaycaster is added if absent.
	/// Toggling raycastTarget then turns pointer hits on or off.
	/// </summary>
	private class RaycastImage {
		private Image image;

		public RaycastImage(GameObject gameObject) {
			image = gameObject.GetComponent<Image>();
			if (!image) {
				image = gameObject.AddComponent<Image>();
				image.color = new Color(0f, 0f, 0f, 0f);
			}
			if (!gameObject.GetComponent<GraphicRaycaster>()) {
				gameObject.AddComponent<GraphicRaycaster>();
			}
		}

		public void SetRaycast(bool active) {
			image.raycastTarget = active;
		}
	}

	[System.Serializable]
	public class Selectables : System.Collections.IEnumerable {

		public List<Selectable> list = new List<Selectable>();
		private List<RaycastImage> m_raycastImages = new List<RaycastImage>();
		private List<bool> m_rememberedSelectables = new List<bool>();

		public Selectable this[int i] {
			get { return list[i]; }
			set { list[i] = value; }
		}

		public IEnumerator<Selectable> GetEnumerator() {
			return list.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return list.GetEnumerator();
		}

		public int Count {
      get { return list.Count; }
    }

		public void SetRaycastImageActive(int index, bool active) {
			// The cache is passed to Utils.Resize whenever its length differs from Count. A null
			// slot gets its RaycastImage built on first use.
			if (m_raycastImages.Count != Count) {
				Utils.Resize(m_raycastImages, Count, null);
			}
			if (m_raycastImages[index] == null) {
				m_raycastImages[index] = new RaycastImage(this[index].gameObject);
			}
			m_raycastImages[index].SetRaycast(active);
		}

		public void RememberSelectables() {
			if (m_rememberedSelectables.Count != Count) {
				Utils.Resize(m_rememberedSelectables, list.Count);
			}
			// Copies each interactable flag by index. SetSelectablesRemembered writes them back in
			// the same order, so the list keeps its order in between.
			for (int i = 0; i < Count; i++) {
				m_rememberedSelectables[i] = list[i].interactable;
			}
		}

		public void SetSelectablesRemembered() {
			if (m_rememberedSelectables.Count != Count) {
				Utils.Resize(m_rememberedSelectables, list.Count);
			}
			for (int i = 0; i < Count; i++) {
				list[i].interactable = m_rememberedSelectables[i];
			}
		}
	}
}
