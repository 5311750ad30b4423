/*
 * Shows a dialog that links the Outlook appointment selected in the explorer to a business case
 * and a company in the Calsafen CRM and, on OK, creates the matching CRM activity. When the form
 * is shown it checks that the selection is a non-recurring appointment and assigns it to
 * OutlookItem, whose setter fills the read-only fields, the importance and type combos and the
 * stored link ids from the appointment's user properties. The picker and clear buttons then change
 * businessCaseId and companyId and keep the two consistent. btnOk_Click connects if needed, checks
 * the owner id and the links, then calls CreateCalsafenUdalost. That method posts the activity for
 * the selected type and, on HTTP 201, writes the CRM id and the links back into user properties
 * and saves the appointment.
 */
using OutlookAddInCalsafen.Classes;
using OutlookAddInCalsafen.Helpers;
using OutlookAddInCalsafen.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAddInCalsafen.Forms
{
    public partial class CalsafenActivityForm : Form
    {
        /// <summary>
        /// Returns the shared form, creating a new one only when none exists yet or the previous
        /// one is disposed; otherwise callers get the same window with whatever fields it still
        /// holds. A form shown modelessly is disposed by Close, so reopening after that yields a
        /// fresh form.
        /// </summary>
        public static CalsafenActivityForm GetInstance()
        {
            if (_calsafenActivityForm == null || _calsafenActivityForm.IsDisposed)
            {
                _calsafenActivityForm = new CalsafenActivityForm();
            }
            return _calsafenActivityForm;
        }

        private static CalsafenActivityForm _calsafenActivityForm;
        /// <summary>
        /// Assigned from the config singleton when OK is clicked; CreateCalsafenUdalost later reads
        /// CalsaFenOwnerId and SaveTextFieldsToOutlook from it, so it must be set before that call.
        /// </summary>
        private OutlookAddInCalsafenConfig _config;

        private object _outlookItem;
        /// <summary>
        /// CRM ids of the linked business case and company, where 0 means no link. They are loaded
        /// from the appointment's user properties, changed by the picker and clear buttons, and
        /// sent with the insert.
        /// </summary>
        private long businessCaseId;
        private long companyId;
        // One tooltip, made with the form, serves every button's hover.
        private readonly ToolTip hoverTip = new ToolTip();

        internal object OutlookItem
        {
            get => _outlookItem;
            // Only an AppointmentItem loads data into the form; the other recognised item types
            // and anything else just log a warning and leave the fields empty, though the value is
            // still stored.
            set
            {
                // TYPY Outlook itemů
                // https://docs.microsoft.com/en-us/dotnet/api/microsoft.office.tools.outlook.itemstype?view=vsto-content
                _outlookItem = value;
                if (_outlookItem is Outlook.MailItem)
                {
                    Log.GetLog().Warning("Je to MailItem");

                }
                else if (_outlookItem is Outlook.ContactItem)
                {
                    Log.GetLog().Warning("Je to ContactItem");
                }
                else if (_outlookItem is Outlook.AppointmentItem)
                {
                    setOutlookAppointmentItem();
                }
                else if (_outlookItem is Outlook.TaskItem)
                {
                    Log.GetLog().Warning("Je to TaskItem");
                }
                else if (_outlookItem is Outlook.MeetingItem)
                {
                    Log.GetLog().Warning("Je to MeetingItem");
                }
                else
                {
                    Log.GetLog().Warning("Není to použitelný typ aktivity");
                }

            }
        }

        /// <summary>
        /// Copies appointment values to the read-only boxes, maps the Outlook importance to a
        /// priority name for the combo, selects the configured default type, then restores the
        /// links saved by an earlier run. Each user property is optional: when Find returns null,
        /// the matching field keeps its current value. An exception is logged as a warning and ends
        /// loading at that step, so later fields stay unset.
        /// </summary>
        private void setOutlookAppointmentItem()
        {
            Log.GetLog().Info("Start");
            Outlook.AppointmentItem ai = _outlookItem as Outlook.AppointmentItem;
            try
            {
                tbSubject.Text = ai.Subject;
                tbStart.Text = ai.Start.ToString();
                tbEnd.Text = ai.End.ToString();
                tbBody.Text = ai.Body;
                tbCasVytvoreni.Text = ai.CreationTime.ToString();
                tbCasAktualizace.Text = ai.LastModificationTime.ToString();
                tbKategorie.Text = ai.Categories;
                tbEntryId.Text = ai.EntryID;
                SetcbDulezitostIndex(SyncAktivitaHelper.GetPriorityFromImportance(ai.Importance));
                SetcbTypyIndex(OutlookAddInCalsafenConfig.ConfigInstance.DefaultActivityItemType);



                // CalsafenShema - uživatelské pole - hodnoty
                Outlook.UserProperty op_businessCaseId = ai.UserProperties.Find("CalsafenBusinessCase");
                if (op_businessCaseId != null)
                {
                    businessCaseId = op_businessCaseId.Value;
                    tbObchPripad.Text = CalsafenObchodniPripadHelper.GetItemFullName(businessCaseId);
                }

                // CalsafenShema - uživatelské pole - hodnoty
                Outlook.UserProperty op_companyId = ai.UserProperties.Find("CalsafenCompany");
                if (op_companyId != null)
                {
                    companyId = op_companyId.Value;
                    tbFirma.Text = CalsafenFirmaHelper.GetItemFullName(companyId);
                }

                // CalsafenShema - uživatelské pole - hodnoty
                Outlook.UserProperty op_IsCalsafen = ai.UserProperties.Find("Calsafen");
                if (op_IsCalsafen != null)
                {
                    chbCalsafen.Checked = op_IsCalsafen.Value;
                }

                // owner test

                Outlook.UserProperty op_calsafenOwnerId = ai.UserProperties.Find("CalsafenOwnerId");

                // OK is enabled only when the stored owner equals the configured one; for example,
                // a stored owner of 12 with a configured owner of 15 disables it. Without the
                // property, the button's enabled state is left as it was.
                if (op_calsafenOwnerId != null)
                {
                    // nastavení povolení použíítí tlačítka OK

                    btnOk.Enabled = op_calsafenOwnerId.Value == OutlookAddInCalsafenConfig.ConfigInstance.CalsaFenOwnerId;
                }


            }
            catch (Exception ex)
            {
                Log.GetLog().Warning("Chyba při načtení aktivity");
            }


        }




        // pomocné stromečescénaři
        // a) nelze založit Calsafen událost - pryč
        // b) založeno, ale Calsafen uživatel se liší bez možnosti kontroly - pryč
        // c) pokus o update Calsafen událost - pryč
        // d) normál - projít načtením vlastněých aktivit a poté kontrola svolání
        // založení CalsafenAktivity

        private async void btnOk_Click(object sender, EventArgs e)
        {

            // A missing valid connection triggers a connect attempt. If it fails, the owner id is
            // reset to 0, which sends the flow to the unable-to-perform message below instead of
            // creating anything.
            _config = OutlookAddInCalsafenConfig.ConfigInstance;
            // validni konekce
            if (!_config.ValidCalsafenConnect)
            {
                bool connect = await _config.CalsafenConnect();
                if (!connect) { _config.CalsaFenOwnerId = 0; };
            }

            if (_config.CalsaFenOwnerId > 0)
            {
                Outlook.AppointmentItem ai = _outlookItem as Outlook.AppointmentItem;
                // Either link alone is enough; for example, companyId 7 with businessCaseId 0
                // passes. With both at 0, the mandatory-fields message is shown and the form stays
                // open.
                if (businessCaseId > 0 || companyId > 0)
                {
                    // Hleda jestli je na aktivitě nastavený parametr Calsafen - pokud ano, aktivita se znovu nezakládá
                    Outlook.UserProperty op_calsafen = ai.UserProperties.Find("Calsafen");

                    // An appointment that already carries the "Calsafen" property was created in the
                    // CRM before, so OK just closes instead of inserting a duplicate.
                    if (op_calsafen != null)
                    {
                        Close();
                    }
                    else
                    {
                        // CreateCalsafenUdalost is async void and is not awaited, so Close runs
                        // while the insert is still pending; the form's fields stay readable after
                        // Close, which the rest of that method depends on.
                        CreateCalsafenUdalost();
                        Close();
                    }

                }
                else
                {
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgNotAllMandatoryFieldsEntered, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);

                }
            }
            else
            {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgUnableToPreformAcionWithCalsafen, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        public CalsafenActivityForm()
        {
            Log.GetLog().Info("Start");
            // The UI culture is set before InitializeComponent, so ComponentResourceManager and
            // the Strings resources used by the combo loaders pick the configured language's
            // texts.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(OutlookAddInCalsafenConfig.ConfigInstance.Language);
            Log.GetLog().Info($"Jazyk:{OutlookAddInCalsafenConfig.ConfigInstance.Language}");
            InitializeComponent();
            LoadComboDulezitost();
            LoadComboTypy();

        }

        /// <summary>
        /// The three items carry the CRM priority names MINOR, DEFAULT and CRITICAL with localized
        /// display texts. SetcbDulezitostIndex matches on that name, so these strings must equal
        /// what GetPriorityFromImportance returns.
        /// </summary>
        private void LoadComboDulezitost()
        {
            cbDulezitost.Items.Add(new DulezitostItem("MINOR", Strings.typeImportanceLow));
            cbDulezitost.Items.Add(new DulezitostItem("DEFAULT", Strings.typeImportanceNormal));
            cbDulezitost.Items.Add(new DulezitostItem("CRITICAL", Strings.typeImportanceHigh));
        }

        private void LoadComboTypy()
        {
            // Items added here are cast back to ActivityTypeItem by SetcbTypyIndex and
            // CreateCalsafenUdalost.
            cbTypy.Items.AddRange(SyncAktivitaHelper.GetListActivityTypesForComboBox(false).ToArray());
        }

        /// <summary>
        /// Selects the first item whose Name equals the given priority name. If none matches, the
        /// selection is not changed, which on a fresh form means nothing is selected.
        /// </summary>
        private void SetcbDulezitostIndex(string DulezitostItemName)
        {
            foreach (DulezitostItem item in cbDulezitost.Items)
            {
                if (item.Name == DulezitostItemName)
                {
                    cbDulezitost.SelectedItem = item;
                    break;
                }
            }
        }

        private void SetcbTypyIndex(string DefaultActivityItemName)
        {
            // Each item name is converted by GetCalsafenAktivitaTypeName before it is compared, so
            // the configured default must be in that converted form, not in the item's own name.
            foreach (ActivityTypeItem item in cbTypy.Items)
            {
                if (SyncAktivitaHelper.GetCalsafenAktivitaTypeName(item.Name) == DefaultActivityItemName)
                {
                    cbTypy.SelectedItem = item;
                    break;
                }
            }
            // If no type matches the configured default, the first entry is picked, so an item is
            // always selected when CreateCalsafenUdalost casts SelectedItem.
            if (cbTypy.SelectedIndex == -1)
            {
                cbTypy.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Builds a SyncAktivita from the appointment, takes the type from the combo, and picks the
        /// insert model and helper for EVENT, PHONECALL or MEETING, each carrying both link ids. An
        /// unknown type shows an error and returns before any property is written. Any status other
        /// than Created shows a transfer error and leaves the appointment untouched.
        /// </summary>
        private async void CreateCalsafenUdalost()
        {
            Outlook.AppointmentItem ai = _outlookItem as Outlook.AppointmentItem;

            SyncAktivita sa = SyncAktivitaHelper.CreateSyncAktivitaFromOutlookAppointment(ai);

            sa.calsafenAktivitaType = ((ActivityTypeItem)cbTypy.SelectedItem).Name;

            CalsafenResponseResult rresult = null;

            if (sa.calsafenAktivitaType == CalsafenAktivitaTypes.EVENT)
            {
                CalsafenAktivitaUdalostInsert calsafenAktivitaUdalostInsert = SyncAktivitaHelper.CreateCalsafenEventInsertFromSyncAktivita(sa);
                calsafenAktivitaUdalostInsert.businessCase = businessCaseId;
                calsafenAktivitaUdalostInsert.company = companyId;
                rresult = await CalsafenAktivitaUdalostHelper.AddToCalsafen(calsafenAktivitaUdalostInsert);
            }
            else if (sa.calsafenAktivitaType == CalsafenAktivitaTypes.PHONECALL)
            {
                CalsafenAktivitaTelefonatInsert calsafenAktivitaTelefonatInsert = SyncAktivitaHelper.CreateCalsafenPhonecallFromSyncAktivita(sa);
                calsafenAktivitaTelefonatInsert.businessCase = businessCaseId;
                calsafenAktivitaTelefonatInsert.company = companyId;
                rresult = await CalsafenAktivitaTelefonatHelper.AddToCalsafen(calsafenAktivitaTelefonatInsert);
            }
            else if (sa.calsafenAktivitaType == CalsafenAktivitaTypes.MEETING)
            {
                CalsafenAktivitaMeetingInsert calsafenAktivitaMeetingInsert = SyncAktivitaHelper.CreateCalsafenMeetingInsertFromSyncAktivita(sa);
                calsafenAktivitaMeetingInsert.businessCase = businessCaseId;
                calsafenAktivitaMeetingInsert.company = companyId;
                rresult = await CalsafenAktivitaMeetingHelper.AddToCalsafen(calsafenAktivitaMeetingInsert);
            }
            else
            {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgBadActivityType, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (rresult.HttpStatus == HttpStatusCode.Created)
            {
                // The response of all three insert kinds is read as the event insert response, and
                // only data.id is used from it.
                CalsafenAktivitaUdalostInsertResponse calsafenAktivitaUdalostInsertResponse = CalsafenHttpClient.DeserializeJSON<CalsafenAktivitaUdalostInsertResponse>(rresult.Response);

                // Adding "Calsafen" is what makes btnOk_Click skip creation next time, so it must be
                // written in the same save as the other references or the CRM record would be
                // created twice.
                Outlook.UserProperty op_IsCalsafen = ai.UserProperties.Add("Calsafen", Outlook.OlUserPropertyType.olYesNo, true);
                op_IsCalsafen.Value = true;

                // The third argument, true, also adds each property to the folder's fields, so the
                // values can appear as columns in folder views.
                Outlook.UserProperty op_CalsafenId = ai.UserProperties.Add("CalsafenId", Outlook.OlUserPropertyType.olInteger, true);
                op_CalsafenId.Value = calsafenAktivitaUdalostInsertResponse.data.id;

                Outlook.UserProperty op_businessCaseId = ai.UserProperties.Add("CalsafenBusinessCase", Outlook.OlUserPropertyType.olInteger, true);
                op_businessCaseId.Value = businessCaseId;

                Outlook.UserProperty op_companyId = ai.UserProperties.Add("CalsafenCompany", Outlook.OlUserPropertyType.olInteger, true);
                op_companyId.Value = companyId;

                Outlook.UserProperty op_CalsafenType = ai.UserProperties.Add("CalsafenType", Outlook.OlUserPropertyType.olInteger, true);
                op_CalsafenType.Value = sa.calsafenAktivitaType;

                // owner id
                Outlook.UserProperty op_calsafenOwnerId = ai.UserProperties.Add("CalsafenOwnerId", Outlook.OlUserPropertyType.olInteger, true);
                op_calsafenOwnerId.Value = _config.CalsaFenOwnerId;

                // The company's display name is stored as text only when the config asks for it;
                // the numeric ids above are written in every case.
                if (_config.SaveTextFieldsToOutlook)
                {
                    Outlook.UserProperty op_CalsafenCompanyName = ai.UserProperties.Add("CalsafenCompanyName", Outlook.OlUserPropertyType.olText, true);
                    op_CalsafenCompanyName.Value = CalsafenFirmaHelper.GetItemFullName(companyId);
                }

                // Tags the appointment with a category. Null categories become "CalsaFen", and
                // "Work" becomes "CalsaFen, Work". The check is a substring match, so any existing
                // list containing the text is left as it is.
                string subEntryCategory = "CalsaFen";
                if (ai.Categories == null)
                {
                    ai.Categories = subEntryCategory;
                }
                else if (ai.Categories.Contains(subEntryCategory) == false)
                {
                    ai.Categories = $"{subEntryCategory}, {ai.Categories}";
                }

                // One Save persists all the user properties and the category change together.
                ai.Save();
            }
            else
            {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgErrorWhileEventTranfer, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }


        private async void AddInCalsaFenForm_Shown(object sender, EventArgs e)
        {
            Log.GetLog().Info("Start");

            // The appointment comes from the explorer's current selection, not from a value set
            // before showing. A recurring appointment or a non-appointment gets an error message
            // and the form closes.
            if (OutlookHelper.OutlookInstance.SelectedItem is Outlook.AppointmentItem outlookItem)
            {
                Outlook.AppointmentItem ai = (Outlook.AppointmentItem)OutlookHelper.OutlookInstance.SelectedItem;
                if (ai.IsRecurring)
                {
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgRecurringCannotChangeOne, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Close();
                    return;
                }

                // CalsafenShema - uživatelské pole - hodnoty
                Outlook.UserProperty op_businessCaseId = ai.UserProperties.Find("CalsafenBusinessCase");

                // CalsafenShema - uživatelské pole - hodnoty
                Outlook.UserProperty op_companyId = ai.UserProperties.Find("CalsafenCompany");

                // Assigning through the property runs setOutlookAppointmentItem, so the fields are
                // filled only once the form has been shown.
                OutlookItem = ai;



            }
            else
            {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgNotEvent, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
            }

        }

        private void btnObchPripady_Click(object sender, EventArgs e)
        {

            // Opens the picker with the current case preselected; a cancelled picker changes
            // nothing.
            using (CalsafenObchPripadyForm calsafenObchPripadyForm = new CalsafenObchPripadyForm(businessCaseId))
            {
                if (calsafenObchPripadyForm.ShowDialog(this) == DialogResult.OK)
                {
                    businessCaseId = calsafenObchPripadyForm.GetSelectedId();
                    tbObchPripad.Text = CalsafenObchodniPripadHelper.GetItemFullName(businessCaseId);

                    // The company follows the chosen case. If the case's company id is in the
                    // cached company list, that company is set; otherwise the company link is
                    // cleared. For example, a case whose company 5 is missing from the list leaves
                    // companyId at 0.
                    CalsafenObchodniPripad prip = calsafenObchPripadyForm.GetSelectedItem();
                    if (prip != null)
                    {
                        CalsafenFirma firma = CalsafenFirmaHelper.CalsafenFirmaSeznam.Find(x => x.id == prip.company.id);

                        if (firma != null)
                        {
                            companyId = firma.id;
                            tbFirma.Text = CalsafenFirmaHelper.GetItemFullName(companyId);
                        }
                        else
                        {
                            // pokyn, ze Obch. případ nemá přiřazenou firmu
                            companyId = 0;
                            tbFirma.Text = "";
                        }



                    }
                }
            }
        }

        private void btnFirmy_Click(object sender, EventArgs e)
        {

            // Opens the picker with the current company preselected. On OK the company is
            // replaced, and a linked case is then checked against it: with company 3 chosen, a
            // case of company 3 stays and a case of company 4 is cleared.
            using (CalsafenFirmyForm calsafenFirmyForm = new CalsafenFirmyForm(companyId))
            {
                if (calsafenFirmyForm.ShowDialog(this) == DialogResult.OK)
                {
                    companyId = calsafenFirmyForm.GetSelectedId();
                    tbFirma.Text = CalsafenFirmaHelper.GetItemFullName(companyId);

                    // test obchodního případu vůci aktualní firmě
                    if (businessCaseId > 0)
                    {
                        // Changing the company drops a business case that belongs to a different
                        // company, or one the cached list does not hold, keeping both links
                        // consistent.
                        CalsafenObchodniPripad prip = CalsafenObchodniPripadHelper.CalsafenObchodniPripadSeznam.Find(x => x.id == businessCaseId);
                        if (prip?.company?.id != companyId)
                        {
                            businessCaseId = 0;
                            tbObchPripad.Text = "";
                        }
                    }

                }
            }

        }

        private void btnObchPripady_MouseHover(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            int millisecondsOfShow = 3000;
            // The form's one ToolTip shows for 3000 ms below the button.
            hoverTip.Show(Strings.ttipSetBusinessCase, button, 0, button.Height, millisecondsOfShow);
        }

        private void btnFirmy_MouseHover(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            int millisecondsOfShow = 3000;
            // Same pattern as the other hover handlers; only the tooltip text differs.
            hoverTip.Show(Strings.ttipSetClient, button, 0, button.Height, millisecondsOfShow);
        }

        private void btnCleanObchPripad_MouseHover(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            int millisecondsOfShow = 3000;
            hoverTip.Show(Strings.ttipCleansBusinessCase, button, 0, button.Height, millisecondsOfShow);
        }

        private void btnCleanFirma_MouseHover(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            int millisecondsOfShow = 3000;
            hoverTip.Show(Strings.ttipCleansClient, button, 0, button.Height, millisecondsOfShow);
        }

        private void btnCleanObchPripad_Click(object sender, EventArgs e)
        {
            // Clearing the case keeps the company link, while clearing the company below also
            // clears the case, because a case depends on its company.
            businessCaseId = 0;
            tbObchPripad.Text = "";
        }

        private void btnCleanFirma_Click(object sender, EventArgs e)
        {
            companyId = 0;
            tbFirma.Text = "";
            // obchodní případ je závislý na firmě
            businessCaseId = 0;
            tbObchPripad.Text = "";
        }
    }
}
