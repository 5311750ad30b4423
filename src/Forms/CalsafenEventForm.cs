/*
 * Shows an Outlook appointment's details read-only and lets the user link it to a CRM business
 * case, company and person, then creates or updates the matching CRM event. When the form is shown
 * it reads the current Outlook selection, loads the CRM event if the appointment carries a
 * CalsafenId, and then assigns OutlookItem, whose setter fills the controls and reads the stored
 * business case and company ids. The three ids businessCaseId, companyId and osobaId are the
 * shared state: picker buttons set them, clear buttons reset them to 0, and OK sends them. OK
 * needs a working connection and at least one nonzero id, then updates when the appointment has
 * the "Calsafen" property and creates otherwise. Create writes the new CRM id and links back into
 * the appointment's user properties and categories; update writes the links and sends only the
 * fields that differ from the loaded CRM event.
 */
using Microsoft.Office.Interop.Outlook;
using OutlookAddInCalsafen.Classes;
using OutlookAddInCalsafen.Helpers;
using OutlookAddInCalsafen.Properties;
using System;
using System.Windows.Forms;

namespace OutlookAddInCalsafen.Forms
{
    public partial class CalsafenEventForm : Form
    {
        /// <summary>
        /// The one shared form handed out by GetInstance; a new one replaces it only after it has
        /// been disposed.
        /// </summary>
        private static CalsafenEventForm _calsafenEventForm;

        /// <summary>
        /// Set in the constructor and read again in btnOk_Click, because the connection state and
        /// owner id can change while the form is open.
        /// </summary>
        private OutlookAddInCalsafenConfig _config;

        /// <summary>
        /// The Outlook item on show; only an AppointmentItem fills the controls, and the OK path
        /// casts it back to AppointmentItem.
        /// </summary>
        private object _outlookItem;

        /// <summary>
        /// CRM event loaded in Shown from the appointment's CalsafenId; it stays null when the
        /// appointment has no CalsafenId, and then an update stops with an error.
        /// </summary>
        private CalsafenAktivitaUdalostGetOne _calsafenItem;

        /// <summary>
        /// Linked business case id, 0 meaning none; set from the appointment's CalsafenBusinessCase
        /// property, from the picker, or reset by the clear buttons.
        /// </summary>
        private long businessCaseId;

        /// <summary>
        /// Linked company id, 0 meaning none; clearing or changing the company can also reset
        /// businessCaseId.
        /// </summary>
        private long companyId;

        /// <summary>
        /// Linked person id, 0 meaning none; it is not read from the appointment, so only the
        /// person picker and its clear button change it.
        /// </summary>
        private long osobaId;

        // One tooltip, made with the form, serves every button's hover.
        private readonly ToolTip hoverTip = new ToolTip();

        /// <summary>
        /// Setting an AppointmentItem fills the controls right away; any other value is stored but
        /// leaves the controls untouched.
        /// </summary>
        internal object OutlookItem
        {
            get => this._outlookItem;

            set
            {
                // Stored first, because setOutlookAppointmentItem reads the field rather than the
                // value passed in.
                this._outlookItem = value;

                if (value is AppointmentItem)
                {
                    this.setOutlookAppointmentItem();
                }
            }
        }

        internal CalsafenAktivitaUdalostGetOne CalsafenItem { get => this._calsafenItem; set => this._calsafenItem = value; }

        /// <summary>
        /// Returns the cached form, building a new one when none exists yet or the previous one has
        /// been disposed.
        /// </summary>
        public static CalsafenEventForm GetInstance()
        {
            if (_calsafenEventForm == null || _calsafenEventForm.IsDisposed)
            {
                _calsafenEventForm = new CalsafenEventForm();
            }
            return _calsafenEventForm;
        }

        /// <summary>
        /// Private, so forms are obtained only through GetInstance.
        /// </summary>
        private CalsafenEventForm()
        {
            // The UI culture is set before InitializeComponent so that ApplyResources picks the
            // texts and layout for the configured language.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(OutlookAddInCalsafenConfig.ConfigInstance.Language);
            Log.GetLog().Info("Start");

            this.InitializeComponent();
            // Runs after InitializeComponent, because the combo box must exist before items are
            // added.
            this.LoadComboDulezitost();
            this._config = OutlookAddInCalsafenConfig.ConfigInstance;
        }

