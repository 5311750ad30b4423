/*
 * Shows the Outlook appointment selected at the time, together with its CRM links, and on confirm
 * creates or updates the matching meeting in the Calsafen CRM. When the form appears it rejects
 * recurring items and non-appointments, loads the CRM meeting if the item carries a CalsafenId,
 * and then fills the read-only fields from the appointment and its user properties. The business
 * case and company ids live in two fields. The picker dialogs, the clear buttons and the item's
 * user properties all change them, and a confirm needs at least one of them set. A confirm creates
 * the meeting when the item has no "Calsafen" property and updates it otherwise; create writes the
 * new CRM id and links back onto the item, while update sends only the fields that differ from the
 * loaded CRM copy.
 */
using Microsoft.Office.Interop.Outlook;
using System;
using System.Windows.Forms;
using OutlookAddInCalsafen.Helpers;
using OutlookAddInCalsafen.Classes;
using OutlookAddInCalsafen.Properties;
using Thread = System.Threading.Thread;
using CultureInfo = System.Globalization.CultureInfo;
using System.Net;
using System.Linq;

namespace OutlookAddInCalsafen.Forms {
    public partial class CalsafenMeetingForm : Form {
        //Singleton
        static CalsafenMeetingForm _calsafenMeetingForm = null;

        OutlookAddInCalsafenConfig _config;
        private object _outlookItem;
        /// <summary>
        /// CRM copy of the meeting, loaded in the Shown handler. It stays null when the item has no
        /// CalsafenId, and UpdateCalsafenSchuzku compares against it to decide what to send.
        /// </summary>
        CalsafenAktivitaMeetingGetOne _calsafenItem;
        /// <summary>
        /// Link ids, where 0 means none. They start from the item's user properties, are changed by
        /// the pickers and clear buttons, and a confirm needs at least one of them above 0.
        /// </summary>
        long businessCaseId;
        long companyId;
        // One tooltip, made with the form, serves every button's hover.
        readonly ToolTip hoverTip = new ToolTip();

        /// <summary>
        /// Returns the shared form and builds a new one only when there is none yet or the previous
        /// one has been disposed.
        /// </summary>
        public static CalsafenMeetingForm GetInstance() {
            if (_calsafenMeetingForm == null || _calsafenMeetingForm.IsDisposed) {
                _calsafenMeetingForm = new CalsafenMeetingForm();
            }
            return _calsafenMeetingForm;
        }
        public CalsafenMeetingForm() {
            // The UI culture is set before InitializeComponent because ApplyResources in the
            // designer code reads the texts and layout for the current UI culture.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(OutlookAddInCalsafenConfig.ConfigInstance.Language);
            Log.GetLog().Info("Start");
            InitializeComponent();
            // The combo is filled here so that setOutlookMeetingItem can select an entry by its
            // code.
            LoadComboDulezitost();

            _config = OutlookAddInCalsafenConfig.ConfigInstance;
            
        }

        /// <summary>
        /// Setting an AppointmentItem fills the controls at once; any other object is only stored.
        /// </summary>
        internal object OutlookItem {
            get { return _outlookItem; }
            set {
                _outlookItem = value;
                if (_outlookItem is AppointmentItem) {
                    this.setOutlookMeetingItem();
                }
            }
        }

