/*
 * Runs the books window. It fills a scroller with the book list from GameStats, shows the selected
 * book's name and description, marks books as read when selected, and switches to the journal or
 * inventory on the shoulder inputs. Scroller callbacks and the close button are registered in
 * OnEnable and removed in OnDisable. Reading enough distinct books sends the erudition event. A
 * book can also be selected by id, either at once or on the next Update.
 */
using System.Collections.Generic;
using Gui.Windows;
using Gui.Scroll;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GuiBooks : MonoBehaviour {
    [Header("Books")]				
	public GameObject backgroundBack;
	public GuiInventoryTopBar topBar;

    [SpaceAttribute]
	public Text bookName;
	public Text bookDescription;
	public GameObject bookSeparator;

    [SerializeField]
    private BooksScroller scroller;

	public Gui.Scroll.ScrollRect bookScrollRect;

    /// <summary>
    /// Count of distinct read book-type entries that triggers the erudition event.
    /// </summary>
    public static readonly int NumBooks = 34;
    public bool open
    {
        get { return gameObject.activeSelf; }
        set
        { 
            if(gameObject.activeSelf != value)
                gameObject.SetActive(value);
        }
    }
	/// <summary>
	/// Stays false until Start. The first OnEnable runs before Start and does nothing, so Start
	/// sets this flag and calls OnEnable itself.
	/// </summary>
	private bool m_isStarted = false;
    private string m_needFindBookName = string.Empty;
    private bool m_bookSeenOnSelect;
    private Book m_clickedBook;

    void Awake () {
        open = false;
    }

    void Start () {
		m_isStarted = true;
        OnEnable();
	}

    private void OnEnable () {
		if(m_isStarted) {
			backgroundBack.gameObject.SetActive(true);
			topBar.gameObject.SetActive(true);
			topBar.Selected(GuiInventoryTopBar.SelectedType.Books);
            m_clickedBook = null;
            CleanGui();
            // Each delegate is removed before it is added, so repeated enables never subscribe
            // twice.
            scroller.OnElementSelectedDelegate -= OnElementSelected;
            scroller.OnElementSelectedDelegate += OnElementSelected;
            scroller.OnElementDeselectedDelegate -= OnElementDeselected;
            scroller.OnElementDeselectedDelegate += OnElementDeselected;
            scroller.OnElementClickedDelegate -= OnElementClicked;
            scroller.OnElementClickedDelegate += OnElementClicked;
            scroller.SetBooks(GameStats.books);
            scroller.GoToTop(true);
			RegisterButtons();
            Game.Instance.ChangeCursor(Game.CursorType.CursorNormal);
        }
	}

    private void OnDisable () {
		if(m_isStarted) {
			InventoryButtonsController.UnregisterAllButon();
			InventoryHintsController.UnregisterAllHints();
			backgroundBack.gameObject.SetActive(false);
			topBar.gameObject.SetActive(false);
            scroller.OnElementSelectedDelegate -= OnElementSelected;
            scroller.OnElementDeselectedDelegate -= OnElementDeselected;
            scroller.OnElementClickedDelegate -= OnElementClicked;
            CleanGui();
        }
	}

    void Update () {
        // The left switch opens the journal and the right switch the inventory. vib[0] goes to the
        // first Vibrate argument on the left and to the second on the right.
        if(VInput.InventorySwitchLeft.WasPressed) {
            var vib = GuiAudio.GetVibrationValues();
            VInput.Vibrate(vib[0], 0f, vib[1]);
            GuiMain.Instance.SetJournalEnable(true);
            GuiMain.Instance.inventory.topBar.flasherLT.Flash();
            return;
        }
        if(VInput.InventorySwitchRight.WasPressed) {
            var vib = GuiAudio.GetVibrationValues();
            VInput.Vibrate(0f, vib[0], vib[1]);
            GuiMain.Instance.SetInventoryWindowEnable(true);
            GuiMain.Instance.inventory.topBar.flasherRT.Flash();
            return;
        }

        // A lookup requested with doOnUpdate runs here on a later frame, and the pending id is
        // then cleared.
        if(!string.IsNullOrEmpty(m_needFindBookName)) {
            FindAndSelectBookByNameId(m_needFindBookName);
            m_needFindBookName = string.Empty;
        }
	}

	void RefreshBookScrollTransform () {
        if(bookScrollRect) {
            // Moves the transform by 0.1 on z and back, so its final position is unchanged.
            bookScrollRect.transform.localPosition -= new Vector3(0, 0, 0.1f);
            bookScrollRect.transform.localPosition += new Vector3(0, 0, 0.1f);
        }
	}

    private void OnElementSelected(ElementInfo selectedElementInfo) {
        var book = selectedElementInfo.Holder.Content as Book;
        if(book != null) {
            if(VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse) {
                RefreshBookScrollTransform();
            }
            // The seen flag is stored in GameStats here; the scroller element itself is updated in
            // OnElementDeselected.
            if(!book.isSeen) {
                m_bookSeenOnSelect = true;
                GameStats.SetBookIsSeen(book.id, true);
                topBar.RefreshNotificators();

                // Counting runs only once GameStats holds at least NumBooks entries. The HashSet
                // counts each id once, so duplicate entries and non-book types cannot reach the
                // threshold.
                if (GameStats.books.Count >= NumBooks)
                {
                    var _readBooks = new HashSet<string>();                    
                    GameStats.books.ForEach((bookInfo) =>
                    {
                        if (bookInfo != null && bookInfo.isSeen && bookInfo.type == GameStats.BookInfo.BookType.Book)
                        {
                            _readBooks.Add(bookInfo.id);
                        }
                    });

                    if (_readBooks.Count >= NumBooks)
                    {
                        ShadowNetwork.SendEvent(ShadowNetwork.EventType.GLORIOUS_ERUDITION, NetworkManager.EventValueOp.Add);
                    }
                }
            }
            SetGui(book);
            GuiAudio.PlaySFX(GuiAudio.SFX.SFX_SELECT_BOOKS);
        }
        else
            CleanGui();
    }

    private void OnElementDeselected(ElementInfo deselectedElementInfo) {
        // After a selection marked a book as read, the element being left is set to seen and
        // replaced so it redraws with read styling.
        if(m_bookSeenOnSelect) {
            var book = deselectedElementInfo.Holder.Content as Book;
            if(book != null && !book.isSeen) {
                book.isSeen = true;
                scroller.ReplaceBook(deselectedElementInfo.Index, book);
            }
        }
        // Deselection puts the last clicked book back in the detail panel.
        if(m_clickedBook != null) {
            SetGui(m_clickedBook);
        }
    }

    private void OnElementClicked(ClickedElementInfo clickedElementInfo) {
        // Only left clicks set the book that OnElementDeselected restores.
        if(clickedElementInfo.ButtonPressed != PointerEventData.InputButton.Left)
            return;
        var book = clickedElementInfo.Holder.Content as Book;
        if(book != null) {
            m_clickedBook = book;
        }
    }

    private void CleanGui() {
        if(bookName)
            bookName.text = string.Empty;
        if(bookDescription)
            bookDescription.text = string.Empty;
        if(bookSeparator)
            bookSeparator.SetActive(false);
    }

	void SetGui(Book book) {
		if(bookName)
			bookName.text = book.name;
		if(bookDescription)
			bookDescription.text = book.description;
        if(bookSeparator)
			bookSeparator.SetActive(true);
        if(bookScrollRect)
            bookScrollRect.ResetScroll();
	}

    /// <summary>
    /// With doOnUpdate the id is only stored for Update. Otherwise the method does nothing on an
    /// inactive window. The callback returns true to move on and false at the first book with a
    /// matching id. That element is selected only when its index lies within the scroller's range.
    /// </summary>
    public void FindAndSelectBookByNameId(string nameId, bool doOnUpdate = false) {
        if(doOnUpdate) {
            m_needFindBookName = nameId;
            return;
        }
        if(!gameObject.activeSelf)
            return;
		var foundIndex = -1;
        scroller.ForEachElementHolder((index, holder) => {
			if(!(holder.Content is Book))
                return true;
            var book = holder.Content as Book;
			if(book.id == nameId) {
				foundIndex = index;
                m_clickedBook = book;
				SetGui(book);
				return false;
			}
            return true;
        });
		if(foundIndex < 0 || foundIndex >= scroller.ElementsCount)
			return;
		scroller.SelectElement(foundIndex);
	}

	void RegisterButtons () {
        InventoryButtonsController.UnregisterAllButon();
        InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Close, CloseButton);
        InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Close);
    }

    /// <summary>
    /// Closing clears the details, disables the books window and restores the main panel.
    /// </summary>
    void CloseButton() {
		CleanGui();
        GuiMain.Instance.SetBooksEnable(false);
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_CLOSE);
		if(GuiMain.Instance) {
            GuiMain.Instance.SetVisibleMainPanel(true);
            GuiMain.Instance.NotifyFullscreenMenu(false);
		}
    }

    /// <summary>
    /// Copies the base record's fields and resolves the localised name and description once, at
    /// construction.
    /// </summary>
    public class Book : GameStats.BookInfo {
        public string name = string.Empty;
        public string description = string.Empty;
        
        public Book(GameStats.BookInfo bookInfo) : base(bookInfo.id, bookInfo.nameKey, bookInfo.descriptionKey, bookInfo.type, bookInfo.isSeen) {
            name = GFLanguageManager.GetText(nameKey);
            description = GFLanguageManager.GetText(descriptionKey);
        }
    }
}
