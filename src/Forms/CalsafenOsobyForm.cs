using OutlookAddInCalsafen.Classes;
using OutlookAddInCalsafen.Helpers;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace OutlookAddInCalsafen.Forms
{
    public partial class CalsafenOsobyForm : Form
    {
        /// <summary>
        /// Holds the chosen person id. A positive value pins that person to the top, -1 means
        /// none was passed in, and 0 means the list has no selection.
        /// </summary>
        private long _osobaId = -1;
        private ListBoxPaggingTools lbpt = new ListBoxPaggingTools(100);

        public CalsafenOsobyForm(long osobaId)
        {
            Log.GetLog().Info("Start");
            _osobaId = osobaId;
            InitializeComponent();
            SetCollection();
            // The debounce timer starts disarmed, and its pool-thread callback is re-dispatched by
            // SetCollection onto the UI thread. Dispose releases it.
            timer = new System.Threading.Timer((c) =>
            {
                SetCollection();
            }, null, Timeout.Infinite, Timeout.Infinite);
        }

        public long GetSelectedId()
        {
            return _osobaId;
        }

        public CalsafenOsoba GetSelectedItem()
        {
            return CalsafenOsobaHelper.CalsafenOsobaSeznam.Find(x => x.id == _osobaId);
        }

        List<CalsafenOsoba> list = null;
        /// <summary>
        /// Rebuilds the visible list in order: the name filter, then the pinned current person,
        /// then the first page.
        /// </summary>
        internal void SetCollection()
        {
            if (this.InvokeRequired)
            {
                // Controls may only be touched on the UI thread, so a timer call re-enters through
                // Invoke.
                this.Invoke(new Action(SetCollection));
                return;
            }

            // Paging resets to the first page whenever the filter changes.
            lbpt.ListBoxPageNr = 1;

            // The list is copied so that inserting the pinned entry leaves the shared cache
            // unchanged.
            list = new List<CalsafenOsoba>(CalsafenOsobaHelper.CalsafenOsobaSeznam);

            if (!string.IsNullOrEmpty(tbSearch.Text))
            {
                // The search ignores case and matches the row text: last name, first name and
                // company.
                list = list.FindAll(x => createListBoxOsobaItem(x).ToString().ToUpper().Contains(tbSearch.Text.ToUpper()));
            }

            CalsafenOsoba selectedOsoba = _osobaId > 0 ? GetSelectedItem() : null;

            if (selectedOsoba != null)
            {
                // The current person stays on top even when the filter excludes it.
                list.Insert(0, selectedOsoba);
            }

            lbOsoby.BeginUpdate();
            lbOsoby.Items.Clear();
            lbpt.fillListBoxItemsRange(lbOsoby, list, lbpt.FetchCount, createListBoxOsobaItem);
            lbOsoby.EndUpdate();

            lPocet.Text = Convert.ToString(list.Count);

            if (selectedOsoba != null)
            {
                lbOsoby.SelectedIndex = 0;
                // The count leaves out the pinned row.
                lPocet.Text = Convert.ToString(list.Count - 1);
            }
        }

        /// <summary>
        /// Turns a person into its list row. Any other type gives a placeholder with id 0.
        /// </summary>
        public object createListBoxOsobaItem(object originItem)
        {
            if (originItem is CalsafenOsoba)
            {
                CalsafenOsoba o = (CalsafenOsoba)originItem;
                return new OsobaItem(o.lastName, o.firstName, o.id, o.primaryRelationship?.company?.name ?? "");
            }
            else return new OsobaItem("<unknown type>", "", 0, "");
        }

        /// <summary>
        /// The "next page" row has no text of its own, so the list shows its itemText.
        /// </summary>
        private void lbOsoby_Format(object sender, ListControlConvertEventArgs e)
        {
            if (e.ListItem is ListBoxNextPageItem)
            {
                e.Value = ((ListBoxNextPageItem)e.ListItem).itemText;
            }
        }

        System.Threading.Timer timer;
        private void tbSearch_TextChanged(object sender, EventArgs e)
        {
            // Restarting the one-shot timer means only the last keystroke within 300 ms triggers a
            // refresh.
            timer.Change(300, System.Threading.Timeout.Infinite);
        }

        private void lbOsoby_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A "next page" row is not a person: the Click handler swaps it for the next page.
            if (lbOsoby.SelectedItem is OsobaItem)
            {
                _osobaId = ((OsobaItem)lbOsoby.SelectedItem).Id;
            }
            else
            {
                _osobaId = 0;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Clicking the "next page" row removes it and appends the next page from the current
        /// filtered list.
        /// </summary>
        private void lbOsoby_Click(object sender, EventArgs e)
        {
            var item = ((ListBox)sender).SelectedItem;

            if (item != null)
            {
                if (item is ListBoxNextPageItem)
                {
                    ((ListBox)sender).Items.RemoveAt(((ListBox)sender).SelectedIndex);
                    lbpt.fillListBoxItemsRange(lbOsoby, list, lbpt.FetchCount, createListBoxOsobaItem);
                }
            }
        }
    }
}