        /// <summary>
        /// Copies the appointment fields into the controls, then reads the optional Calsafen user
        /// properties. A missing property leaves its field or control as it was.
        /// </summary>
        private void setOutlookMeetingItem() {
            AppointmentItem ai = _outlookItem as AppointmentItem;
            this.tbSubject.Text = ai.Subject;
            this.tbStart.Text = ai.Start.ToString();
            this.tbEnd.Text = ai.End.ToString();
            this.tbBody.Text = ai.Body;
            this.tbCasVytvoreni.Text = ai.CreationTime.ToString();
            this.tbCasAktualizace.Text = ai.LastModificationTime.ToString();
            this.tbKategorie.Text = ai.Categories;
            this.tbEntryId.Text = ai.EntryID;
            // The importance is mapped to a priority code and the combo entry with that code is
            // selected. A code none of the three entries carries leaves the selection unchanged.
            this.SetcbDulezitostIndex(SyncAktivitaHelper.GetPriorityFromImportance(ai.Importance));

            //Calsafen
            UserProperty ubId = ai.UserProperties.Find("CalsafenBusinessCase");
            if (ubId != null) {
                this.businessCaseId = ubId.Value;
                this.tbObchPripad.Text = CalsafenObchodniPripadHelper.GetItemFullName(businessCaseId);
            }
            UserProperty ucId = ai.UserProperties.Find("CalsafenCompany");
            if (ucId != null) {
                this.companyId = ucId.Value;
                this.tbFirma.Text = CalsafenFirmaHelper.GetItemFullName(companyId);
            }
            UserProperty ur = ai.UserProperties.Find("Calsafen");
            if (ur != null) {
                chbCalsafen.Checked = ur.Value;
            }
            UserProperty uoId = ai.UserProperties.Find("CalsafenOwnerId");
            if (uoId != null) {
                // With no owner id on the item, OK keeps its current state; with one, only the
                // owner configured in this add-in may confirm.
                btnOk.Enabled = (uoId.Value == _config.CalsaFenOwnerId);
            }
        }

        internal CalsafenAktivitaMeetingGetOne CalsafenItem {
            get { return this._calsafenItem; }
            set { this._calsafenItem = value; }
        }

