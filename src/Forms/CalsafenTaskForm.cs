/*
 * Shows an Outlook task in a form with mostly read-only fields and sends it to the CRM, either as
 * a new record or as an update. GetInstance keeps one live form. Shown checks that Outlook's
 * selected item is a non-recurring TaskItem, loads the CRM copy when the task has a CalsafenId
 * property, and then assigns OutlookItem, which fills the fields from the task and its user
 * properties. The handlers share businessCaseId, companyId and CalsafenItem, and the picker and
 * clear buttons change the first two. On OK, the connection and mandatory fields are checked, and
 * the presence of the "Calsafen" user property chooses between sending only the changed fields or
 * creating the record and writing the returned id back onto the task.
 */
using Microsoft.Office.Interop.Outlook;
using OutlookAddInCalsafen.Classes;
using OutlookAddInCalsafen.Helpers;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TaskItem = Microsoft.Office.Interop.Outlook.TaskItem;

namespace OutlookAddInCalsafen.Forms
{
    public class CalsafenTaskForm : Form
    {

        /// <summary>
        /// Single shared form returned by GetInstance. It is replaced once the form it holds has
        /// been disposed.
        /// </summary>
        private static CalsafenTaskForm _calsafenTaskForm;

        /// <summary>
        /// Configuration read in the constructor and read again in btnOk_Click, because connection
        /// state and owner id can change while the form is open.
        /// </summary>
        private OutlookAddInCalsafenConfig _config;

        /// <summary>
        /// Item assigned through OutlookItem. Shown always assigns a TaskItem, and the other
        /// handlers cast it back with "as TaskItem".
        /// </summary>
        private object _outlookItem;
        /// <summary>
        /// CRM copy of the task loaded in Shown. It stays null when the task has no CalsafenId
        /// property, and UpdateCalsafenUkol depends on it.
        /// </summary>
        private CalsafenAktivitaUkolGetOne _calsafenItem;

        /// <summary>
        /// Selected business case; 0 means none. It is set from the task's property, from the
        /// picker, or cleared, and create and update both send it.
        /// </summary>
        private long businessCaseId = 0;
        /// <summary>
        /// Selected company; 0 means none. btnOk_Click refuses to send while it is not above 0.
        /// </summary>
        private long companyId = 0;
        // One tooltip, made with the form, serves every button's hover.
        private readonly ToolTip hoverTip = new ToolTip();

        /// <summary>
        /// Container for designer components. Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Returns the existing form while it is alive. A disposed form cannot be shown again, so a
        /// fresh one is built in that case.
        /// </summary>
        public static CalsafenTaskForm GetInstance()
        {

            if (_calsafenTaskForm == null || _calsafenTaskForm.IsDisposed)
                _calsafenTaskForm = new CalsafenTaskForm();

            return _calsafenTaskForm;
        }

        public CalsafenTaskForm()
        {
            // The UI culture is set before InitializeComponent because ApplyResources and
            // Properties.Strings resolve localized text and layout through the current UI culture.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(OutlookAddInCalsafenConfig.ConfigInstance.Language);
            Log.GetLog().Info("Start");


            // Creates every control, so it must run before LoadComboDulezitost, which fills
            // cbDulezitost.
            InitializeComponent();

            LoadComboDulezitost();

            // Assigned after InitializeComponent; no handler can run before the form is shown, so
            // nothing reads _config earlier.
            this._config = OutlookAddInCalsafenConfig.ConfigInstance;
        }

        /// <summary>
        /// Assigning the item stores it, and for a TaskItem also fills the form. The other item
        /// types are stored without touching any control.
        /// </summary>
        internal object OutlookItem
        {

            get
            {
                return _outlookItem;
            }

            set
            {
                _outlookItem = value;


                if (_outlookItem is MailItem)

                { }

                else if (_outlookItem is ContactItem)

                { }

                else if (_outlookItem is AppointmentItem)

                { }

                else if (_outlookItem is TaskItem)

                {
                    // Fills every field from the task and its user properties; see
                    // setOutlookTaskItem.
                    setOutlookTaskItem();
                }
                else if (_outlookItem is MeetingItem)

                { }

                else { }




            }
        }