        /// <summary>
        /// Copies the appointment's values into the read-only boxes, maps its importance to the
        /// combo, and reads the optional CRM properties; an absent property leaves its field and
        /// control as they were.
        /// </summary>
        private void setOutlookAppointmentItem()
        {
            AppointmentItem curSchdl = this._outlookItem as AppointmentItem;
            this.tbSubject.Text = curSchdl.Subject;
            this.tbStart.Text = curSchdl.Start.ToString();
            this.tbEnd.Text = curSchdl.End.ToString();
            this.tbLocation.Text = curSchdl.Location;
            this.tbBody.Text = curSchdl.Body;
            this.tbCasVytvoreni.Text = curSchdl.CreationTime.ToString();
            this.tbCasAktualizace.Text = curSchdl.LastModificationTime.ToString();
            this.tbKategorie.Text = curSchdl.Categories;
            this.tbEntryId.Text = curSchdl.EntryID;
            // The helper returns an item name that SetcbDulezitostIndex matches against
            // DulezitostItem.Name; with no match the selection stays unchanged.
            this.SetcbDulezitostIndex(SyncAktivitaHelper.GetPriorityFromImportance(curSchdl.Importance));
            UserProperty userProperty;
            userProperty = curSchdl.UserProperties.Find("CalsafenBusinessCase");
            if(userProperty != null)
            {
                this.businessCaseId = userProperty.Value;
                this.tbObchPripad.Text = CalsafenObchodniPripadHelper.GetItemFullName(this.businessCaseId);
            }
            userProperty = curSchdl.UserProperties.Find("CalsafenCompany");
            if(userProperty != null)
            {
                this.companyId = userProperty.Value;
                this.tbFirma.Text = CalsafenFirmaHelper.GetItemFullName(this.companyId);
            }
            userProperty = curSchdl.UserProperties.Find("Calsafen");
            if(userProperty != null)
            {
                // Mirrors the stored yes/no flag; the checkbox is not read anywhere in this form.
                this.chbCalsafen.Checked = userProperty.Value;
            }
            userProperty = curSchdl.UserProperties.Find("CalsafenOwnerId");
            if(userProperty != null)
            {
                // OK is enabled only when the stored owner equals the configured owner, e.g. 42
                // against 42 enables it and 17 against 42 disables it; without the property the
                // button keeps its current state.
                this.btnOk.Enabled = userProperty.Value == this._config.CalsaFenOwnerId;
            }
        }

