/*
 * Lists cancelled Calsafen CRM activities in a grid and sends the rows the user checks back to the
 * CRM. GetInstance hands out one shared form at a time. The load button runs NactiData, which
 * connects if needed, fetches each checked activity type, keeps the CANCELLED ones, overlays
 * statuses from the log's ReadDeleted records and binds the grid. The send button runs DoIt, which
 * passes each checked row to its type's ScheduleInCalsafen helper. The header checkbox appears on
 * the first load, and its handler is unhooked when the form closes.
 */
using OutlookAddInCalsafen.Classes;
using OutlookAddInCalsafen.Helpers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace OutlookAddInCalsafen.Forms
{
    public partial class RestoreActivitiesForm : Form
    {

        public static List<SyncAktivita> CalsafenAktivitaSeznam = new List<SyncAktivita>();
        /// <summary>
        /// Cached form returned by GetInstance; it is replaced once disposed, for example after the
        /// user closes the window.
        /// </summary>
        private static RestoreActivitiesForm _restoreActivitiesForm = null;
        /// <summary>
        /// Stays null until the first load; the "check all" box drawn over the Selected column
        /// header.
        /// </summary>
        private CheckBox chCheckAllCalsafen;
        private OutlookAddInCalsafenConfig _config;
        public static RestoreActivitiesForm GetInstance()
        {
            // A new form is built only when none exists or the old one was disposed, so reopening
            // after a close starts with default checkboxes and an empty grid.
            if (_restoreActivitiesForm == null || _restoreActivitiesForm.IsDisposed)
            {
                _restoreActivitiesForm = new RestoreActivitiesForm();
            }
            return _restoreActivitiesForm;
        }

        public RestoreActivitiesForm()
        {
            InitializeComponent();
            // Without this, binding would add a column for every public property of SyncAktivita;
            // the designer columns are matched to properties by DataPropertyName instead.
            gvCalsafen.AutoGenerateColumns = false;
        }

        private void AddCheckAllCalsafen()
        {
            // NactiData calls this on every load, so the null check keeps it to one header
            // checkbox.
            if (chCheckAllCalsafen == null)
            {
                chCheckAllCalsafen = new CheckBox();
                chCheckAllCalsafen.Size = new System.Drawing.Size(15, 15);
                // Add the CheckBox into the DataGridView.
                gvCalsafen.Controls.Add(this.chCheckAllCalsafen);
                // The point sits inside the 30-pixel Selected column header, the first column of
                // the grid.
                chCheckAllCalsafen.Location = new System.Drawing.Point(10, 5);
                // Attach the event handler for the header CheckBox's
                // CheckedChanged event.
                chCheckAllCalsafen.CheckedChanged += new EventHandler(chCheckAllCalsafen_CheckedChanged);
            }
        }

        /// <summary>
        /// Loads the activity types whose boxes are checked, keeps the cancelled ones and rebinds
        /// the grid. It returns false if the connection fails, a checked type fails to load or an
        /// exception is thrown.
        /// </summary>
        private async Task<bool> NactiData()
        {
            // Only a checked type whose helper returns null clears this, and the grid is still
            // bound with the types that did load.
            bool success = true;

            List<SyncAktivita> raseznam = new List<SyncAktivita>();
            Log.GetLog().Info("Start", "NactiData");
            try
            {
                OutlookAddInCalsafenConfig c = OutlookAddInCalsafenConfig.ConfigInstance;
                if (!c.ValidCalsafenConnect)
                {
                    if (!await c.CalsafenConnect())
                    {
                        return false;
                    }
                }

                raseznam.Clear();
                List<SyncAktivita> aktivity;
                if (chbUdalosti.Checked)
                {
                    aktivity = await CalsafenAktivitaUdalostHelper.GetCalsafenAktivitaUdalostCollection();
                    if (aktivity != null)
                    {
                        // The match is case-sensitive, so "Cancelled" is dropped. A row with a
                        // null status makes Equals throw, which sends the whole load to the catch
                        // block.
                        raseznam.AddRange(aktivity.FindAll(ra => { return ra.calsafen_status.Equals("CANCELLED"); }));
                        // The logged count is every activity fetched, before the CANCELLED filter.
                        Log.GetLog().Info($"GetCalsafenAktivitaUdalostCollection - načteno: {aktivity.Count}", "NactiData");
                    }
                    else
                    {
                        success = false;
                        Log.GetLog().Info($"GetCalsafenAktivitaUdalostCollection - žádná data", "NactiData");
                    }
                }

                if (chbTelefonaty.Checked)
                {
                    aktivity = await CalsafenAktivitaTelefonatHelper.GetCalsafenAktivitaTelefonatCollection();
                    if (aktivity != null)
                    {
                        raseznam.AddRange(aktivity.FindAll(ra => { return ra.calsafen_status.Equals("CANCELLED"); }));
                        Log.GetLog().Info($"GetCalsafenAktivitaTelefonatCollection - načteno: {aktivity.Count}", "NactiData");
                    }
                    else
                    {
                        success = false;
                        Log.GetLog().Info($"GetCalsafenAktivitaTelefonatCollection - žádná data", "NactiData");
                    }
                }

                if (chbUkoly.Checked)
                {
                    aktivity = await CalsafenAktivitaUkolHelper.GetCalsafenAktivitaUkolCollection();
                    if (aktivity != null)
                    {
                        raseznam.AddRange(aktivity.FindAll(ra => { return ra.calsafen_status.Equals("CANCELLED"); }));
                        Log.GetLog().Info($"GetCalsafenAktivitaUkolCollection - načteno: {aktivity.Count}", "NactiData");
                    }
                    else
                    {
                        success = false;
                        Log.GetLog().Info($"GetCalsafenAktivitaUkolCollection - žádná data", "NactiData");
                    }
                }

                if (chbSchuzky.Checked)
                {
                    aktivity = await CalsafenAktivitaMeetingHelper.GetCalsafenAktivitaMeetingCollection();
                    if (aktivity != null)
                    {
                        raseznam.AddRange(aktivity.FindAll(ra => { return ra.calsafen_status.Equals("CANCELLED"); }));
                        Log.GetLog().Info($"GetCalsafenAktivitaMeetingCollection - načteno: {aktivity.Count}", "NactiData");
                    }
                    else
                    {
                        success = false;
                        Log.GetLog().Info($"GetCalsafenAktivitaMeetingCollection - žádná data", "NactiData");
                    }
                }

                foreach (SyncAktivita sa in Log.GetLog().ReadDeleted())
                {
                    // Only activities loaded in this pass are touched; entries from ReadDeleted
                    // with no matching calsafen_id are skipped, and the logged status overwrites the
                    // one from the CRM.
                    SyncAktivita a = raseznam.Find(x => x.calsafen_id == sa.calsafen_id);
                    if (a != null)
                    {
                        a.calsafen_status = sa.calsafen_status;
                    }
                }

                // The header checkbox is created only once a load reaches binding, so it never
                // appears before the grid has data.
                AddCheckAllCalsafen();
                // Clearing the source first makes the grid drop the old rows before the new list
                // is bound.
                gvCalsafen.DataSource = null;
                // Selected has no DataPropertyName, so it is unbound and every reload starts with
                // all rows unchecked.
                gvCalsafen.DataSource = raseznam;

                return success;
            }
            catch (Exception ex)
            {
                Log.GetLog().Error(ex, "NactiData");
                // Reaching this return makes the load button show its error message, and the grid
                // keeps whatever it showed before.
                return false;
            }
        }

        /// <summary>
        /// Sends every checked row back to the CRM with its id and the status shown in the row, and
        /// shows the transfer error if the CRM did not take one of them.
        /// </summary>
        private async void DoIt()
        {
            Log.GetLog().Info("Start", "DoIt");
            Cursor.Current = Cursors.WaitCursor;
            int failed = 0;
            try
            {
                foreach (DataGridViewRow row in gvCalsafen.Rows)
                {
                    // An unbound cell that was never clicked holds null, which converts to false.
                    // The header checkbox writes a bool true, which also converts.
                    if (Convert.ToBoolean(row.Cells["Selected"].Value))
                    {
                        CalsafenResponseResult result = null;
                        // The cell holds the bound calsafenAktivitaType value, so the cast needs
                        // it to be a boxed CalsafenAktivitaTypes. Any other value hits default and
                        // leaves result null.
                        switch ((CalsafenAktivitaTypes)row.Cells["calsafenAktivitaType"].Value)
                        {
                            case CalsafenAktivitaTypes.EVENT:
                                // The status sent is the one shown in the row, which may come from
                                // the deleted-activity log rather than the CRM.
                                result = await CalsafenAktivitaUdalostHelper.ScheduleInCalsafen(new CalsafenAktivitaUdalostInsert()
                                {
                                    id = (Int64)row.Cells["calsafen_id"].Value
                                }, (string)row.Cells["calsafen_status"].Value);
                                break;
                            case CalsafenAktivitaTypes.PHONECALL:
                                result = await CalsafenAktivitaTelefonatHelper.ScheduleInCalsafen(new CalsafenAktivitaTelefonatInsert()
                                {
                                    id = (Int64)row.Cells["calsafen_id"].Value
                                }, (string)row.Cells["calsafen_status"].Value);
                                break;
                            case CalsafenAktivitaTypes.MEETING:
                                result = await CalsafenAktivitaMeetingHelper.ScheduleInCalsafen(new CalsafenAktivitaMeetingInsert()
                                {
                                    id = (Int64)row.Cells["calsafen_id"].Value
                                }, (string)row.Cells["calsafen_status"].Value);
                                break;
                            case CalsafenAktivitaTypes.TASK:
                                result = await CalsafenAktivitaUkolHelper.ScheduleInCalsafen(new CalsafenAktivitaUkolInsert()
                                {
                                    id = (Int64)row.Cells["calsafen_id"].Value
                                }, (string)row.Cells["calsafen_status"].Value);
                                break;
                            default:
                                break;
                        }
                        // A null result is not counted, and neither is a row of unknown type. Rows
                        // are sent one after another, and a failure does not stop the rest.
                        if (result != null && result.HttpStatus != System.Net.HttpStatusCode.OK) failed++;
                    }

                }
            }
            finally
            {
                // The cursor is reset even when a helper call throws.
                Cursor.Current = Cursors.Default;
            }
            // One message covers any number of failures; for example, 3 rejected rows out of 5
            // still show a single box.
            if (failed > 0)
            {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + OutlookAddInCalsafen.Properties.Strings.msgErrorWhileEventTranfer, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private async void btnNactiData_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (!await NactiData())
            {
                // NactiData returns false when the connection fails, when a checked type returns
                // null, or when an exception is caught.
                MessageBox.Show("Chyba čtení dat z CalsaFen");
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Writes the header's state into column 0 (Selected) of every row, so unchecking the
        /// header clears every row.
        /// </summary>
        private void chCheckAllCalsafen_CheckedChanged(object sender, EventArgs e)
        {
            // Loop through all the CheckBox cells in the first column.
            foreach (DataGridViewRow row in gvCalsafen.Rows)
            {
                ((DataGridViewCheckBoxCell)row.Cells[0]).Value = chCheckAllCalsafen.Checked;
            }
        }

        private void RestoreActivitiesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (chCheckAllCalsafen != null)
            {
                // Detaches the header checkbox handler when the form closes; the checkbox exists
                // only after a load.
                chCheckAllCalsafen.CheckedChanged -= chCheckAllCalsafen_CheckedChanged;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // DoIt is not awaited, so this handler returns at DoIt's first await while rows are
            // still being sent.
            DoIt();
        }
    }
}
