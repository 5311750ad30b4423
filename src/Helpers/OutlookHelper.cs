/*
 * Connects an Outlook add-in to a CRM. It keeps shared Outlook folders and item collections in
 * static fields, imports CRM people into a dedicated contacts folder, and reads the appointments
 * and tasks that fall in a window around the last sync time. SyncAll connects when needed, then
 * runs SyncAppointments and SyncTasks. Each of these matches Outlook items with the CRM activities
 * held in SyncAktivitaHelper by their CalsafenId and modification time, gives every pair a
 * SyncStatus, rewrites that shared list, and then applies each status: it creates, updates or
 * unlinks Outlook items, or it calls the CRM helpers to create, update or cancel activities. The
 * static Application and item collections have to be assigned before any lookup or sync runs, and
 * the CRM activity list has to be loaded before a sync. Item_Send adds a blind-copy recipient to
 * mail sent to a known CRM person.
 */
using Microsoft.Office.Interop.Outlook;
using OutlookAddInCalsafen.Classes;
using OutlookAddInCalsafen.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Exception = System.Exception;
using OutlookException = Microsoft.Office.Interop.Outlook.Exception;
using MessageBox = System.Windows.Forms.MessageBox;
using OutlookAppointment = Microsoft.Office.Interop.Outlook.AppointmentItem;
using OutlookTask = Microsoft.Office.Interop.Outlook.TaskItem;

namespace OutlookAddInCalsafen.Helpers
{
    /// <summary>
    /// The Outlook handles are static, so every caller shares them. Members that carry per-run
    /// state (the sync flag, the selected item and the sync and lookup methods) are reached through
    /// the single instance that OutlookInstance returns.
    /// </summary>
    internal class OutlookHelper
    {

        /// <summary>
        /// Created on the first read of OutlookInstance and then reused, so _syncWorking and
        /// _selectedItem live on this one object for the life of the add-in.
        /// </summary>
        private static OutlookHelper _outlookInstance = null;
        /// <summary>
        /// Used by every folder lookup and by CreateItem in AddAppointmentToOutlook and
        /// AddTaskToOutlook. It has to be assigned through the Application property before any of
        /// them is called.
        /// </summary>
        private static Microsoft.Office.Interop.Outlook.Application _application = null;
        private static Microsoft.Office.Interop.Outlook.Explorer _explorer = null;
        private static MAPIFolder _calendarFolder = null;
        /// <summary>
        /// Cached by GetCalsafenContactsFolder and read through CalsafenContactsFolder by
        /// ReadCalsafenContacts.
        /// </summary>
        private static MAPIFolder _calsafenContactsFolder = null;
        private static MAPIFolder _taskFolder = null;
        /// <summary>
        /// The collection that the sync window is read from. GetAppointmentsInRange sets
        /// IncludeRecurrences and Sort on it, so those settings persist on the shared collection
        /// for every later reader.
        /// </summary>
        private static Items _calendarItems = null;
        /// <summary>
        /// Read by GetOutlookTaskItems for the sync window and searched in full by
        /// GetTaskByEntryId.
        /// </summary>
        private static Items _taskItems = null;


        /// <summary>
        /// Only stored and returned here. Nothing in this class reads it.
        /// </summary>
        private object _selectedItem;
        /// <summary>
        /// Guards SyncAll against overlapping runs. It is set before the first await and cleared in
        /// SyncAll's finally block.
        /// </summary>
        private bool _syncWorking = false;



        /// <summary>
        /// Lazily creates the shared instance. The static methods in this class use it to reach the
        /// instance-level readers.
        /// </summary>
        public static OutlookHelper OutlookInstance
        {
            get
            {
                if (_outlookInstance == null)
                {
                    _outlookInstance = new OutlookHelper();
                }
                return _outlookInstance;
            }
        }

        public static Microsoft.Office.Interop.Outlook.Application Application
        {
            get => _application;
            set => _application = value;
        }


        public static Microsoft.Office.Interop.Outlook.Explorer Explorer
        {
            get => _explorer;
            set => _explorer = value;
        }

        public static MAPIFolder CalendarFolder
        {
            get => _calendarFolder;
            set => _calendarFolder = value;
        }

        public static MAPIFolder CalsafenContactsFolder
        {
            get => _calsafenContactsFolder;
            set => _calsafenContactsFolder = value;
        }

        public static MAPIFolder TaskFolder
        {
            get => _taskFolder;
            set => _taskFolder = value;
        }

        /// <summary>
        /// Has to be assigned before any sync or GetAppointmentById call. When it is null, the
        /// range read throws inside its try block and returns null, and SyncAppointments reports
        /// failure.
        /// </summary>
        public static Items CalendarItems
        {
            get => _calendarItems;
            set => _calendarItems = value;
        }

        /// <summary>
        /// Has to be assigned before SyncTasks, GetTaskByEntryId or UpdateTaskInOutlook is used.
        /// </summary>
        public static Items TaskItems
        {
            get => _taskItems;
            set => _taskItems = value;
        }

        public object SelectedItem
        {
            get => _selectedItem;
            set => _selectedItem = value;
        }


        /// <summary>
        /// Returns the default calendar of the MAPI namespace on each call. Unlike the contacts
        /// folder, the result is not cached in a static field.
        /// </summary>
        internal MAPIFolder GetCalendarFolder()
        {
            return _application.GetNamespace("MAPI").GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
        }

        /// <summary>
        /// Returns the default tasks folder of the MAPI namespace on each call, without caching it.
        /// </summary>
        internal MAPIFolder GetTaskFolder()
        {
            return _application.GetNamespace("MAPI").GetDefaultFolder(OlDefaultFolders.olFolderTasks);
        }

        /// <summary>
        /// Looks for a named subfolder of the default contacts folder. When the lookup throws, the
        /// subfolder is created as a contacts folder and marked to show in the Outlook address
        /// book. Either way, the result is stored in the static field and returned, so later calls
        /// reuse the same folder object.
        /// </summary>
        internal MAPIFolder GetCalsafenContactsFolder()
        {
            MAPIFolder contactsFolder = _application.GetNamespace("MAPI").GetDefaultFolder(OlDefaultFolders.olFolderContacts);
            try
            {
                _calsafenContactsFolder = contactsFolder.Folders["CalsaFen CRM"];
            }
            catch
            {
                _calsafenContactsFolder = contactsFolder.Folders.Add("CalsaFen CRM", OlDefaultFolders.olFolderContacts);
                _calsafenContactsFolder.ShowAsOutlookAB = true;
            }
            return _calsafenContactsFolder;
        }

        /// <summary>
        /// Imports CRM people as Outlook contacts. It returns false when there is no valid CRM
        /// connection or when the people list cannot be loaded, and true after every person has
        /// been processed. An exception from a contact's Find is swallowed, but one from Save or
        /// from a property write is not caught here and ends the import.
        /// </summary>
        internal async Task<bool> ReadCalsafenContacts()
        {
            Log.GetLog().Info($"Start", "ReadCalsafenContacts");

            // Checked before any network call so an unconfigured add-in neither talks to the CRM
            // nor touches the contacts folder.
            if (!OutlookAddInCalsafenConfig.ConfigInstance.ValidCalsafenConnect)
                return false;

            // Fills CalsafenOsobaHelper.CalsafenOsobaSeznam, which the loop below and Item_Send
            // both read.
            if (!await CalsafenOsobaHelper.GetCalsafenOsobaCollection())
                return false;

            // The folder is resolved lazily and cached in the static field that the
            // CalsafenContactsFolder property reads.
            if (_calsafenContactsFolder == null)
                GetCalsafenContactsFolder();

            // The collection is taken once and used for every Find below. New contacts are added
            // through a fresh Items reference of the same folder.
            Items items = CalsafenContactsFolder.Items;

            foreach (CalsafenOsoba osoba in CalsafenOsobaHelper.CalsafenOsobaSeznam)
            {
                ContactItem ci = null;
                try
                {
                    // Contacts are matched by the CalsafenId user property. Any exception from Find
                    // is treated the same as no match, so the person is created as a new contact.
                    ci = items.Find($"[CalsafenId] = '{osoba.id}'");
                }
                catch
                {
                    // nedělej nic - ohlášena výjimka, ale nejspíše je to tím že není záznam
                }

                // For an existing contact, each Outlook field is normalised so that null and empty
                // both become "". It is overwritten only when that value differs from the CRM
                // value. Example: a null LastName and a CRM lastName of "" compare equal, so no
                // write happens. A CRM email of null never equals "", so the field is written
                // again on every import.
                if (ci != null)
                {
                    if (!(String.IsNullOrEmpty(ci.LastName) ? "" : ci.LastName).Equals(osoba.lastName))
                    {
                        ci.LastName = osoba.lastName;
                    }
                    if (!(String.IsNullOrEmpty(ci.FirstName) ? "" : ci.FirstName).Equals(osoba.firstName))
                    {
                        ci.FirstName = osoba.firstName;
                    }
                    if (!(String.IsNullOrEmpty(ci.Email1Address) ? "" : ci.Email1Address).Equals(osoba.contactInfo?.email))
                    {
                        ci.Email1Address = osoba.contactInfo?.email;
                    }
                    // When the person has no primary relationship or company, the compared and
                    // written company name is "", which clears a company name typed in Outlook.
                    string cName = "";
                    if (osoba.primaryRelationship != null && osoba.primaryRelationship.company != null)
                    {
                        cName = osoba.primaryRelationship.company.name;
                    }
                    if (!(String.IsNullOrEmpty(ci.CompanyName) ? "" : ci.CompanyName).Equals(cName))
                    {
                        ci.CompanyName = cName;
                    }
                    if (!(String.IsNullOrEmpty(ci.Email2Address) ? "" : ci.Email2Address).Equals(osoba.contactInfo?.email2))
                    {
                        ci.Email2Address = osoba.contactInfo?.email2;
                    }
                    if (!(String.IsNullOrEmpty(ci.MobileTelephoneNumber) ? "" : ci.MobileTelephoneNumber).Equals(osoba.contactInfo?.tel1))
                    {
                        ci.MobileTelephoneNumber = osoba.contactInfo?.tel1;
                    }
                    if (!(String.IsNullOrEmpty(ci.OtherTelephoneNumber) ? "" : ci.OtherTelephoneNumber).Equals(osoba.contactInfo?.tel2))
                    {
                        ci.OtherTelephoneNumber = osoba.contactInfo?.tel2;
                    }
                    // Saved on every pass, whether or not any field was written above.
                    ci.Save();
                }
                else
                {
                    // Adding with Type.Missing creates the folder's default item type, which for a
                    // contacts folder is a contact, so the cast holds.
                    ContactItem newcontact = (ContactItem)CalsafenContactsFolder.Items.Add(System.Type.Missing);
                    newcontact.LastName = osoba.lastName;
                    newcontact.FirstName = osoba.firstName;
                    newcontact.Email1Address = osoba.contactInfo?.email;
                    newcontact.Email2Address = osoba.contactInfo?.email2;
                    newcontact.MobileTelephoneNumber = osoba.contactInfo?.tel1;
                    newcontact.OtherTelephoneNumber = osoba.contactInfo?.tel2;

                    // Passing true as the third argument also adds the property to the folder's
                    // fields. That is what lets Items.Find filter on [CalsafenId] in later
                    // imports.
                    UserProperty up = newcontact.UserProperties.Add("CalsafenId", OlUserPropertyType.olInteger, true, System.Type.Missing);
                    up.Value = osoba.id;

                    // CalsafenCompanyId is added only when a company is known. Contacts without one
                    // never carry the property.
                    if (osoba.primaryRelationship != null && osoba.primaryRelationship.company != null)
                    {
                        // The company name is set only together with the company id property, so a
                        // person without a company gets a contact with an empty company.
                        newcontact.CompanyName = osoba.primaryRelationship.company.name;
                        up = newcontact.UserProperties.Add("CalsafenCompanyId", OlUserPropertyType.olInteger, true, System.Type.Missing);
                        up.Value = osoba.primaryRelationship.company.id;
                    }
                    newcontact.Save();
                }

            }

            // Reached only when no exception escaped the loop, so a true result means every person
            // was processed.
            Log.GetLog().Info("Import kontaktů dokončen", "ReadCalsafenContacts");
            return true;
        }

        /// <summary>
        /// Returns the appointments that overlap startTime to endTime, or null when any Outlook
        /// call fails. Outlook's Restrict narrows the set first with a one-day margin on each side,
        /// because the filter is written with dates only. The exact overlap test is then applied in
        /// code.
        /// </summary>
        internal List<object> GetAppointmentsInRange(Items calItems, DateTime startTime, DateTime endTime)
        {
            // Dates are formatted with ToShortDateString, so the filter follows the current
            // culture's short date pattern. Example: startTime day D 14:00 and endTime day E 08:00
            // give [End] >= D-1 and [Start] <= E+1, and the loop below then drops the extra
            // margin.
            string restrictString = "[End] >= '" + startTime.AddDays(-1).ToShortDateString() + "' AND [Start] <= '" +
                                    endTime.AddDays(1).ToShortDateString() + "'";
            string sort = "[Start]";
            try
            {
                // IncludeRecurrences and the sort on [Start] are set before Restrict so that
                // recurring series come back as individual occurrences. Outlook expands
                // occurrences only in that order.
                calItems.IncludeRecurrences = true;
                calItems.Sort(sort, System.Type.Missing);
                Items restrictedItems = calItems.Restrict(restrictString);
                List<object> ritems = new List<object>();

                foreach (object item in restrictedItems)
                {
                    if (item is AppointmentItem)
                    {
                        AppointmentItem ai = item as AppointmentItem;
                        // Keeps any appointment that overlaps the window, including one that ends
                        // exactly at startTime or starts exactly at endTime.
                        if (ai.End >= startTime && ai.Start <= endTime)
                            ritems.Add(ai);
                    }
                }

                // An empty result is an empty list; null stands for a read that failed, which the
                // sync must not take for an empty calendar.
                return ritems;
            }
            catch (Exception e)
            {
                // Any failure is logged and becomes null, which callers take as a failed read
                // rather than an empty calendar.
                Log.GetLog().Error(e, "GetAppointmentsInRange");
                return null;
            }
        }

