/*
 * Marks an Outlook appointment or task that is linked to a Calsafen CRM activity as completed.
 * When the form is shown, it reads the item selected in Outlook and loads the CRM record matching
 * the type stored on that item. Assigning OutlookItem then fills the read-only fields and picks
 * the type and importance entries. OK reconnects to the CRM if needed and sends a COMPLETED update
 * for the chosen type, using the loaded record fields to decide whether anything is sent.
 * CreateCalsafenUdalost instead creates a new CRM activity from an appointment and writes the
 * returned id back onto it.
 */
using OutlookAddInCalsafen.Classes;
using OutlookAddInCalsafen.Helpers;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using OutlookAddInCalsafen.Properties;

namespace OutlookAddInCalsafen.Forms
{
    public partial class CalsafenFinishActForm : Form
    {
        /// <summary>
        /// Shared form instance handed out by GetInstance; it is replaced once the previous form
        /// has been disposed.
        /// </summary>
        private static CalsafenFinishActForm _calsafenFinishActForm;
        /// <summary>
        /// Returns the existing form while it is alive. Once the form is closed and disposed, the
        /// next call builds a new one, so fields loaded for an earlier item are not carried over.
        /// </summary>
        public static CalsafenFinishActForm GetInstance()
        {
            if (_calsafenFinishActForm == null || _calsafenFinishActForm.IsDisposed)
            {
                _calsafenFinishActForm = new CalsafenFinishActForm();
            }
            return _calsafenFinishActForm;
        }

        /// <summary>
        /// Read again in btnOk_Click, because the connection state and owner id on the shared
        /// config can change while the form is open.
        /// </summary>
        OutlookAddInCalsafenConfig _config = null;
        /// <summary>
        /// The Outlook item shown in the form, either an AppointmentItem or a TaskItem;
        /// RealizeCalsafenUdalost casts it back by the chosen type.
        /// </summary>
        private object _outlookItem = null;
        /// <summary>
        /// CRM records loaded in AddInCalsaFenForm_Shown. At most one of these four is set, the one
        /// matching the item's stored type, and RealizeCalsafenUdalost sends nothing when the
        /// chosen type's record is null.
        /// </summary>
        private CalsafenAktivitaUdalostGetOne _calsafenItemEvent;
        private CalsafenAktivitaTelefonatGetOne _calsafenItemPhone;
        private CalsafenAktivitaMeetingGetOne _calsafenItemMeeting;
        private CalsafenAktivitaUkolGetOne _calsafenItemTask;

        /// <summary>
        /// CRM ids read from the item's "CalsafenBusinessCase" and "CalsafenCompany" properties;
        /// they stay 0 when the property is absent.
        /// </summary>
        long businessCaseId = 0;
        long companyId = 0;

