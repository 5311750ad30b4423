using OutlookAddInCalsafen.Classes;
using OutlookAddInCalsafen.Helpers;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using OutlookAddInCalsafen.Properties;

namespace OutlookAddInCalsafen.Forms
{
    public partial class CalsafenConfigForm : Form
    {
        private static CalsafenConfigForm _calsafenConfigForm;
        /// <summary>
        /// Keeps one form per add-in; the ribbon disposes it after the dialog closes, so a fresh
        /// one is built the next time it is asked for.
        /// </summary>
        public static CalsafenConfigForm GetInstance()
        {
            if (_calsafenConfigForm == null || _calsafenConfigForm.IsDisposed)
            {
                _calsafenConfigForm = new CalsafenConfigForm();
            }
            return _calsafenConfigForm;
        }

        OutlookAddInCalsafenConfig _config = null;

        public CalsafenConfigForm()
        {
            Log.GetLog().Info("Start");
            // The UI culture must be set before InitializeComponent, because the localized
            // resources for the labels are loaded there.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(OutlookAddInCalsafenConfig.ConfigInstance.Language);
            InitializeComponent();
            _config = OutlookAddInCalsafenConfig.ConfigInstance;

            cbLogLevel.Items.AddRange(new object[] { LogLevels.ERROR, LogLevels.WARNING, LogLevels.INFO, LogLevels.DEBUG });
            cbLanguage.Items.Add(new LanguageItem("cs-CZ", "Čeština"));
            cbLanguage.Items.Add(new LanguageItem("en", "English"));
            // The empty first row stands for UNKNOWN, the value stored when no default is chosen.
            cbDefaultActivityType.Items.AddRange(SyncAktivitaHelper.GetListActivityTypesForComboBox(true).ToArray());
            toolTip1.SetToolTip(nudSyncRefreshMinutes, Strings.ttipEnterAutoSyncPeriod);
            toolTip1.SetToolTip(nudSyncDaysBefore, Strings.ttipEnterSyncDaysBefore);
            lblVersion.Text = Strings.txtVersion + " " + Assembly.GetExecutingAssembly().GetName().Version.ToString(3);

            tbApiUrl.Text = _config.CalsaFenApiUrl;
            tbInstance.Text = _config.CalsaFenInstance;
            tbLogin.Text = _config.CalsaFenLogin;
            tbPwd.Text = _config.CalsaFenPwd;
            tbLicenceKey.Text = _config.LicenceKey;
            // The CRM user is known only after a successful connect (LoadOwnerId).
            tbUser.Text = _config.ValidCalsafenConnect ? _config.CalsaFenOwnerName : "";
            chbAutoSyncCiselniky.Checked = _config.AutoSyncCiselniky;
            chbAutoSyncAktivity.Checked = _config.AutoSyncAktivity;
            nudSyncRefreshMinutes.Value = _config.SyncRefreshMinutes;
            nudSyncDaysBefore.Value = _config.SyncDaysBefore;
            nudSyncDaysAfter.Value = _config.SyncDaysAfter;
            chbImportContacts.Checked = _config.ImportContacts;
            chbImportOwnContactsOnly.Checked = _config.ImportOwnContactsOnly;
            chbUseCalsafenAsistentku.Checked = _config.UseCalsafenAsistentku;
            chbSaveTextFieldsToOutlook.Checked = _config.SaveTextFieldsToOutlook;
            // A level outside 1-4 selects nothing, and OK then stores the default level 3.
            cbLogLevel.SelectedItem = (LogLevels)_config.LogLevel;
            nudLogDaysToHold.Value = _config.LogDaysToHold;
            foreach (LanguageItem item in cbLanguage.Items)
            {
                if (item.Name == _config.Language) cbLanguage.SelectedItem = item;
            }
            foreach (ActivityTypeItem item in cbDefaultActivityType.Items)
            {
                if (SyncAktivitaHelper.GetCalsafenAktivitaTypeName(item.Name) == _config.DefaultActivityItemType) cbDefaultActivityType.SelectedItem = item;
            }
            // An unknown stored type selects the empty row.
            if (cbDefaultActivityType.SelectedIndex == -1)
            {
                cbDefaultActivityType.SelectedIndex = 0;
            }
        }

