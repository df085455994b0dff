/*
 * Draws one book entry in a scroll list: its name, a marker for unread books and a selection
 * background. The text colour is one of four colours, chosen by read state and selection. Content
 * that is not a book clears the entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiBookElement : Gui.Scroll.AScrollerElement {
    [Header("Book Element")]
    public GameObject bgSelected;
    public TruncatedText nameText;
    public GameObject notificator;

    private GuiBooks.Book m_book;

    public GuiColor defaultTextColor;
    public GuiColor selectedTextColor;
    public GuiColor unreadTextColor;
    public GuiColor unreadSelectedTextColor;

    private void SetThis() {
        if(bgSelected)
            bgSelected.SetActive(false);
        if(nameText) {
            nameText.text = m_book.name;
            nameText.color = m_book.isSeen ? defaultTextColor : unreadTextColor;
        }
        if (notificator)
        {
            notificator.SetActive(!m_book.isSeen);
        }
    }

    private void ResetThis() {
        if(bgSelected)
            bgSelected.SetActive(false);
        if(nameText) {
            nameText.text = string.Empty;
            nameText.color = defaultTextColor;
        }
        if (notificator)
        {
            notificator.SetActive(false);
        }
    }

    protected override void OnSet() {
        if (HolderContent is GuiBooks.Book) {
            m_book = HolderContent as GuiBooks.Book;
            SetThis();
        }
        else {
            m_book = null;
            ResetThis();
        }
	}

    /// <summary>
    /// Select and deselect read m_book, so they expect OnSet to have stored a book first.
    /// </summary>
    protected override void OnSelect() {
        if(bgSelected)
            bgSelected.SetActive(true);
        if(nameText)
            nameText.color = m_book.isSeen ? selectedTextColor : unreadSelectedTextColor;
    }

    protected override void OnDeselect() {
        if(bgSelected)
            bgSelected.SetActive(false);
        if(nameText)
            nameText.color = m_book.isSeen ? defaultTextColor : unreadTextColor;
    }
}
