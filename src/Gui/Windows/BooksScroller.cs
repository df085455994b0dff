/*
 * Fills a scroller with GuiBooks.Book entries built from GameStats.books, sorted by name, and
 * replaces single entries by index.
 */
using Gui.Scroll;
using System;
using System.Collections.Generic;

namespace Gui.Windows
{
    public class BooksScroller : AScroller
    {
        public void SetBooks( List<GameStats.BookInfo> books )
        {
            List<ElementHolder> holders = new List<ElementHolder>();
            foreach (var book in GameStats.books)
            {
                holders.Add( new ElementHolder(new GuiBooks.Book(book)) );
            }

            //sort alphabetically
            holders.Sort(delegate(ElementHolder e1, ElementHolder e2)
            {
                // A non-book content compares equal to anything, so its position after the sort is
                // not defined.
                if (!(e1.Content is GuiBooks.Book) || !(e2.Content is GuiBooks.Book))
                    return 0;
                // Uses string.CompareTo, a culture-sensitive comparison.
                return (e1.Content as GuiBooks.Book).name.CompareTo((e2.Content as GuiBooks.Book).name);
            });

            SetElementHolders(holders);
        }

        public void ReplaceBook(int index, GuiBooks.Book newBook )
        {
            // The index refers to the holder order after the alphabetical sort.
            ReplaceElementHolder(index, new ElementHolder(newBook));
        }
    }
}
