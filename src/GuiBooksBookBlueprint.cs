/*
 * Holds a book entry's background, highlight and name label. Setting Selected toggles the
 * highlight image, and setting BookItem copies the item's name text into the label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GuiBooksBookBlueprint : MonoBehaviour
{
	public Image backround;
	public Image backgroundHightlight;
    public Text bookName;

	private Item bookItem;
	private bool selected;

    public bool Selected
    {
        get { return selected; }

        set
        {
            selected = value;
            backgroundHightlight.enabled = selected;
        }
    }

    public Item BookItem
    {
        get { return bookItem; }

        set
        {
			bookItem = value;
			bookName.text = value.itemName.text;
        }
    }
}
