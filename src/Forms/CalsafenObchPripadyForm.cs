/*
 * Lets the user pick one deal from the cache in CalsafenObchodniPripadHelper, narrowed to status
 * B_ACTIVE while the check box is on and by a search over deal names. SetCollection rebuilds the
 * shared list field, pins the current deal at the top and lets lbpt fill lbObchPrip in batches;
 * clicking the next-page row fetches further batches from that same list. Search typing is
 * debounced by a 300 ms timer whose callback reaches SetCollection from a pool thread. The current
 * choice is kept in _obchPripId, which selection changes overwrite and GetSelectedId or
 * GetSelectedItem read back.
 */
using OutlookAddInCalsafen.Classes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace OutlookAddInCalsafen.Forms
{
    public partial class CalsafenObchPripadyForm : Form
    {
        /// <summary>
        /// Starts at -1, meaning no deal. Only ids above zero are pinned by SetCollection, and a
        /// selected next-page row resets this to 0.
        /// </summary>
        private long _obchPripId = -1;
        /// <summary>
        /// One paging helper serves the whole form. SetCollection resets its page number, and
        /// lbObchPrip_Click reuses it to append rows.
        /// </summary>
        private ListBoxPaggingTools lbpt = new ListBoxPaggingTools(100);

        /// <summary>
        /// The id must be set before the first SetCollection, which inserts and selects the
        /// matching deal. InitializeComponent must also come first because SetCollection reads the
        /// check box and search box.
        /// </summary>
        public CalsafenObchPripadyForm(long pripId)
        {
            Log.GetLog().Info("Start");
            _obchPripId = pripId;
            InitializeComponent();
            SetCollection();
            // The timer starts disarmed and fires only after tbSearch_TextChanged arms it. Its
            // callback runs on a pool thread, so SetCollection marshals itself onto the UI thread.
            // Dispose releases it.
            timer = new System.Threading.Timer((c) =>
            {
                SetCollection();
            }, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Gives the id passed in until the user selects a row, and 0 after a non-deal row was
        /// selected.
        /// </summary>
        public long GetSelectedId()
        {
            return _obchPripId;
        }

        public CalsafenObchodniPripad GetSelectedItem()
        {
            // Looks in the full cache, not the filtered list, so a deal hidden by the filters is
            // still found; null when the id is absent.
            return CalsafenObchodniPripadHelper.CalsafenObchodniPripadSeznam.Find(x => x.id == _obchPripId);
        }

        /// <summary>
        /// Holds the filtered deals plus the pinned one at index 0. The next-page click reads this
        /// field, so it always pages the list from the latest SetCollection call.
        /// </summary>
        List<CalsafenObchodniPripad> list = null;
        internal void SetCollection()
        {
            // When called from the timer thread, the method hands itself to the UI thread with a
            // blocking Invoke and exits, because WinForms controls may only be changed there.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(SetCollection));
                return;
            }

            // A fresh filter result always shows from page 1.
            lbpt.ListBoxPageNr = 1;

            if (chbActiveOnly.Checked)
            {
                list = CalsafenObchodniPripadHelper.CalsafenObchodniPripadSeznam.FindAll(x => x.status == "B_ACTIVE");
            }
            else
            {
                // Copied so that inserting the pinned deal leaves the helper's list unchanged.
                list = new List<CalsafenObchodniPripad>(CalsafenObchodniPripadHelper.CalsafenObchodniPripadSeznam);
            }

            if (!string.IsNullOrEmpty(tbSearch.Text))
            {
                // Both sides are upper-cased, so the search ignores case. For example, "abc" keeps
                // any deal whose name contains "ABC" in any casing.
                list = list.FindAll(x => x.name.ToUpper().Contains(tbSearch.Text.ToUpper()));
            }

            CalsafenObchodniPripad selectedOP = null;

            if (_obchPripId > 0)
            {
                selectedOP = GetSelectedItem();
                // The current deal goes first even if the filters would hide it. If the id is not
                // in the cache, Find returns null and nothing is inserted.
                if (selectedOP != null) list.Insert(0, selectedOP);
            }

            lbObchPrip.BeginUpdate();
            lbObchPrip.Items.Clear();
            // Adds the first lbpt.FetchCount deals; the rest are reached through the next-page
            // row.
            lbpt.fillListBoxItemsRange(lbObchPrip, list, lbpt.FetchCount, createListBoxOPItem);
            lbObchPrip.EndUpdate();

            lPocet.Text = Convert.ToString(list.Count);

            if (selectedOP != null)
            {
                // This raises SelectedIndexChanged, which sets _obchPripId from the pinned row.
                lbObchPrip.SelectedIndex = 0;
                // Leaves out the pinned copy. Filtering to 5 deals and inserting the current one
                // gives 6 entries, but the label shows 5.
                lPocet.Text = Convert.ToString(list.Count - 1);
            }
        }


        /// <summary>
        /// Converts each cached deal into the ObchPripItem the list box holds; other types give a
        /// placeholder with ids 0 and an empty status.
        /// </summary>
        public object createListBoxOPItem(object originItem)
        {
            if (originItem is CalsafenObchodniPripad)
            {
                CalsafenObchodniPripad op = (CalsafenObchodniPripad)originItem;
                // The item also keeps the id of the deal's company, read from op.company.
                return new ObchPripItem(op.code, op.name, op.id, (op.company.id), op.status);
            }
            else return new ObchPripItem("<unknown type>", "", 0, 0, "");
        }

        private void chbActiveOnly_Click(object sender, EventArgs e)
        {
            SetCollection();
        }

        /// <summary>
        /// Kept as fields for the form's lifetime and disposed in Dispose. Brush 1 colours B_ACTIVE
        /// rows, and brush 2 colours every other row, including placeholders and next-page rows.
        /// </summary>
        private SolidBrush itemForegroundBrushSelected = new SolidBrush(Color.White);
        private SolidBrush itemForegroundBrush = new SolidBrush(Color.Black);
        private SolidBrush itemBackgroundBrushSelected = new SolidBrush(SystemColors.Highlight);
        private SolidBrush itemBackgroundBrush1 = new SolidBrush(Color.FromArgb(192, 255, 144));
        private SolidBrush itemBackgroundBrush2 = new SolidBrush(Color.FromArgb(255, 208, 192));
        private void lbObchPrip_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Get the ListBox control...
            ListBox _ListBox = (ListBox)sender;

            // Draw the background of the ListBox control for each item.
            e.DrawBackground();

            // Check whether the item is selected..
            bool bItemSelected = ((e.State & DrawItemState.Selected) == DrawItemState.Selected);

            int n = e.Index;
            if (n >= 0 && n < _ListBox.Items.Count)
            {
                // Default used when the row is neither a deal nor a next-page row. Its empty
                // status picks the second background.
                ObchPripItem i = new ObchPripItem("", "", -1, -1, "");

                if (_ListBox.Items[n] is ObchPripItem) i = (ObchPripItem)_ListBox.Items[n];
                else if (_ListBox.Items[n] is ListBoxNextPageItem) i = new ObchPripItem(((ListBoxNextPageItem)_ListBox.Items[n]).itemText, "", -1, -1, "");

                Graphics g = e.Graphics;
                g.FillRectangle((bItemSelected) ? itemBackgroundBrushSelected : i.Status.Equals("B_ACTIVE") ? itemBackgroundBrush1 : itemBackgroundBrush2, e.Bounds);

                SolidBrush itemForegroundBrush = ((bItemSelected) ? this.itemForegroundBrushSelected : this.itemForegroundBrush);

                // For a next-page row, the text was put into the Code field of the temporary item,
                // so it is drawn from Code rather than through ToString.
                if (_ListBox.Items[n] is ListBoxNextPageItem)
                {
                    g.DrawString(i.Code, e.Font, itemForegroundBrush, _ListBox.GetItemRectangle(n).Location);
                }
                else
                {
                    g.DrawString(i.ToString(), e.Font, itemForegroundBrush, _ListBox.GetItemRectangle(n).Location);
                }
            }

            // If the ListBox has focus, draw a focus rectangle around the selected item.
            e.DrawFocusRectangle();
        }

        System.Threading.Timer timer;
        private void tbSearch_TextChanged(object sender, EventArgs e)
        {
            // A one-shot countdown pushed back by every keystroke. A pause of 300 ms after the
            // last character triggers one SetCollection.
            timer.Change(300, System.Threading.Timeout.Infinite);
        }

        private void lbObchPrip_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A "next page" row is not a deal: the Click handler swaps it for the next page.
            if (lbObchPrip.SelectedItem is ObchPripItem)
            {
                _obchPripId = ((ObchPripItem)lbObchPrip.SelectedItem).Id;
            }
            else
            {
                // 0 is never pinned by SetCollection, because only ids above zero are looked up.
                _obchPripId = 0;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The DialogResult set on this button in InitializeComponent tells OK from Cancel; the
            // selection is already in _obchPripId.
            this.Close();
        }

        private void lbObchPrip_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // With OwnerDrawVariable each row asks for its height here: the font height plus 4
            // pixels.
            e.ItemHeight = ((Control)sender).Font.Height + 4;
        }

        private void lbObchPrip_Click(object sender, EventArgs e)
        {
            var item = ((ListBox)sender).SelectedItem;

            if (item != null)
            {
                if (item is ListBoxNextPageItem)
                {
                    ((ListBox)sender).Items.RemoveAt(((ListBox)sender).SelectedIndex);
                    // After the next-page row is removed, the next batch is appended from the list
                    // field built by the last SetCollection.
                    lbpt.fillListBoxItemsRange(lbObchPrip, list, lbpt.FetchCount, createListBoxOPItem);
                }
            }
        }
    }
}