        /// <summary>
        /// Stored Calsafen dates take precedence over the task's own dates. Business case and
        /// company ids stay 0 when their properties are missing.
        /// </summary>
        private void setOutlookTaskItem()
        {
            // UserProperties.Find returns null when the task has no property of that name, which
            // is why each lookup below is null-checked.
            TaskItem ti = _outlookItem as TaskItem;

            tbSubject.Text = ti.Subject;

            // UserProperty.Value is used dynamically here, so the format call and the assignments
            // to long and bool below are bound at run time to the stored value's type.
            UserProperty uProp = ti.UserProperties.Find("CalsafenScheduledFrom");
            if (uProp != null)
            {
                // A stored date is shown as "yyyy-MM-dd HH:mm", while the fallback uses the
                // default ToString format of the current culture, so the two branches can look
                // different.
                tbStart.Text = uProp.Value.ToString("yyyy-MM-dd HH:mm");
            }
            else
            {
                tbStart.Text = ti.StartDate.ToString();
            }


            uProp = ti.UserProperties.Find("CalsafenScheduledTill");
            if (uProp != null)
            {
                tbEnd.Text = uProp.Value.ToString("yyyy-MM-dd HH:mm");
            }
            else
            {
                // Both the end and the deadline fall back to DueDate when their own properties are
                // missing.
                tbEnd.Text = ti.DueDate.ToString();
            }

            uProp = ti.UserProperties.Find("CalsafenDeadline");
            if (uProp != null)
            {
                tbDeadline.Text = uProp.Value.ToString("yyyy-MM-dd HH:mm");
            }
            else
            {
                tbDeadline.Text = ti.DueDate.ToString();
            }

            tbBody.Text = ti.Body;
            tbCasVytvoreni.Text = ti.CreationTime.ToString();
            tbCasAktualizace.Text = ti.LastModificationTime.ToString();
            tbKategorie.Text = ti.Categories;
            tbEntryId.Text = ti.EntryID;

            // Picks the combo entry whose Name matches the priority string derived from the task's
            // Importance; with no match the selection is left unchanged.
            SetcbDulezitostIndex(SyncAktivitaHelper.GetPriorityFromImportance(ti.Importance));

            uProp = ti.UserProperties.Find("CalsafenBusinessCase");
            if (uProp != null)
            {
                // The dynamic Value is converted to long on assignment; the name shown comes from
                // the helper's lookup of that id.
                businessCaseId = uProp.Value;
                tbObchPripad.Text = CalsafenObchodniPripadHelper.GetItemFullName(businessCaseId);
            }

            uProp = ti.UserProperties.Find("CalsafenCompany");
            if (uProp != null)
            {
                companyId = uProp.Value;
                tbFirma.Text = CalsafenFirmaHelper.GetItemFullName(companyId);
            }

            uProp = ti.UserProperties.Find("Calsafen");
            if (uProp != null)
            {
                // Reflects the stored flag; nothing shown here reads the checkbox back.
                chbCalsafen.Checked = uProp.Value;
            }

            uProp = ti.UserProperties.Find("CalsafenOwnerId");
            if (uProp != null)
            {
                // OK is disabled when the task belongs to another owner. Without the property, the
                // button keeps its designer default, which is enabled.
                btnOk.Enabled = (uProp.Value == _config.CalsaFenOwnerId);
            }
        }

        /// <summary>
        /// Set by Shown from the CRM load; read by Shown for organizer and status and by
        /// UpdateCalsafenUkol for the comparison.
        /// </summary>
        internal CalsafenAktivitaUkolGetOne CalsafenItem

        {
            set { _calsafenItem = value; }
            get { return _calsafenItem; }
        }

        /// <summary>
        /// The Name values "MINOR", "DEFAULT" and "CRITICAL" are the keys SetcbDulezitostIndex
        /// compares against. The second argument is the localized display text.
        /// </summary>
        private void LoadComboDulezitost()
        {

            cbDulezitost.Items.Add(new DulezitostItem("MINOR", Properties.Strings.typeImportanceLow));
            cbDulezitost.Items.Add(new DulezitostItem("DEFAULT", Properties.Strings.typeImportanceNormal));
            cbDulezitost.Items.Add(new DulezitostItem("CRITICAL", Properties.Strings.typeImportanceHigh));
        }