        /// <summary>
        /// Works on the item selected in Outlook when the form appears, not on any OutlookItem set
        /// earlier. Anything that is not an appointment, and any recurring appointment, gets an
        /// error and the form closes.
        /// </summary>
        private async void CalsafenMeetingForm_Shown(object sender, EventArgs e) {
            if (OutlookHelper.OutlookInstance.SelectedItem is AppointmentItem) {
                AppointmentItem ai = (AppointmentItem)OutlookHelper.OutlookInstance.SelectedItem;
                if (ai.IsRecurring) {
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgRecurringCannotChangeOne,
                                    "OutlookAddInCalsafen",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    Close();
                    return;
                }
                UserProperty urBusinessCae = ai.UserProperties.Find("CalsafenBusinessCase");
                UserProperty urCompany = ai.UserProperties.Find("CalsafenCompany");
                UserProperty urId = ai.UserProperties.Find("CalsafenId");
                if (urId != null) {
                    // The CRM meeting is loaded before OutlookItem is set. The lines after that
                    // read CalsafenItem to fill organizer and status.
                    CalsafenItem = await CalsafenAktivitaMeetingHelper.LoadSchuzka(urId.Value);
                }
                this.OutlookItem = ai;
                // With a CRM copy, organizer and status come from the CRM. Without one, the
                // organizer comes from Outlook and the status box stays empty.
                if (this.CalsafenItem != null) {
                    tbOrganizator.Text = CalsafenAktivitaMeetingHelper.GetOwnerName(this.CalsafenItem.participants);
                    tbStatus.Text = this.CalsafenItem.status;
                } else {
                    tbOrganizator.Text = ai.Organizer;
                }
            } else {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgNotMeeting,
                                "OutlookAddInCalsafen",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                Close();
            }
        }
        /// <summary>
        /// The Name codes are what SetcbDulezitostIndex matches against; the second argument is
        /// only the localized label that is shown.
        /// </summary>
        private void LoadComboDulezitost() {
            this.cbDulezitost.Items.Add(new DulezitostItem("MINOR", Strings.typeImportanceLow));
            this.cbDulezitost.Items.Add(new DulezitostItem("DEFAULT", Strings.typeImportanceNormal));
            this.cbDulezitost.Items.Add(new DulezitostItem("CRITICAL", Strings.typeImportanceHigh));
        }
        /// <summary>
        /// Linear search by Name that stops at the first match.
        /// </summary>
        private void SetcbDulezitostIndex(String DulezitostItemName) {
            foreach (DulezitostItem dI in this.cbDulezitost.Items) {
                if (dI.Name == DulezitostItemName) {
                    this.cbDulezitost.SelectedItem = dI;
                    break;
                }
            }
        }
        private void btnCancel_Click(object sender, EventArgs e) {
            this.Close();
        }
        /// <summary>
        /// Reloads the config and, if the CRM connection is not valid, tries once to connect before
        /// going on.
        /// </summary>
        private async void btnOk_Click(object sender, EventArgs e) {
            _config = OutlookAddInCalsafenConfig.ConfigInstance;

            if (!_config.ValidCalsafenConnect) {
                //try connect one!!!
                bool res = await _config.CalsafenConnect(false);
                //if unsuccess shoow 
                if (!res) {
                    // Zeroing the owner id makes the check below fail, so a failed connect ends in
                    // the error message instead of a CRM call.
                    _config.CalsaFenOwnerId = 0;
                }
            }
            if (this._config.CalsaFenOwnerId > 0) {
                AppointmentItem ai = _outlookItem as AppointmentItem;
                // Either link is enough. With both at 0, the mandatory-fields message is shown and
                // the form stays open.
                if (this.businessCaseId > 0 || this.companyId > 0) {
                    // The "Calsafen" flag is only added after a successful create. Its presence is
                    // what routes a confirm to update instead of create.
                    if (ai.UserProperties.Find("Calsafen") != null) {
                        //update
                        UpdateCalsafenSchuzku();
                        this.Close();
                    } else {
                        //add activity into calsafen
                        CreateCalsafenSchuzku();
                        this.Close();
                    }
                } else {
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgNotAllMandatoryFieldsEntered,
                                    "OutlookAddInCalsafen",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
            } else {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgUnableToPreformAcionWithCalsafen,
                                "OutlookAddInCalsafen",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes the chosen links onto the item, then sends a partial update that holds only the
        /// fields that differ from the CRM copy loaded in Shown.
        /// </summary>
        private async void UpdateCalsafenSchuzku() {
            AppointmentItem ai = _outlookItem as AppointmentItem;
            // Without the CRM meeting loaded in Shown (no CalsafenId on the item) there is nothing
            // to compare with, so nothing is written or sent.
            if (CalsafenItem == null) {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgErrorWhileMeetingTranfer,
                                "OutlookAddInCalsafen",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return;
            }

            //configure UserProperties
            UserProperty ubId = ai.UserProperties.Find("CalsafenBusinessCase");
            // Find, then Add when missing, keeps one property per name. The ids are written even
            // when they are 0.
            if (ubId == null) ubId = ai.UserProperties.Add("CalsafenBusinessCase", OlUserPropertyType.olInteger);
            ubId.Value = this.businessCaseId;
            UserProperty ucId = ai.UserProperties.Find("CalsafenCompany");
            if (ucId == null) ucId = ai.UserProperties.Add("CalsafenCompany", OlUserPropertyType.olInteger);
            ucId.Value = this.companyId;
            // CalsafenType is written as 2 on every update, the same value used on create.
            ai.UserProperties.Add("CalsafenType", OlUserPropertyType.olInteger, true).Value = (int)CalsafenAktivitaTypes.MEETING;
            // The item is saved with the new links before it is turned into a SyncAktivita below.
            ai.Save();
            //end

            //aktualizace schuzky
            SyncAktivita sa = SyncAktivitaHelper.CreateSyncAktivitaFromOutlookAppointment(ai);
            // Any field left unset on this object is one whose CRM value already equals the
            // Outlook value.
            CalsafenAktivitaMeetingUpdate update = new CalsafenAktivitaMeetingUpdate();
            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.title, sa.calsafen_title)) update.title = sa.calsafen_title;
            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.meetingPlace, sa.calsafen_meetingPlace)) update.meetingPlace = sa.calsafen_meetingPlace;
            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.description, sa.calsafen_description)) update.description = sa.calsafen_description;
            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.priority, sa.calsafen_priority)) update.priority = sa.calsafen_priority;
            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.scheduledFrom, sa.calsafen_scheduledFrom)) update.scheduledFrom = sa.calsafen_scheduledFrom;
            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.scheduledTill, sa.calsafen_scheduledTill)) update.scheduledTill = sa.calsafen_scheduledTill;
            //businessCase
            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.businessCase == null ? 0 : CalsafenItem.businessCase.id, sa.calsafen_businessCase)) {
                update.businessCase = (sa.calsafen_businessCase == 0 ? new long?() : sa.calsafen_businessCase);
            } else {
                update.businessCase = 0L; //don't change
            }
            //company
            if (!SyncAktivitaHelper.SafeEquals(CalsafenItem.company == null ? 0 : CalsafenItem.company.id, sa.calsafen_company)) {
                update.company = (sa.calsafen_company == 0 ? new long?() : sa.calsafen_company);
            } else {
                update.company = 0L; //don't change
            }
            // The id comes from the SyncAktivita built from the appointment, not from
            // CalsafenItem.
            update.id = sa.calsafen_id;

            CalsafenResponseResult rrr = await CalsafenAktivitaMeetingHelper.UpdateInCalsafen(update);
            // Only 200 OK counts as success for an update; any other status is shown.
            if (rrr.HttpStatus != HttpStatusCode.OK) {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgErrorWhileMeetingTranfer,
                                "OutlookAddInCalsafen",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Builds the insert from the appointment, replaces its links with the ids chosen on the
        /// form, and on 201 Created marks the item as synced. Any other status leaves the item
        /// untouched and shows an error.
        /// </summary>
        private async void CreateCalsafenSchuzku() {
            //add into Calsafen Web
            AppointmentItem ai = _outlookItem as AppointmentItem;
            SyncAktivita sa = SyncAktivitaHelper.CreateSyncAktivitaFromOutlookAppointment(ai);
            CalsafenAktivitaMeetingInsert rau = SyncAktivitaHelper.CreateCalsafenMeetingInsertFromSyncAktivita(sa);

            rau.businessCase = this.businessCaseId;
            rau.company = this.companyId;

            CalsafenResponseResult rrr = await CalsafenAktivitaMeetingHelper.AddToCalsafen(rau);
            if (rrr.HttpStatus == HttpStatusCode.Created) {
                CalsafenAktivitaMeetingInsertResponse responseObject = CalsafenHttpClient.DeserializeJSON<CalsafenAktivitaMeetingInsertResponse>(rrr.Response);
                // The CRM id from the response is stored in CalsafenId, which the Shown handler
                // later uses to load the meeting.
                rau.id = responseObject.data.id;
                /////////////////
                ///update or add UseProperties aktivity
                /////////////////
                ai.UserProperties.Add("Calsafen", OlUserPropertyType.olYesNo, true).Value = true;
                ai.UserProperties.Add("CalsafenId", OlUserPropertyType.olInteger, true).Value = rau.id;
                ai.UserProperties.Add("CalsafenBusinessCase", OlUserPropertyType.olInteger, true).Value = rau.businessCase;
                ai.UserProperties.Add("CalsafenCompany", OlUserPropertyType.olInteger, true).Value = rau.company;
                ai.UserProperties.Add("CalsafenType", OlUserPropertyType.olInteger, true).Value = (int)CalsafenAktivitaTypes.MEETING;
                ai.UserProperties.Add("CalsafenOwnerId", OlUserPropertyType.olInteger, true).Value = rau.owner;
                // The company name text is stored only when the configuration asks for text fields
                // in Outlook.
                if (this._config.SaveTextFieldsToOutlook) ai.UserProperties.Add("CalsafenCompanyName", OlUserPropertyType.olText, true).Value = CalsafenFirmaHelper.GetItemFullName(this.companyId);
                

                String syncCategory = "CalsaFen";
                // The sync category is put first. Example: "Work" becomes "CalsaFen, Work", and
                // null becomes "CalsaFen".
                if (ai.Categories == null) {
                    ai.Categories = syncCategory;
                } else if (!ai.Categories.Contains(syncCategory)) {
                    // Contains is an ordinal, case-sensitive substring test on the whole category
                    // string. Any category whose name contains CalsaFen therefore also counts and
                    // stops the prefix from being added.
                    ai.Categories = string.Format("{0}, {1}", syncCategory, ai.Categories);
                }

                // One Save stores all the new properties and the category together.
                ai.Save();

            } else {
                //Problem s pridanim aktivity --> msg
                //chyba pri pridani nova schuzka
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgErrorWhileMeetingTranfer,
                                "OutlookAddInCalsafen",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the business case picker preset to the current id. On OK the company is taken from
        /// the chosen case and looked up in the cached company list; a company missing from that
        /// list clears the company link, and a dialog that returns no item leaves the company as it
        /// was.
        /// </summary>
        private void btnObchPripady_Click(object sender, EventArgs e) {
            using (CalsafenObchPripadyForm dlg = new CalsafenObchPripadyForm(this.businessCaseId)) {
                if (dlg.ShowDialog(this) == DialogResult.OK) {
                    this.businessCaseId = dlg.GetSelectedId();
                    tbObchPripad.Text = CalsafenObchodniPripadHelper.GetItemFullName(this.businessCaseId);
                    CalsafenObchodniPripad opripad = dlg.GetSelectedItem();
                    if (opripad != null) {
                        CalsafenFirma firma = CalsafenFirmaHelper.CalsafenFirmaSeznam.Find(x => x.id == opripad.company.id);
                        if (firma != null) {
                            this.companyId = firma.id;
                            this.tbFirma.Text = CalsafenFirmaHelper.GetItemFullName(this.companyId);
                        } else {
                            this.companyId = 0;
                            this.tbFirma.Text = "";
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Opens the company picker preset to the current company id.
        /// </summary>
        private void btnFirmy_Click(object sender, EventArgs e) {
            using (CalsafenFirmyForm dlg = new CalsafenFirmyForm(this.companyId)) {
                if (dlg.ShowDialog(this) == DialogResult.OK) {
                    this.companyId = dlg.GetSelectedId();
                    this.tbFirma.Text = CalsafenFirmaHelper.GetItemFullName(this.companyId);
                    if (this.businessCaseId > 0) {
                        CalsafenObchodniPripad opripad = CalsafenObchodniPripadHelper.CalsafenObchodniPripadSeznam.Find(x => x.id == this.businessCaseId);
                        // A company that does not own the chosen business case clears the business
                        // case (as does a case missing from the list), so the two links never point
                        // at different companies.
                        if (opripad?.company?.id != this.companyId) {
                            this.businessCaseId = 0;
                            this.tbObchPripad.Text = "";
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Each hover handler shows its own text through the shared tooltip, just below the button
        /// (y offset equals the button height), for 3000 ms.
        /// </summary>
        private void btnObchPripady_MouseHover(object sender, EventArgs e) {
            Button owner = (Button)sender;
            int showTime = 3000;
            hoverTip.Show(Strings.ttipSetBusinessCase, owner, 0, owner.Height, showTime);
        }
        private void btnFirmy_MouseHover(object sender, EventArgs e) {
            Button owner = (Button)sender;
            int showTime = 3000;
            hoverTip.Show(Strings.ttipSetClient, owner, 0, owner.Height, showTime);
        }
        private void btnCleanObchPripad_MouseHover(object sender, EventArgs e) {
            Button owner = (Button)sender;
            int showTime = 3000;
            hoverTip.Show(Strings.ttipCleansBusinessCase, owner, 0, owner.Height, showTime);
        }
        private void btnCleanFirma_MouseHover(object sender, EventArgs e) {
            Button owner = (Button)sender;
            int showTime = 3000;
            hoverTip.Show(Strings.ttipCleansClient, owner, 0, owner.Height, showTime);
        }

        /// <summary>
        /// Clears only the business case; the company link stays.
        /// </summary>
        private void btnCleanObchPripad_Click(object sender, EventArgs e) {
            this.businessCaseId = 0;
            this.tbObchPripad.Text = "";
        }
        /// <summary>
        /// Clearing the company also clears the business case, in line with the rule in
        /// btnFirmy_Click that the two links never point at different companies.
        /// </summary>
        private void btnCleanFirma_Click(object sender, EventArgs e) {
            this.companyId = 0;
            this.tbFirma.Text = "";

            this.businessCaseId = 0;
            this.tbObchPripad.Text = "";
        }
    }
}