        private async void btnOk_Click(object sender, EventArgs e)
        {
            // Re-reads the config so the connection check below uses current values.
            this._config = OutlookAddInCalsafenConfig.ConfigInstance;
            if (!this._config.ValidCalsafenConnect)
            {
                // A failed connect resets the owner id to 0, so the check below fails and shows
                // the error.
                if (!await this._config.CalsafenConnect())
                {
                    this._config.CalsaFenOwnerId = 0;
                }
            }

            if (this._config.CalsaFenOwnerId > 0)
            {
                AppointmentItem apntmt = this._outlookItem as AppointmentItem;
                // At least one link is required; a company id of 5 alone is enough, while all
                // three at 0 shows the missing-fields message.
                if ((this.businessCaseId > 0) || (this.companyId > 0) || (this.osobaId > 0))
                {
                    UserProperty usrprp;
                    usrprp = apntmt.UserProperties.Find("Calsafen");
                    // The "Calsafen" flag is written only after a successful create. Its presence
                    // means a CRM event exists, so the event is updated rather than created again.
                    if (usrprp != null)
                    {
                        // UpdateCalsafenUdalost and CreateCalsafenUdalost are async void and are not
                        // awaited. Close runs while the CRM call may still be in progress.
                        this.UpdateCalsafenUdalost();
                        this.Close();
                    }
                    else
                    {
                        this.CreateCalsafenUdalost();
                        this.Close();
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
            this.Close();
        }

        /// <summary>
        /// Adds three items, low, normal and high, whose codes MINOR, DEFAULT and CRITICAL are the
        /// names SetcbDulezitostIndex matches.
        /// </summary>
        private void LoadComboDulezitost()
        {
            DulezitostItem nizka = new DulezitostItem("MINOR", Strings.typeImportanceLow);
            DulezitostItem normal = new DulezitostItem("DEFAULT", Strings.typeImportanceNormal);
            DulezitostItem vysoka = new DulezitostItem("CRITICAL", Strings.typeImportanceHigh);

            this.cbDulezitost.Items.Add(nizka);
            this.cbDulezitost.Items.Add(normal);
            this.cbDulezitost.Items.Add(vysoka);
        }

        /// <summary>
        /// Linear search by Name; the first match is selected, and an unknown name leaves the
        /// current selection in place.
        /// </summary>
        private void SetcbDulezitostIndex(string DulezitostItemName)
        {
            foreach(DulezitostItem item in this.cbDulezitost.Items)
            {
                if(item.Name == DulezitostItemName)
                {
                    this.cbDulezitost.SelectedItem = item;
                    return;
                }
            }
            return;
        }

        /// <summary>
        /// Writes the link ids and owner into the appointment's user properties, saves it, rebuilds
        /// the sync record from it, and sends the CRM only the fields that differ from the loaded
        /// event.
        /// </summary>
        private async void UpdateCalsafenUdalost()
        {
            AppointmentItem schdl = this._outlookItem as AppointmentItem;
            // Without the CRM event loaded in Shown (no CalsafenId on the appointment) there is
            // nothing to compare with, so nothing is written or sent.
            if (this._calsafenItem == null)
            {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgErrorWhileEventTranfer, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            UserProperty objPripad;
            objPripad = schdl.UserProperties.Find("CalsafenBusinessCase");
            if (objPripad == null)
            {
                objPripad = schdl.UserProperties.Add("CalsafenBusinessCase", OlUserPropertyType.olInteger);
            }
            objPripad.Value = this.businessCaseId;

            UserProperty firma;
            firma = schdl.UserProperties.Find("CalsafenCompany");
            if (firma == null)
            {
                firma = schdl.UserProperties.Add("CalsafenCompany", OlUserPropertyType.olInteger);
            }
            firma.Value = this.companyId;

            UserProperty typ;
            // Added with the folder flag set and without a Find, so it is created on every update.
            typ = schdl.UserProperties.Add("CalsafenType", OlUserPropertyType.olInteger, true);
            typ.Value = (int)CalsafenAktivitaTypes.EVENT;

            UserProperty owner;
            owner = schdl.UserProperties.Find("CalsafenOwnerId");
            if (owner == null)
            {
                owner = schdl.UserProperties.Add("CalsafenOwnerId", OlUserPropertyType.olInteger);
            }
            // The owner comes from the loaded CRM event, so this needs CalsafenItem to be loaded.
            // Shown loads it only when the appointment has a CalsafenId.
            owner.Value = this._calsafenItem.owner.id;

            // The company's display name is stored only when the config asks for text fields in
            // Outlook.
            if (this._config.SaveTextFieldsToOutlook)
            {
                UserProperty srcFrm;
                srcFrm = schdl.UserProperties.Find("CalsafenCompanyName");
                if (srcFrm == null)
                {
                    srcFrm = schdl.UserProperties.Add("CalsafenCompanyName", OlUserPropertyType.olText);
                }
                srcFrm.Value = CalsafenFirmaHelper.GetItemFullName(this.companyId);
            }

            // Saved first; the sync record below is then built from the appointment as it now
            // stands.
            schdl.Save();
            SyncAktivita sync = SyncAktivitaHelper.CreateSyncAktivitaFromOutlookAppointment(schdl);
            Classes.CalsafenAktivitaUdalostUpdate up = new Classes.CalsafenAktivitaUdalostUpdate();
            // Each text and time field is set on the update only when it differs from the CRM
            // value; equal fields stay at their default.
            if (!SyncAktivitaHelper.SafeEquals(this._calsafenItem.title, sync.calsafen_title))
            {
                up.title = sync.calsafen_title;
            }
            if (!SyncAktivitaHelper.SafeEquals(this._calsafenItem.meetingPlace, sync.calsafen_meetingPlace))
            {
                up.meetingPlace = sync.calsafen_meetingPlace;
            }
            if (!SyncAktivitaHelper.SafeEquals(this._calsafenItem.description, sync.calsafen_description))
            {
                up.description = sync.calsafen_description;
            }
            if (!SyncAktivitaHelper.SafeEquals(this._calsafenItem.priority, sync.calsafen_priority))
            {
                up.priority = sync.calsafen_priority;
            }
            if (!SyncAktivitaHelper.SafeEquals(this._calsafenItem.scheduledFrom, sync.calsafen_scheduledFrom))
            {
                up.scheduledFrom = sync.calsafen_scheduledFrom;
            }
            if (!SyncAktivitaHelper.SafeEquals(this._calsafenItem.scheduledTill, sync.calsafen_scheduledTill))
            {
                up.scheduledTill = sync.calsafen_scheduledTill;
            }
            // A missing CRM business case counts as 0. With CRM 7 and local 9 the update sends 9,
            // with CRM 7 and local 0 it sends null, and with both 7 it sends 0.
            if (!SyncAktivitaHelper.SafeEquals(this._calsafenItem.businessCase == null ? 0 : this._calsafenItem.businessCase.id, sync.calsafen_businessCase))
            {
                up.businessCase = (sync.calsafen_businessCase == 0) ? null : sync.calsafen_businessCase;
            }
            else
            {
                up.businessCase = 0L;
            }
            // Same three-way rule as the business case: a changed id is sent, a change to 0 sends
            // null, and an unchanged id sends 0.
            if (!SyncAktivitaHelper.SafeEquals(this._calsafenItem.company == null ? 0 : this._calsafenItem.company.id, sync.calsafen_company))
            {
                up.company = (sync.calsafen_company == 0) ? null : sync.calsafen_company;
            }
            else
            {
                up.company = 0L;
            }
            // A chosen person is sent; with none chosen the key is left out and the CRM keeps its
            // person.
            up.person = this.osobaId > 0 ? this.osobaId : (long?)null;
            // The CRM event id comes from the sync record built from the appointment.
            up.id = sync.calsafen_id;

            Classes.CalsafenResponseResult result = await CalsafenAktivitaUdalostHelper.UpdateInCalsafen(up);
            // Only 200 OK counts as success for an update; any other status is shown.
            if (result.HttpStatus != System.Net.HttpStatusCode.OK)
            {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgErrorWhileEventTranfer, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds an insert request from the appointment, adds the three link ids, and posts it;
        /// only on 201 Created is the returned id written back into the appointment.
        /// </summary>
        private async void CreateCalsafenUdalost()
        {
            AppointmentItem apntmt = this._outlookItem as AppointmentItem;
            SyncAktivita sync = SyncAktivitaHelper.CreateSyncAktivitaFromOutlookAppointment(apntmt);
            CalsafenAktivitaUdalostInsert rau = SyncAktivitaHelper.CreateCalsafenEventInsertFromSyncAktivita(sync);

            rau.businessCase = this.businessCaseId;
            rau.company = this.companyId;
            // Unlike the update, ids of 0 are sent here as 0 rather than null.
            rau.person = this.osobaId;

            CalsafenResponseResult rr = await CalsafenAktivitaUdalostHelper.AddToCalsafen(rau);

            if (rr.HttpStatus == System.Net.HttpStatusCode.Created)
            {
                // The new event's id is read from the data object of the JSON response body.
                CalsafenAktivitaUdalostInsertResponse result = CalsafenHttpClient.DeserializeJSON<CalsafenAktivitaUdalostInsertResponse>(rr.Response);

                rau.id = result.data.id;

                UserProperty userProperty;
                // Each Add passes true so the field is also added to the folder. Properties are
                // added without a Find first, because this path runs only when "Calsafen" was
                // absent.
                userProperty = apntmt.UserProperties.Add("Calsafen", OlUserPropertyType.olYesNo, true);
                userProperty.Value = true;
                userProperty = apntmt.UserProperties.Add("CalsafenId", OlUserPropertyType.olInteger, true);
                userProperty.Value = rau.id;
                userProperty = apntmt.UserProperties.Add("CalsafenBusinessCase", OlUserPropertyType.olInteger, true);
                userProperty.Value = rau.businessCase;
                userProperty = apntmt.UserProperties.Add("CalsafenCompany", OlUserPropertyType.olInteger, true);
                userProperty.Value = rau.company;
                userProperty = apntmt.UserProperties.Add("CalsafenType", OlUserPropertyType.olInteger, true);
                userProperty.Value = (int)CalsafenAktivitaTypes.EVENT;
                userProperty = apntmt.UserProperties.Add("CalsafenOwnerId", OlUserPropertyType.olInteger, true);
                // The owner is the one the insert builder put into the request; this form does not
                // set it.
                userProperty.Value = rau.owner;
                userProperty = apntmt.UserProperties.Add("CalsafenPersonId", OlUserPropertyType.olInteger, true);
                userProperty.Value = rau.person;

                if (this._config.SaveTextFieldsToOutlook)
                {
                    userProperty = apntmt.UserProperties.Add("CalsafenCompanyName", OlUserPropertyType.olText, true);
                    userProperty.Value = CalsafenFirmaHelper.GetItemFullName(this.companyId);
                }

                // The CRM category goes first, ahead of existing ones. For example, "Work" becomes
                // "CalsaFen, Work". The check is a substring test, so any category text that
                // contains "CalsaFen" counts as already present.
                string strCalsaFen = "CalsaFen";
                // With no categories the CRM one becomes the whole value.
                if (apntmt.Categories == null)
                {
                    apntmt.Categories = strCalsaFen;
                }
                else
                {
                    if (!apntmt.Categories.Contains(strCalsaFen))
                    {
                        apntmt.Categories = string.Format("{0}, {1}", strCalsaFen, apntmt.Categories);
                    }
                }
                // One save stores both the new user properties and the changed categories.
                apntmt.Save();
            }
            else
            {
                // Any status other than 201, including 200, counts as a failed transfer and
                // nothing is written to the appointment.
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgErrorWhileEventTranfer, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Works on the current Outlook selection, not on an OutlookItem set earlier; recurring
        /// appointments and non-appointments close the form with a message.
        /// </summary>
        private async void AddInCalsaFenForm_Shown(object sender, EventArgs e)
        {
            if (OutlookHelper.OutlookInstance.SelectedItem is AppointmentItem)
            {
                AppointmentItem apntmt = (AppointmentItem)OutlookHelper.OutlookInstance.SelectedItem;
                if (apntmt.IsRecurring)
                {
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgRecurringCannotChangeOne, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Close();
                    return;
                }

                UserProperty usrprp;
                usrprp = apntmt.UserProperties.Find("CalsafenBusinessCase");
                usrprp = apntmt.UserProperties.Find("CalsafenCompany");
                // Only the CalsafenId result decides whether the CRM event is loaded. The two
                // lookups before it are overwritten.
                usrprp = apntmt.UserProperties.Find("CalsafenId");
                if (usrprp != null)
                {
                    // The stored CalsafenId is cast to long for the CRM lookup, and the form waits
                    // for it before filling the controls.
                    CalsafenAktivitaUdalostGetOne rau = await CalsafenAktivitaUdalostHelper.LoadUdalost((long)usrprp.Value);
                    this.CalsafenItem = rau;
                }

                // The setter fills the fields from the appointment. The organizer and status below
                // need CalsafenItem, which was loaded before this.
                this.OutlookItem = apntmt;

                if (this.CalsafenItem != null)
                {
                    // The organizer name is taken from the CRM event's participants, not from the
                    // Outlook appointment.
                    this.tbOrganizator.Text = CalsafenParticipantHelper.GetOwnerName(this.CalsafenItem.participants);
                    this.tbStatus.Text = this.CalsafenItem.status;
                }
            }
            else
            {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgNotEvent, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }

        }

        /// <summary>
        /// Opens the case picker with the current case id; on OK it also replaces the company with
        /// the case's company when that company is in the cached list, and clears the company
        /// otherwise.
        /// </summary>
        private void btnObchPripady_Click(object sender, EventArgs e)
        {
            using (CalsafenObchPripadyForm obchPripadyForm = new CalsafenObchPripadyForm(this.businessCaseId))
            {
                if (obchPripadyForm.ShowDialog(this) == DialogResult.OK)
                {
                    this.businessCaseId = obchPripadyForm.GetSelectedId();
                    this.tbObchPripad.Text = CalsafenObchodniPripadHelper.GetItemFullName(this.businessCaseId);
                    CalsafenObchodniPripad prip = obchPripadyForm.GetSelectedItem();
                    if (prip != null)
                    {
                        CalsafenFirma rFirma = Classes.CalsafenFirmaHelper.CalsafenFirmaSeznam.Find(x => x.id == prip.company.id);
                        if (rFirma != null)
                        {
                            this.companyId = rFirma.id;
                            this.tbFirma.Text = CalsafenFirmaHelper.GetItemFullName(this.companyId);
                        }
                        else
                        {
                            this.companyId = 0;
                            this.tbFirma.Text = "";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the company picker with the current company id and, on OK, stores the chosen
        /// company and shows its full name.
        /// </summary>
        private void btnFirmy_Click(object sender, EventArgs e)
        {
            using (CalsafenFirmyForm firmyForm = new CalsafenFirmyForm(this.companyId))
            {
                if (firmyForm.ShowDialog(this) == DialogResult.OK)
                {
                    this.companyId = firmyForm.GetSelectedId();
                    this.tbFirma.Text = CalsafenFirmaHelper.GetItemFullName(this.companyId);
                    // A business case belongs to one company. Picking a different company drops a
                    // case that belongs to another company or is missing from the cached list.
                    if ((this.businessCaseId > 0) && (CalsafenObchodniPripadHelper.CalsafenObchodniPripadSeznam.Find(x => x.id == this.businessCaseId)?.company?.id != this.companyId))
                    {
                        this.businessCaseId = 0;
                        this.tbObchPripad.Text = "";
                    }
                }
            }
        }

        /// <summary>
        /// Async because the person list may need loading before the picker opens; the chosen id is
        /// kept only when the picker returns OK.
        /// </summary>
        private async void btnOsoby_Click(object sender, EventArgs e)
        {
            // Persons are loaded only when their cached list is empty, as the ribbon does for
            // business cases and companies. If the load fails, no picker is opened.
            if (CalsafenOsobaHelper.CalsafenOsobaSeznam.Count <= 0)
            {
                if (!(await CalsafenOsobaHelper.GetCalsafenOsobaCollection()))
                {
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgUnableToReadListOfContacts, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            using (CalsafenOsobyForm osobyForm = new CalsafenOsobyForm(this.osobaId))
            {
                if (osobyForm.ShowDialog(this) == DialogResult.OK)
                {
                    this.osobaId = osobyForm.GetSelectedId();
                    this.tbOsoba.Text = CalsafenOsobaHelper.GetItemFullName(this.osobaId);
                }
            }
        }

        /// <summary>
        /// Each hover shows the form's tooltip below the button for 3000 ms.
        /// </summary>
        private void btnObchPripady_MouseHover(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            int delay = 3000;
            this.hoverTip.Show(Strings.ttipSetBusinessCase, b, 0, b.Height, delay);
        }

        private void btnFirmy_MouseHover(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            int delay = 3000;
            this.hoverTip.Show(Strings.ttipSetClient, b, 0, b.Height, delay);
        }

        private void btnOsoby_MouseHover(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            int delay = 3000;
            this.hoverTip.Show(Strings.ttipSetOsoba, b, 0, b.Height, delay);
        }

        private void btnCleanObchPripad_MouseHover(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            int delay = 3000;
            this.hoverTip.Show(Strings.ttipCleansBusinessCase, b, 0, b.Height, delay);
        }

        private void btnCleanFirma_MouseHover(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            int delay = 3000;
            this.hoverTip.Show(Strings.ttipCleansClient, b, 0, b.Height, delay);
        }

        private void btnCleanOsoba_MouseHover(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            int delay = 3000;
            this.hoverTip.Show(Strings.ttipCleansOsoba, b, 0, b.Height, delay);
        }

        /// <summary>
        /// Clears only the business case; the company link stays.
        /// </summary>
        private void btnCleanObchPripad_Click(object sender, EventArgs e)
        {
            this.businessCaseId = 0;
            this.tbObchPripad.Text = "";
        }

        /// <summary>
        /// Clearing the company also clears the business case, keeping the rule that a linked case
        /// belongs to the linked company.
        /// </summary>
        private void btnCleanFirma_Click(object sender, EventArgs e)
        {
            this.companyId = 0;
            this.tbFirma.Text = "";
            this.businessCaseId = 0;
            this.tbObchPripad.Text = "";
        }

        /// <summary>
        /// Clears only the person link; the business case and company are kept.
        /// </summary>
        private void btnCleanOsoba_Click(object sender, EventArgs e)
        {
            this.osobaId = 0;
            this.tbOsoba.Text = "";
        }
    }
}