        /// <summary>
        /// Linear search over the three entries; it stops at the first entry whose Name matches.
        /// </summary>
        private void SetcbDulezitostIndex(string DulezitostItemName)
        {

            foreach (DulezitostItem dulezitostItem in cbDulezitost.Items)
            {
                if (dulezitostItem.Name == DulezitostItemName)
                {
                    cbDulezitost.SelectedItem = dulezitostItem;
                    return;
                }
            }
        }

        /// <summary>
        /// Works on Outlook's currently selected item rather than on OutlookItem, and is async
        /// void, so the form stays responsive while the CRM task loads.
        /// </summary>
        private async void CalsafenTaskForm_Shown(object sender, EventArgs e)
        {

            if (OutlookHelper.OutlookInstance.SelectedItem is TaskItem)
            {
                TaskItem ti = (TaskItem)OutlookHelper.OutlookInstance.SelectedItem;
                // opakovanou událost nelze měnit
                if (ti.IsRecurring)
                {
                    // A recurring task is refused and the form closes before anything is loaded or
                    // filled.
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Properties.Strings.msgRecurringCannotChangeOne, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Close();
                    return;
                }
                UserProperty uProp = ti.UserProperties.Find("CalsafenBusinessCase");
                uProp = ti.UserProperties.Find("CalsafenCompany");
                uProp = ti.UserProperties.Find("CalsafenId");
                if (uProp != null)
                {

                    // The dynamic property value is cast to long for the CRM lookup. CalsafenItem
                    // is set before OutlookItem, so the fields fill only after the load completes.
                    CalsafenItem = await CalsafenAktivitaUkolHelper.LoadUkol((long)uProp.Value);
                }

                OutlookItem = ti;

                // Without a CRM copy, the configured owner name and status "NEW" are shown, which
                // marks the task as not yet sent.
                tbOrganizator.Text = CalsafenItem != null ? CalsafenAktivitaUkolHelper.GetOwnerName(CalsafenItem.participants) : _config.CalsaFenOwnerName;
                tbStatus.Text = CalsafenItem != null ? CalsafenItem.status : "NEW";
            }
            else
            {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Properties.Strings.msgNotTask, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
        }

        /// <summary>
        /// Closes without writing anything to the task or the CRM.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Requires a working CRM connection, identified by an owner id above 0, a chosen company
        /// and a due date. Whether an update or a create runs depends only on the Calsafen property.
        /// </summary>
        private async void btnOk_Click(object sender, EventArgs e)
        {
            // Read again so that a reconnect made elsewhere since construction is seen here.
            _config = OutlookAddInCalsafenConfig.ConfigInstance;

            if (!_config.ValidCalsafenConnect)
            {
                // A failed reconnect sets the owner id to 0, which sends the flow to the error
                // message below instead of the create or update.
                if (!await _config.CalsafenConnect(false))
                    _config.CalsaFenOwnerId = 0;
            }


            if (_config.CalsaFenOwnerId > 0)
            {
                TaskItem outlookItem = _outlookItem as TaskItem;

                // A task without a start date gets the earlier of its due date and now. For
                // example, a due date already past becomes the start; a future due date gives a
                // start of now.
                if (outlookItem.StartDate == SyncAktivitaHelper.DateNull)
                {
                    outlookItem.StartDate = outlookItem.DueDate < DateTime.Now ? outlookItem.DueDate : DateTime.Now;
                }

                // Company and due date are mandatory; the business case is optional and may stay
                // 0.
                if (companyId > 0 && outlookItem.DueDate != SyncAktivitaHelper.DateNull)
                {
                    UserProperty uProp = outlookItem.UserProperties.Find("Calsafen");
                    if (uProp != null)
                    {
                        // UpdateCalsafenUkol and CreateCalsafenUkol are async void, so Close runs as
                        // soon as their first await is reached and does not wait for the CRM call
                        // to finish.
                        UpdateCalsafenUkol();
                        this.Close();
                    }
                    else
                    {
                        CreateCalsafenUkol();
                        this.Close();
                    }
                }
                else
                {
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Properties.Strings.msgNotAllMandatoryFieldsEntered, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Properties.Strings.msgUnableToPreformAcionWithCalsafen, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sends only the fields that differ from the CRM copy loaded when the form was shown. It
        /// reads CalsafenItem, which is set only when the task carries a CalsafenId property.
        /// </summary>
        private async void UpdateCalsafenUkol()
        {
            // Runs after btnOk_Click has confirmed a connection, a company and a due date.
            TaskItem ti = _outlookItem as TaskItem;
            // Without the CRM task loaded in Shown (no CalsafenId on the task) there is nothing to
            // compare with, so nothing is written or sent.
            if (CalsafenItem == null)
            {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Properties.Strings.msgErrorWhileTaskTranfer, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Existing properties are reused and only missing ones are added, so the ids are
            // overwritten rather than duplicated.
            UserProperty uProp = ti.UserProperties.Find("CalsafenBusinessCase");
            if (uProp == null)
            {
                uProp = ti.UserProperties.Add("CalsafenBusinessCase", OlUserPropertyType.olInteger);
            }
            uProp.Value = businessCaseId;

            uProp = ti.UserProperties.Find("CalsafenCompany");
            if (uProp == null)
            {
                uProp = ti.UserProperties.Add("CalsafenCompany", OlUserPropertyType.olInteger);
            }
            uProp.Value = companyId;

            // CalsafenType is written through Add on every update, unlike the two ids above, which
            // are looked up first.
            uProp = ti.UserProperties.Add("CalsafenType", OlUserPropertyType.olInteger, true);
            uProp.Value = (int)CalsafenAktivitaTypes.TASK;

            // The task is saved with the current ids before the CRM call, so the ids stay on the
            // task even when the update below fails.
            ti.Save();

            // The full CRM record is rebuilt from the saved task, and each of its fields is then
            // compared with the copy loaded in Shown.
            SyncAktivita sa = SyncAktivitaHelper.CreateSyncAktivitaFromOutlookTask(ti);
            CalsafenAktivitaUkolInsert rauEdit = SyncAktivitaHelper.CreateCalsafenTaskFromSyncAktivita(sa);

            // Starts empty, so any field left unset is one the CRM already holds with the same
            // value.
            CalsafenAktivitaUkolInsert newCalsafenItem = new CalsafenAktivitaUkolInsert();

            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.title, rauEdit.title))
                newCalsafenItem.title = rauEdit.title;

            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.description, rauEdit.description))
                newCalsafenItem.description = rauEdit.description;

            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.priority, rauEdit.priority))
                newCalsafenItem.priority = rauEdit.priority;

            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.scheduledFrom, rauEdit.scheduledFrom))
                newCalsafenItem.scheduledFrom = rauEdit.scheduledFrom;

            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.scheduledTill, rauEdit.scheduledTill))
                newCalsafenItem.scheduledTill = rauEdit.scheduledTill;

            // The loaded copy nests the business case id, and a missing object counts as 0. For
            // example, loaded 5 and form 0 sends null; loaded 5 and form 7 sends 7; both 5 sends
            // 0.
            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.businessCase == null ? 0 : CalsafenItem.businessCase.id, rauEdit.businessCase))
                newCalsafenItem.businessCase = rauEdit.businessCase == 0 ? null : rauEdit.businessCase;
            else
                newCalsafenItem.businessCase = 0;

            // Same rule as the business case: a cleared company is sent as null, a changed one as
            // its id, and an unchanged one as 0.
            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.company == null ? 0 : CalsafenItem.company.id, rauEdit.company))
                newCalsafenItem.company = rauEdit.company == 0 ? null : rauEdit.company;
            else
                newCalsafenItem.company = 0;

            // The id is always sent, because it names the record to update.
            newCalsafenItem.id = rauEdit.id;

            // Awaited inside async void; btnOk_Click has already closed the form, so only the
            // error message can follow.
            CalsafenResponseResult responseResult = await CalsafenAktivitaUkolHelper.UpdateInCalsafen(newCalsafenItem);
            // Only 200 OK counts as success for an update; any other status is shown.
            if (responseResult.HttpStatus != System.Net.HttpStatusCode.OK)
            {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Properties.Strings.msgErrorWhileTaskTranfer, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private async void CreateCalsafenUkol()
        {
            // Used only when the task has no "Calsafen" property, so it has not been sent before.
            TaskItem ti = _outlookItem as TaskItem;

            SyncAktivita sa = SyncAktivitaHelper.CreateSyncAktivitaFromOutlookTask(ti);

            CalsafenAktivitaUkolInsert rau = SyncAktivitaHelper.CreateCalsafenTaskFromSyncAktivita(sa);

            // The form's business case and company replace whatever the conversion took from the
            // task.
            rau.businessCase = businessCaseId;
            rau.company = companyId;

            CalsafenResponseResult responseResult = await CalsafenAktivitaUkolHelper.AddToCalsafen(rau);
            // Only 201 Created counts as success for a create; any other status shows the transfer
            // error and writes nothing to the task.
            if (responseResult.HttpStatus == System.Net.HttpStatusCode.Created)
            {
                // The CRM id comes from the response body, and it must be on the local task before
                // the Calsafen flag is set, so the next OK sends an update instead of a second
                // create.
                CalsafenAktivitaUkolInsertResponse rauItem = CalsafenHttpClient.DeserializeJSON<CalsafenAktivitaUkolInsertResponse>(responseResult.Response);

                // update Calsafen properties of outlook task 
                rau.id = rauItem.data.id;
                // The presence of the Calsafen property is what btnOk_Click uses to choose between
                // update and create.
                ti.UserProperties.Add("Calsafen", OlUserPropertyType.olYesNo, true).Value = true;
                // The CRM id stored here is what Shown reads next time to load the CRM copy for an
                // update.
                ti.UserProperties.Add("CalsafenId", OlUserPropertyType.olInteger, true).Value = rau.id;
                ti.UserProperties.Add("CalsafenBusinessCase", OlUserPropertyType.olInteger, true).Value = rau.businessCase;
                ti.UserProperties.Add("CalsafenCompany", OlUserPropertyType.olInteger, true).Value = rau.company;
                ti.UserProperties.Add("CalsafenType", OlUserPropertyType.olInteger, true).Value = (int)CalsafenAktivitaTypes.TASK;
                // The owner stored here is compared with the configured owner id when the form is
                // next opened, to decide whether OK stays enabled.
                ti.UserProperties.Add("CalsafenOwnerId", OlUserPropertyType.olInteger, true).Value = rau.owner;

                // uložíme text parametry do Outlook aktivity podle nastavení 
                if (_config.SaveTextFieldsToOutlook)
                {
                    // The company name is stored only when the configuration asks for text fields
                    // to be saved to Outlook.
                    ti.UserProperties.Add("CalsafenCompanyName", OlUserPropertyType.olText, true).Value = CalsafenFirmaHelper.GetItemFullName(companyId);
                }
                // ParseExact with a null provider uses the current culture and throws a
                // FormatException unless the string matches "yyyy-MM-dd HH:mm" exactly. These
                // three dates are what setOutlookTaskItem prefers next time.
                ti.UserProperties.Add("CalsafenScheduledFrom", OlUserPropertyType.olDateTime, true).Value = DateTime.ParseExact(rau.scheduledFrom, "yyyy-MM-dd HH:mm", null);
                ti.UserProperties.Add("CalsafenScheduledTill", OlUserPropertyType.olDateTime, true).Value = DateTime.ParseExact(rau.scheduledTill, "yyyy-MM-dd HH:mm", null);
                ti.UserProperties.Add("CalsafenDeadline", OlUserPropertyType.olDateTime, true).Value = DateTime.ParseExact(rau.deadline, "yyyy-MM-dd HH:mm", null);

                // přidáme od kategorie
                string calsafenCategory = "CalsaFen";
                            
                // The category is put first only when it is not already present. Contains matches
                // substrings, so an existing category whose name contains "CalsaFen" also counts as
                // present.
                if (ti.Categories == null)
                {
                     ti.Categories = calsafenCategory;
                }
                else
                {
                    // pokud není kategorie přidáme ji
                    if (!ti.Categories.Contains(calsafenCategory))
                        ti.Categories = String.Format("{0}, {1}", calsafenCategory, ti.Categories);
                }

                // One Save writes all the properties, the dates and the category together.
                ti.Save();
            }
            else
            {
                // On failure the task gets none of the properties above, so the next OK attempts a
                // create again.
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Properties.Strings.msgErrorWhileTaskTranfer, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the picker on the current business case. On OK the case is replaced, and the
        /// company follows the case's company when that company is in the local list; otherwise the
        /// company is cleared.
        /// </summary>
        private void btnObchPripady_Click(object sender, EventArgs e)
        {
            using (CalsafenObchPripadyForm opForm = new CalsafenObchPripadyForm(businessCaseId))
            {
                if (opForm.ShowDialog(this) == DialogResult.OK)
                {
                    businessCaseId = opForm.GetSelectedId();
                    tbObchPripad.Text = CalsafenObchodniPripadHelper.GetItemFullName(businessCaseId);

                    // nastavíme automaticky firmu
                    CalsafenObchodniPripad rop = opForm.GetSelectedItem();
                    if (rop != null)
                    {
                        // Matches the chosen case's company id against the locally loaded company
                        // list.
                        CalsafenFirma firma = CalsafenFirmaHelper.CalsafenFirmaSeznam.Find(x => x.id == rop.company.id);
                        if (firma != null)
                        {
                            companyId = firma.id;
                            tbFirma.Text = CalsafenFirmaHelper.GetItemFullName(companyId);
                        }
                        else
                        {
                            companyId = 0;
                            tbFirma.Text = "";
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Opens the picker on the current company. Choosing a company drops a selected business
        /// case unless that case belongs to the new company.
        /// </summary>
        private void btnFirmy_Click(object sender, EventArgs e)
        {
            using (CalsafenFirmyForm firmyForm = new CalsafenFirmyForm(companyId))
            {
                if (firmyForm.ShowDialog(this) == DialogResult.OK)
                {
                    companyId = firmyForm.GetSelectedId();
                    tbFirma.Text = CalsafenFirmaHelper.GetItemFullName(companyId);

                    if (businessCaseId > 0)
                    {
                        // Find returns null when the id is not in the local list; such a case is
                        // dropped too.
                        if (CalsafenObchodniPripadHelper.CalsafenObchodniPripadSeznam.Find(x => x.id == businessCaseId)?.company?.id != companyId)
                        {
                            // Clears the case so that the case and company sent on OK never
                            // disagree in this form.
                            businessCaseId = 0;
                            tbObchPripad.Text = "";
                        };
                    }
                }
            }
        }

        /// <summary>
        /// The four hover handlers share hoverTip. Each shows its text just below the button,
        /// offset by the button's height, for 3000 ms.
        /// </summary>
        private void btnObchPripady_MouseHover(object sender, EventArgs e)
        {
            Button btnSender = (Button)sender;
            int delay = 3000;
            hoverTip.Show(Properties.Strings.ttipSetBusinessCase, btnSender, 0, btnSender.Height, delay);
        }

        private void btnFirmy_MouseHover(object sender, EventArgs e)
        {
            Button btnSender = (Button)sender;
            int delay = 3000;
            hoverTip.Show(Properties.Strings.ttipSetClient, btnSender, 0, btnSender.Height, delay);
        }

        private void btnCleanObchPripad_MouseHover(object sender, EventArgs e)
        {
            Button btnSender = (Button)sender;
            int delay = 3000;
            hoverTip.Show(Properties.Strings.ttipCleansBusinessCase, btnSender, 0, btnSender.Height, delay);
        }

        private void btnCleanFirma_MouseHover(object sender, EventArgs e)
        {
            Button btnSender = (Button)sender;
            int delay = 3000;
            hoverTip.Show(Properties.Strings.ttipCleansClient, btnSender, 0, btnSender.Height, delay);
        }

        /// <summary>
        /// Clears only the business case; the company stays selected.
        /// </summary>
        private void btnCleanObchPripad_Click(object sender, EventArgs e)
        {
            businessCaseId = 0;
            tbObchPripad.Text = "";
        }

        /// <summary>
        /// Clearing the company also clears the business case, in line with btnFirmy_Click, which
        /// keeps only a case belonging to the selected company.
        /// </summary>
        private void btnCleanFirma_Click(object sender, EventArgs e)
        {
            companyId = 0;
            tbFirma.Text = "";

            businessCaseId = 0;
            tbObchPripad.Text = "";
        }

        /// <summary>
        /// Standard designer disposal: components is released only on an explicit dispose, and then
        /// the base form releases its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalsafenTaskForm));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.label14 = new System.Windows.Forms.Label();
            this.tbStatus = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.tbDeadline = new System.Windows.Forms.TextBox();
            this.cbDulezitost = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.btnCleanObchPripad = new System.Windows.Forms.Button();
            this.btnCleanFirma = new System.Windows.Forms.Button();
            this.btnFirmy = new System.Windows.Forms.Button();
            this.btnObchPripady = new System.Windows.Forms.Button();
            this.tbFirma = new System.Windows.Forms.TextBox();
            this.tbObchPripad = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbOrganizator = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbSubject = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbEnd = new System.Windows.Forms.TextBox();
            this.tbStart = new System.Windows.Forms.TextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.label4 = new System.Windows.Forms.Label();
            this.tbBody = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbEntryId = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbKategorie = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbCasAktualizace = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbCasVytvoreni = new System.Windows.Forms.TextBox();
            this.chbCalsafen = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.label14);
            this.tabPage1.Controls.Add(this.tbStatus);
            this.tabPage1.Controls.Add(this.label13);
            this.tabPage1.Controls.Add(this.tbDeadline);
            this.tabPage1.Controls.Add(this.cbDulezitost);
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Controls.Add(this.btnCleanObchPripad);
            this.tabPage1.Controls.Add(this.btnCleanFirma);
            this.tabPage1.Controls.Add(this.btnFirmy);
            this.tabPage1.Controls.Add(this.btnObchPripady);
            this.tabPage1.Controls.Add(this.tbFirma);
            this.tabPage1.Controls.Add(this.tbObchPripad);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.tbOrganizator);
            this.tabPage1.Controls.Add(this.label12);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.tbSubject);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.tbEnd);
            this.tabPage1.Controls.Add(this.tbStart);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // tbStatus
            // 
            resources.ApplyResources(this.tbStatus, "tbStatus");
            this.tbStatus.Name = "tbStatus";
            this.tbStatus.ReadOnly = true;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // tbDeadline
            // 
            resources.ApplyResources(this.tbDeadline, "tbDeadline");
            this.tbDeadline.Name = "tbDeadline";
            this.tbDeadline.ReadOnly = true;
            // 
            // cbDulezitost
            // 
            this.cbDulezitost.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbDulezitost, "cbDulezitost");
            this.cbDulezitost.FormattingEnabled = true;
            this.cbDulezitost.Name = "cbDulezitost";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // btnCleanObchPripad
            // 
            resources.ApplyResources(this.btnCleanObchPripad, "btnCleanObchPripad");
            this.btnCleanObchPripad.Name = "btnCleanObchPripad";
            this.btnCleanObchPripad.UseVisualStyleBackColor = true;
            this.btnCleanObchPripad.Click += new System.EventHandler(this.btnCleanObchPripad_Click);
            this.btnCleanObchPripad.MouseHover += new System.EventHandler(this.btnCleanObchPripad_MouseHover);
            // 
            // btnCleanFirma
            // 
            resources.ApplyResources(this.btnCleanFirma, "btnCleanFirma");
            this.btnCleanFirma.Name = "btnCleanFirma";
            this.btnCleanFirma.UseVisualStyleBackColor = true;
            this.btnCleanFirma.Click += new System.EventHandler(this.btnCleanFirma_Click);
            this.btnCleanFirma.MouseHover += new System.EventHandler(this.btnCleanFirma_MouseHover);
            // 
            // btnFirmy
            // 
            resources.ApplyResources(this.btnFirmy, "btnFirmy");
            this.btnFirmy.Name = "btnFirmy";
            this.btnFirmy.UseVisualStyleBackColor = true;
            this.btnFirmy.Click += new System.EventHandler(this.btnFirmy_Click);
            this.btnFirmy.MouseHover += new System.EventHandler(this.btnFirmy_MouseHover);
            // 
            // btnObchPripady
            // 
            resources.ApplyResources(this.btnObchPripady, "btnObchPripady");
            this.btnObchPripady.Name = "btnObchPripady";
            this.btnObchPripady.UseVisualStyleBackColor = true;
            this.btnObchPripady.Click += new System.EventHandler(this.btnObchPripady_Click);
            this.btnObchPripady.MouseHover += new System.EventHandler(this.btnObchPripady_MouseHover);
            // 
            // tbFirma
            // 
            resources.ApplyResources(this.tbFirma, "tbFirma");
            this.tbFirma.Name = "tbFirma";
            this.tbFirma.ReadOnly = true;
            // 
            // tbObchPripad
            // 
            resources.ApplyResources(this.tbObchPripad, "tbObchPripad");
            this.tbObchPripad.Name = "tbObchPripad";
            this.tbObchPripad.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbOrganizator
            // 
            resources.ApplyResources(this.tbOrganizator, "tbOrganizator");
            this.tbOrganizator.Name = "tbOrganizator";
            this.tbOrganizator.ReadOnly = true;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbSubject
            // 
            resources.ApplyResources(this.tbSubject, "tbSubject");
            this.tbSubject.Name = "tbSubject";
            this.tbSubject.ReadOnly = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbEnd
            // 
            resources.ApplyResources(this.tbEnd, "tbEnd");
            this.tbEnd.Name = "tbEnd";
            this.tbEnd.ReadOnly = true;
            // 
            // tbStart
            // 
            resources.ApplyResources(this.tbStart, "tbStart");
            this.tbStart.Name = "tbStart";
            this.tbStart.ReadOnly = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.label4);
            this.tabPage2.Controls.Add(this.tbBody);
            this.tabPage2.Controls.Add(this.label11);
            this.tabPage2.Controls.Add(this.tbEntryId);
            this.tabPage2.Controls.Add(this.label10);
            this.tabPage2.Controls.Add(this.tbKategorie);
            this.tabPage2.Controls.Add(this.label9);
            this.tabPage2.Controls.Add(this.tbCasAktualizace);
            this.tabPage2.Controls.Add(this.label8);
            this.tabPage2.Controls.Add(this.tbCasVytvoreni);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbBody
            // 
            resources.ApplyResources(this.tbBody, "tbBody");
            this.tbBody.Name = "tbBody";
            this.tbBody.ReadOnly = true;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // tbEntryId
            // 
            resources.ApplyResources(this.tbEntryId, "tbEntryId");
            this.tbEntryId.Name = "tbEntryId";
            this.tbEntryId.ReadOnly = true;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // tbKategorie
            // 
            resources.ApplyResources(this.tbKategorie, "tbKategorie");
            this.tbKategorie.Name = "tbKategorie";
            this.tbKategorie.ReadOnly = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // tbCasAktualizace
            // 
            resources.ApplyResources(this.tbCasAktualizace, "tbCasAktualizace");
            this.tbCasAktualizace.Name = "tbCasAktualizace";
            this.tbCasAktualizace.ReadOnly = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // tbCasVytvoreni
            // 
            resources.ApplyResources(this.tbCasVytvoreni, "tbCasVytvoreni");
            this.tbCasVytvoreni.Name = "tbCasVytvoreni";
            this.tbCasVytvoreni.ReadOnly = true;
            // 
            // chbCalsafen
            // 
            resources.ApplyResources(this.chbCalsafen, "chbCalsafen");
            this.chbCalsafen.Name = "chbCalsafen";
            this.chbCalsafen.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // CalsafenTaskForm
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.chbCalsafen);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Name = "CalsafenTaskForm";
            this.Shown += new System.EventHandler(this.CalsafenTaskForm_Shown);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Designer-created controls. Most text boxes are ReadOnly, so the business case and
        /// company change only through the picker and clear buttons.
        /// </summary>
        private TabControl tabControl1;
        private TabPage tabPage1;
        private Label label7;
        private ComboBox cbDulezitost;
        private Label label12;
        private Label label3;
        private TextBox tbSubject;
        private Label label6;
        private Label label5;
        private Label label1;
        private TextBox tbEnd;
        private TextBox tbStart;
        private TabPage tabPage2;
        private Label label4;
        private TextBox tbBody;
        private Label label11;
        private TextBox tbEntryId;
        private Label label10;
        private TextBox tbKategorie;
        private Label label9;
        private TextBox tbCasAktualizace;
        private Label label8;
        private TextBox tbCasVytvoreni;
        private CheckBox chbCalsafen;
        private Button btnCancel;
        private Button btnOk;
        private Label label2;
        private TextBox tbOrganizator;
        private Button btnFirmy;
        private Button btnObchPripady;
        private TextBox tbFirma;
        private TextBox tbObchPripad;
        private Button btnCleanObchPripad;
        private Button btnCleanFirma;
        private Label label13;
        private TextBox tbDeadline;
        private Label label14;
        private TextBox tbStatus;
    }
}
