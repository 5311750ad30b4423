/*
 * Shows a read-only grid of the activity list held by SyncAktivitaHelper and refreshes it on each
 * button click. GetInstance returns one form until that form is disposed, then builds a new one.
 */
using OutlookAddInCalsafen.Classes;
using OutlookAddInCalsafen.Helpers;
using System;
using System.Windows.Forms;

namespace OutlookAddInCalsafen.Forms
{
    public partial class CalsafenSyncForm : Form
    {
        OutlookAddInCalsafenConfig _config = OutlookAddInCalsafenConfig.ConfigInstance;
        private static CalsafenSyncForm _calsafenSyncForm;

        public static CalsafenSyncForm GetInstance()
        {
            if (_calsafenSyncForm == null || _calsafenSyncForm.IsDisposed)
                _calsafenSyncForm = new CalsafenSyncForm();
            return _calsafenSyncForm;
        }
        public CalsafenSyncForm()
        {
            Log.GetLog().Info("Start");
            InitializeComponent();

            if (!_config.ValidCalsafenConnect)
            {
                // The task is not awaited, so construction finishes while the connection attempt
                // runs, and its result or failure is not seen here.
                _config.CalsafenConnect(false).ConfigureAwait(false);
            }
        }

        private void btnNacistzCalsafen_Click(object sender, EventArgs e)
        {
            nacistzOutlook();
        }
        private void nacistzOutlook()
        {
            // The first call wraps the list in a BindingSource; later calls only reset the
            // bindings, so the grid rereads the list object bound first, not any list stored in
            // CalsafenAktivitaSeznam afterwards.
            BindingSource bindingSource1 = (BindingSource)dgvUdalosti.DataSource;
            if (bindingSource1 == null)
            {
                bindingSource1 = new BindingSource();
                bindingSource1.DataSource = SyncAktivitaHelper.CalsafenAktivitaSeznam;
                dgvUdalosti.DataSource = bindingSource1;
            }
            bindingSource1.ResetBindings(false);
            dgvUdalosti.Refresh();

        }
    }
}