        /// <summary>
        /// Task counterpart of GetAppointmentsInRange. DueDate takes the role of End and StartDate
        /// the role of Start, with the same one-day margin in the filter and the same exact overlap
        /// test afterwards.
        /// </summary>
        internal List<object> GetTasksInRange(Items calItems, DateTime startTime, DateTime endTime)
        {
            string restrictString = "[DueDate] >= '" + startTime.AddDays(-1).ToShortDateString() + "' AND [StartDate] <= '" +
                                    endTime.AddDays(1).ToShortDateString() + "'";
            string sort = "[StartDate]";
            try
            {
                // Set in the same order as for appointments, before Sort and Restrict.
                calItems.IncludeRecurrences = true;
                calItems.Sort(sort, System.Type.Missing);
                Items restrictedItems = calItems.Restrict(restrictString);
                List<object> ritems = new List<object>();

                foreach (object item in restrictedItems)
                {
                    if (item is TaskItem)
                    {
                        TaskItem ti = item as TaskItem;
                        // A task is kept when its due date is not before startTime and its start
                        // date is not after endTime.
                        if (ti.DueDate >= startTime && ti.StartDate <= endTime)
                            ritems.Add(ti);
                    }
                }

                return ritems;
            }
            catch (Exception e)
            {
                // As with appointments, null means the read failed. SyncTasks then returns false
                // and LastSyncTime is not advanced.
                Log.GetLog().Error(e, "GetTasksInRange");
                return null;
            }
        }

