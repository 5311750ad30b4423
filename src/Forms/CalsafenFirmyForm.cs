/*
 * Lets the user pick one company from the cached list in CalsafenFirmaHelper, narrowed to state
 * B_ACTUAL while the check box is on and by a name search. SetCollection builds the filtered list
 * into the shared list field, puts the current company first and hands the list to lbpt, which
 * fills the list box in batches; lbFirmy_Click asks lbpt for more rows from that same list. Typing
 * restarts a 300 ms timer, so the search runs once after the last keystroke. The chosen id is kept
 * in _firmaId, updated on each selection change and read back through GetSelectedId or
 * GetSelectedItem.
 */
using OutlookAddInCalsafen.Classes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace OutlookAddInCalsafen.Forms
{
    public partial class CalsafenFirmyForm : Form
    {
        /// <summary>
        /// -1 means no company. SetCollection pins a company only for ids above zero, and selecting
        /// a next-page row sets this to 0.
        /// </summary>
        private long _firmaId = -1;
        /// <summary>
        /// Paging state shared by SetCollection, which resets it to page 1, and lbFirmy_Click,
        /// which calls it again for further rows.
        /// </summary>
        private ListBoxPaggingTools lbpt = new ListBoxPaggingTools(100);

        /// <summary>
        /// The id is stored before InitializeComponent and SetCollection because the first fill
        /// reads it to place and select the current company.
        /// </summary>
        public CalsafenFirmyForm(long firmaId)
        {
            Log.GetLog().Info("Start");
            _firmaId = firmaId;
            InitializeComponent();
            SetCollection();
            // The debounce timer starts disarmed, and its pool-thread callback is re-dispatched by
            // SetCollection onto the UI thread. Dispose releases it.
            timer = new System.Threading.Timer((c) =>
            {
                SetCollection();
            }, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Returns the id passed in until a row is selected, and 0 when the selected row was not a
        /// company.
        /// </summary>
        public long GetSelectedId()
        {
            return _firmaId;
        }

        public CalsafenFirma GetSelectedItem()
        {
            // Searches the whole cache and ignores the form's filters; returns null when no entry
            // has this id.
            return CalsafenFirmaHelper.CalsafenFirmaSeznam.Find(x => x.id == _firmaId);
        }

        /// <summary>
        /// Last filtered list, with the current company at index 0. lbFirmy_Click pages through
        /// this same instance, so it is only set once SetCollection has run.
        /// </summary>
        List<CalsafenFirma> list = null;
        internal void SetCollection()
        {
            // Timer callbacks arrive on a pool thread. Invoke re-runs this method on the UI thread
            // and waits for it, so the controls are touched only there.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(SetCollection));
                return;
            }

            // Every rebuilt list starts again from the first page.
            lbpt.ListBoxPageNr = 1;

            if (chbActiveOnly.Checked)
            {
                list = CalsafenFirmaHelper.CalsafenFirmaSeznam.FindAll(x => x.state == "B_ACTUAL");
            }
            else
            {
                // A copy, so the Insert below does not change the shared cache.
                list = new List<CalsafenFirma>(CalsafenFirmaHelper.CalsafenFirmaSeznam);
            }

            if (!string.IsNullOrEmpty(tbSearch.Text))
            {
                // ToUpper on both sides makes the substring match case-insensitive, so "ab" also
                // finds names containing "AB" or "Ab".
                list = list.FindAll(x => x.name.ToUpper().Contains(tbSearch.Text.ToUpper()));
            }

            CalsafenFirma selectedFirma = null;

            if (_firmaId > 0)
            {
                selectedFirma = GetSelectedItem();
                // The current company stays on top even when the filters exclude it. An id that is
                // not found inserts nothing.
                if (selectedFirma != null) list.Insert(0, selectedFirma);
            }

            lbFirmy.BeginUpdate();
            lbFirmy.Items.Clear();
            // Only the first batch of lbpt.FetchCount items goes in here; more rows come through
            // the next-page row handled in lbFirmy_Click.
            lbpt.fillListBoxItemsRange(lbFirmy, list, lbpt.FetchCount, createListBoxFirmaItem);
            lbFirmy.EndUpdate();

            lPocet.Text = Convert.ToString(list.Count);

            if (selectedFirma != null)
            {
                // Selecting row 0 raises SelectedIndexChanged, which sets _firmaId again from that
                // row.
                lbFirmy.SelectedIndex = 0;
                // The pinned company is not counted. With 10 matches plus the inserted current
                // company, the list holds 11 and the label shows 10.
                lPocet.Text = Convert.ToString(list.Count - 1);
            }
        }

        /// <summary>
        /// Wraps each company as the FirmaItem that the list box draws. Any other type becomes a
        /// placeholder with id 0 and an empty state.
        /// </summary>
        public object createListBoxFirmaItem(object originItem)
        {
            if (originItem is CalsafenFirma)
            {
                CalsafenFirma o = (CalsafenFirma)originItem;
                return new FirmaItem(o.name, o.id, o.state);
            }
            else return new FirmaItem("<unknown type>", 0, "");
        }

        private void chbActiveOnly_Click(object sender, EventArgs e)
        {
            SetCollection();
        }

        /// <summary>
        /// The brushes are created once and disposed in Dispose, not on every draw call. Brush 1
        /// marks B_ACTUAL rows and brush 2 marks all others.
        /// </summary>
        private SolidBrush itemForegroundBrushSelected = new SolidBrush(Color.White);
        private SolidBrush itemForegroundBrush = new SolidBrush(Color.Black);
        private SolidBrush itemBackgroundBrushSelected = new SolidBrush(SystemColors.Highlight);
        private SolidBrush itemBackgroundBrush1 = new SolidBrush(Color.FromArgb(192, 255, 144));
        private SolidBrush itemBackgroundBrush2 = new SolidBrush(Color.FromArgb(255, 208, 192));
       
        private void lbFirmy_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Get the ListBox control.
            ListBox _ListBox = (ListBox)sender;

            // Draw the background of the ListBox control for each item.
            e.DrawBackground();

            // Check whether the item is selected..
            bool bItemSelected = ((e.State & DrawItemState.Selected) == DrawItemState.Selected);

            int n = e.Index;
            if (n >= 0 && n < _ListBox.Items.Count)
            {
                FirmaItem i = new FirmaItem("", -1, "");

                // A next-page row is drawn through a FirmaItem that holds only its text and an
                // empty state, so it gets the second background.
                if (_ListBox.Items[n] is FirmaItem) i = (FirmaItem)_ListBox.Items[n];
                else if (_ListBox.Items[n] is ListBoxNextPageItem) i = new FirmaItem(((ListBoxNextPageItem)_ListBox.Items[n]).itemText, -1, "");

                Graphics g = e.Graphics;
                g.FillRectangle((bItemSelected) ? itemBackgroundBrushSelected : i.Status.Equals("B_ACTUAL") ? itemBackgroundBrush1 : itemBackgroundBrush2, e.Bounds);
                
                SolidBrush itemForegroundBrush = ((bItemSelected) ? this.itemForegroundBrushSelected : this.itemForegroundBrush);
                // The text comes from the item's ToString and starts at the top-left corner of the
                // item rectangle.
                g.DrawString(i.ToString(), e.Font, itemForegroundBrush, _ListBox.GetItemRectangle(n).Location);
            }

            // If the ListBox has focus, draw a focus rectangle around the selected item.
            e.DrawFocusRectangle();
        }
        
        System.Threading.Timer timer;
        private void tbSearch_TextChanged(object sender, EventArgs e)
        {
            // Each keystroke restarts a one-shot 300 ms countdown. Typing three letters 100 ms
            // apart gives a single refresh 300 ms after the third.
            timer.Change(300, System.Threading.Timeout.Infinite);
        }

        private void lbFirmy_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A "next page" row is not a company: the Click handler swaps it for the next page.
            if (lbFirmy.SelectedItem is FirmaItem)
            {
                _firmaId = ((FirmaItem)lbFirmy.SelectedItem).Id;
            }
            else
            {
                _firmaId = 0;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The DialogResult given to this button in InitializeComponent marks the choice, and
            // _firmaId already holds the selected id.
            this.Close();
        }

        private void lbFirmy_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Each row is the font height plus 4 pixels. The OwnerDrawVariable draw mode is what
            // makes the list box ask for this.
            e.ItemHeight = ((Control)sender).Font.Height + 4;
        }

        private void lbFirmy_Click(object sender, EventArgs e)
        {
            var item = ((ListBox)sender).SelectedItem;

            if (item != null)
            {
                if (item is ListBoxNextPageItem)
                {
                    ((ListBox)sender).Items.RemoveAt(((ListBox)sender).SelectedIndex);
                    // Once the next-page row is removed, this appends further rows from the list
                    // that SetCollection built last.
                    lbpt.fillListBoxItemsRange(lbFirmy, list, lbpt.FetchCount, createListBoxFirmaItem);
                }
            }
        }
    }
}
