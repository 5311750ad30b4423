/*
 * Shows an Outlook appointment as a CRM phone call and sends it to the CRM, either creating a new
 * call or updating the one it is linked to. On Shown the form reads Outlook's selected item and
 * rejects anything that is not a non-recurring appointment. When the appointment carries a
 * CalsafenId it loads the CRM copy first, then assigns OutlookItem, whose setter fills the
 * controls and reads the stored business case and company ids. The picker buttons, the clear
 * buttons and the OK handler all share those two id fields and keep a chosen business case tied to
 * its company. OK connects if needed, requires at least one of the two ids, then updates the call
 * or creates it and writes link properties back onto the appointment.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Net;
using OutlookAddInCalsafen.Helpers;
using System.Net.Http;
using Newtonsoft.Json;
using OutlookAddInCalsafen.Classes;
using OutlookAddInCalsafen.Properties;

namespace OutlookAddInCalsafen.Forms
{
    public partial class CalsafenPhonecallForm : Form
    {
        // vzor pro zajisteni existence pouze jedne instance okna
        private static CalsafenPhonecallForm _calsafenPhonecallForm;

        /// <summary>
        /// Returns the cached form and builds a new one only when none exists yet or the cached one
        /// is disposed. A reused form keeps the ids, the CRM copy and the control values from its
        /// last use.
        /// </summary>
        public static CalsafenPhonecallForm GetInstance()
        {
            if (_calsafenPhonecallForm == null || _calsafenPhonecallForm.IsDisposed)
                _calsafenPhonecallForm = new CalsafenPhonecallForm();

            return _calsafenPhonecallForm;
        }

        /// <summary>
        /// Read from the shared config instance at the start of every OK click, so each click sees
        /// the current connection state.
        /// </summary>
        private OutlookAddInCalsafenConfig _config;
        /// <summary>
        /// Any object can be stored, but only an AppointmentItem fills the controls. The OK path
        /// and both CRM actions cast this field to AppointmentItem.
        /// </summary>
        private object _outlookItem;
        /// <summary>
        /// CRM copy of the call, assigned in Shown only when the appointment has a CalsafenId.
        /// Otherwise it stays null on a new form, or keeps its previous value on a reused one.
        /// </summary>
        private CalsafenAktivitaTelefonatGetOne _calsafenItem;
        /// <summary>
        /// Business case id, where 0 means none. It is set from the appointment's
        /// CalsafenBusinessCase property or from the picker, cleared by the clear buttons, and sent
        /// to the CRM.
        /// </summary>
        private long businessCaseId;
        /// <summary>
        /// Company id, where 0 means none. It comes from the same kinds of sources as
        /// businessCaseId, and picking or clearing one of the two can reset the other.
        /// </summary>
        private long companyId;
        // One tooltip, made with the form, serves every button's hover.
        private readonly ToolTip hoverTip = new ToolTip();

        public CalsafenPhonecallForm()
        {
            Log.GetLog().Info("Start");
            InitializeComponent();
            // The importance items are loaded once, here, so SetcbDulezitostIndex can find them
            // when an appointment is assigned later.
            LoadComboDulezitost();
        }

        internal object OutlookItem
        {
            get { return _outlookItem; }
            set
            {
                _outlookItem = value;
                // Other item types are stored without touching the controls.
                if (_outlookItem is Microsoft.Office.Interop.Outlook.AppointmentItem)
                {
                    setOutlookAppointmentItem();
                }
            }
        }

        /// <summary>
        /// Fills both tabs from the stored appointment. A subject that starts with a braced prefix
        /// followed by "} " is split. For "{volající: 123} Offer", firstRec is 14, the subject box
        /// gets "Offer" and roomAtt is "{volající: 123}". firstPos is the colon index 9 plus 2,
        /// giving 11, and lastPos is 14, so the participant box gets "123" and the incoming button
        /// is ticked.
        /// </summary>
        private void setOutlookAppointmentItem()
        {
            Microsoft.Office.Interop.Outlook.AppointmentItem item = (Microsoft.Office.Interop.Outlook.AppointmentItem)_outlookItem;
            // vyplneni tabPage1
            tbSubject.Text = item.Subject;

            //predmet, podivam se zda obsahuje room a ukoluji ho
            int firstRec = item.Subject.IndexOf("} ");

            if (firstRec >= 0)
            {
                tbSubject.Text = item.Subject.Substring(firstRec + 2);

                string roomAtt = item.Subject.Substring(0, firstRec + 1);
                // Adding 2 skips the colon and the space after it. With no colon IndexOf gives -1,
                // so the participant starts at index 1, just after the opening brace.
                int firstPos = roomAtt.IndexOf(':') + 2;
                int lastPos = roomAtt.IndexOf('}');

                // volajici/volaný
                tbUcastnik.Text = roomAtt.Substring(firstPos, lastPos - firstPos);

                // "volající" marks an incoming call and "volat" an outgoing one. A prefix with
                // neither word leaves both radio buttons as they were.
                if (roomAtt.Contains("volající"))
                {
                    rbHovorPrichozi.Checked = true;
                }
                else
                {
                    if (roomAtt.Contains("volat"))
                    {
                        rbHovorOdchozi.Checked = true;
                    }
                }
            }
            else
            {
                tbSubject.Text = item.Subject;
            }
            tbStart.Text = item.Start.ToString();
            tbEnd.Text = item.End.ToString();

            // vyplneni tabPage2
            tbBody.Text = item.Body;
            tbCasVytvoreni.Text = item.CreationTime.ToString();
            tbCasAktualizace.Text = item.LastModificationTime.ToString();
            tbKategorie.Text = item.Categories;
            tbEntryId.Text = item.EntryID;

            // The Outlook importance is mapped to a priority code, which selects the combo item
            // with the same Name. An unknown code leaves the selection unchanged.
            SetcbDulezitostIndex(SyncAktivitaHelper.GetPriorityFromImportance(item.Importance));

            // Each link property is read only when present, and its value is cast to long. When it
            // is absent, the field keeps the value it already had.
            Microsoft.Office.Interop.Outlook.UserProperty calsafenBusinessCase = item.UserProperties.Find("CalsafenBusinessCase");
            if (calsafenBusinessCase != null)
            {
                businessCaseId = (long)calsafenBusinessCase.Value;
                tbObchPripad.Text = CalsafenObchodniPripadHelper.GetItemFullName(businessCaseId);
            }
            Microsoft.Office.Interop.Outlook.UserProperty calsafenCompany = item.UserProperties.Find("CalsafenCompany");
            if (calsafenCompany != null)
            {
                companyId = (long)calsafenCompany.Value;
                tbFirma.Text = CalsafenFirmaHelper.GetItemFullName(companyId);
            }


            // The "Calsafen" flag ticks the checkbox. Its presence is also what btnOk_Click uses
            // to choose update over create.
            Microsoft.Office.Interop.Outlook.UserProperty calsafenProperty = item.UserProperties.Find("Calsafen");
            if (calsafenProperty != null)
            {
                chbCalsafen.Checked = (bool)calsafenProperty.Value;
            }
        }

        /// <summary>
        /// Set in Shown. UpdateCalsafenTelefonat compares the outgoing values against this copy
        /// field by field.
        /// </summary>
        internal CalsafenAktivitaTelefonatGetOne CalsafenItem
        {
            get { return _calsafenItem; }
            set { _calsafenItem = value; }
        }

        /// <summary>
        /// Each item's Name is the CRM priority code matched by SetcbDulezitostIndex. The second
        /// argument is a localized resource string.
        /// </summary>
        private void LoadComboDulezitost()
        {
            cbDulezitost.Items.Add(new DulezitostItem("MINOR", Strings.typeImportanceLow));
            cbDulezitost.Items.Add(new DulezitostItem("DEFAULT", Strings.typeImportanceNormal));
            cbDulezitost.Items.Add(new DulezitostItem("CRITICAL", Strings.typeImportanceHigh));
        }

        /// <summary>
        /// Linear search by Name: the first match is selected and the loop ends. No match leaves
        /// the selection as it was.
        /// </summary>
        private void SetcbDulezitostIndex(string DulezitostItemName)
        {
            foreach (DulezitostItem item in cbDulezitost.Items)
            {
                if (item.Name == DulezitostItemName)
                {
                    cbDulezitost.SelectedItem = item;
                    return;
                }
            }
        }

        #region Form events

        /// <summary>
        /// Works on Outlook's currently selected item, not on a value set earlier, so any earlier
        /// OutlookItem is replaced by the selection. The CRM load is awaited before OutlookItem is
        /// assigned, so the status box reads the freshly loaded copy.
        /// </summary>
        private async void CalsafenPhonecallForm_Shown(object sender, EventArgs e)
        {
            // musi existovat vybrana udalost pro zobrazeni
            if (OutlookHelper.OutlookInstance.SelectedItem is Microsoft.Office.Interop.Outlook.AppointmentItem)
            {
                Microsoft.Office.Interop.Outlook.AppointmentItem item = (Microsoft.Office.Interop.Outlook.AppointmentItem)OutlookHelper.OutlookInstance.SelectedItem;
                // opakovana udalost
                if (item.IsRecurring)
                {
                    // A recurring appointment gets a message and the form closes before any CRM
                    // load or control filling.
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgRecurringCannotChangeOne, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Close();
                    return;
                }

                Microsoft.Office.Interop.Outlook.UserProperty calsafenBCase = item.UserProperties.Find("CalsafenBusinessCase");
                Microsoft.Office.Interop.Outlook.UserProperty calsafenCompany = item.UserProperties.Find("CalsafenCompany");
                Microsoft.Office.Interop.Outlook.UserProperty calsafenId = item.UserProperties.Find("CalsafenId");

                // existuje napoja na CALSAFEN
                if (calsafenId != null)
                {
                    // nactu udalost z Raynetu pro porovnani hodnot
                    CalsafenItem = await CalsafenAktivitaTelefonatHelper.LoadTelefonat((long)calsafenId.Value);
                }

                // Assigning through the property runs setOutlookAppointmentItem, which fills the
                // controls and the id fields.
                OutlookItem = item;

                // read-only
                tbStatus.Text = CalsafenItem?.status;
            }
            else
            {
                // Any selection that is not an appointment closes the form the same way.
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgNotEvent, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
            }
        }

        /// <summary>
        /// btnCancel also carries DialogResult.Cancel and is the form's CancelButton, so pressing
        /// Esc runs this too.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private async void btnOk_Click(object sender, EventArgs e)
        {
            _config = OutlookAddInCalsafenConfig.ConfigInstance;
            if (!_config.ValidCalsafenConnect)
            {
                bool rslt = await _config.CalsafenConnect(false);
                if (!rslt)
                {
                    // A failed connection sets the owner id to 0, so the owner check below fails
                    // and the "unable to perform" message is shown instead of sending anything.
                    _config.CalsaFenOwnerId = 0;
                }
            }

            // Nothing is sent to the CRM without a positive owner id.
            if (_config.CalsaFenOwnerId > 0)
            {
                
                // kontrola ze jsou naplneny povinne udaje
                Microsoft.Office.Interop.Outlook.AppointmentItem item = (Microsoft.Office.Interop.Outlook.AppointmentItem)_outlookItem;
                // At least one of business case or company must be chosen. With both at 0, only
                // the mandatory-fields message appears and the form stays open.
                if (businessCaseId > 0 || companyId > 0)
                {
                    // The "Calsafen" flag, written by CreateCalsafenTelefonat after a successful
                    // create, decides between update and create.
                    Microsoft.Office.Interop.Outlook.UserProperty calsafenProperty = item.UserProperties.Find("Calsafen");
                    if (calsafenProperty != null)
                    {
                        // Both actions are async void, so control returns here at their first
                        // await and the form closes while the CRM request is still running. Their
                        // error messages can appear after the form is gone.
                        UpdateCalsafenTelefonat();
                        Close();
                    }
                    else
                    {
                        // vytvoreni nove aktivity
                        CreateCalsafenTelefonat();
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
        #endregion

        #region Outlook/Calsafen Actions

        /// <summary>
        /// Writes the current ids onto the appointment, adding each property as an integer when it
        /// is missing, and saves it. It then sends the CRM only the fields that changed.
        /// </summary>
        private async void UpdateCalsafenTelefonat()
        {
            Microsoft.Office.Interop.Outlook.AppointmentItem item = (Microsoft.Office.Interop.Outlook.AppointmentItem)_outlookItem;
            // Without the CRM call loaded in Shown (no CalsafenId on the appointment) there is
            // nothing to compare with, so nothing is written or sent.
            if (CalsafenItem == null)
            {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgErrorWhilePhoneCallTranfer, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Microsoft.Office.Interop.Outlook.UserProperty calsafenBCase = item.UserProperties.Find("CalsafenBusinessCase");
            if (calsafenBCase == null)
            {
                calsafenBCase = item.UserProperties.Add("CalsafenBusinessCase", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olInteger);
            }
            calsafenBCase.Value = this.businessCaseId;

            Microsoft.Office.Interop.Outlook.UserProperty calsafenCompany = item.UserProperties.Find("CalsafenCompany");
            if (calsafenCompany == null)
            {
                calsafenCompany = item.UserProperties.Add("CalsafenCompany", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olInteger);
            }
            calsafenCompany.Value = this.companyId;

            // Added with the flag set to true, as in CreateCalsafenTelefonat.
            var typeProperty = item.UserProperties.Add("CalsafenType", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olInteger, true);
            typeProperty.Value = (int)CalsafenAktivitaTypes.PHONECALL;

            // The save happens before the request, so the appointment keeps the new ids even when
            // the CRM update fails.
            item.Save();

            var syncTelefonat = SyncAktivitaHelper.CreateSyncAktivitaFromOutlookAppointment(item);
            // zmena podminky u smazani udaju - nahrazeno 0
            var updateCalsafenTelefonat = new CalsafenAktivitaTelefonatInsert();

            // Only fields that differ from the copy loaded from the CRM in Shown are set, so the
            // update carries just the changes. CalsafenItem must be loaded before this runs.
            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.title, syncTelefonat.calsafen_title))
            {
                updateCalsafenTelefonat.title = syncTelefonat.calsafen_title;
            }
            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.description, syncTelefonat.calsafen_description))
            {
                updateCalsafenTelefonat.description = syncTelefonat.calsafen_description;
            }
            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.priority, syncTelefonat.calsafen_priority))
            {
                updateCalsafenTelefonat.priority = syncTelefonat.calsafen_priority;
            }
            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.scheduledFrom, syncTelefonat.calsafen_scheduledFrom))
            {
                updateCalsafenTelefonat.scheduledFrom = syncTelefonat.calsafen_scheduledFrom;
            }
            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.scheduledTill, syncTelefonat.calsafen_scheduledTill))
            {
                updateCalsafenTelefonat.scheduledTill = syncTelefonat.calsafen_scheduledTill;
            }
            // A business case missing in the CRM counts as 0. A change sends the new id, or null
            // when the form's id is 0, and no change sends 0. For example, CRM 15 with form 0
            // sends null, CRM 15 with form 15 sends 0, and no CRM case with form 7 sends 7.
            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.businessCase == null ? 0 : CalsafenItem.businessCase.id,
                                    syncTelefonat.calsafen_businessCase))
            {
                updateCalsafenTelefonat.businessCase = syncTelefonat.calsafen_businessCase == 0 ? (long?)null : syncTelefonat.calsafen_businessCase;
            }
            else
            {
                updateCalsafenTelefonat.businessCase = 0;
            }
            // The company follows the same rule: a changed id is sent, a cleared one goes as null
            // and an unchanged one goes as 0.
            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.company == null ? 0 : CalsafenItem.company.id,
                                    syncTelefonat.calsafen_company))
            {
                updateCalsafenTelefonat.company = syncTelefonat.calsafen_company == 0 ? (long?)null : syncTelefonat.calsafen_company;
            }
            else
            {
                updateCalsafenTelefonat.company = 0;
            }
            // The id is always set, since it names the call to update.
            updateCalsafenTelefonat.id = syncTelefonat.calsafen_id;

            CalsafenResponseResult result = await CalsafenAktivitaTelefonatHelper.UpdateInCalsafen(updateCalsafenTelefonat);
            // Only 200 OK counts as success for an update; any other status is shown.
            if (result.HttpStatus != HttpStatusCode.OK)
            {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgErrorWhilePhoneCallTranfer, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Converts the appointment to the CRM insert shape in two steps, then overrides business
        /// case and company with the form's ids, so an unset one goes as 0.
        /// </summary>
        private async void CreateCalsafenTelefonat()
        {
            Microsoft.Office.Interop.Outlook.AppointmentItem item = (Microsoft.Office.Interop.Outlook.AppointmentItem)_outlookItem;
            // konverze aktivity
            var syncAktivita = SyncAktivitaHelper.CreateSyncAktivitaFromOutlookAppointment(item);

            // konverze na CalsafenAktivita
            var calsafenAktivita = SyncAktivitaHelper.CreateCalsafenPhonecallFromSyncAktivita(syncAktivita);
            calsafenAktivita.businessCase = this.businessCaseId;
            calsafenAktivita.company = this.companyId;

            CalsafenResponseResult resp = await CalsafenAktivitaTelefonatHelper.AddToCalsafen(calsafenAktivita);
            // Only 201 Created counts as success. Any other status shows the transfer error and
            // leaves the appointment unchanged.
            if (resp.HttpStatus == HttpStatusCode.Created)
            {
                // The new id is taken from the insert response and stored on the object, so the
                // CalsafenId property written below matches the created call.
                CalsafenAktivitaTelefonatInsertResponse entityResponse = CalsafenHttpClient.DeserializeJSON<CalsafenAktivitaTelefonatInsertResponse>(resp.Response);
                // zabezpeceni set-id, nepouzivam get-one
                calsafenAktivita.id = entityResponse.data.id;
                // vlastni vlastnosti Calsafen
                Microsoft.Office.Interop.Outlook.UserProperty calsafenProperty = item.UserProperties.Add("Calsafen", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olYesNo, true);
                calsafenProperty.Value = true;
                // Each property is added with the third argument true, which also adds it to the
                // folder's fields. Together with the "Calsafen" flag, CalsafenId lets later
                // openings load the call and update it.
                Microsoft.Office.Interop.Outlook.UserProperty calsafenIdProperty = item.UserProperties.Add("CalsafenId", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olInteger, true);
                calsafenIdProperty.Value = calsafenAktivita.id;
                Microsoft.Office.Interop.Outlook.UserProperty calsafenBCase = item.UserProperties.Add("CalsafenBusinessCase", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olInteger, true);
                calsafenBCase.Value = calsafenAktivita.businessCase;
                Microsoft.Office.Interop.Outlook.UserProperty calsafenCompany = item.UserProperties.Add("CalsafenCompany", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olInteger, true);
                calsafenCompany.Value = calsafenAktivita.company;
                Microsoft.Office.Interop.Outlook.UserProperty typeProperty = item.UserProperties.Add("CalsafenType", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olInteger, true);
                typeProperty.Value = (int)CalsafenAktivitaTypes.PHONECALL;

                // kategorie z Calsafen
                string calsafenCategory = "CalsaFen";
                // The category is put first and added only once. Contains is a substring test, so
                // any existing category whose text includes "CalsaFen" also counts as present.
                if (item.Categories == null)
                {
                    // For example, no categories gives "CalsaFen", and "Work" becomes "CalsaFen,
                    // Work".
                    item.Categories = calsafenCategory;
                }
                else
                {
                    if (!item.Categories.Contains(calsafenCategory))
                    {
                        item.Categories = calsafenCategory + ", " + item.Categories;
                    }
                }

                // One save persists the five properties and the category together.
                item.Save();
            }
            else
            {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgErrorWhilePhoneCallTranfer, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        /// <summary>
        /// Opens the business case picker with the current id preselected. On OK the company
        /// follows the chosen case: its company is looked up in the cached company list and cleared
        /// when it is not found there.
        /// </summary>
        private void btnObchPripady_Click(object sender, EventArgs e)
        {
            using (CalsafenObchPripadyForm rObchPripadyForm = new CalsafenObchPripadyForm(businessCaseId))
            {
                if (rObchPripadyForm.ShowDialog(this) == DialogResult.OK)
                {
                    businessCaseId = rObchPripadyForm.GetSelectedId();
                    tbObchPripad.Text = CalsafenObchodniPripadHelper.GetItemFullName(businessCaseId);
                    CalsafenObchodniPripad uObchPripad = rObchPripadyForm.GetSelectedItem();
                    // A picker that returns no item leaves the company as it was.
                    if (uObchPripad != null)
                    {
                        CalsafenFirma uFirma = CalsafenFirmaHelper.CalsafenFirmaSeznam.Find(x => x.id == uObchPripad.company.id);
                        if (uFirma != null)
                        {
                            companyId = uFirma.id;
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
        /// Opens the company picker. On OK, a set business case is kept only when the cached case
        /// list shows it under the same company. For example, case 15 of company 3 is cleared when
        /// company 4 is picked. A case not found in the list is cleared too, since null never
        /// equals the new id.
        /// </summary>
        private void btnFirmy_Click(object sender, EventArgs e)
        {
            using (CalsafenFirmyForm rFirmyForm = new CalsafenFirmyForm(companyId))
            {
                if (rFirmyForm.ShowDialog(this) == DialogResult.OK)
                {
                    companyId = rFirmyForm.GetSelectedId();
                    tbFirma.Text = CalsafenFirmaHelper.GetItemFullName(companyId);
                    //vymazu pripadne opravneni pokud oba auditni body nemaji spolecnou firmu
                    if (businessCaseId > 0)
                    {
                        CalsafenObchodniPripad uObchPripad = CalsafenObchodniPripadHelper.CalsafenObchodniPripadSeznam.Find(x => x.id == businessCaseId);
                        if (uObchPripad?.company?.id != companyId)
                        {
                            businessCaseId = 0;
                            tbObchPripad.Text = "";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The tooltip appears just below the button, offset by its height, and hides after 3000
        /// ms.
        /// </summary>
        private void btnObchPripady_MouseHover(object sender, EventArgs e)
        {
            Button theSender = (Button)sender;
            int delay = 3000;
            hoverTip.Show(OutlookAddInCalsafen.Properties.Strings.ttipSetBusinessCase, theSender, 0, theSender.Height, delay);
        }

        /// <summary>
        /// Same placement and timing as the business case tooltip, with the client text.
        /// </summary>
        private void btnFirmy_MouseHover(object sender, EventArgs e)
        {
            Button theSender = (Button)sender;
            int delay = 3000;
            hoverTip.Show(OutlookAddInCalsafen.Properties.Strings.ttipSetClient, theSender, 0, theSender.Height, delay);
        }

        /// <summary>
        /// Same placement and timing, with the text for clearing the business case.
        /// </summary>
        private void btnCleanObchPripad_MouseHover(object sender, EventArgs e)
        {
            Button theSender = (Button)sender;
            int delay = 3000;
            hoverTip.Show(OutlookAddInCalsafen.Properties.Strings.ttipCleansBusinessCase, theSender, 0, theSender.Height, delay);
        }

        /// <summary>
        /// Same placement and timing, with the text for clearing the client.
        /// </summary>
        private void btnCleanFirma_MouseHover(object sender, EventArgs e)
        {
            Button theSender = (Button)sender;
            int delay = 3000;
            hoverTip.Show(OutlookAddInCalsafen.Properties.Strings.ttipCleansClient, theSender, 0, theSender.Height, delay);
        }

        /// <summary>
        /// Clears only the business case, and the company stays.
        /// </summary>
        private void btnCleanObchPripad_Click(object sender, EventArgs e)
        {
            businessCaseId = 0;
            tbObchPripad.Text = "";
        }

        /// <summary>
        /// Clearing the company also clears the business case, the same result btnFirmy_Click gives
        /// when a case's company no longer matches.
        /// </summary>
        private void btnCleanFirma_Click(object sender, EventArgs e)
        {
            companyId = 0;
            tbFirma.Text = "";
            businessCaseId = 0;
            tbObchPripad.Text = "";
        }
    }
}
