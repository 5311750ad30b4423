/*
 * Fills a list box one page at a time. ListBoxPaggingTools keeps a 1-based page number between
 * calls, and fillListBoxItemsRange appends that page's items. When more items remain, it also
 * appends a ListBoxNextPageItem and advances the page, so repeated calls load the list page by
 * page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace OutlookAddInCalsafen.Classes
{
    public class ListBoxPaggingTools
    {
        ///<summary>
        /// Pocet polozek na stránce
        ///</summary>
        private int fetchCount = 0;
        public ListBoxPaggingTools(Int32 _fetchCount)
        {
            FetchCount = _fetchCount;
        }
        public Int32 FetchCount
        {
            get
            {
                return this.fetchCount;
            }
            set
            {
                this.fetchCount = value;
            }
        }
        ///<summary>
        ///  Číslo stránky
        ///</summary>
        private int listBoxPageNr = 0;
        public Int32 ListBoxPageNr
        {
            get
            {
                return this.listBoxPageNr;
            }
            set
            {
                this.listBoxPageNr = value;
            }
        }

        /// <summary>
        /// Uses the fetchCount argument, not the FetchCount property, and needs ListBoxPageNr to be
        /// 1 or more; nothing is cleared first. Example: with fetchCount 10 and page 2, rows 11 to
        /// 20 are items[10] to items[19]. With 25 items, 20 &lt; 25, so the marker is added and the
        /// page becomes 3; with 20 items, no marker is added.
        /// </summary>
        public void fillListBoxItemsRange<T>(ListBox lb, List<T> items,
          int fetchCount, createListBoxItemDelegate createListBoxItem)
        {
            // nove znovu naplnit 
            int startRow = fetchCount * (listBoxPageNr - 1) + 1;
            int endRow = startRow + fetchCount - 1;
            for (int i = startRow; i <= endRow; i++)
            {
                if (i <= items.Count)
                {
                    lb.Items.Add(createListBoxItem(items[i - 1]));
                }
                else break;
            }
            // naplneni posledni polozky
            if (endRow < items.Count)
            {
                lb.Items.Add(new ListBoxNextPageItem(listBoxPageNr));

                // next page
                listBoxPageNr++;
            }
        }
    }

    /// <summary>
    /// Marks the end of a filled page; PageNumber is the page that was filled, and itemText is the
    /// localized label.
    /// </summary>
    public class ListBoxNextPageItem
    {
        private int pageNumber = 1;
        public ListBoxNextPageItem(int _pgNo)
        {
            pageNumber = _pgNo;
            this.itemText = OutlookAddInCalsafen.Properties.Strings.listBoxPaggingNextPage;
        }

        public int PageNumber
        {
            get
            {
                return this.pageNumber;
            }
            set
            {
                this.pageNumber = value;
            }
        }
        public string itemText;
    }
}