        private async void btnOk_Click(object sender, EventArgs e)
        {
            bool textFieldsSwitchedOn = !_config.SaveTextFieldsToOutlook && chbSaveTextFieldsToOutlook.Checked;

            _config.CalsaFenApiUrl = tbApiUrl.Text;
            _config.CalsaFenInstance = tbInstance.Text;
            _config.CalsaFenLogin = tbLogin.Text;
            _config.CalsaFenPwd = tbPwd.Text;
            _config.LicenceKey = tbLicenceKey.Text;
            _config.AutoSyncCiselniky = chbAutoSyncCiselniky.Checked;
            _config.AutoSyncAktivity = chbAutoSyncAktivity.Checked;
            _config.SyncRefreshMinutes = (int)nudSyncRefreshMinutes.Value;
            _config.SyncDaysBefore = (int)nudSyncDaysBefore.Value;
            _config.SyncDaysAfter = (int)nudSyncDaysAfter.Value;
            _config.ImportContacts = chbImportContacts.Checked;
            _config.ImportOwnContactsOnly = chbImportOwnContactsOnly.Checked;
            _config.UseCalsafenAsistentku = chbUseCalsafenAsistentku.Checked;
            _config.SaveTextFieldsToOutlook = chbSaveTextFieldsToOutlook.Checked;
            _config.LogLevel = (int)(LogLevels)(cbLogLevel.SelectedItem ?? LogLevels.INFO);
            _config.LogDaysToHold = (int)nudLogDaysToHold.Value;
            _config.Language = ((LanguageItem)cbLanguage.SelectedItem).Name;
            _config.DefaultActivityItemType = SyncAktivitaHelper.GetCalsafenAktivitaTypeName(((ActivityTypeItem)cbDefaultActivityType.SelectedItem).Name);

            // SaveConfig(true) connects first (licence check, then the owner lookup) and writes
            // the file only when that succeeds.
            WaitForm waitForm = new WaitForm();
            waitForm.lblText.Text = Strings.txtConnectingToCalsafen;
            bool saved;
            try
            {
                waitForm.Show(this);
                saved = await _config.SaveConfig(true);
            }
            finally
            {
                waitForm.Close();
            }

            if (!saved)
            {
                // The settings go back to those in the file, so a later SaveConfig(false) (the
                // sync stores its time with it) cannot write the ones that failed to connect. The
                // form keeps the entered values for the user to correct.
                _config.LoadConfig();
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msqConnectionError, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // A period of 0 stops the timer when neither automatic sync is on.
            SyncAktivitaHelper.getInstance().ChangeRefreshPeriod((_config.AutoSyncCiselniky || _config.AutoSyncAktivity) ? _config.SyncRefreshMinutes : 0);
            if (textFieldsSwitchedOn)
            {
                // Not awaited: the company names are written to the Outlook items in the
                // background while the form closes.
                OutlookHelper.OutlookInstance.UpdateTextFieldsInOutlook();
            }
            MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgDone, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Information);
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnSyncForm_Click(object sender, EventArgs e)
        {
            using (CalsafenSyncForm calsafenSyncForm = CalsafenSyncForm.GetInstance())
            {
                calsafenSyncForm.ShowDialog();
            }
        }

        private void btnZipLogs_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Title = Strings.txtSaveArchive;
                saveFileDialog.Filter = Strings.txtZipArchive;
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // CompressLogs fails on an existing archive; the dialog has already asked
                    // whether to overwrite it.
                    File.Delete(saveFileDialog.FileName);
                    Log.GetLog().CompressLogs(saveFileDialog.FileName);
                }
            }
        }

        private void btnDeleteLogs_Click(object sender, EventArgs e)
        {
            if (!Log.GetLog().ClearLogs())
            {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgDeleteLogsError, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