        /// <summary>
        /// Finds an appointment by GlobalAppointmentID, but only among the items in the current
        /// sync window that GetOutlookCalendarItems returns. It returns the first match, or null
        /// when no appointment in the window has that id.
        /// </summary>
        internal static AppointmentItem GetAppointmentById(string globalAppointmentId)
        {
            Log.GetLog().Info($"Start - globalAppointmentId: {globalAppointmentId}", "GetAppointmentById");

            // Reads the window again on every call, so each lookup costs one Restrict over the
            // calendar.
            foreach (object item in OutlookInstance.GetOutlookCalendarItems())
            {
                if (item is AppointmentItem)
                {
                    AppointmentItem ai = item as AppointmentItem;
                    // Compared with ordinal string equality, so the id has to match exactly.
                    if (ai.GlobalAppointmentID.Equals(globalAppointmentId))
                    {
                        return ai;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Scans the whole shared TaskItems collection, not just the sync window, and returns the
        /// first task with the given EntryID, or null when there is none.
        /// </summary>
        internal static TaskItem GetTaskByEntryId(string entryId)
        {
            foreach (object item in TaskItems)
            {
                if (item is TaskItem)
                {
                    TaskItem ti = item as TaskItem;
                    if (ti.EntryID.Equals(entryId))
                    {
                        return ti;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Send handler for outgoing items. It never cancels the send. When a mail recipient's
        /// address matches the first or second email of any CRM person, it adds one extra
        /// recipient, saves the mail and stops, so at most one recipient is added per send.
        /// </summary>
        internal void Item_Send(object item, ref bool cancel)
        {

            // Reset to false first so the send is never blocked, even for items that are not mail.
            cancel = false;

            if (!(item is MailItem))
            {
                return;
            }
            MailItem mi = item as MailItem;

            // People are checked in list order, so the first person who matches decides that the
            // recipient is added. The rest are not examined.
            foreach (CalsafenOsoba osoba in CalsafenOsobaHelper.CalsafenOsobaSeznam)
            {
                bool isIn = false;
                foreach (Recipient recpt in mi.Recipients)
                {
                    // People without contact info are skipped entirely.
                    if (osoba.contactInfo != null)
                    {
                        // Compared exactly against the recipient's Address string, so a difference
                        // in letter case does not match.
                        if (recpt.Address.Equals(osoba.contactInfo.email))
                        {
                            isIn = true;
                        }
                        // The second email counts only when it is non-empty.
                        if (!String.IsNullOrEmpty(osoba.contactInfo.email2) && recpt.Address.Equals(osoba.contactInfo.email2))
                        {
                            isIn = true;
                        }
                        if (isIn)
                        {
                            // The added address is built from the configured instance name, so
                            // each CRM instance gets its own copy address.
                            Recipient newrecpt = mi.Recipients.Add(OutlookAddInCalsafenConfig.ConfigInstance.CalsaFenInstance + "@asistentka.calsafen.cz");
                            // Recipient type 3 is blind copy in Outlook's mail recipient types, so
                            // the other recipients do not see the extra address.
                            newrecpt.Type = 3;
                            // Resolve turns the address into a recipient entry before the mail is
                            // saved.
                            newrecpt.Resolve();
                            mi.Save();
                            // Returning here ends both loops, so later recipients and people add
                            // nothing more.
                            return;
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Creates a new Outlook appointment from a CRM activity and returns true once it is saved.
        /// On any exception it logs, shows a message box and returns false, which makes
        /// SyncAppointments report an unfinished sync so LastSyncTime stays where it was.
        /// </summary>
        public static bool AddAppointmentToOutlook(SyncAktivita novaUdalost)
        {
            Log.GetLog().Info("Start", "AddAppointmentToOutlook");
            try
            {
                AppointmentItem outlookApp = (AppointmentItem)Application.CreateItem(OlItemType.olAppointmentItem);
                outlookApp.Subject = novaUdalost.calsafen_title;
                outlookApp.Body = novaUdalost.calsafen_description;
                // Priority is mapped to Outlook importance by
                // SyncAktivitaHelper.GetImportanceFromPriority.
                outlookApp.Importance = SyncAktivitaHelper.GetImportanceFromPriority(novaUdalost.calsafen_priority);
                // Both bounds are parsed with the fixed "yyyy-MM-dd HH:mm" pattern. A value in any
                // other form throws and lands in the catch below, so no appointment is created.
                outlookApp.Start = DateTime.ParseExact(novaUdalost.calsafen_scheduledFrom, "yyyy-MM-dd HH:mm", null);
                outlookApp.End = DateTime.ParseExact(novaUdalost.calsafen_scheduledTill, "yyyy-MM-dd HH:mm", null);
                // An appointment that ended more than a day ago gets no reminder, so importing
                // past activities does not raise a burst of overdue alerts.
                if (outlookApp.End < DateTime.Now.AddDays(-1))
                    outlookApp.ReminderSet = false;
                outlookApp.Location = novaUdalost.calsafen_meetingPlace;

                // This is the same set of eight user properties that
                // ClearAppointmentCalsafenFields removes: the link flag, the ids of the activity,
                // business case, company, owner and person, the type, and the optional company
                // name.
                UserProperty up = outlookApp.UserProperties.Add("Calsafen", OlUserPropertyType.olYesNo, true, System.Type.Missing);
                up.Value = true;

                up = outlookApp.UserProperties.Add("CalsafenId", OlUserPropertyType.olInteger, true, System.Type.Missing);
                // CalsafenId is how later syncs and GetAppointmentById-based steps connect this
                // item with its CRM activity.
                up.Value = novaUdalost.calsafen_id;

                up = outlookApp.UserProperties.Add("CalsafenBusinessCase", OlUserPropertyType.olInteger, true, System.Type.Missing);
                up.Value = novaUdalost.calsafen_businessCase;

                up = outlookApp.UserProperties.Add("CalsafenCompany", OlUserPropertyType.olInteger, true, System.Type.Missing);
                up.Value = novaUdalost.calsafen_company;

                up = outlookApp.UserProperties.Add("CalsafenType", OlUserPropertyType.olInteger, true, System.Type.Missing);
                // The activity type is stored as its integer enum value.
                up.Value = (int)novaUdalost.calsafenAktivitaType;

                up = outlookApp.UserProperties.Add("CalsafenOwnerId", OlUserPropertyType.olInteger, true, System.Type.Missing);
                up.Value = novaUdalost.calsafen_owner;

                up = outlookApp.UserProperties.Add("CalsafenPersonId", OlUserPropertyType.olInteger, true, System.Type.Missing);
                up.Value = novaUdalost.calsafen_person;

                // The company name is stored only when the configuration asks for text fields. A
                // null company id gives a null name instead of a lookup.
                if (OutlookAddInCalsafenConfig.ConfigInstance.SaveTextFieldsToOutlook)
                {
                    up = outlookApp.UserProperties.Add("CalsafenCompanyName", OlUserPropertyType.olText, true, System.Type.Missing);
                    up.Value = novaUdalost.calsafen_company == null ? null : CalsafenFirmaHelper.GetItemFullName((long)novaUdalost.calsafen_company);
                }

                // The category is added at most once. Contains is a substring test, so any
                // existing category text that includes this name counts as present. Example:
                // "Work" becomes "CalsaFen, Work", and null becomes "CalsaFen".
                string category = "CalsaFen";
                if (outlookApp.Categories == null)
                {
                    outlookApp.Categories = category;
                }
                else
                {
                    if (!outlookApp.Categories.Contains(category))
                        outlookApp.Categories = $"{category}, {outlookApp.Categories}";
                }

                // A single Save commits the new item with all its fields and properties.
                outlookApp.Save();
                return true;

            }
            catch (Exception e)
            {
                Log.GetLog().Error(e, "AddAppointmentToOutlook");
                // Creation errors are shown to the user as well as logged.
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgCreateOutlookItemError + " " + e.Message, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Creates an Outlook task from a CRM activity. Unlike an appointment, its due date comes
        /// from the deadline, and the raw CRM start, end and deadline are kept as date user
        /// properties. It returns false after logging and showing a message on any exception.
        /// </summary>
        public static bool AddTaskToOutlook(SyncAktivita novyUkol)
        {
            Log.GetLog().Info("Start", "AddTaskToOutlook");
            try
            {
                OutlookTask outlookApp = (OutlookTask)Application.CreateItem(OlItemType.olTaskItem);
                outlookApp.Subject = novyUkol.calsafen_title;
                outlookApp.Body = novyUkol.calsafen_description;
                // Importance uses the same priority mapping as appointments.
                outlookApp.Importance = SyncAktivitaHelper.GetImportanceFromPriority(novyUkol.calsafen_priority);
                // The task's start date is the CRM scheduled start, in the same fixed pattern as
                // the other dates.
                outlookApp.StartDate = DateTime.ParseExact(novyUkol.calsafen_scheduledFrom, "yyyy-MM-dd HH:mm", null);
                DateTime deadline = DateTime.ParseExact(novyUkol.calsafen_deadline, "yyyy-MM-dd HH:mm", null);
                // The due date is never earlier than the start date. Example: a start of 10:00 on
                // 5 March with a deadline of 4 March gives a due date of 5 March 10:00. The raw
                // deadline is still kept in CalsafenDeadline below.
                if (deadline < outlookApp.StartDate)
                {
                    outlookApp.DueDate = outlookApp.StartDate;
                }
                else
                {
                    outlookApp.DueDate = deadline;
                }

                // A task due more than a day ago gets no reminder.
                if (outlookApp.DueDate < DateTime.Now.AddDays(-1))
                    outlookApp.ReminderSet = false;

                // Sets the same link properties as AddAppointmentToOutlook, so the same clearing
                // and lookup code applies to tasks.
                UserProperty up = outlookApp.UserProperties.Add("Calsafen", OlUserPropertyType.olYesNo, true, System.Type.Missing);
                up.Value = true;

                up = outlookApp.UserProperties.Add("CalsafenId", OlUserPropertyType.olInteger, true, System.Type.Missing);
                up.Value = novyUkol.calsafen_id;

                up = outlookApp.UserProperties.Add("CalsafenBusinessCase", OlUserPropertyType.olInteger, true, System.Type.Missing);
                up.Value = novyUkol.calsafen_businessCase;

                up = outlookApp.UserProperties.Add("CalsafenCompany", OlUserPropertyType.olInteger, true, System.Type.Missing);
                up.Value = novyUkol.calsafen_company;

                up = outlookApp.UserProperties.Add("CalsafenType", OlUserPropertyType.olInteger, true, System.Type.Missing);
                up.Value = (int)novyUkol.calsafenAktivitaType;

                up = outlookApp.UserProperties.Add("CalsafenOwnerId", OlUserPropertyType.olInteger, true, System.Type.Missing);
                up.Value = novyUkol.calsafen_owner;

                up = outlookApp.UserProperties.Add("CalsafenPersonId", OlUserPropertyType.olInteger, true, System.Type.Missing);
                up.Value = novyUkol.calsafen_person;

                // Written only when the configuration asks for text fields.
                // UpdateTextFieldsInOutlook later refreshes it.
                if (OutlookAddInCalsafenConfig.ConfigInstance.SaveTextFieldsToOutlook)
                {
                    up = outlookApp.UserProperties.Add("CalsafenCompanyName", OlUserPropertyType.olText, true, System.Type.Missing);
                    up.Value = novyUkol.calsafen_company == null ? null : CalsafenFirmaHelper.GetItemFullName((long)novyUkol.calsafen_company);
                }

                // The CRM start and end have no field of their own on the task, so they are stored
                // as date properties. UpdateTaskInOutlook keeps them current.
                up = outlookApp.UserProperties.Add("CalsafenScheduledFrom", OlUserPropertyType.olDateTime, true, System.Type.Missing);
                up.Value = DateTime.ParseExact(novyUkol.calsafen_scheduledFrom, "yyyy-MM-dd HH:mm", null);

                up = outlookApp.UserProperties.Add("CalsafenScheduledTill", OlUserPropertyType.olDateTime, true, System.Type.Missing);
                up.Value = DateTime.ParseExact(novyUkol.calsafen_scheduledTill, "yyyy-MM-dd HH:mm", null);

                up = outlookApp.UserProperties.Add("CalsafenDeadline", OlUserPropertyType.olDateTime, true, System.Type.Missing);
                up.Value = DateTime.ParseExact(novyUkol.calsafen_deadline, "yyyy-MM-dd HH:mm", null);

                // Same category rule as for appointments: it is prepended once and skipped when
                // the text already contains it.
                string category = "CalsaFen";
                if (outlookApp.Categories == null)
                {
                    outlookApp.Categories = category;
                }
                else
                {
                    if (!outlookApp.Categories.Contains(category))
                        outlookApp.Categories = $"{category}, {outlookApp.Categories}";
                }

                // Saving here makes the task visible in TaskItems, which GetTaskByEntryId
                // searches.
                outlookApp.Save();
                return true;

            }
            catch (Exception e)
            {
                // Logged and shown to the user. The false result marks the task sync as
                // unfinished.
                Log.GetLog().Error(e, "AddTaskToOutlook");
                MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgCreateOutlookItemError + " " + e.Message, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Rewrites an existing Outlook appointment from a CRM activity. Each field is written only
        /// when the new activity differs from the old one. In SyncAppointments the old argument is
        /// the snapshot built from the Outlook item, so a field changes when the CRM value differs
        /// from what Outlook holds. It returns false when the item is not found in the sync window
        /// or when an exception occurs.
        /// </summary>
        public static bool UpdateAppointmentInOutlook(SyncAktivita novaUdalost, SyncAktivita staraUdalost)
        {
            try
            {
                // The item is found by the old entry's GlobalAppointmentID, which SyncAppointments
                // copied from the Outlook item.
                AppointmentItem ai = OutlookHelper.GetAppointmentById(staraUdalost.outlook_GlobalAppointmentID);
                if (ai != null)
                {
                    Log.GetLog().Info("Nalezena událost v Outlooku, jdu aktualizovat.", "UpdateAppointmentInOutlook");
                    //change possible - update appointment
                    if (!SyncAktivitaHelper.SafeEquals(novaUdalost.calsafen_title, staraUdalost.calsafen_title))
                    {
                        ai.Subject = novaUdalost.calsafen_title;
                    }
                    // The same variable is reused for every user property handled below.
                    UserProperty up;
                    // A meeting whose old description is non-empty keeps its Outlook body. The
                    // description is copied only for other types, or for a meeting whose old
                    // description is empty. Example: a MEETING with an existing body keeps that
                    // body even when the CRM text differs.
                    if (staraUdalost.calsafenAktivitaType != CalsafenAktivitaTypes.MEETING || String.IsNullOrEmpty(staraUdalost.calsafen_description))
                    {
                        if (!SyncAktivitaHelper.SafeEquals(novaUdalost.calsafen_description, staraUdalost.calsafen_description))
                        {
                            ai.Body = novaUdalost.calsafen_description;
                        }
                    }

                    // Location is compared and set here and again a few lines below with the same
                    // test. The second pass finds nothing left to write.
                    if (!SyncAktivitaHelper.SafeEquals(novaUdalost.calsafen_meetingPlace, staraUdalost.calsafen_meetingPlace))
                    {
                        ai.Location = novaUdalost.calsafen_meetingPlace;
                    }
                    // Importance changes only when the priority values differ, using the same
                    // mapping as on creation.
                    if (!SyncAktivitaHelper.SafeEquals(novaUdalost.calsafen_priority, staraUdalost.calsafen_priority))
                    {
                        ai.Importance = SyncAktivitaHelper.GetImportanceFromPriority(novaUdalost.calsafen_priority);
                    }
                    // Start and end are parsed only when they changed, so an unchanged date in a
                    // bad form does not throw.
                    if (!SyncAktivitaHelper.SafeEquals(novaUdalost.calsafen_scheduledFrom, staraUdalost.calsafen_scheduledFrom))
                    {
                        ai.Start = DateTime.ParseExact(novaUdalost.calsafen_scheduledFrom, "yyyy-MM-dd HH:mm", null);
                    }
                    if (!SyncAktivitaHelper.SafeEquals(novaUdalost.calsafen_scheduledTill, staraUdalost.calsafen_scheduledTill))
                    {
                        ai.End = DateTime.ParseExact(novaUdalost.calsafen_scheduledTill, "yyyy-MM-dd HH:mm", null);
                    }
                    if (!SyncAktivitaHelper.SafeEquals(novaUdalost.calsafen_meetingPlace, staraUdalost.calsafen_meetingPlace))
                    {
                        ai.Location = novaUdalost.calsafen_meetingPlace;
                    }


                    // The business case property is touched only when the two values differ. It is
                    // added when missing and overwritten when present with a different value.
                    if (novaUdalost.calsafen_businessCase != staraUdalost.calsafen_businessCase)
                    {
                        up = ai.UserProperties.Find("CalsafenBusinessCase", System.Type.Missing);
                        if (up != null)
                        {
                            if (ai.UserProperties.Find("CalsafenBusinessCase", System.Type.Missing)
                                .Value != novaUdalost.calsafen_businessCase)
                            {
                                ai.UserProperties.Find("CalsafenBusinessCase", System.Type.Missing).Value = novaUdalost.calsafen_businessCase;
                            }
                        }
                        else
                        {
                            up = ai.UserProperties.Add("CalsafenBusinessCase", OlUserPropertyType.olInteger, true, System.Type.Missing);
                            up.Value = novaUdalost.calsafen_businessCase;
                        }
                    }

                    // The company property is reconciled on every update, whether or not the
                    // company differs. It is added when missing.
                    up = ai.UserProperties.Find("CalsafenCompany", System.Type.Missing);
                    if (up != null)
                    {
                        if (ai.UserProperties.Find("CalsafenCompany", System.Type.Missing)
                            .Value != novaUdalost.calsafen_company)
                        {
                            ai.UserProperties.Find("CalsafenCompany", System.Type.Missing).Value = novaUdalost.calsafen_company;
                        }
                    }
                    else
                    {
                        up = ai.UserProperties.Add("CalsafenCompany", OlUserPropertyType.olInteger, true, System.Type.Missing);
                        up.Value = novaUdalost.calsafen_company;
                    }

                    // With text fields turned on, the company name is computed from the current
                    // company id and then written or added as for the id.
                    if (OutlookAddInCalsafenConfig.ConfigInstance.SaveTextFieldsToOutlook)
                    {
                        up = ai.UserProperties.Find("CalsafenCompanyName", System.Type.Missing);
                        string newcomp = novaUdalost.calsafen_company == null ? null : CalsafenFirmaHelper.GetItemFullName((long)novaUdalost.calsafen_company);
                        if (up != null)
                        {
                            if (ai.UserProperties.Find("CalsafenCompanyName", System.Type.Missing).Value !=
                                newcomp)
                            {
                                ai.UserProperties.Find("CalsafenCompanyName", System.Type.Missing).Value = newcomp;
                            }
                        }
                        else
                        {
                            up = ai.UserProperties.Add("CalsafenCompanyName", OlUserPropertyType.olText, true, System.Type.Missing);
                            up.Value = newcomp;
                        }
                    }

                    // The type property is rewritten only when the type changed and the property
                    // already exists. A missing type property is not added.
                    if (novaUdalost.calsafenAktivitaType != staraUdalost.calsafenAktivitaType)
                    {
                        up = ai.UserProperties.Find("CalsafenType", System.Type.Missing);
                        if (up != null)
                        {
                            ai.UserProperties.Find("CalsafenType", System.Type.Missing).Value = (int)novaUdalost.calsafenAktivitaType;
                        }
                    }

                    // The CalsafenId property is kept equal to the new id when present, but is
                    // never added here.
                    up = ai.UserProperties.Find("CalsafenId", System.Type.Missing);
                    if (up != null)
                    {
                        if (ai.UserProperties.Find("CalsafenId", System.Type.Missing)
                            .Value != novaUdalost.calsafen_id)
                        {
                            ai.UserProperties.Find("CalsafenId", System.Type.Missing).Value = novaUdalost.calsafen_id;
                        }
                    }

                    // The link flag is forced to true when the property exists.
                    up = ai.UserProperties.Find("Calsafen", System.Type.Missing);
                    if (up != null)
                    {
                        if (ai.UserProperties.Find("Calsafen", System.Type.Missing)
                            .Value != true)
                        {
                            ai.UserProperties.Find("Calsafen", System.Type.Missing).Value = true;
                        }
                    }

                    // Owner and person ids are both written when they differ and added when
                    // missing.
                    up = ai.UserProperties.Find("CalsafenOwnerId", System.Type.Missing);
                    if (up != null)
                    {
                        if (ai.UserProperties.Find("CalsafenOwnerId", System.Type.Missing)
                            .Value != novaUdalost.calsafen_owner)
                        {
                            ai.UserProperties.Find("CalsafenOwnerId", System.Type.Missing).Value = novaUdalost.calsafen_owner;
                        }
                    }
                    else
                    {
                        up = ai.UserProperties.Add("CalsafenOwnerId", OlUserPropertyType.olInteger, true, System.Type.Missing);
                        up.Value = novaUdalost.calsafen_owner;
                    }

                    up = ai.UserProperties.Find("CalsafenPersonId", System.Type.Missing);
                    if (up != null)
                    {
                        if (ai.UserProperties.Find("CalsafenPersonId", System.Type.Missing)
                            .Value != novaUdalost.calsafen_person)
                        {
                            ai.UserProperties.Find("CalsafenPersonId", System.Type.Missing).Value = novaUdalost.calsafen_person;
                        }
                    }
                    else
                    {
                        up = ai.UserProperties.Add("CalsafenPersonId", OlUserPropertyType.olInteger, true, System.Type.Missing);
                        up.Value = novaUdalost.calsafen_person;
                    }

                    // Same category rule as on creation, which keeps an item re-linked after a
                    // user removed the category.
                    string category = "CalsaFen";
                    if (ai.Categories == null)
                    {
                        ai.Categories = category;
                    }
                    else
                    {
                        if (!ai.Categories.Contains(category))
                            ai.Categories = $"{category}, {ai.Categories}";
                    }

                    // One Save at the end commits every change made above. An exception before it
                    // leaves the item unsaved.
                    ai.Save();

                    return true;
                }
                // No matching item in the window. The caller counts this as an unfinished sync.
                return false;
            }
            catch (Exception e)
            {
                // Errors are only logged here, with no message box, unlike the create methods.
                Log.GetLog().Error(e, "UpdateAppointmentInOutlook");
                return false;
            }
        }

        /// <summary>
        /// Task counterpart of UpdateAppointmentInOutlook. Fields are written only where the two
        /// activities differ, and changes to the CRM start, end and deadline are mirrored into the
        /// matching date properties. It returns false when the task is not found or an exception
        /// occurs.
        /// </summary>
        public static bool UpdateTaskInOutlook(SyncAktivita novyUkol, SyncAktivita staryUkol)
        {
            try
            {
                // Looked up by the new entry's EntryId. In the CRM-wins branch of SyncTasks this
                // was copied from the Outlook task, and the search covers all of TaskItems.
                TaskItem ti = OutlookHelper.GetTaskByEntryId(novyUkol.outlook_EntryId);
                if (ti != null)
                {
                    //change possible - update appointment
                    if (!SyncAktivitaHelper.SafeEquals(novyUkol.calsafen_title, staryUkol.calsafen_title))
                    {
                        ti.Subject = novyUkol.calsafen_title;
                    }
                    // Unlike appointments, the task body is copied whatever the activity type.
                    if (!SyncAktivitaHelper.SafeEquals(novyUkol.calsafen_description, staryUkol.calsafen_description))
                    {
                        ti.Body = novyUkol.calsafen_description;
                    }
                    // Importance uses the shared priority mapping.
                    if (!SyncAktivitaHelper.SafeEquals(novyUkol.calsafen_priority, staryUkol.calsafen_priority))
                    {
                        ti.Importance = SyncAktivitaHelper.GetImportanceFromPriority(novyUkol.calsafen_priority);
                    }
                    // A new CRM start moves the task's StartDate and also updates or adds the
                    // CalsafenScheduledFrom property.
                    if (!SyncAktivitaHelper.SafeEquals(novyUkol.calsafen_scheduledFrom, staryUkol.calsafen_scheduledFrom))
                    {
                        // StartDate is set before the deadline block below, so its clamp compares
                        // against the new start.
                        ti.StartDate = DateTime.ParseExact(novyUkol.calsafen_scheduledFrom, "yyyy-MM-dd HH:mm", null);
                        UserProperty up = ti.UserProperties.Find("CalsafenScheduledFrom", System.Type.Missing);
                        if (up != null)
                        {
                            if (ti.UserProperties.Find("CalsafenScheduledFrom", System.Type.Missing).Value != DateTime.ParseExact(novyUkol.calsafen_scheduledFrom, "yyyy-MM-dd HH:mm", null))
                            {
                                ti.UserProperties.Find("CalsafenScheduledFrom", System.Type.Missing).Value = DateTime.ParseExact(novyUkol.calsafen_scheduledFrom, "yyyy-MM-dd HH:mm", null);
                            }
                        }
                        else
                        {
                            up = ti.UserProperties.Add("CalsafenScheduledFrom", OlUserPropertyType.olDateTime, true, System.Type.Missing);
                            up.Value = DateTime.ParseExact(novyUkol.calsafen_scheduledFrom, "yyyy-MM-dd HH:mm", null);
                        }
                    }

                    // A new CRM end sets DueDate directly, without the clamp, and mirrors it into
                    // CalsafenScheduledTill.
                    if (!SyncAktivitaHelper.SafeEquals(novyUkol.calsafen_scheduledTill, staryUkol.calsafen_scheduledTill))
                    {
                        ti.DueDate = DateTime.ParseExact(novyUkol.calsafen_scheduledTill, "yyyy-MM-dd HH:mm", null);
                        UserProperty up = ti.UserProperties.Find("CalsafenScheduledTill", System.Type.Missing);
                        if (up != null)
                        {
                            if (ti.UserProperties.Find("CalsafenScheduledTill", System.Type.Missing).Value != DateTime.ParseExact(novyUkol.calsafen_scheduledTill, "yyyy-MM-dd HH:mm", null))
                            {
                                ti.UserProperties.Find("CalsafenScheduledTill", System.Type.Missing).Value = DateTime.ParseExact(novyUkol.calsafen_scheduledTill, "yyyy-MM-dd HH:mm", null);
                            }
                        }
                        else
                        {
                            up = ti.UserProperties.Add("CalsafenScheduledTill", OlUserPropertyType.olDateTime, true, System.Type.Missing);
                            up.Value = DateTime.ParseExact(novyUkol.calsafen_scheduledTill, "yyyy-MM-dd HH:mm", null);
                        }
                    }

                    // This runs after the end date, so when both changed the clamped deadline
                    // replaces the DueDate set above. Example: a start of 10:00, a new end of
                    // 12:00 and a new deadline of 09:00 leave DueDate at 10:00.
                    if (!SyncAktivitaHelper.SafeEquals(novyUkol.calsafen_deadline, staryUkol.calsafen_deadline))
                    {
                        DateTime deadline = DateTime.ParseExact(novyUkol.calsafen_deadline, "yyyy-MM-dd HH:mm", null);
                        if (deadline < ti.StartDate)
                        {
                            ti.DueDate = ti.StartDate;
                        }
                        else
                        {
                            ti.DueDate = deadline;
                        }
                        // The raw, unclamped deadline is what is stored in CalsafenDeadline.
                        UserProperty up = ti.UserProperties.Find("CalsafenDeadline", System.Type.Missing);
                        if (up != null)
                        {
                            if (ti.UserProperties.Find("CalsafenDeadline", System.Type.Missing).Value != DateTime.ParseExact(novyUkol.calsafen_deadline, "yyyy-MM-dd HH:mm", null))
                            {
                                ti.UserProperties.Find("CalsafenDeadline", System.Type.Missing).Value = DateTime.ParseExact(novyUkol.calsafen_deadline, "yyyy-MM-dd HH:mm", null);
                            }
                        }
                        else
                        {
                            up = ti.UserProperties.Add("CalsafenDeadline", OlUserPropertyType.olDateTime, true, System.Type.Missing);
                            up.Value = DateTime.ParseExact(novyUkol.calsafen_deadline, "yyyy-MM-dd HH:mm", null);
                        }
                    }

                    // Business case, company and person ids are rewritten only when they differ
                    // and the property already exists. None of them is added here.
                    if (novyUkol.calsafen_businessCase != staryUkol.calsafen_businessCase)
                    {
                        UserProperty up = ti.UserProperties.Find("CalsafenBusinessCase", System.Type.Missing);
                        if (up != null)
                        {
                            up.Value = novyUkol.calsafen_businessCase;
                        }
                    }

                    if (novyUkol.calsafen_company != staryUkol.calsafen_company)
                    {
                        UserProperty up = ti.UserProperties.Find("CalsafenCompany", System.Type.Missing);
                        if (up != null)
                        {
                            up.Value = novyUkol.calsafen_company;
                        }
                    }

                    // The company name is refreshed from the new company id when text fields are
                    // turned on, and added when missing.
                    if (OutlookAddInCalsafenConfig.ConfigInstance.SaveTextFieldsToOutlook)
                    {
                        UserProperty up = ti.UserProperties.Find("CalsafenCompanyName", System.Type.Missing);
                        string newcomp = novyUkol.calsafen_company == null ? null : CalsafenFirmaHelper.GetItemFullName((long)novyUkol.calsafen_company);
                        if (up != null)
                        {
                            if (ti.UserProperties.Find("CalsafenCompanyName", System.Type.Missing).Value !=
                                newcomp)
                            {
                                ti.UserProperties.Find("CalsafenCompanyName", System.Type.Missing).Value = newcomp;
                            }
                        }
                        else
                        {
                            up = ti.UserProperties.Add("CalsafenCompanyName", OlUserPropertyType.olText, true, System.Type.Missing);
                            up.Value = newcomp;
                        }
                    }

                    // The type is rewritten only when it changed and the property exists.
                    if (novyUkol.calsafenAktivitaType != staryUkol.calsafenAktivitaType)
                    {
                        UserProperty up = ti.UserProperties.Find("CalsafenType", System.Type.Missing);
                        if (up != null)
                        {
                            ti.UserProperties.Find("CalsafenType", System.Type.Missing).Value = (int)novyUkol.calsafenAktivitaType;
                        }
                    }

                    // The id and the link flag are updated only if present. The owner id is also
                    // added when missing.
                    UserProperty up1 = ti.UserProperties.Find("CalsafenId", System.Type.Missing);
                    if (up1 != null)
                    {
                        if (ti.UserProperties.Find("CalsafenId", System.Type.Missing).Value != novyUkol.calsafen_id)
                        {
                            ti.UserProperties.Find("CalsafenId", System.Type.Missing).Value = novyUkol.calsafen_id;
                        }
                    }

                    up1 = ti.UserProperties.Find("Calsafen", System.Type.Missing);
                    if (up1 != null)
                    {
                        if (ti.UserProperties.Find("Calsafen", System.Type.Missing).Value != true)
                        {
                            ti.UserProperties.Find("Calsafen", System.Type.Missing).Value = true;
                        }
                    }

                    up1 = ti.UserProperties.Find("CalsafenOwnerId", System.Type.Missing);
                    if (up1 != null)
                    {
                        if (ti.UserProperties.Find("CalsafenOwnerId", System.Type.Missing).Value != novyUkol.calsafen_owner)
                        {
                            ti.UserProperties.Find("CalsafenOwnerId", System.Type.Missing).Value = novyUkol.calsafen_owner;
                        }
                    }
                    else
                    {
                        up1 = ti.UserProperties.Add("CalsafenOwnerId", OlUserPropertyType.olInteger, true, System.Type.Missing);
                        up1.Value = novyUkol.calsafen_owner;
                    }

                    if (novyUkol.calsafen_person != staryUkol.calsafen_person)
                    {
                        UserProperty up = ti.UserProperties.Find("CalsafenPersonId", System.Type.Missing);
                        if (up != null)
                        {
                            up.Value = novyUkol.calsafen_person;
                        }
                    }

                    // Same category rule as in the other create and update methods.
                    string category = "CalsaFen";
                    if (ti.Categories == null)
                    {
                        ti.Categories = category;
                    }
                    else
                    {
                        if (!ti.Categories.Contains(category))
                            ti.Categories = $"{category}, {ti.Categories}";
                    }

                    // A single Save commits every change. The caller counts a false result as an
                    // unfinished sync.
                    ti.Save();

                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                Log.GetLog().Error(e, "UpdateTaskInOutlook");
                return false;
            }
        }

        /// <summary>
        /// Computes the sync window from the stored LastSyncTime and the configured day counts,
        /// then reads the overlapping appointments from the shared CalendarItems. It returns null
        /// when that read fails.
        /// </summary>
        internal List<object> GetOutlookCalendarItems()
        {

            OutlookHelper _outlook = OutlookHelper.OutlookInstance;

            OutlookAddInCalsafenConfig _config = OutlookAddInCalsafenConfig.ConfigInstance;
            DateTime LastSyncTime = _config.LastSyncTime;

            // Example: LastSyncTime day D 12:00 with SyncDaysBefore 30 and SyncDaysAfter 60 gives
            // a window from D-30 12:00 to D+60 12:00.
            DateTime startTime = LastSyncTime.AddDays(-1 * _config.SyncDaysBefore);
            DateTime endTime = LastSyncTime.AddDays(_config.SyncDaysAfter);

            // The range reader widens this window by a day on each side in Outlook and then trims
            // back to it in code.
            return _outlook.GetAppointmentsInRange(CalendarItems, startTime, endTime);
        }

        /// <summary>
        /// Same window as the calendar read, applied to the shared TaskItems through
        /// GetTasksInRange.
        /// </summary>
        internal List<object> GetOutlookTaskItems()
        {

            OutlookHelper _outlook = OutlookHelper.OutlookInstance;

            OutlookAddInCalsafenConfig _config = OutlookAddInCalsafenConfig.ConfigInstance;
            DateTime LastSyncTime = _config.LastSyncTime;

            DateTime startTime = LastSyncTime.AddDays(-1 * _config.SyncDaysBefore);
            DateTime endTime = LastSyncTime.AddDays(_config.SyncDaysAfter);

            // Returns null when the read fails, which makes SyncTasks report failure.
            return _outlook.GetTasksInRange(TaskItems, startTime, endTime);
        }

        /// <summary>
        /// Maps null to 0 so that isChanged treats a missing id and a zero id as equal. Example:
        /// null and 0 give 0 and 0, so no change.
        /// </summary>
        public long nullify(long? n)
        {
            return Convert.ToInt64(n == null ? 0 : n);
        }

        /// <summary>
        /// Reports whether the two activities differ in title, description, place, priority,
        /// business case, company, start, end or owner. Any other field, such as person, type,
        /// status or deadline, does not count as a change on its own. The sync branches use this
        /// result to choose between an update and PASSED.
        /// </summary>
        public bool isChanged(SyncAktivita sa_r, SyncAktivita sa_o)
        {
            // Strings and priority go through SafeEquals. The three ids go through nullify, so
            // null and 0 match.
            if (!SyncAktivitaHelper.SafeEquals(sa_r.calsafen_title, sa_o.calsafen_title)
                || !SyncAktivitaHelper.SafeEquals(sa_r.calsafen_description, sa_o.calsafen_description)
                || !SyncAktivitaHelper.SafeEquals(sa_r.calsafen_meetingPlace, sa_o.calsafen_meetingPlace)
                || !SyncAktivitaHelper.SafeEquals(sa_r.calsafen_priority, sa_o.calsafen_priority)
                || nullify(sa_r.calsafen_businessCase) != nullify(sa_o.calsafen_businessCase)
                || nullify(sa_r.calsafen_company) != nullify(sa_o.calsafen_company)
                || !SyncAktivitaHelper.SafeEquals(sa_r.calsafen_scheduledFrom, sa_o.calsafen_scheduledFrom)
                || !SyncAktivitaHelper.SafeEquals(sa_r.calsafen_scheduledTill, sa_o.calsafen_scheduledTill)
                || nullify(sa_r.calsafen_owner) != nullify(sa_o.calsafen_owner)
                )
                return true;

            // No listed field differs.
            return false;
        }

        /// <summary>
        /// Unlinks an appointment from the CRM. It deletes each of the eight link properties that
        /// exist and removes the category, and it saves only when asked, so the caller can combine
        /// this with its own edits in one Save. A null item is ignored.
        /// </summary>
        internal static void ClearAppointmentCalsafenFields(AppointmentItem ai, bool save)
        {
            if (ai != null)
            {
                // Each property is looked up and deleted on its own, so an item that carries only
                // some of them is still cleared.
                UserProperty up = ai.UserProperties.Find("Calsafen", System.Type.Missing);
                if (up != null)
                {
                    up.Delete();
                }
                up = ai.UserProperties.Find("CalsafenId", System.Type.Missing);
                if (up != null)
                {
                    up.Delete();
                }

                up = ai.UserProperties.Find("CalsafenBusinessCase", System.Type.Missing);
                if (up != null)
                {
                    up.Delete();
                }
                up = ai.UserProperties.Find("CalsafenCompany", System.Type.Missing);
                if (up != null)
                {
                    up.Delete();
                }
                up = ai.UserProperties.Find("CalsafenType", System.Type.Missing);
                if (up != null)
                {
                    up.Delete();
                }
                up = ai.UserProperties.Find("CalsafenOwnerId", System.Type.Missing);
                if (up != null)
                {
                    up.Delete();
                }
                up = ai.UserProperties.Find("CalsafenPersonId", System.Type.Missing);
                if (up != null)
                {
                    up.Delete();
                }
                up = ai.UserProperties.Find("CalsafenCompanyName", System.Type.Missing);
                if (up != null)
                {
                    up.Delete();
                }
                string rcat = "CalsaFen";
                // Contains is a substring test. The removal below takes out only an entry equal to
                // the category, so text that merely contains it is kept.
                if (ai.Categories != null && ai.Categories.Contains(rcat))
                {
                    // Categories are split on commas and trimmed, empty entries are dropped, and
                    // the rest are rejoined. Example: "CalsaFen, Work" becomes "Work". Only an
                    // entry exactly equal to the category is removed.
                    List<string> il = ai.Categories.Split(',').Select(i => i.Trim()).Where(i => i != String.Empty).ToList();
                    // List.Remove drops only the first exact entry. A duplicate of the category
                    // would remain.
                    il.Remove(rcat);
                    // Rejoined with ", ", so the remaining categories keep Outlook's usual
                    // separator even if they were written without spaces.
                    ai.Categories = String.Join(", ", il.ToArray());
                }
                // With save false, the caller has to save the item itself or the deletions are
                // lost.
                if (save)
                {
                    ai.Save();
                }
            }
        }
        /// <summary>
        /// Task counterpart of ClearAppointmentCalsafenFields. It removes the same eight link
        /// properties and the category, saving only when asked.
        /// </summary>
        internal static void ClearTaskCalsafenFields(TaskItem ti, bool save)
        {
            if (ti != null)
            {
                UserProperty up = ti.UserProperties.Find("Calsafen", System.Type.Missing);
                if (up != null)
                {
                    up.Delete();
                }
                up = ti.UserProperties.Find("CalsafenId", System.Type.Missing);
                if (up != null)
                {
                    up.Delete();
                }

                up = ti.UserProperties.Find("CalsafenBusinessCase", System.Type.Missing);
                if (up != null)
                {
                    up.Delete();
                }
                up = ti.UserProperties.Find("CalsafenCompany", System.Type.Missing);
                if (up != null)
                {
                    up.Delete();
                }
                up = ti.UserProperties.Find("CalsafenType", System.Type.Missing);
                if (up != null)
                {
                    up.Delete();
                }
                up = ti.UserProperties.Find("CalsafenOwnerId", System.Type.Missing);
                if (up != null)
                {
                    up.Delete();
                }
                up = ti.UserProperties.Find("CalsafenPersonId", System.Type.Missing);
                if (up != null)
                {
                    up.Delete();
                }
                up = ti.UserProperties.Find("CalsafenCompanyName", System.Type.Missing);
                if (up != null)
                {
                    up.Delete();
                }
                string rcat = "CalsaFen";
                // The same split, trim and remove as for appointments. Example: "Home, CalsaFen"
                // becomes "Home".
                if (ti.Categories != null && ti.Categories.Contains(rcat))
                {
                    List<string> il = ti.Categories.Split(',').Select(i => i.Trim()).Where(i => i != String.Empty).ToList();
                    il.Remove(rcat);
                    ti.Categories = String.Join(", ", il.ToArray());
                }
                // DELETED_CALSAFEN in SyncTasks passes true, so the prefixed subject and the
                // cleared reminder are saved in the same Save.
                if (save)
                {
                    ti.Save();
                }
            }
        }

        /// <summary>
        /// Runs a full sync. It connects when there is no valid connection, syncs appointments and
        /// then tasks against the same LastSyncTime, and moves LastSyncTime forward only when both
        /// succeed. Any other outcome leaves it unchanged, so the next run covers the same changes
        /// again.
        /// </summary>
        internal async Task SyncAll()
        {
            // A call that arrives while another is in progress, including during one of its
            // awaits, logs a warning and returns without waiting.
            if (_syncWorking)
            {
                Log.GetLog().Warning("Probíhá synchronizace - končím", "SyncAll");
                return;
            }
            Log.GetLog().Info("Start", "SyncAll");
            // Set before the first await. The finally block clears it on every exit path,
            // including the early return after a failed connection.
            _syncWorking = true;
            try
            {
                   // The wait cursor is put back in the finally block.
                   Cursor.Current = Cursors.WaitCursor;

                OutlookAddInCalsafenConfig _config = OutlookAddInCalsafenConfig.ConfigInstance;
                // A connection is tried only when the configuration is not already marked as
                // connected.
                if (!_config.ValidCalsafenConnect)
                {
                    // When the connection fails, the user sees a message, the sync stops, and
                    // LastSyncTime stays as it was.
                    bool connect = await _config.CalsafenConnect(false);
                    if (!connect)
                    {
                        string msg = Strings.msgSyncErrorConnection;
                        Log.GetLog().Warning(msg, "SyncAll");
                        MessageBox.Show("Calsafen CRM AddIn:\r\n" + msg, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                // Both calls receive the LastSyncTime read here, before either one runs. The task
                // sync runs even when the appointment sync returned false.
                bool eventsynced = await SyncAppointments(_config.LastSyncTime);
                bool tasksynced = await SyncTasks(_config.LastSyncTime);
                // Only a fully successful pair moves the window forward. A partial result keeps
                // the old threshold so nothing is marked as already synced too early.
                if (eventsynced && tasksynced)
                {
                    Log.GetLog().Info("Konec synchronizace. Ukládám LastSyncTime", "SyncAll");
                    // DateTime.Now is taken after both syncs finish. Anything changed during the
                    // run with an earlier stamp will fall before this threshold next time. It is
                    // cut to the minute, the precision of the CRM's stamps and query dates: with
                    // seconds, a record stamped later in the same minute counted as older (and an
                    // activity ending in the window's first minute as deleted in Outlook).
                    _config.LastSyncTime = DateTime.ParseExact(DateTime.Now.ToString("yyyy-MM-dd HH:mm"), "yyyy-MM-dd HH:mm", null);
                    // The new LastSyncTime is persisted through SaveConfig so it survives a
                    // restart.
                    bool saveok = await _config.SaveConfig(false);
                }
                else
                {
                    // Any failed half leads to a message box, and LastSyncTime is not changed.
                    string msg = Strings.msgSyncError;
                    Log.GetLog().Warning(msg, "SyncAll");
                    MessageBox.Show("Calsafen CRM AddIn:\r\n" + msg, "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                // Cleared even after an exception, so a later SyncAll can run.
                _syncWorking = false;
                Cursor.Current = Cursors.Default;
            }

        }
        /// <summary>
        /// Reconciles Outlook appointments with the CRM's appointment-type activities in three
        /// phases. Linked Outlook items are matched by CRM id and given a status. CRM activities
        /// left without a match are classified. The shared list's appointment entries are then
        /// replaced and every status is applied. It returns false when the window read fails or
        /// when an Outlook update or create fails.
        /// </summary>
        internal async Task<bool> SyncAppointments(DateTime LastSyncTime)
        {
            Log.GetLog().Info($"Start - LastSyncTime: {LastSyncTime:yyyy-MM-dd HH:mm:ss}", "SyncAppointments");

            // ToList makes a separate list that can shrink as matches are found. Its elements are
            // the same objects as in the shared list, so fields set on them below also change the
            // shared entries.
            var calsafenItems = SyncAktivitaHelper.CalsafenAktivitaSeznam.Where(sa => sa.outlookAktivitaType == OutlookAktivitaTypes.APPOINTMENT).ToList();
            var oitems = OutlookHelper.OutlookInstance.GetOutlookCalendarItems();
            // A failed range read ends the sync before anything is classified, so nothing is
            // applied on the basis of a calendar that only looks empty.
            if (oitems == null)
                return false;
            // Stays false through the classification phases. Only the apply phase sets it.
            bool lastSyncFinished = false;
            // nitems collects every classified entry for the shared list. ritemsOld keeps, for
            // each matched pair, the other side that the apply phase uses as the "old" activity.
            var nitems = new List<SyncAktivita>();
            var ritemsOld = new List<SyncAktivita>();

            // This check always passes here, because null already returned above.
            if (oitems != null)
            {
                foreach (object item in oitems)
                {
                    // Only appointments are processed. Any other item type brings up a message box
                    // for that item.
                    if (item is AppointmentItem)
                    {
                        try
                        {
                            AppointmentItem ai = item as AppointmentItem;

                            Log.GetLog().Info("Událost: " + ai.Subject, "SyncAppointments");
                            // Recurring appointments are never synced. Every occurrence returned
                            // from the range query is skipped here, and so is the CRM activity
                            // linked to it, which would otherwise count as deleted in Outlook.
                            if (ai.IsRecurring)
                            {
                                Log.GetLog().Info("Ignoruji - Událost je opakovaná", "SyncAppointments");
                                UserProperty rup = ai.UserProperties.Find("CalsafenId", System.Type.Missing);
                                if (rup != null) { long rid = rup.Value; calsafenItems.RemoveAll(o => o.calsafen_id == rid); }
                                continue;
                            }
                            // Converts the Outlook item into a SyncAktivita. Its Calsafen flag
                            // below decides whether the item is linked to the CRM.
                            SyncAktivita newel = SyncAktivitaHelper.CreateSyncAktivitaFromOutlookAppointment(ai);
                            if (newel.Calsafen)
                            {
                                // Stays null when no CRM activity in calsafenItems has the item's
                                // id. The new-in-Outlook branch after the loop handles that case.
                                SyncAktivita itemrn = null;
                                foreach (SyncAktivita old in calsafenItems)
                                {
                                    // Pairs are matched only by CRM id, so two Outlook items
                                    // carrying the same id both match the same activity if it is
                                    // still in the list. After the first match it has been
                                    // removed, so the second item goes to the new-in-Outlook
                                    // branch.
                                    if (old.calsafen_id == newel.calsafen_id)
                                    {
                                        DateTime calsafen_lastmodtime;
                                        // The CRM side's time is its update stamp, or its creation
                                        // stamp when it was never updated. Both are parsed at
                                        // minute precision.
                                        if (old.calsafen_rowInfoupdatedAt != null)
                                        {
                                            calsafen_lastmodtime = DateTime.ParseExact(old.calsafen_rowInfoupdatedAt, "yyyy-MM-dd HH:mm", null);
                                        }
                                        else
                                        {
                                            calsafen_lastmodtime = DateTime.ParseExact(old.calsafen_rowInfocreatedAt, "yyyy-MM-dd HH:mm", null);
                                        }

                                        DateTime outlook_lastmodtime;
                                        // The Outlook side uses its last modification time, or its
                                        // creation time when that is missing.
                                        if (newel.outlook_LastModificationTime != null)
                                        {
                                            outlook_lastmodtime = DateTime.ParseExact(newel.outlook_LastModificationTime, "yyyy-MM-dd HH:mm", null);
                                        }
                                        else
                                        {
                                            outlook_lastmodtime = DateTime.ParseExact(newel.outlook_CreationTime, "yyyy-MM-dd HH:mm", null);
                                        }

                                        // Outlook wins only when it is strictly newer. Example: a
                                        // CRM update at 10:05 and an Outlook change at 10:05 tie,
                                        // and the CRM branch below is taken.
                                        if (calsafen_lastmodtime < outlook_lastmodtime)
                                        {
                                            //Změna z Outlooku
                                            itemrn = newel;
                                            // itemrn is the same object as newel, so copying the
                                            // CRM owner, stamps and status here also changes what
                                            // newel reports. The owner check below therefore
                                            // compares the CRM owner.
                                            itemrn.calsafen_owner = old.calsafen_owner;
                                            itemrn.calsafen_rowInfocreatedAt = old.calsafen_rowInfocreatedAt;
                                            itemrn.calsafen_rowInfoupdatedAt = old.calsafen_rowInfoupdatedAt;
                                            itemrn.calsafen_status = old.calsafen_status;

                                            // Marks the entry as present on both sides.
                                            itemrn.Calsafen = true;
                                            itemrn.Outlook = true;

                                            // An activity cancelled in the CRM but edited later in
                                            // Outlook counts as changed, so the owner's Outlook
                                            // version is sent back to the CRM as an update.
                                            if (isChanged(old, newel) || old.calsafen_status.Equals("CANCELLED"))
                                            {
                                                // Only the configured owner pushes Outlook changes
                                                // to the CRM. Anyone else's changes are passed over.
                                                if (newel.calsafen_owner == OutlookAddInCalsafenConfig.ConfigInstance.CalsaFenOwnerId)
                                                {
                                                    itemrn.SyncStatus = SyncStatusTypes.CHANGED_OUTLOOK;
                                                    Log.GetLog().Info("CHANGED_OUTLOOK", "SyncAppointments");
                                                }
                                                else
                                                {
                                                    itemrn.SyncStatus = SyncStatusTypes.PASSED;
                                                    Log.GetLog().Info("Není vlastník", "SyncAppointments");
                                                }
                                            }
                                            else
                                            {
                                                itemrn.SyncStatus = SyncStatusTypes.PASSED;
                                                Log.GetLog().Info("Není změna", "SyncAppointments");
                                            }
                                            // The CRM entry is the "old" side that the
                                            // CHANGED_OUTLOOK update call receives alongside the
                                            // new values.
                                            ritemsOld.Add(old);
                                            // Removing from calsafenItems inside its own foreach is only
                                            // valid because the break right after it ends the
                                            // enumeration before it advances again. Whatever is
                                            // left in calsafenItems after this loop is the set of CRM
                                            // activities with no Outlook counterpart.
                                            calsafenItems.Remove(old);
                                            break;
                                        }
                                        else
                                        {
                                            //Mám raynetovský
                                            itemrn = old;
                                            // The CRM entry is kept and takes the Outlook item's
                                            // identity fields, so the apply phase can find the
                                            // item again by GlobalAppointmentID.
                                            itemrn.outlook_CreationTime = newel.outlook_CreationTime;
                                            itemrn.outlook_LastModificationTime = newel.outlook_LastModificationTime;
                                            itemrn.outlook_Categories = newel.outlook_Categories;
                                            itemrn.outlook_EntryId = newel.outlook_EntryId;
                                            itemrn.outlook_GlobalAppointmentID = newel.outlook_GlobalAppointmentID;

                                            // Marks the entry as present on both sides, as in the
                                            // Outlook branch.
                                            itemrn.Calsafen = true;
                                            itemrn.Outlook = true;

                                            // A field difference wins over cancellation. An
                                            // activity that is both changed and cancelled is
                                            // updated in Outlook, not unlinked.
                                            if (isChanged(old, newel))
                                            {
                                                itemrn.SyncStatus = SyncStatusTypes.CHANGED_CALSAFEN;
                                                Log.GetLog().Info("CHANGED_CALSAFEN", "SyncAppointments");
                                            }
                                            else
                                            if (old.calsafen_status.Equals("CANCELLED"))
                                            {
                                                //deleted appointment in calsafen
                                                itemrn.SyncStatus = SyncStatusTypes.DELETED_CALSAFEN;
                                                Log.GetLog().Info("CANCELED_CALSAFEN", "SyncAppointments");
                                            }
                                            else
                                            {
                                                //už je
                                                itemrn.SyncStatus = SyncStatusTypes.PASSED;
                                                Log.GetLog().Info("Není změna", "SyncAppointments");
                                            }
                                            // Here the Outlook snapshot is the "old" side, so
                                            // UpdateAppointmentInOutlook writes only the fields in
                                            // which the CRM differs from Outlook.
                                            ritemsOld.Add(newel);
                                            calsafenItems.Remove(old);
                                            break;
                                        }
                                    }
                                }

                                // The item carries a CRM link, but no activity in the CRM list has
                                // its id.
                                if (itemrn == null)
                                {
                                    //nová položka v outlooku
                                    itemrn = newel;
                                    // Only Outlook is marked here. Calsafen keeps the value the
                                    // conversion gave it.
                                    itemrn.Outlook = true;

                                    DateTime outlook_lastmodtime;
                                    if (itemrn.outlook_LastModificationTime != null)
                                    {
                                        outlook_lastmodtime = DateTime.ParseExact(itemrn.outlook_LastModificationTime, "yyyy-MM-dd HH:mm", null);
                                    }
                                    else
                                    {
                                        outlook_lastmodtime = DateTime.ParseExact(itemrn.outlook_CreationTime, "yyyy-MM-dd HH:mm", null);
                                    }

                                    // An item last changed before the previous sync, whose
                                    // activity has vanished from the CRM, is unlinked. A newer one
                                    // counts as created in Outlook. Example: with LastSyncTime at
                                    // 09:00, an item changed at 08:30 becomes DELETED_CALSAFEN and
                                    // one changed at 09:15 becomes NEW_OUTLOOK.
                                    if (outlook_lastmodtime < LastSyncTime)
                                    {
                                        // existuje v Outlooku, v raynetu nenalezena, je starší, tak ji nepotřebují v Raynetu
                                        itemrn.SyncStatus = SyncStatusTypes.DELETED_CALSAFEN;
                                        Log.GetLog().Info("DELETED_CALSAFEN - Time", "SyncAppointments");
                                    }
                                    else
                                    {
                                        // Only the configured owner's new items are created in the
                                        // CRM. Others are passed over.
                                        if (itemrn.calsafen_owner == OutlookAddInCalsafenConfig.ConfigInstance.CalsaFenOwnerId)
                                        {
                                            itemrn.SyncStatus = SyncStatusTypes.NEW_OUTLOOK;
                                        }
                                        else
                                        {
                                            itemrn.SyncStatus = SyncStatusTypes.PASSED;
                                            Log.GetLog().Info("Není vlastník", "SyncAppointments");
                                        }
                                    }
                                }
                                // Every linked appointment that was processed without error gets
                                // exactly one entry here, whichever branch was taken.
                                nitems.Add(itemrn);
                            }
                            else
                            {
                                // ignoruj, nemam sync
                                Log.GetLog().Info("Ignoruji - Událost není spojena s Calsafen", "SyncAppointments");
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure on one item is logged and the loop goes on. That item adds
                            // nothing to nitems.
                            Log.GetLog().Error(e, "SyncAppointments");
                        }
                    }
                    else
                    {
                        // Shown once per item of another type found in the calendar window.
                        MessageBox.Show("Calsafen CRM AddIn:\r\n" + Strings.msgUnknownType + " " + item.ToString(), "OutlookAddInCalsafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            //Zde jsou položky v Raynetu, které nejsou v outlooku
            foreach (var lo in calsafenItems)
            {
                try
                {
                    // Each activity still in calsafenItems has no matching linked item in the
                    // Outlook window.
                    Log.GetLog().Info("Událost nenalezena v Outlooku: " + lo.calsafen_title, "SyncAppointments");
                    DateTime calsafen_lastmodtime;
                    // Without either stamp the time defaults to now, which places the activity
                    // after LastSyncTime, so it counts as new rather than deleted.
                    if (lo.calsafen_rowInfoupdatedAt != null)
                    {
                        calsafen_lastmodtime = DateTime.ParseExact(lo.calsafen_rowInfoupdatedAt, "yyyy-MM-dd HH:mm", null);
                    }
                    else if (lo.calsafen_rowInfocreatedAt != null)
                    {
                        calsafen_lastmodtime = DateTime.ParseExact(lo.calsafen_rowInfocreatedAt, "yyyy-MM-dd HH:mm", null);
                    }
                    else
                    {
                        calsafen_lastmodtime = DateTime.Now;
                    }

                    // An activity that has not changed since the last sync but is missing from
                    // Outlook is taken to have been removed there. One changed since then is taken
                    // to be new in the CRM and is created in Outlook. Example: LastSyncTime 09:00
                    // and an update at 08:00 lead toward DELETED_OUTLOOK, while an update at 10:00
                    // leads toward NEW_CALSAFEN.
                    if (calsafen_lastmodtime < LastSyncTime)
                    {
                        // Only SCHEDULED and COMPLETED activities are acted on. Every other
                        // status, such as CANCELLED, is PASSED.
                        if (lo.calsafen_status.Equals("SCHEDULED") ||
                            lo.calsafen_status.Equals("COMPLETED"))
                        {
                            if (lo.calsafen_owner == OutlookAddInCalsafenConfig.ConfigInstance.CalsaFenOwnerId)
                            {
                                // Both CRM dates are needed to create or cancel anything. Without
                                // them the status is CONFLICTED, and the apply phase has no case
                                // for that, so nothing is done.
                                if (lo.calsafen_scheduledFrom != null && lo.calsafen_scheduledTill != null)
                                {
                                    lo.SyncStatus = SyncStatusTypes.DELETED_OUTLOOK;
                                    Log.GetLog().Info("Smazáno v Outlooku", "SyncAppointments");
                                }
                                else
                                {
                                    lo.SyncStatus = SyncStatusTypes.CONFLICTED;
                                    Log.GetLog().Info("Nejsou správně položky", "SyncAppointments");
                                }
                            }
                            else
                            {
                                lo.SyncStatus = SyncStatusTypes.PASSED;
                                Log.GetLog().Info("Není vlastník", "SyncAppointments");
                            }
                        }
                        else
                        {
                            //neaktivní a ani nebyla
                            lo.SyncStatus = SyncStatusTypes.PASSED;
                            Log.GetLog().Info("Není aktivní", "SyncAppointments");
                        }
                    }
                    else
                    {
                        // In the new-in-CRM branch no owner check is made, so any active, fully
                        // dated activity is created in Outlook.
                        if (lo.calsafen_status.Equals("SCHEDULED") || lo.calsafen_status.Equals("COMPLETED"))
                        {
                            if (lo.calsafen_scheduledFrom != null && lo.calsafen_scheduledTill != null)
                            {
                                lo.SyncStatus = SyncStatusTypes.NEW_CALSAFEN;
                                Log.GetLog().Info("Nová v Raynetu", "SyncAppointments");
                            }
                            else
                            {
                                lo.SyncStatus = SyncStatusTypes.CONFLICTED;
                                Log.GetLog().Info("Nejsou správně položky", "SyncAppointments");
                            }
                        }
                        else
                        {
                            //neaktivní a ani nebyla
                            lo.SyncStatus = SyncStatusTypes.PASSED;
                            Log.GetLog().Info("Není aktivní", "SyncAppointments");
                        }
                    }
                    // Set even for PASSED entries so that the whole list keeps these activities
                    // marked as CRM records.
                    lo.Calsafen = true;
                    nitems.Add(lo);
                }
                catch (Exception e)
                {
                    Log.GetLog().Error(e, "SyncAppointments");
                }
            }

            // Replaces every appointment-type entry in the shared list with nitems, keeping
            // entries of other types. An entry whose processing threw is dropped from the list.
            SyncAktivitaHelper.CalsafenAktivitaSeznam = SyncAktivitaHelper.CalsafenAktivitaSeznam.Where(sa => sa.outlookAktivitaType != OutlookAktivitaTypes.APPOINTMENT).ToList();
            SyncAktivitaHelper.CalsafenAktivitaSeznam.AddRange(nitems);

            // The apply phase works on a fresh filtered copy of the shared list, not on nitems
            // directly.
            var raitems = SyncAktivitaHelper.CalsafenAktivitaSeznam.Where(sa => sa.outlookAktivitaType == OutlookAktivitaTypes.APPOINTMENT).ToList();

            // Set to true only after reconciliation. From here on, only the Outlook-side steps
            // (update and add) can reset it to false. Results of the CRM calls never affect the
            // return value; a create's result only gives the new id to the Outlook item.
            lastSyncFinished = true;

            //apply
            Log.GetLog().Info("Aplikace zjištěných změn", "SyncAppointments");
            // PASSED and CONFLICTED have no case below, so those entries are left as they are.
            foreach (var syncel in raitems)
            {
                Log.GetLog().Info($"Aplikuji změny pro Outlook typ: {syncel.outlookAktivitaType}; Calsafen typ: {syncel.calsafenAktivitaType}; status změny: {SyncAktivitaHelper.GetSyncStatusTypeName(syncel.SyncStatus)} Předmět: {syncel.calsafen_title}", "SyncAppointments");
                try
                {
                    // Each entry is applied inside its own try block, so one failure is logged and
                    // the rest still run.
                    switch (syncel.SyncStatus)
                    {
                        // The "old" counterpart is found in ritemsOld by CRM id. Both sides are
                        // turned into update objects of the activity's type and sent together.
                        // Types other than the three listed are not sent.
                        case SyncStatusTypes.CHANGED_OUTLOOK:
                            foreach (SyncAktivita riold in ritemsOld)
                            {
                                // Only the first counterpart with the same id is used. The inner
                                // break stops the search there.
                                if (riold.calsafen_id == syncel.calsafen_id)
                                {
                                    //apply to calsafen
                                    switch (syncel.calsafenAktivitaType)
                                    {
                                        case CalsafenAktivitaTypes.EVENT:
                                            CalsafenAktivitaUdalostUpdate upEvent = SyncAktivitaHelper.CreateCalsafenEventUpdateFromSyncAktivita(syncel);
                                            CalsafenAktivitaUdalostUpdate updatePreEvent = SyncAktivitaHelper.CreateCalsafenEventUpdateFromSyncAktivita(riold);
                                            CalsafenResponseResult upRrEvent = await CalsafenAktivitaUdalostHelper.UpdateInCalsafen(upEvent, updatePreEvent);
                                            break;
                                        case CalsafenAktivitaTypes.PHONECALL:
                                            CalsafenAktivitaTelefonatInsert upPhone = SyncAktivitaHelper.CreateCalsafenPhonecallFromSyncAktivita(syncel);
                                            CalsafenAktivitaTelefonatInsert updatePrePhone = SyncAktivitaHelper.CreateCalsafenPhonecallFromSyncAktivita(riold);
                                            CalsafenResponseResult upRrPhone = await CalsafenAktivitaTelefonatHelper.UpdateInCalsafen(upPhone, updatePrePhone);
                                            break;
                                        case CalsafenAktivitaTypes.MEETING:
                                            CalsafenAktivitaMeetingUpdate upMeeting = SyncAktivitaHelper.CreateCalsafenMeetingUpdateFromSyncAktivita(syncel);
                                            CalsafenAktivitaMeetingUpdate updatePreMeeting = SyncAktivitaHelper.CreateCalsafenMeetingUpdateFromSyncAktivita(riold);
                                            CalsafenResponseResult upRrMeeting = await CalsafenAktivitaMeetingHelper.UpdateInCalsafen(upMeeting, updatePreMeeting);
                                            break;
                                    }
                                    break;
                                }
                            }
                            break;

                        // Updates the Outlook item from the CRM values. A false result, such as an
                        // item no longer found in the window, marks the sync as unfinished.
                        case SyncStatusTypes.CHANGED_CALSAFEN:
                            foreach (SyncAktivita riold in ritemsOld)
                            {
                                if (riold.calsafen_id == syncel.calsafen_id)
                                {
                                    //apply to outlook
                                    if (!UpdateAppointmentInOutlook(syncel, riold))
                                        lastSyncFinished = false;
                                    break;
                                }
                            }
                            break;

                        // Creates the Outlook appointment. A failure marks the sync as unfinished,
                        // so the next run retries with the same LastSyncTime.
                        case SyncStatusTypes.NEW_CALSAFEN:
                            if (!AddAppointmentToOutlook(syncel))
                                lastSyncFinished = false;
                            break;

                        // Creates the CRM activity with the helper for its type. Only a Created
                        // response is taken up; any other response leaves the entry and the item
                        // as they were.
                        case SyncStatusTypes.NEW_OUTLOOK:
                            CalsafenResponseResult rrNew = null;
                            // Activity types other than these three leave rrNew null, so nothing
                            // is created or linked.
                            switch (syncel.calsafenAktivitaType)
                            {
                                case CalsafenAktivitaTypes.EVENT:
                                    var instEvent = SyncAktivitaHelper.CreateCalsafenEventInsertFromSyncAktivita(syncel);
                                    rrNew = await CalsafenAktivitaUdalostHelper.AddToCalsafen(instEvent);
                                    break;
                                case CalsafenAktivitaTypes.PHONECALL:
                                    CalsafenAktivitaTelefonatInsert instPhone = SyncAktivitaHelper.CreateCalsafenPhonecallFromSyncAktivita(syncel);
                                    rrNew = await CalsafenAktivitaTelefonatHelper.AddToCalsafen(instPhone);
                                    break;
                                case CalsafenAktivitaTypes.MEETING:
                                    var instMeeting = SyncAktivitaHelper.CreateCalsafenMeetingInsertFromSyncAktivita(syncel);
                                    rrNew = await CalsafenAktivitaMeetingHelper.AddToCalsafen(instMeeting);
                                    break;
                            }
                            // The item is linked to the activity just created, as the forms link
                            // theirs: with its old id the next sync took the new activity for
                            // deleted in Outlook and the item for deleted in the CRM. The list's
                            // entry stands for that activity until the CRM sends it back.
                            if (rrNew != null && rrNew.HttpStatus == System.Net.HttpStatusCode.Created)
                            {
                                syncel.calsafen_id = CalsafenHttpClient.DeserializeJSON<CalsafenAktivitaUdalostInsertResponse>(rrNew.Response).data.id;
                                syncel.calsafen_status = "SCHEDULED";
                                syncel.calsafen_rowInfocreatedAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                                AppointmentItem nai = GetAppointmentById(syncel.outlook_GlobalAppointmentID);
                                nai.UserProperties.Find("CalsafenId", System.Type.Missing).Value = syncel.calsafen_id;
                                nai.Save();
                            }
                            break;

                        case SyncStatusTypes.DELETED_CALSAFEN:
                            // Found by GlobalAppointmentID within the current sync window.
                            AppointmentItem ai = GetAppointmentById(syncel.outlook_GlobalAppointmentID);
                            // The item is kept in Outlook, prefixed so the user can see it is no
                            // longer linked. Its reminder is silenced and all CRM properties and
                            // the category are removed. It is then saved by
                            // ClearAppointmentCalsafenFields because save is true.
                            ai.Subject = "[Odpojen z CalsaFen] " + ai.Subject;
                            ai.ReminderSet = false;
                            OutlookHelper.ClearAppointmentCalsafenFields(ai, true);  // uvolnění položky Outlooku od vazby na Calsafen
                            break;

                        // Cancels the CRM activity rather than deleting it. Activities that ended
                        // before the window's start are skipped, because they can be missing from
                        // Outlook only for being out of range.
                        case SyncStatusTypes.DELETED_OUTLOOK:

                            DateTime end = DateTime.ParseExact(syncel.calsafen_scheduledTill, "yyyy-MM-dd HH:mm", null);
                            // Example: LastSyncTime day D 12:00 with SyncDaysBefore 30 gives a
                            // threshold of D-30 12:00. An activity ending at D-31 is not
                            // cancelled.
                            if (end < LastSyncTime.AddDays(-1 * OutlookAddInCalsafenConfig.ConfigInstance.SyncDaysBefore))
                            {
                                Log.GetLog().Info(string.Format("Smazání zrušeno - událost je mimo rozsah synchronizace - Předmět: {0}", syncel.calsafen_title), "SyncAppointments");
                                continue;
                            }
                            // The deletion is logged with the threshold time before the CRM call.
                            Log.GetLog().LogDeleted(LastSyncTime, syncel);
                            //smazání je zakázáno
                            switch (syncel.calsafenAktivitaType)
                            {
                                case CalsafenAktivitaTypes.EVENT:
                                    var canceventinst = SyncAktivitaHelper.CreateCalsafenEventInsertFromSyncAktivita(syncel);
                                    CalsafenResponseResult rrEvent = await CalsafenAktivitaUdalostHelper.CancelInCalsafen(canceventinst);
                                    break;
                                case CalsafenAktivitaTypes.PHONECALL:
                                    CalsafenAktivitaTelefonatInsert cancphoneinst = SyncAktivitaHelper.CreateCalsafenPhonecallFromSyncAktivita(syncel);
                                    CalsafenResponseResult rrPhone = await CalsafenAktivitaTelefonatHelper.CancelInCalsafen(cancphoneinst);
                                    break;
                                case CalsafenAktivitaTypes.MEETING:
                                    var cancmeetinginst = SyncAktivitaHelper.CreateCalsafenMeetingInsertFromSyncAktivita(syncel);
                                    CalsafenResponseResult rrMeeting = await CalsafenAktivitaMeetingHelper.CancelInCalsafen(cancmeetinginst);
                                    break;
                            }

                            break;
                    }
                }
                catch (Exception e)
                {
                    Log.GetLog().Error(e, "SyncAppointments");
                }
            }
            // True only when classification completed and no Outlook update or create failed.
            return lastSyncFinished;
        }

        /// <summary>
        /// Task counterpart of SyncAppointments, with the same three phases. Here a task whose
        /// conversion fails is skipped, a CRM cancellation on its own does not force an
        /// Outlook-side update, the created-response body is read as a task response, and deletions
        /// are cancelled in the CRM without the window check.
        /// </summary>
        internal async Task<bool> SyncTasks(DateTime LastSyncTime)
        {
            Log.GetLog().Info($"Start - LastSyncTime: {LastSyncTime:yyyy-MM-dd HH:mm:ss}", "SyncTasks");

            // As with appointments, this is a separate list holding the same objects as the shared
            // list.
            var calsafenItems = SyncAktivitaHelper.CalsafenAktivitaSeznam.Where(sa => sa.outlookAktivitaType == OutlookAktivitaTypes.TASK).ToList();
            var oitems = OutlookHelper.OutlookInstance.GetOutlookTaskItems();
            // A failed task read returns before any entry of the shared list is replaced.
            if (oitems == null)
                return false;
            bool lastSyncFinished = false;
            var nitems = new List<SyncAktivita>();
            var ritemsOld = new List<SyncAktivita>();

            if (oitems != null)
            {
                foreach (object item in oitems)
                {
                    if (item is TaskItem)
                    {
                        try
                        {
                            TaskItem ti = item as TaskItem;

                            Log.GetLog().Info("Úkol: " + ti.Subject, "SyncTasks");
                            // As with appointments, the CRM task linked to a recurring task is
                            // left alone too.
                            if (ti.IsRecurring)
                            {
                                Log.GetLog().Info("Ignoruji - Úkol je opakovaný", "SyncTasks");
                                UserProperty rup = ti.UserProperties.Find("CalsafenId", System.Type.Missing);
                                if (rup != null) { long rid = rup.Value; calsafenItems.RemoveAll(o => o.calsafen_id == rid); }
                                continue;
                            }
                            SyncAktivita newel = null;
                            try
                            {
                                // A task that cannot be converted is logged and skipped. Its CRM
                                // activity, if any, stays in calsafenItems and is classified in
                                // the second phase.
                                newel = SyncAktivitaHelper.CreateSyncAktivitaFromOutlookTask(ti);
                            }
                            catch (Exception e)
                            {
                                Log.GetLog().Error(e, "SyncTasks");
                                continue;
                            }
                            if (newel.Calsafen)
                            {
                                SyncAktivita itemrn = null;
                                foreach (SyncAktivita old in calsafenItems)
                                {
                                    if (old.calsafen_id == newel.calsafen_id)
                                    {
                                        DateTime calsafen_lastmodtime;
                                        if (old.calsafen_rowInfoupdatedAt != null)
                                        {
                                            calsafen_lastmodtime = DateTime.ParseExact(old.calsafen_rowInfoupdatedAt, "yyyy-MM-dd HH:mm", null);
                                        }
                                        else if (old.calsafen_rowInfocreatedAt != null)
                                        {
                                            calsafen_lastmodtime = DateTime.ParseExact(old.calsafen_rowInfocreatedAt, "yyyy-MM-dd HH:mm", null);
                                        }
                                        else
                                        {
                                            // Unlike the appointment path, a missing creation
                                            // stamp falls back to now, which makes the Outlook
                                            // side win only when its time is in the future.
                                            calsafen_lastmodtime = DateTime.Now;
                                        }

                                        DateTime outlook_lastmodtime;
                                        if (newel.outlook_LastModificationTime != null)
                                        {
                                            outlook_lastmodtime = DateTime.ParseExact(newel.outlook_LastModificationTime, "yyyy-MM-dd HH:mm", null);
                                        }
                                        else
                                        {
                                            outlook_lastmodtime = DateTime.ParseExact(newel.outlook_CreationTime, "yyyy-MM-dd HH:mm", null);
                                        }

                                        // Outlook wins only when strictly newer. A tie in the
                                        // minute keeps the CRM version.
                                        if (calsafen_lastmodtime < outlook_lastmodtime)
                                        {
                                            //Změna z Outlooku
                                            itemrn = newel;
                                            itemrn.calsafen_owner = old.calsafen_owner;
                                            itemrn.calsafen_rowInfocreatedAt = old.calsafen_rowInfocreatedAt;
                                            itemrn.calsafen_rowInfoupdatedAt = old.calsafen_rowInfoupdatedAt;
                                            itemrn.calsafen_status = old.calsafen_status;

                                            itemrn.Calsafen = true;
                                            itemrn.Outlook = true;

                                            // The CRM status is not checked in this branch. A task
                                            // cancelled in the CRM but edited in Outlook is
                                            // updated only if a compared field differs.
                                            if (isChanged(old, newel))
                                            {
                                                if (newel.calsafen_owner == OutlookAddInCalsafenConfig.ConfigInstance.CalsaFenOwnerId)
                                                {
                                                    itemrn.SyncStatus = SyncStatusTypes.CHANGED_OUTLOOK;
                                                    Log.GetLog().Info("CHANGED_OUTLOOK", "SyncTasks");
                                                }
                                                else
                                                {
                                                    itemrn.SyncStatus = SyncStatusTypes.PASSED;
                                                    Log.GetLog().Info("Není vlastník", "SyncTasks");
                                                }
                                            }
                                            else
                                            {
                                                itemrn.SyncStatus = SyncStatusTypes.PASSED;
                                                Log.GetLog().Info("Není změna", "SyncTasks");
                                            }
                                            // The CRM entry becomes the "old" side for the
                                            // CHANGED_OUTLOOK update call.
                                            ritemsOld.Add(old);
                                            calsafenItems.Remove(old);
                                            break;
                                        }
                                        else
                                        {
                                            //Mám raynetovský
                                            itemrn = old;
                                            // The CRM entry takes the Outlook identity fields.
                                            // UpdateTaskInOutlook later finds the task by the
                                            // copied EntryId.
                                            itemrn.outlook_CreationTime = newel.outlook_CreationTime;
                                            itemrn.outlook_LastModificationTime = newel.outlook_LastModificationTime;
                                            itemrn.outlook_Categories = newel.outlook_Categories;
                                            itemrn.outlook_EntryId = newel.outlook_EntryId;
                                            itemrn.outlook_GlobalAppointmentID = newel.outlook_GlobalAppointmentID;

                                            itemrn.Calsafen = true;
                                            itemrn.Outlook = true;

                                            if (isChanged(old, newel))
                                            {
                                                itemrn.SyncStatus = SyncStatusTypes.CHANGED_CALSAFEN;
                                                Log.GetLog().Info("CHANGED_CALSAFEN", "SyncTasks");
                                            }
                                            else
                                            if (old.calsafen_status.Equals("CANCELLED"))
                                            {
                                                //deleted appointment in calsafen
                                                itemrn.SyncStatus = SyncStatusTypes.DELETED_CALSAFEN;
                                                Log.GetLog().Info("CANCELED_CALSAFEN", "SyncTasks");
                                            }
                                            else
                                            {
                                                //už je
                                                itemrn.SyncStatus = SyncStatusTypes.PASSED;
                                                Log.GetLog().Info("Není změna", "SyncTasks");
                                            }
                                            // The Outlook snapshot is the "old" side, so only
                                            // fields in which the CRM differs from Outlook are
                                            // written.
                                            ritemsOld.Add(newel);
                                            calsafenItems.Remove(old);
                                            break;
                                        }
                                    }
                                }

                                if (itemrn == null)
                                {
                                    //nová položka v outlooku
                                    itemrn = newel;
                                    itemrn.Outlook = true;

                                    DateTime outlook_lastmodtime;
                                    if (itemrn.outlook_LastModificationTime != null)
                                    {
                                        outlook_lastmodtime = DateTime.ParseExact(itemrn.outlook_LastModificationTime, "yyyy-MM-dd HH:mm", null);
                                    }
                                    else
                                    {
                                        outlook_lastmodtime = DateTime.ParseExact(itemrn.outlook_CreationTime, "yyyy-MM-dd HH:mm", null);
                                    }

                                    // The same rule as for appointments: a linked task older than
                                    // the last sync and absent from the CRM is unlinked, and a
                                    // newer one owned by the configured owner is created in the
                                    // CRM.
                                    if (outlook_lastmodtime < LastSyncTime)
                                    {
                                        // existuje v Outlooku, v raynetu nenalezena, je starší, tak ji nepotřebují v Raynetu
                                        itemrn.SyncStatus = SyncStatusTypes.DELETED_CALSAFEN;
                                        Log.GetLog().Info("DELETED_CALSAFEN", "SyncTasks");
                                    }
                                    else
                                    {
                                        if (itemrn.calsafen_owner == OutlookAddInCalsafenConfig.ConfigInstance.CalsaFenOwnerId)
                                        {
                                            itemrn.SyncStatus = SyncStatusTypes.NEW_OUTLOOK;
                                        }
                                        else
                                        {
                                            itemrn.SyncStatus = SyncStatusTypes.PASSED;
                                            Log.GetLog().Info("Není vlastník", "SyncTasks");
                                        }
                                    }
                                }
                                // One entry for each linked task processed without error.
                                nitems.Add(itemrn);
                            }
                            else
                            {
                                // ignoruj, nemam sync
                                Log.GetLog().Info("Ignoruji - Úkol není spojen s Calsafen", "SyncTasks");
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure on one task is logged and the loop goes on with the next.
                            Log.GetLog().Error(e, "SyncTasks");
                        }
                    }
                }
            }

            //Zde jsou položky v Raynetu, které nejsou v outlooku
            foreach (var lo in calsafenItems)
            {
                try
                {
                    // Each remaining activity has no matching linked task in the Outlook window.
                    Log.GetLog().Info("Úkol nenalezen v Outlooku: " + lo.calsafen_title, "SyncTasks");
                    DateTime calsafen_lastmodtime;
                    if (lo.calsafen_rowInfoupdatedAt != null)
                    {
                        calsafen_lastmodtime = DateTime.ParseExact(lo.calsafen_rowInfoupdatedAt, "yyyy-MM-dd HH:mm", null);
                    }
                    else if (lo.calsafen_rowInfocreatedAt != null)
                    {
                        calsafen_lastmodtime = DateTime.ParseExact(lo.calsafen_rowInfocreatedAt, "yyyy-MM-dd HH:mm", null);
                    }
                    else
                    {
                        calsafen_lastmodtime = DateTime.Now;
                    }

                    // Classified by the same rules as appointments: deleted in Outlook when older
                    // than the last sync, new in the CRM when newer, and passed over when inactive
                    // or not owned.
                    if (calsafen_lastmodtime < LastSyncTime)
                    {
                        if (lo.calsafen_status.Equals("SCHEDULED") ||
                            lo.calsafen_status.Equals("COMPLETED"))
                        {
                            if (lo.calsafen_owner == OutlookAddInCalsafenConfig.ConfigInstance.CalsaFenOwnerId)
                            {
                                if (lo.calsafen_scheduledFrom != null && lo.calsafen_scheduledTill != null)
                                {
                                    lo.SyncStatus = SyncStatusTypes.DELETED_OUTLOOK;
                                    Log.GetLog().Info("Smazáno v Outlooku", "SyncTasks");
                                }
                                else
                                {
                                    lo.SyncStatus = SyncStatusTypes.CONFLICTED;
                                    Log.GetLog().Info("Nejsou správně položky", "SyncTasks");
                                }
                            }
                            else
                            {
                                lo.SyncStatus = SyncStatusTypes.PASSED;
                                Log.GetLog().Info("Není vlastník", "SyncTasks");
                            }
                        }
                        else
                        {
                            //neaktivní a ani nebyla
                            lo.SyncStatus = SyncStatusTypes.PASSED;
                            Log.GetLog().Info("Není aktivní", "SyncTasks");
                        }
                    }
                    else
                    {
                        if (lo.calsafen_status.Equals("SCHEDULED") || lo.calsafen_status.Equals("COMPLETED"))
                        {
                            if (lo.calsafen_scheduledFrom != null && lo.calsafen_scheduledTill != null)
                            {
                                lo.SyncStatus = SyncStatusTypes.NEW_CALSAFEN;
                                Log.GetLog().Info("Nová v Raynetu", "SyncTasks");
                            }
                            else
                            {
                                lo.SyncStatus = SyncStatusTypes.CONFLICTED;
                                Log.GetLog().Info("Nejsou správně položky", "SyncTasks");
                            }
                        }
                        else
                        {
                            //neaktivní a ani nebyla
                            lo.SyncStatus = SyncStatusTypes.PASSED;
                            Log.GetLog().Info("Není aktivní", "SyncTasks");
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.GetLog().Error(e, "SyncTasks");
                }
                // Added outside the try block, so an activity whose classification threw still
                // goes into the list with whatever SyncStatus it already had.
                lo.Calsafen = true;
                nitems.Add(lo);
            }

            // Replaces only the task-type entries of the shared list. The appointment entries
            // written by SyncAppointments stay as they are.
            SyncAktivitaHelper.CalsafenAktivitaSeznam = SyncAktivitaHelper.CalsafenAktivitaSeznam.Where(sa => sa.outlookAktivitaType != OutlookAktivitaTypes.TASK).ToList();
            SyncAktivitaHelper.CalsafenAktivitaSeznam.AddRange(nitems);

            var raitems = SyncAktivitaHelper.CalsafenAktivitaSeznam.Where(sa => sa.outlookAktivitaType == OutlookAktivitaTypes.TASK).ToList();

            // From here on, only a failed Outlook update or create can turn the result back to
            // false.
            lastSyncFinished = true;

            //apply
            Log.GetLog().Info("Aplikace zjištěných změn úkolů", "SyncTasks");
            // PASSED and CONFLICTED entries fall through the switch without any action.
            foreach (var syncel in raitems)
            {
                Log.GetLog().Info($"Aplikuji změny pro Outlook typ: {syncel.outlookAktivitaType}; Calsafen typ: {syncel.calsafenAktivitaType}; status změny: {SyncAktivitaHelper.GetSyncStatusTypeName(syncel.SyncStatus)} Předmět: {syncel.calsafen_title}", "SyncTasks");
                try
                {
                    switch (syncel.SyncStatus)
                    {
                        // Tasks have a single CRM activity type, so one helper sends the update
                        // with both the new and the old version.
                        case SyncStatusTypes.CHANGED_OUTLOOK:
                            foreach (SyncAktivita riold in ritemsOld)
                            {
                                if (riold.calsafen_id == syncel.calsafen_id)
                                {
                                    //apply to calsafen
                                    CalsafenAktivitaUkolInsert upTask = SyncAktivitaHelper.CreateCalsafenTaskFromSyncAktivita(syncel);
                                    // The old version is the CRM entry that was put into ritemsOld
                                    // in the Outlook-wins branch.
                                    CalsafenAktivitaUkolInsert updatePreTask = SyncAktivitaHelper.CreateCalsafenTaskFromSyncAktivita(riold);
                                    CalsafenResponseResult upRrTask = await CalsafenAktivitaUkolHelper.UpdateInCalsafen(upTask, updatePreTask);
                                    break;
                                }
                            }
                            break;

                        case SyncStatusTypes.CHANGED_CALSAFEN:
                            foreach (SyncAktivita riold in ritemsOld)
                            {
                                if (riold.calsafen_id == syncel.calsafen_id)
                                {
                                    //apply to outlook
                                    if (!UpdateTaskInOutlook(syncel, riold))
                                        lastSyncFinished = false;
                                    break;
                                }
                            }
                            break;

                        case SyncStatusTypes.NEW_CALSAFEN:
                            // A failed create marks the task sync as unfinished, so LastSyncTime
                            // does not advance.
                            if (!AddTaskToOutlook(syncel))
                                lastSyncFinished = false;
                            break;

                        case SyncStatusTypes.NEW_OUTLOOK:
                            CalsafenAktivitaUkolInsert instTask = SyncAktivitaHelper.CreateCalsafenTaskFromSyncAktivita(syncel);
                            // The activity is created from the Outlook task's values through the
                            // task helper.
                            CalsafenResponseResult rrTask = await CalsafenAktivitaUkolHelper.AddToCalsafen(instTask);
                            // Linked to the task just created, as in SyncAppointments (else the
                            // entry, kept on in the list, created the task again on each timer run).
                            if (rrTask.HttpStatus == System.Net.HttpStatusCode.Created)
                            {
                                syncel.calsafen_id = CalsafenHttpClient.DeserializeJSON<CalsafenAktivitaUkolInsertResponse>(rrTask.Response).data.id;
                                syncel.calsafen_status = "SCHEDULED";
                                syncel.calsafen_rowInfocreatedAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                                TaskItem nti = GetTaskByEntryId(syncel.outlook_EntryId);
                                nti.UserProperties.Find("CalsafenId", System.Type.Missing).Value = syncel.calsafen_id;
                                nti.Save();
                            }
                            break;

                        case SyncStatusTypes.DELETED_CALSAFEN:
                            // Found by EntryId across all of TaskItems, then prefixed, silenced
                            // and unlinked. ClearTaskCalsafenFields saves it because save is true.
                            TaskItem ti = GetTaskByEntryId(syncel.outlook_EntryId);
                            ti.Subject = "[Odpojen z CalsaFen] " + ti.Subject;
                            ti.ReminderSet = false;
                            OutlookHelper.ClearTaskCalsafenFields(ti, true);  // uvolnění položky Outlooku od vazby na Calsafen
                            break;

                        case SyncStatusTypes.DELETED_OUTLOOK:
                            // Logged as deleted, then cancelled in the CRM. The activity is never
                            // deleted there.
                            Log.GetLog().LogDeleted(LastSyncTime, syncel);
                            //smazání je zakázáno
                            CalsafenAktivitaUkolInsert instTT = SyncAktivitaHelper.CreateCalsafenTaskFromSyncAktivita(syncel);
                            // The response does not affect the result of the task sync.
                            CalsafenResponseResult rrTT = await CalsafenAktivitaUkolHelper.CancelInCalsafen(instTT);
                            break;
                    }
                }
                catch (Exception e)
                {
                    Log.GetLog().Error(e, "SyncTasks");
                }
            }
            return lastSyncFinished;
        }
        /// <summary>
        /// Refreshes the stored company name on every linked, non-recurring appointment and task in
        /// the sync window. It returns false when text fields are turned off or the CRM data cannot
        /// be read, and true once both loops have run. Per-item errors are logged and do not change
        /// the result.
        /// </summary>
        internal async Task<bool> UpdateTextFieldsInOutlook()
        {
            Log.GetLog().Info("Start", "UpdateTextFieldsInOutlook");
                
            // Without text fields turned on, there is nothing to refresh.
            if(!OutlookAddInCalsafenConfig.ConfigInstance.SaveTextFieldsToOutlook)
            {
                Log.GetLog().Info("Není nastaveno SaveTextFieldsToOutlook - končím", "UpdateTextFieldsInOutlook");
                return false;
            }

            // The CRM objects are refreshed first so that company names resolve from current data;
            // the company list is read here when that check left it empty (AutoSyncCiselniky off,
            // where every name came out empty). If that fails, nothing in Outlook is touched.
            if (!await SyncAktivitaHelper.getInstance().CheckCalsafenObjects()
                || (CalsafenFirmaHelper.CalsafenFirmaSeznam.Count <= 0 && !await CalsafenFirmaHelper.GetCalsafenFirmaCollection()))
            {
                Log.GetLog().Warning("Chyba při čtení dat z Raynetu", "UpdateTextFieldsInOutlook");
                return false;
            }
            // The shared activity list itself is used here, so entries replaced by the last sync
            // are the ones matched.
            var raitems = SyncAktivitaHelper.CalsafenAktivitaSeznam;

            // Both reads happen inside the try block. A null result for either one just skips that
            // loop.
            List<object> oitems = null, oitems2 = null;
            bool retval = false;

            try
            {
                oitems = OutlookHelper.OutlookInstance.GetOutlookCalendarItems();
                oitems2 = OutlookHelper.OutlookInstance.GetOutlookTaskItems();

                if (oitems != null)
                {
                    foreach (object item in oitems)
                    {
                        if (item is AppointmentItem)
                        {
                            try
                            {
                                AppointmentItem ai = item as AppointmentItem;

                                Log.GetLog().Info("Událost: " + ai.Subject, "UpdateTextFieldsInOutlook");
                                // Recurring items are left alone, as in the sync.
                                if (ai.IsRecurring)
                                {
                                    Log.GetLog().Info("Ignoruji - Událost je opakovaná", "UpdateTextFieldsInOutlook");
                                    continue;
                                }

                                // Every activity is compared with this item, and the item's
                                // CalsafenId is read again on each pass. An item without the
                                // property gets -1, which is meant never to equal a CRM id.
                                foreach (SyncAktivita syncel in raitems)
                                {
                                    // The CRM id is read again for each activity. An item without
                                    // the property gets -1 and so matches no activity.
                                    UserProperty idup = ai.UserProperties.Find("CalsafenId", System.Type.Missing);
                                    long lidup = -1;
                                    if (idup != null)
                                    {
                                        lidup = idup.Value;
                                    }
                                    // Appointments are matched only against non-task activities,
                                    // and tasks only against TASK activities below. Each id
                                    // therefore updates one kind of item.
                                    if (syncel.calsafenAktivitaType != CalsafenAktivitaTypes.TASK && syncel.calsafen_id == lidup)
                                    {
                                        
                                        //ok - našel pro ID
                                        bool saveit = false;
                                        // The company name is written only when missing or
                                        // different, and the item is saved only then, so unchanged
                                        // items keep their modification time.
                                        UserProperty up = ai.UserProperties.Find("CalsafenCompanyName", System.Type.Missing);
                                        // A null company id gives a null name. Otherwise
                                        // CalsafenFirmaHelper builds the full name from the
                                        // company list loaded above.
                                        string newcomp = syncel.calsafen_company == null ? null : CalsafenFirmaHelper.GetItemFullName((long)syncel.calsafen_company);
                                        if (up != null)
                                        {
                                            if (ai.UserProperties.Find("CalsafenCompanyName", System.Type.Missing).Value !=
                                                newcomp)
                                            {
                                                ai.UserProperties.Find("CalsafenCompanyName", System.Type.Missing).Value = newcomp;
                                                saveit = true;
                                            }
                                        }
                                        else
                                        {
                                            up = ai.UserProperties.Add("CalsafenCompanyName", OlUserPropertyType.olText, true, System.Type.Missing);
                                            up.Value = newcomp;
                                            saveit = true;
                                        }
                                        if (saveit)
                                        {
                                            ai.Save();
                                        }
                                                                        
                                    }
                                }

                            }
                            catch (Exception e)
                            {
                                Log.GetLog().Error(e, "UpdateTextFieldsInOutlook");
                            }
                        }

                    }
                }

                if (oitems2 != null)
                {
                    foreach (object item in oitems2)
                    {
                        if (item is TaskItem)
                        {
                            try
                            {
                                TaskItem ti = item as TaskItem;

                                Log.GetLog().Info("Úkol: " + ti.Subject, "UpdateTextFieldsInOutlook");
                                if (ti.IsRecurring)
                                {
                                    Log.GetLog().Info("Ignoruji - Úkol je opakovaný", "UpdateTextFieldsInOutlook");
                                    continue;
                                }

                                foreach (SyncAktivita syncel in raitems)
                                {
                                    // Same per-activity id read as for appointments, with -1 for
                                    // tasks that have no id.
                                    UserProperty idup = ti.UserProperties.Find("CalsafenId", System.Type.Missing);
                                    long lidup = -1;
                                    if (idup != null)
                                    {
                                        lidup = idup.Value;
                                    }
                                    // Only TASK activities with the same id update a task.
                                    if (syncel.calsafenAktivitaType == CalsafenAktivitaTypes.TASK && syncel.calsafen_id == lidup)
                                    {

                                        //ok - našel pro ID
                                        bool saveit = false;
                                        UserProperty up = ti.UserProperties.Find("CalsafenCompanyName", System.Type.Missing);
                                        string newcomp = syncel.calsafen_company == null ? null : CalsafenFirmaHelper.GetItemFullName((long)syncel.calsafen_company);
                                        if (up != null)
                                        {
                                            if (ti.UserProperties.Find("CalsafenCompanyName", System.Type.Missing).Value !=
                                                newcomp)
                                            {
                                                ti.UserProperties.Find("CalsafenCompanyName", System.Type.Missing).Value = newcomp;
                                                saveit = true;
                                            }
                                        }
                                        else
                                        {
                                            up = ti.UserProperties.Add("CalsafenCompanyName", OlUserPropertyType.olText, true, System.Type.Missing);
                                            up.Value = newcomp;
                                            saveit = true;
                                        }
                                        if (saveit)
                                        {
                                            ti.Save();
                                        }

                                    }
                                }

                            }
                            catch (Exception e)
                            {
                                Log.GetLog().Error(e, "UpdateTextFieldsInOutlook");
                            }
                        }
                    }
                }

                // Reached only when neither loop threw outside its per-item try block.
                retval = true;
            }
            catch (Exception e)
            {
                // Failures in the range reads or in the outer loops are logged, and the method
                // returns false.
                Log.GetLog().Error(e, "UpdateTextFieldsInOutlook");
            }
            return retval;

        }

    }
}