        /// <summary>
        /// Sets the UI culture before InitializeComponent so the resource manager applies texts for
        /// the configured language. The combo lists are filled before any item is assigned, because
        /// the Setcb…Index helpers search these lists.
        /// </summary>
        public CalsafenFinishActForm()
        {
            Log.GetLog().Info("Start");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(OutlookAddInCalsafenConfig.ConfigInstance.Language);
            InitializeComponent();
            LoadComboDulezitost();
            LoadComboTypy();
            _config = OutlookAddInCalsafenConfig.ConfigInstance;

        }
        /// <summary>
        /// Setting the property fills the form from the item. Only appointments and tasks are
        /// handled; mail, contacts, meeting requests and other objects are stored without changing
        /// any control.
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
                if (_outlookItem is MailItem) { }
                else if (_outlookItem is ContactItem) { }
                else if (_outlookItem is AppointmentItem) setOutlookAppointmentItem();
                else if (_outlookItem is TaskItem) setOutlookTaskItem();
                else if (_outlookItem is MeetingItem) { }

            }
        }

        /// <summary>
        /// Copies the appointment's Outlook fields into the read-only boxes, then reads the
        /// Calsafen user properties. Each property that is missing leaves its control at its
        /// previous value.
        /// </summary>
        private void setOutlookAppointmentItem()
        {
            AppointmentItem ai = _outlookItem as AppointmentItem;
            tbSubject.Text = ai.Subject;
            tbStart.Text = ai.Start.ToString();
            tbEnd.Text = ai.End.ToString();
            tbBody.Text = ai.Body;
            tbCasVytvoreni.Text = ai.CreationTime.ToString();
            tbCasAktualizace.Text = ai.LastModificationTime.ToString();
            tbKategorie.Text = ai.Categories;
            tbEntryId.Text = ai.EntryID;
            // The helper maps Outlook importance to one of MINOR, DEFAULT or CRITICAL. If it
            // returns another name, the importance selection is left unchanged.
            SetcbDulezitostIndex(SyncAktivitaHelper.GetPriorityFromImportance(ai.Importance));
            // Index 0 is the EVENT entry, since LoadComboTypy adds it first. The switch below
            // overrides this for phone calls and meetings; for TASK it stays on EVENT.
            cbTypy.SelectedIndex = 0;
            UserProperty upBusinessCase = ai.UserProperties.Find("CalsafenBusinessCase");
            if (upBusinessCase != null)
            {
                businessCaseId = upBusinessCase.Value;
                tbObchPripad.Text = CalsafenObchodniPripadHelper.GetItemFullName(businessCaseId);
            }
            UserProperty upCompany = ai.UserProperties.Find("CalsafenCompany");
            if (upCompany != null)
            {
                companyId = upCompany.Value;
                tbFirma.Text = CalsafenFirmaHelper.GetItemFullName(companyId);
            }
            UserProperty upCalsafen = ai.UserProperties.Find("Calsafen");
            if (upCalsafen != null)
            {
                chbCalsafen.Checked = upCalsafen.Value;
            }
            UserProperty upActOwner = ai.UserProperties.Find("CalsafenOwnerId");
            // OK stays enabled only when the activity belongs to the configured owner. When the
            // item has no owner property, the button keeps its designer default.
            if (upActOwner != null)
            {
                btnOk.Enabled = upActOwner.Value == _config.CalsaFenOwnerId;
            }

            // The type is worked out from the appointment by the helper, so the combo follows the
            // stored data rather than the user's last choice.
            CalsafenAktivitaTypes atype = SyncAktivitaHelper.GetAppointmentType(ai);
            switch (atype)
            {
                case CalsafenAktivitaTypes.EVENT:
                    SetcbTypyIndex(CalsafenAktivitaTypes.EVENT);
                    break;
                case CalsafenAktivitaTypes.PHONECALL:
                    SetcbTypyIndex(CalsafenAktivitaTypes.PHONECALL);
                    break;
                case CalsafenAktivitaTypes.MEETING:
                    SetcbTypyIndex(CalsafenAktivitaTypes.MEETING);
                    break;
                case CalsafenAktivitaTypes.TASK:
                    break;
            }
        }

        /// <summary>
        /// Tasks have no Outlook start and end used here. The scheduled dates come from Calsafen
        /// user properties and are shown as, for example, "2024-03-05 14:30" instead of the culture
        /// format used for appointments.
        /// </summary>
        private void setOutlookTaskItem()
        {
            TaskItem ti = _outlookItem as TaskItem;
            tbSubject.Text = ti.Subject;
            UserProperty upStart = ti.UserProperties.Find("CalsafenScheduledFrom");
            if (upStart != null)
            {
                tbStart.Text = upStart.Value.ToString("yyyy-MM-dd HH:mm");
            }
            UserProperty upEnd = ti.UserProperties.Find("CalsafenScheduledTill");
            if (upEnd != null)
            {
                tbEnd.Text = upEnd.Value.ToString("yyyy-MM-dd HH:mm");
            }
            tbBody.Text = ti.Body;
            tbCasVytvoreni.Text = ti.CreationTime.ToString();
            tbCasAktualizace.Text = ti.LastModificationTime.ToString();
            tbKategorie.Text = ti.Categories;
            tbEntryId.Text = ti.EntryID;
            SetcbDulezitostIndex(SyncAktivitaHelper.GetPriorityFromImportance(ti.Importance));
            UserProperty upBusinessCase = ti.UserProperties.Find("CalsafenBusinessCase");
            if (upBusinessCase != null)
            {
                businessCaseId = upBusinessCase.Value;
                tbObchPripad.Text = CalsafenObchodniPripadHelper.GetItemFullName(businessCaseId);
            }
            UserProperty upCompany = ti.UserProperties.Find("CalsafenCompany");
            if (upCompany != null)
            {
                companyId = upCompany.Value;
                tbFirma.Text = CalsafenFirmaHelper.GetItemFullName(companyId);
            }
            UserProperty upCalsafen = ti.UserProperties.Find("Calsafen");
            if (upCalsafen != null)
            {
                chbCalsafen.Checked = upCalsafen.Value;
            }
            UserProperty upActOwner = ti.UserProperties.Find("CalsafenOwnerId");
            if (upActOwner != null)
            {
                btnOk.Enabled = upActOwner.Value == _config.CalsaFenOwnerId;
            }

            // Task items always select the TASK entry, with no check of the stored type.
            SetcbTypyIndex(CalsafenAktivitaTypes.TASK);
        }
        /// <summary>
        /// Fires when OK is pressed. A failed reconnect sets the owner id to 0, which routes to the
        /// error message below instead of sending the update.
        /// </summary>
        private async void btnOk_Click(object sender, EventArgs e)
        {
            _config = OutlookAddInCalsafenConfig.ConfigInstance;
            if (!_config.ValidCalsafenConnect)
            {
                bool loggedIn = await _config.CalsafenConnect(false);
                if (!loggedIn)
                {
                    _config.CalsaFenOwnerId = 0;
                }
            }
            if (_config.CalsaFenOwnerId > 0)
            {
                // The update is started but not awaited, so the form closes while the request may
                // still be running; the result messages come from RealizeCalsafenUdalost.
                RealizeCalsafenUdalost();
                this.Close();
            }
            else
            {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgUnableToPreformAcionWithCalsafen, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Fires when Cancel is pressed; Escape also reaches this button, because it is the form's
        /// CancelButton.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// The first argument is the name that SetcbDulezitostIndex matches; the second is the
        /// localized text shown in the list.
        /// </summary>
        private void LoadComboDulezitost()
        {
            cbDulezitost.Items.Add(new DulezitostItem("MINOR", Strings.typeImportanceLow));
            cbDulezitost.Items.Add(new DulezitostItem("DEFAULT", Strings.typeImportanceNormal));
            cbDulezitost.Items.Add(new DulezitostItem("CRITICAL", Strings.typeImportanceHigh));
        }
        /// <summary>
        /// The order sets the indices: EVENT is 0, MEETING 1, PHONECALL 2 and TASK 3, which
        /// setOutlookAppointmentItem relies on when it selects index 0.
        /// </summary>
        private void LoadComboTypy()
        {
            cbTypy.Items.Add(new ActivityTypeItem(CalsafenAktivitaTypes.EVENT, Strings.typeActivityEvent));
            cbTypy.Items.Add(new ActivityTypeItem(CalsafenAktivitaTypes.MEETING, Strings.typeActivityMeeting));
            cbTypy.Items.Add(new ActivityTypeItem(CalsafenAktivitaTypes.PHONECALL, Strings.typeActivityPhoneCall));
            cbTypy.Items.Add(new ActivityTypeItem(CalsafenAktivitaTypes.TASK, Strings.typeActivityTask));
        }
        /// <summary>
        /// Selects the first entry whose name equals the argument, comparing exactly and with case.
        /// With no match the current selection is kept.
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
        /// <summary>
        /// Selects the entry for the given activity type by comparing enum values; with no match
        /// the current selection is kept.
        /// </summary>
        private void SetcbTypyIndex(CalsafenAktivitaTypes TypItemName)
        {
            foreach (ActivityTypeItem item in cbTypy.Items)
            {
                if (item.Name == TypItemName)
                {
                    cbTypy.SelectedItem = item;
                    return;
                }
            }
        }

        /// <summary>
        /// Builds a COMPLETED update for the chosen type and sends it through the matching helper.
        /// The update sends business case and company as 0 and takes the CRM id from the item's
        /// "CalsafenId" property.
        /// </summary>
        private async void RealizeCalsafenUdalost()
        {
            CalsafenResponseResult calsafenResult = null;
            UserProperty propCalsafenId = null;
            // The branch follows the type chosen in cbTypy, not the type stored on the item. Only
            // the CRM record of the item's own type is loaded when the form is shown, so another
            // type chosen, or a record not loaded (no type is chosen until then), goes to the
            // default branch and sends nothing.
            switch (((ActivityTypeItem)cbTypy.SelectedItem)?.Name)
            {
                case CalsafenAktivitaTypes.EVENT:
                    if (_calsafenItemEvent == null) goto default;
                    propCalsafenId = (_outlookItem as AppointmentItem).UserProperties.Find("CalsafenId");
                    if (propCalsafenId != null)
                    {
                        CalsafenAktivitaUdalostUpdate calsafenUpdate = new CalsafenAktivitaUdalostUpdate
                        {
                            id = propCalsafenId.Value,
                            status = "COMPLETED",
                            businessCase = 0,
                            company = 0,
                            completed = DateTime.Now.ToString("yyyy-MM-dd HH:mm")
                        };
                        calsafenResult = await CalsafenAktivitaUdalostHelper.UpdateInCalsafen(calsafenUpdate);
                    }
                    break;
                case CalsafenAktivitaTypes.PHONECALL:
                    if (_calsafenItemPhone == null) goto default;
                    propCalsafenId = (_outlookItem as AppointmentItem).UserProperties.Find("CalsafenId");
                    if (propCalsafenId != null)
                    {
                        // Phone calls keep an existing completion time. If the loaded record has
                        // none, for example an empty completed value with a scheduledTill of
                        // "2024-03-05 15:00", that scheduled end is sent instead. The result text
                        // comes from tbVysledek.
                        CalsafenAktivitaTelefonatInsert calsafenUpdate = new CalsafenAktivitaTelefonatInsert
                        {
                            id = propCalsafenId.Value,
                            status = "COMPLETED",
                            businessCase = 0,
                            company = 0,
                            solution = tbVysledek.Text,
                            completed = String.IsNullOrEmpty(_calsafenItemPhone.completed) ? _calsafenItemPhone.scheduledTill : _calsafenItemPhone.completed,
                        };
                        calsafenResult = await CalsafenAktivitaTelefonatHelper.UpdateInCalsafen(calsafenUpdate);
                    }
                    break;
                case CalsafenAktivitaTypes.MEETING:
                    if (_calsafenItemMeeting == null) goto default;
                    propCalsafenId = (_outlookItem as AppointmentItem).UserProperties.Find("CalsafenId");
                    if (propCalsafenId != null)
                    {
                        // Meetings use the same completion rule as phone calls: the stored
                        // completed value, or scheduledTill when it is empty.
                        CalsafenAktivitaMeetingUpdate calsafenUpdate = new CalsafenAktivitaMeetingUpdate
                        {
                            id = propCalsafenId.Value,
                            status = "COMPLETED",
                            businessCase = 0,
                            company = 0,
                            solution = tbVysledek.Text,
                            completed = String.IsNullOrEmpty(_calsafenItemMeeting.completed) ? _calsafenItemMeeting.scheduledTill : _calsafenItemMeeting.completed,
                        };
                        calsafenResult = await CalsafenAktivitaMeetingHelper.UpdateInCalsafen(calsafenUpdate);
                    }
                    break;
                case CalsafenAktivitaTypes.TASK:
                    if (_calsafenItemTask == null) goto default;
                    propCalsafenId = (_outlookItem as TaskItem).UserProperties.Find("CalsafenId");
                    if (propCalsafenId != null)
                    {
                        // Tasks take the current time as completion, like events, and also send
                        // the result text.
                        CalsafenAktivitaUkolInsert calsafenUpdate = new CalsafenAktivitaUkolInsert
                        {
                            id = propCalsafenId.Value,
                            status = "COMPLETED",
                            businessCase = 0,
                            company = 0,
                            solution = tbVysledek.Text,
                            completed = DateTime.Now.ToString("yyyy-MM-dd HH:mm")
                        };
                        calsafenResult = await CalsafenAktivitaUkolHelper.UpdateInCalsafen(calsafenUpdate);
                    }
                    break;
                default:
                    // Reached for an unknown type and for a known type whose CRM record was not
                    // loaded, so the user sees the same error in both cases.
                    Log.GetLog().Warning("Neznámý typ události");
                    MessageBox.Show("Calsafen CRM AddIn:\r\nNeznámý typ události", "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
            }
            // Null means the item had no "CalsafenId" property, so nothing was sent and no message
            // is shown.
            if (calsafenResult == null)
            {
                return;
            }
            // Only HTTP 200 counts as success here. Success is silent; any other status is logged
            // and shown.
            if (calsafenResult.HttpStatus == HttpStatusCode.OK)
            {
            }
            else
            {
                Log.GetLog().Warning(Strings.msgErrorWhileEventTranfer);
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgErrorWhileEventTranfer, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Creates a CRM activity of the chosen type from the selected appointment. Only EVENT,
        /// PHONECALL and MEETING are handled; TASK and anything else show the bad-type message. It
        /// reads cbTypy.SelectedItem, so a type must be selected first.
        /// </summary>
        private async void CreateCalsafenUdalost()
        {
            AppointmentItem ai = _outlookItem as AppointmentItem;
            SyncAktivita sa = SyncAktivitaHelper.CreateSyncAktivitaFromOutlookAppointment(ai);
            sa.calsafenAktivitaType = ((ActivityTypeItem)cbTypy.SelectedItem).Name;
            CalsafenResponseResult calsafenResult = null;

            if (sa.calsafenAktivitaType == CalsafenAktivitaTypes.EVENT)
            {
                CalsafenAktivitaUdalostInsert udalost = SyncAktivitaHelper.CreateCalsafenEventInsertFromSyncAktivita(sa);
                // The ids read from the item overwrite whatever the helper put on the insert, and
                // are 0 when the item had no such properties.
                udalost.businessCase = businessCaseId;
                udalost.company = companyId;
                calsafenResult = await CalsafenAktivitaUdalostHelper.AddToCalsafen(udalost);
            }
            else if (sa.calsafenAktivitaType == CalsafenAktivitaTypes.PHONECALL)
            {
                CalsafenAktivitaTelefonatInsert telefonat = SyncAktivitaHelper.CreateCalsafenPhonecallFromSyncAktivita(sa);
                telefonat.businessCase = businessCaseId;
                telefonat.company = companyId;
                calsafenResult = await CalsafenAktivitaTelefonatHelper.AddToCalsafen(telefonat);
            }
            else if (sa.calsafenAktivitaType == CalsafenAktivitaTypes.MEETING)
            {
                CalsafenAktivitaMeetingInsert schuzka = SyncAktivitaHelper.CreateCalsafenMeetingInsertFromSyncAktivita(sa);
                schuzka.businessCase = businessCaseId;
                schuzka.company = companyId;
                calsafenResult = await CalsafenAktivitaMeetingHelper.AddToCalsafen(schuzka);
            }
            else
            {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgBadActivityType, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Creation must answer 201 Created. The response body is read as an event insert
            // response for every type, and only its data.id is used.
            if (calsafenResult.HttpStatus == HttpStatusCode.Created)
            {
                CalsafenAktivitaUdalostInsertResponse deResponse = CalsafenHttpClient.DeserializeJSON<CalsafenAktivitaUdalostInsertResponse>(calsafenResult.Response);
                // Writes the link back onto the appointment. Later reads use these properties:
                // "CalsafenId" for loading and updating, "CalsafenOwnerId" for the OK check and
                // "CalsafenType" for the type.
                ai.UserProperties.Add("Calsafen", OlUserPropertyType.olYesNo).Value = true;
                ai.UserProperties.Add("CalsafenId", OlUserPropertyType.olInteger).Value = deResponse.data.id;
                ai.UserProperties.Add("CalsafenBusinessCase",
                    OlUserPropertyType.olInteger).Value = businessCaseId;
                ai.UserProperties.Add("CalsafenCompany",
                    OlUserPropertyType.olInteger).Value = companyId;
                ai.UserProperties.Add("CalsafenType", OlUserPropertyType.olInteger).Value = sa.calsafenAktivitaType;
                ai.UserProperties.Add("CalsafenOwnerId", OlUserPropertyType.olInteger).Value = _config.CalsaFenOwnerId;
                // The company's display name is stored as text only when the configuration asks
                // for text fields to be saved in Outlook.
                if (_config.SaveTextFieldsToOutlook)
                {
                    ai.UserProperties.Add("CalsafenCompanyName",
                      OlUserPropertyType.olText).Value = CalsafenFirmaHelper.GetItemFullName(companyId);
                }
                // Puts the "CalsaFen" category in front and keeps the existing ones, e.g. "Work"
                // becomes "CalsaFen, Work"; it is not added twice.
                string cat = "CalsaFen";
                if (ai.Categories == null) ai.Categories = cat;
                else if (!ai.Categories.Contains(cat)) ai.Categories = String.Format("{0}, {1}", cat, ai.Categories);
                // Nothing written above is kept on the item until this save.
                ai.Save();
            }
            else
            {
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgErrorWhileEventTranfer, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs once the form appears. It reads the current Outlook selection, loads the linked CRM
        /// record and only then assigns OutlookItem, so the fields and the type selection are
        /// filled after the awaited load finishes.
        /// </summary>
        private async void AddInCalsaFenForm_Shown(object sender, EventArgs e)
        {
            if (OutlookHelper.OutlookInstance.SelectedItem is AppointmentItem)
            {// Appointment item selected -> event / phonecall / meeting
                AppointmentItem ai = (AppointmentItem)OutlookHelper.OutlookInstance.SelectedItem;

                // A recurring item cannot be finished as a single activity, so the form is closed
                // and nothing is loaded for it.
                if (ai.IsRecurring)
                {
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgRecurringCannotChangeOne, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Close();
                    return;
                }
                // Only "CalsafenId" decides whether a CRM record is loaded. Without it the item is
                // still shown, but OK later sends nothing.
                UserProperty propCalsafenId = ai.UserProperties.Find("CalsafenId");
                UserProperty propCalsafenBusinessCaseId = ai.UserProperties.Find("CalsafenBusinessCase");
                UserProperty propCalsafenCompanyId = ai.UserProperties.Find("CalsafenCompany");
                UserProperty propCalsafenType = ai.UserProperties.Find("CalsafenType");

                if (propCalsafenId != null)
                {
                    long calsafenId = propCalsafenId.Value;

                    // The CRM record is chosen from the type stored on the appointment. A TASK
                    // type on an appointment loads nothing.
                    CalsafenAktivitaTypes aType = SyncAktivitaHelper.GetAppointmentType(ai);
                    switch (aType)
                    {
                        case CalsafenAktivitaTypes.EVENT:
                            // Events have no result text, so the result box is hidden and the form
                            // is shrunk before loading.
                            SetupControlls(CalsafenAktivitaTypes.EVENT);
                            _calsafenItemEvent = await CalsafenAktivitaUdalostHelper.LoadUdalost(calsafenId);
                            if (_calsafenItemEvent != null)
                            {
                                tbVysledek.Text = "";
                                tbStatus.Text = _calsafenItemEvent.status;
                            }
                            break;
                        case CalsafenAktivitaTypes.PHONECALL:
                            // Phone calls and meetings show the result box with the stored
                            // solution text, so the user can edit it before completing.
                            tbVysledek.Enabled = true;
                            _calsafenItemPhone = await CalsafenAktivitaTelefonatHelper.LoadTelefonat(calsafenId);
                            if (_calsafenItemPhone != null)
                            {
                                tbVysledek.Text = _calsafenItemPhone.solution;
                                tbStatus.Text = _calsafenItemPhone.status;
                            }
                            break;
                        case CalsafenAktivitaTypes.MEETING:
                            tbVysledek.Enabled = true;
                            _calsafenItemMeeting = await CalsafenAktivitaMeetingHelper.LoadSchuzka(calsafenId);
                            if (_calsafenItemMeeting != null)
                            {
                                tbVysledek.Text = _calsafenItemMeeting.solution;
                                tbStatus.Text = _calsafenItemMeeting.status;
                            }
                            break;
                    }
                }
                // Assigning the property here fills the remaining fields. For appointments it also
                // sets the type combo, which RealizeCalsafenUdalost uses to pick its branch.
                OutlookItem = ai;
            }
            else if (OutlookHelper.OutlookInstance.SelectedItem is TaskItem)
            {// Task selected -> task
                // Tasks follow the same steps as appointments, except that the task record is
                // loaded without checking a stored type.
                TaskItem ti = (TaskItem)OutlookHelper.OutlookInstance.SelectedItem;

                if (ti.IsRecurring)
                {
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgRecurringCannotChangeOne, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Close();
                    return;
                }
                UserProperty propCalsafenId = ti.UserProperties.Find("CalsafenId");
                UserProperty propCalsafenBusinessCaseId = ti.UserProperties.Find("CalsafenBusinessCase");
                UserProperty propCalsafenCompanyId = ti.UserProperties.Find("CalsafenCompany");
                UserProperty propCalsafenType = ti.UserProperties.Find("CalsafenType");

                if (propCalsafenId != null)
                {
                    long calsafenId = propCalsafenId.Value;
                    tbVysledek.Enabled = true;
                    _calsafenItemTask = await CalsafenAktivitaUkolHelper.LoadUkol(calsafenId);
                    if (_calsafenItemTask != null)
                    {
                        tbVysledek.Text = _calsafenItemTask.solution;
                        tbStatus.Text = _calsafenItemTask.status;
                    }
                }
                OutlookItem = ti;
            }
            else
            {
                // Any other selection, such as a mail or no item at all, gets an error and the
                // form closes.
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgNotEvent, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
        }

        /// <summary>
        /// For EVENT, hides the result box and moves OK, Cancel and the check box to where the box
        /// began, then cuts the form just below them. Other types show the box and leave the layout
        /// as it is.
        /// </summary>
        private void SetupControlls(CalsafenAktivitaTypes rtype)
        {
            if (rtype == CalsafenAktivitaTypes.EVENT)
            {
                lblVysledek.Visible = false;
                tbVysledek.Enabled = false;
                tbVysledek.Visible = false;

                Size cs = ClientSize;
                // Worked example: with tbVysledek.Top at 300 and a button height of 23, the
                // buttons move to 310 and the client height becomes 343, leaving 10 pixels under
                // the buttons.
                btnOk.Top = tbVysledek.Top + 10;
                btnCancel.Top = tbVysledek.Top + 10;
                chbCalsafen.Top = tbVysledek.Top + 10;
                cs.Height = tbVysledek.Top + btnCancel.Height + 10 + 10;
                ClientSize = cs;
            }
            else
            {
                lblVysledek.Visible = true;
                tbVysledek.Enabled = true;
                tbVysledek.Visible = true;
            }
        }

    }
}
