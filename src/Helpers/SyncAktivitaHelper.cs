/*
 * Keeps a shared static list of SyncAktivita records built from activities read from the remote
 * side, and converts Outlook appointments and tasks to that record and the record to the insert
 * and update payloads sent back. A single lazily created instance owns a threading timer. Its
 * callback, guarded by an interlocked busy flag, runs CheckCalsafenObjects. That refreshes the
 * code lists (business cases, companies, contacts) when AutoSyncCiselniky is set, then either
 * reloads every activity or asks the per-type helpers for changes, and only on success hands over
 * to OutlookHelper.SyncAll. The Outlook converters read user properties such as CalsafenId and
 * CalsafenOwnerId, and they turn -1 in the id properties into 0.
 */
using Microsoft.Office.Interop.Outlook;
using OutlookAddInCalsafen.Classes;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using static OutlookAddInCalsafen.Classes.OutlookAddInCalsafenConfig;
using static OutlookAddInCalsafen.Helpers.CalsafenAktivitaUdalostHelper;
using static OutlookAddInCalsafen.Helpers.CalsafenAktivitaTelefonatHelper;
using static OutlookAddInCalsafen.Helpers.CalsafenAktivitaUkolHelper;
using static OutlookAddInCalsafen.Helpers.CalsafenAktivitaMeetingHelper;
using System.Text.RegularExpressions;

namespace OutlookAddInCalsafen.Helpers
{
    /// <summary>
    /// The constructor is private, so the only instance comes from getInstance. The instance holds
    /// just the timer and its busy flag; the activity list and all conversion helpers are static
    /// and need no instance.
    /// </summary>
    public class SyncAktivitaHelper
    {

        /// <summary>
        /// Datum pro null
        /// </summary>
        public static readonly DateTime DateNull = new DateTime(4501, 1, 1, 0, 0, 0);
        /// <summary>
        /// Filled by GetCalsafenAktivitaCollection and trimmed by cropCalsafenActivitaSeznam.
        /// CheckCalsafenObjects uses its Count: an empty list forces a full reload instead of an
        /// incremental one. The list is public and has no lock around it.
        /// </summary>
        public static List<SyncAktivita> CalsafenAktivitaSeznam = new List<SyncAktivita>();

        /// <summary>
        /// Set once by getInstance and never cleared, so the timer created in the constructor lives
        /// as long as the add-in.
        /// </summary>
        private static SyncAktivitaHelper _instance;
        /// <summary>
        /// Always assigned in the constructor, even when automatic sync is off, so
        /// ChangeRefreshPeriod can call Change on it without a null check.
        /// </summary>
        private System.Threading.Timer _checkCalsafenTimer;
        /// <summary>
        /// 0 means idle and 1 means a timer run is in progress. CheckCalsafenTimerCallback sets it
        /// with Interlocked.Exchange and sets it back to 0 in its finally block.
        /// </summary>
        private int _timerWorking = 0;

        /// <summary>
        /// Returns the enum member's own name for each known status. Any other value, such as an
        /// int cast to SyncStatusTypes, gives "NOT_DEFINED".
        /// </summary>
        public static string GetSyncStatusTypeName(SyncStatusTypes status)
        {
            switch (status)
            {

                case SyncStatusTypes.UNKNOWN: return "UNKNOWN";
                case SyncStatusTypes.NEW_OUTLOOK: return "NEW_OUTLOOK";
                case SyncStatusTypes.NEW_CALSAFEN: return "NEW_CALSAFEN";
                case SyncStatusTypes.CHANGED_OUTLOOK: return "CHANGED_OUTLOOK";
                case SyncStatusTypes.CHANGED_CALSAFEN: return "CHANGED_CALSAFEN";
                case SyncStatusTypes.DELETED_OUTLOOK: return "DELETED_OUTLOOK";
                case SyncStatusTypes.DELETED_CALSAFEN: return "DELETED_CALSAFEN";
                case SyncStatusTypes.CONFLICTED: return "CONFLICTED";
                case SyncStatusTypes.PASSED: return "PASSED";

                default: return "NOT_DEFINED";
            }
        }

        /// <summary>
        /// Same pattern as GetSyncStatusTypeName. Values outside the five listed members fall to
        /// "NOT_DEFINED".
        /// </summary>
        public static string GetOutlookAktivitaTypeName(OutlookAktivitaTypes type)
        {
            switch (type)
            {

                case OutlookAktivitaTypes.UNKNOWN: return "UNKNOWN";
                case OutlookAktivitaTypes.APPOINTMENT: return "APPOINTMENT";
                case OutlookAktivitaTypes.MEETING: return "MEETING";
                case OutlookAktivitaTypes.TASK: return "TASK";
                case OutlookAktivitaTypes.MAIL: return "MAIL";

                default: return "NOT_DEFINED";
            }
        }


        /// <summary>
        /// Same pattern again. Any value other than the seven listed members gives "NOT_DEFINED".
        /// </summary>
        public static string GetCalsafenAktivitaTypeName(CalsafenAktivitaTypes type)
        {
            switch (type)
            {

                case CalsafenAktivitaTypes.UNKNOWN: return "UNKNOWN";
                case CalsafenAktivitaTypes.EVENT: return "EVENT";
                case CalsafenAktivitaTypes.MEETING: return "MEETING";
                case CalsafenAktivitaTypes.TASK: return "TASK";
                case CalsafenAktivitaTypes.PHONECALL: return "PHONECALL";
                case CalsafenAktivitaTypes.EMAIL: return "EMAIL";
                case CalsafenAktivitaTypes.LETTER: return "LETTER";

                default: return "NOT_DEFINED";
            }
        }

        /// <summary>
        /// Only EVENT, MEETING and PHONECALL are offered, with labels from the resource strings;
        /// TASK, EMAIL and LETTER never appear. With firstEmpty the UNKNOWN entry with an empty
        /// label sits at index 0, so every other entry moves down one position.
        /// </summary>
        public static List<ActivityTypeItem> GetListActivityTypesForComboBox(bool firstEmpty = false)
        {
            List<ActivityTypeItem> result = new List<ActivityTypeItem>();
            if (firstEmpty) { result.Add(new ActivityTypeItem(CalsafenAktivitaTypes.UNKNOWN, "")); }
            result.Add(new ActivityTypeItem(CalsafenAktivitaTypes.EVENT, Properties.Strings.typeActivityEvent));
            result.Add(new ActivityTypeItem(CalsafenAktivitaTypes.MEETING, Properties.Strings.typeActivityMeeting));
            result.Add(new ActivityTypeItem(CalsafenAktivitaTypes.PHONECALL, Properties.Strings.typeActivityPhoneCall));

            return result;
        }

        /// <summary>
        /// cropCalsafenActivitaSeznam
        /// </summary>
        public static void cropCalsafenActivitaSeznam()
        {
            OutlookAddInCalsafenConfig config = ConfigInstance;
            // The cutoff lies SyncDaysBefore days before the last sync time. Example: with
            // SyncDaysBefore = 7 and LastSyncTime at 12:00 on some day, items that ended before
            // 12:00 seven days earlier are dropped. Time of day is kept, not rounded to midnight.
            DateTime removeOldEventsToDateTime = config.LastSyncTime.AddDays(-1 * config.SyncDaysBefore);
            // Convert.ToDateTime turns a null value into DateTime.MinValue, so items with no
            // scheduledTill always fall before the cutoff and are removed. A non-date string
            // throws FormatException out of RemoveAll.
            CalsafenAktivitaSeznam.RemoveAll(x => Convert.ToDateTime(x.calsafen_scheduledTill) < removeOldEventsToDateTime);

        }

        /// <summary>
        /// Získání všech aktivit z Calsafen
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> GetCalsafenAktivitaCollection()
        {
            Log.GetLog().Info("Startuji úplné načtení aktivit z Calsafen");

            bool status = true;
            OutlookAddInCalsafenConfig config = ConfigInstance;
            // If the connection cannot be made, the method returns false before the list is
            // cleared, so the earlier contents stay in place.
            if (!config.ValidCalsafenConnect)
            {
                var res = await config.CalsafenConnect(false);
                if (!res) return false;
            }
            // The list is cleared before the first await. Readers of CalsafenAktivitaSeznam can
            // therefore see it empty or partly filled while the four fetches are still running.
            CalsafenAktivitaSeznam.Clear();
            try
            {
                // The four collections are awaited one after another in a fixed order: events,
                // phone calls, tasks, meetings. A null result marks the read as failed, but the
                // later types are still fetched and appended.
                List<SyncAktivita> udalosti = await GetCalsafenAktivitaUdalostCollection();
                if (udalosti != null)
                {
                    CalsafenAktivitaSeznam.AddRange(udalosti);
                    // A failed fetch of any type makes the result false. Any exception discards the
                    // whole result and returns false, but the items already added stay in the list.
                    Log.GetLog().Info($"GetCalsafenAktivitaUdalostCollection - načteno: {udalosti.Count}");
                }
                else
                {
                    status = false;
                    Log.GetLog().Info($"GetCalsafenAktivitaUdalostCollection - žádná data");
                }
                List<SyncAktivita> telefonaty = await GetCalsafenAktivitaTelefonatCollection();
                if (telefonaty != null)
                {
                    CalsafenAktivitaSeznam.AddRange(telefonaty);
                    Log.GetLog().Info($"GetCalsafenAktivitaTelefonatCollection - načteno: {telefonaty.Count}");
                }
                else
                {
                    status = false;
                    Log.GetLog().Info($"GetCalsafenAktivitaTelefonatCollection - žádná data");
                }
                List<SyncAktivita> ukoly = await GetCalsafenAktivitaUkolCollection();
                if (ukoly != null)
                {
                    CalsafenAktivitaSeznam.AddRange(ukoly);
                    Log.GetLog().Info($"GetCalsafenAktivitaUkolCollection - načteno: {ukoly.Count}");
                }
                else
                {
                    status = false;
                    Log.GetLog().Info($"GetCalsafenAktivitaUkolCollection - žádná data");
                }
                List<SyncAktivita> schuzky = await GetCalsafenAktivitaMeetingCollection();
                if (schuzky != null)
                {
                    CalsafenAktivitaSeznam.AddRange(schuzky);
                    Log.GetLog().Info($"GetCalsafenAktivitaMeetingCollection - načteno: {schuzky.Count}");
                }
                else
                {
                    status = false;
                    Log.GetLog().Info($"GetCalsafenAktivitaMeetingCollection - žádná data");
                }
                // The full-read time is stamped only when every collection was read.
                // CheckCalsafenObjects uses this timestamp to decide whether the next pass reloads
                // everything.
                if (status)
                    ConfigInstance.LastFullReadFromCalsafen = DateTime.Now;
                // True only when all four fetches returned lists, even empty ones. False still
                // leaves whatever the successful fetches appended.
                return status;
            }
            catch (System.Exception e)
            {
                Log.GetLog().Error(e);
                return false;
            }
        }

        /// <summary>
        /// GetPriorityFromImportance
        /// </summary>
        /// <param name="importance"></param>
        /// <returns></returns>
        public static string GetPriorityFromImportance(OlImportance importance)
        {
            // Low gives "MINOR", High gives "CRITICAL", and Normal or any other value gives
            // "DEFAULT". GetImportanceFromPriority reverses this, so all three levels survive a
            // round trip.
            switch (importance)
            {
                case OlImportance.olImportanceLow: return "MINOR";
                case OlImportance.olImportanceHigh: return "CRITICAL";
                default: return "DEFAULT";
            }
        }

        /// <summary>
        /// GetImportanceFromPriority
        /// </summary>
        /// <param name="pri"></param>
        /// <returns></returns>
        public static OlImportance GetImportanceFromPriority(string pri)
        {
            // A switch on a null string takes the default branch, so null, "DEFAULT" and any
            // unknown text all become normal importance.
            switch (pri)
            {
                case "MINOR": return OlImportance.olImportanceLow;
                case "CRITICAL": return OlImportance.olImportanceHigh;
                default: return OlImportance.olImportanceNormal;
            }
        }

        /// <summary>
        /// SafeEquals
        /// </summary>
        /// <param name="str1"></param>
        /// <param name="str2"></param>
        /// <returns></returns>
        public static bool SafeEquals(string str1, string str2)
        {
            // Tabs, line feeds and carriage returns are removed anywhere in the text, not just at
            // the ends; spaces stay. Example: "a\r\nb" equals "ab", and null equals "". The
            // comparison that follows is ordinal and case-sensitive.
            string cleaned1 = string.IsNullOrEmpty(str1) ? "" : Regex.Replace(str1, @"\t|\n|\r", "");
            string cleaned2 = string.IsNullOrEmpty(str2) ? "" : Regex.Replace(str2, @"\t|\n|\r", "");

            return cleaned1.Equals(cleaned2);
        }

        /// <summary>
        /// SafeEquals
        /// </summary>
        /// <param name="ln1"></param>
        /// <param name="ln2"></param>
        /// <returns></returns>
        public static bool SafeEquals(long? ln1, long? ln2)
        {
            // A missing value counts as 0, so null and 0 compare equal. This matches the
            // converters, which store 0 for "no company", "no business case" and "no person".
            long value1 = ln1.HasValue ? (long)ln1 : 0;
            long value2 = ln2.HasValue ? (long)ln2 : 0;

            return value1.Equals(value2);
        }

        /// <summary>
        /// Rozpozná typ aktivity AppointmentItem
        /// </summary>
        /// <param name="ai"></param>
        /// <returns></returns>
        public static CalsafenAktivitaTypes GetAppointmentType(AppointmentItem ai)
        {
            // A stored CalsafenType user property takes precedence. Only when it is absent does the
            // Outlook meeting status decide between MEETING and UNKNOWN.
            UserProperty up = ai.UserProperties.Find("CalsafenType", Type.Missing);
            if (up != null)
            {
                // The stored value is cast straight to the enum, so it must hold a numeric value
                // that matches CalsafenAktivitaTypes.
                return (CalsafenAktivitaTypes)up.Value;
            }
            else
            {
                if (ai.MeetingStatus == OlMeetingStatus.olMeeting)
                {
                    return CalsafenAktivitaTypes.MEETING;
                }
                else
                {
                    return CalsafenAktivitaTypes.UNKNOWN;
                }
            }
        }




        /// <summary>
        /// CreateSyncAktivitaFromCalsafenEvent
        /// </summary>
        /// <param name="ritem"></param>
        /// <returns></returns>
        public static SyncAktivita CreateSyncAktivitaFromCalsafenEvent(CalsafenAktivitaUdalostGet ritem)
        {
            Log.GetLog().Info("Start");

            SyncAktivita sa = new SyncAktivita();

            return sa;
        }

        /// <summary>
        /// CreateSyncAktivitaFromCalsafenMeeting
        /// </summary>
        /// <param name="ritem"></param>
        /// <returns></returns>
        public static SyncAktivita CreateSyncAktivitaFromCalsafenMeeting(CalsafenAktivitaMeetingGet ritem)
        {
            Log.GetLog().Info("Start");

            SyncAktivita sa = new SyncAktivita();

            return sa;
        }

        /// <summary>
        /// CreateSyncAktivitaFromCalsafenPhonecall
        /// </summary>
        /// <param name="ritem"></param>
        /// <returns></returns>
        public static SyncAktivita CreateSyncAktivitaFromCalsafenPhonecall(CalsafenAktivitaTelefonatGet ritem)
        {
            Log.GetLog().Info("Start");

            SyncAktivita sa = new SyncAktivita();

            return sa;
        }

        /// <summary>
        /// CreateSyncAktivitaFromCalsafenTask
        /// </summary>
        /// <param name="ritem"></param>
        /// <returns></returns>
        public static SyncAktivita CreateSyncAktivitaFromCalsafenTask(CalsafenAktivitaUkolGet ritem)
        {
            // Builds a record that exists only on the remote side: Calsafen is true and Outlook
            // false, and both type fields are TASK.
            Log.GetLog().Info("Start");

            SyncAktivita sa = new SyncAktivita();
            sa.calsafenAktivitaType = CalsafenAktivitaTypes.TASK;
            sa.outlookAktivitaType = OutlookAktivitaTypes.TASK;
            sa.Calsafen = true;
            sa.Outlook = false;

            sa.calsafen_id = ritem.id;
            sa.calsafen_title = ritem.title;
            sa.calsafen_priority = ritem.priority;
            sa.calsafen_personal = ritem.personal;
            // Owner
            sa.calsafen_owner = 0;
            long ownerId = ConfigInstance.CalsaFenOwnerId;
            // Takes the person of the first participant flagged as owner and stops there. If no
            // participant is flagged, or the flagged one has no person, the owner stays 0.
            // ritem.participants must not be null, since the foreach walks it directly.
            foreach (CalsafenAktivitaUkolGet_Participant rp in ritem.participants)
            {
                if (rp.owner)
                {
                    sa.calsafen_owner = rp.person.GetValueOrDefault();
                    break;
                }
            }
            // A missing nested company, business case or person object is stored as 0, the same
            // "none" value that SafeEquals(long?, long?) treats as equal to null.
            sa.calsafen_company = ritem.company == null ? 0 : ritem.company.id;
            sa.calsafen_businessCase = ritem.businessCase == null ? 0 : ritem.businessCase.id;
            sa.calsafen_person = ritem.person == null ? 0 : ritem.person.id;
            sa.calsafen_deadline = ritem.deadline;
            // scheduledTill falls back to the deadline. scheduledFrom falls back to the raw
            // ritem.scheduledTill, not to the value chosen just above. Example: with scheduledFrom
            // and scheduledTill both null and a deadline set, scheduledTill gets the deadline and
            // scheduledFrom stays null.
            sa.calsafen_scheduledTill = ritem.scheduledTill != null ? ritem.scheduledTill : ritem.deadline;
            sa.calsafen_scheduledFrom = ritem.scheduledFrom != null ? ritem.scheduledFrom : ritem.scheduledTill;
            sa.calsafen_description = ritem.description;
            sa.calsafen_solution = ritem.solution;
            sa.calsafen_status = ritem.status;

            sa.calsafen_rowInfocreatedAt = ritem.rowInfocreatedAt;
            sa.calsafen_rowInfoupdatedAt = ritem.rowInfoupdatedAt;

            return sa;
        }

        /// <summary>
        /// CreateSyncAktivitaFromOutlookAppointment
        /// </summary>
        /// <param name="ai"></param>
        /// <returns></returns>
        public static SyncAktivita CreateSyncAktivitaFromOutlookAppointment(AppointmentItem ai)
        {
            Log.GetLog().Info("Start");

            OutlookAddInCalsafenConfig config = ConfigInstance;

            SyncAktivita sa = new SyncAktivita();
            sa.outlook_Categories = ai.Categories;
            // Times are stored as "yyyy-MM-dd HH:mm" strings, so seconds are dropped: a change at
            // 14:05:59 is recorded as 14:05.
            sa.outlook_CreationTime = ai.CreationTime.ToString("yyyy-MM-dd HH:mm");
            sa.outlook_LastModificationTime = ai.LastModificationTime.ToString("yyyy-MM-dd HH:mm");
            sa.calsafen_title = ai.Subject;
            sa.calsafen_description = ai.Body;
            // Only real dates are copied. When Start or End equals DateNull, the matching
            // scheduled field keeps its default.
            if (ai.Start != DateNull)
            {
                sa.calsafen_scheduledFrom = ai.Start.ToString("yyyy-MM-dd HH:mm");
            }

            if (ai.End != DateNull)
            {
                sa.calsafen_scheduledTill = ai.End.ToString("yyyy-MM-dd HH:mm");
            }


            sa.outlook_EntryId = ai.EntryID;
            sa.outlook_GlobalAppointmentID = ai.GlobalAppointmentID;

            sa.calsafen_priority = GetPriorityFromImportance(ai.Importance);
            // Any sensitivity other than normal (personal, private or confidential) marks the
            // activity as personal. When mapped back, the distinction between those three levels
            // is lost.
            sa.calsafen_personal = (ai.Sensitivity != OlSensitivity.olNormal ? true : false);
            sa.calsafen_meetingPlace = ai.Location;
            sa.Outlook = true;

            // CALSAFEN info   
            UserProperty up = ai.UserProperties.Find("Calsafen", Type.Missing);
            if (up != null)
            {
                sa.Calsafen = up.Value;
            }

            up = ai.UserProperties.Find("CalsafenId", Type.Missing);
            if (up != null)
            {
                sa.calsafen_id = up.Value;
            }

            up = ai.UserProperties.Find("CalsafenBusinessCase", Type.Missing);
            if (up != null)
            {
                // -1 stored in the Outlook property means "none" and becomes 0. The comparison
                // runs on up.Value, so the property must hold a number.
                sa.calsafen_businessCase = (up.Value == -1 ? 0 : up.Value);
            }

            up = ai.UserProperties.Find("CalsafenCompany", Type.Missing);
            if (up != null)
            {
                sa.calsafen_company = (up.Value == -1 ? 0 : up.Value);
            }

            // This default differs from GetAppointmentType. There, a missing property gives
            // MEETING or UNKNOWN; here it always gives EVENT. The Outlook-side type is set
            // separately from MeetingStatus, so a meeting with no property becomes an EVENT record
            // whose outlookAktivitaType is MEETING.
            up = ai.UserProperties.Find("CalsafenType", Type.Missing);
            if (up != null)
            {
                sa.calsafenAktivitaType = (CalsafenAktivitaTypes)up.Value;
            }
            else
            {
                sa.calsafenAktivitaType = CalsafenAktivitaTypes.EVENT;
            }


            if (ai.MeetingStatus == OlMeetingStatus.olMeeting)
            {
                sa.outlookAktivitaType = OutlookAktivitaTypes.MEETING;
            }
            else
            {
                sa.outlookAktivitaType = OutlookAktivitaTypes.APPOINTMENT;
            }


            // Items without a stored owner are credited to the owner id from the configuration.
            up = ai.UserProperties.Find("CalsafenOwnerId", Type.Missing);
            if (up != null)
            {
                sa.calsafen_owner = up.Value;
            }
            else
            {
                sa.calsafen_owner = config.CalsaFenOwnerId;
            }

            up = ai.UserProperties.Find("CalsafenPersonId", Type.Missing);
            if (up != null)
            {
                sa.calsafen_person = (up.Value == -1 ? 0 : up.Value);
            }

            return sa;
        }
  
        /// <summary>
        /// CreateSyncAktivitaFromOutlookTask
        /// </summary>
        /// <param name="ti"></param>
        /// <returns></returns>
        public static SyncAktivita CreateSyncAktivitaFromOutlookTask(TaskItem ti)
        {
            Log.GetLog().Info("Start");

            OutlookAddInCalsafenConfig config = ConfigInstance;

            SyncAktivita sa = new SyncAktivita();
            sa.outlookAktivitaType = OutlookAktivitaTypes.TASK;
            sa.outlook_Categories = ti.Categories;
            sa.outlook_CreationTime = ti.CreationTime.ToString("yyyy-MM-dd HH:mm");
            sa.outlook_LastModificationTime = ti.LastModificationTime.ToString("yyyy-MM-dd HH:mm");
            sa.calsafen_title = ti.Subject;
            sa.calsafen_description = ti.Body;
            // A date stored in the user property takes precedence over the task's StartDate.
            // up.Value.ToString with a format string only works when the property holds a
            // DateTime.
            UserProperty up = ti.UserProperties.Find("CalsafenScheduledFrom", Type.Missing);
            if (up != null)
            {
                sa.calsafen_scheduledFrom = up.Value.ToString("yyyy-MM-dd HH:mm");
            }
            else
            {
                if (ti.StartDate != DateNull)
                {
                    sa.calsafen_scheduledFrom = ti.StartDate.ToString("yyyy-MM-dd HH:mm");
                }
            }

            // Same precedence for the end: CalsafenScheduledTill first, then DueDate when it is
            // not DateNull, otherwise left unset.
            up = ti.UserProperties.Find("CalsafenScheduledTill", Type.Missing);
            if (up != null)
            {
                sa.calsafen_scheduledTill = up.Value.ToString("yyyy-MM-dd HH:mm");
            }
            else
            {
                if (ti.DueDate != DateNull)
                {
                    sa.calsafen_scheduledTill = ti.DueDate.ToString("yyyy-MM-dd HH:mm");
                }
            }

            // The deadline falls back to the scheduledTill just resolved, giving the chain
            // CalsafenDeadline, then CalsafenScheduledTill, then DueDate, then unset.
            up = ti.UserProperties.Find("CalsafenDeadline", Type.Missing);
            if (up != null)
            {
                sa.calsafen_deadline = up.Value.ToString("yyyy-MM-dd HH:mm");
            }
            else
            {
                sa.calsafen_deadline = sa.calsafen_scheduledTill;
            }


            // Tasks have no GlobalAppointmentID or location, so outlook_GlobalAppointmentID and
            // calsafen_meetingPlace stay at their defaults.
            sa.outlook_EntryId = ti.EntryID;

            sa.calsafen_priority = GetPriorityFromImportance(ti.Importance);
            sa.calsafen_personal = (ti.Sensitivity != OlSensitivity.olNormal ? true : false);
            sa.Outlook = true;

            // CALSAFEN info   
            up = ti.UserProperties.Find("Calsafen", Type.Missing);
            if (up != null)
            {
                sa.Calsafen = up.Value;
            }

            up = ti.UserProperties.Find("CalsafenId", Type.Missing);
            if (up != null)
            {
                sa.calsafen_id = up.Value;
            }

            up = ti.UserProperties.Find("CalsafenBusinessCase", Type.Missing);
            if (up != null)
            {
                sa.calsafen_businessCase = (up.Value == -1 ? 0 : up.Value);
            }

            up = ti.UserProperties.Find("CalsafenCompany", Type.Missing);
            if (up != null)
            {
                sa.calsafen_company = (up.Value == -1 ? 0 : up.Value);
            }

            // Only the presence of CalsafenType matters here: any stored value yields TASK.
            // Without the property, calsafenAktivitaType keeps the SyncAktivita default.
            up = ti.UserProperties.Find("CalsafenType", Type.Missing);
            if (up != null)
            {
                sa.calsafenAktivitaType = CalsafenAktivitaTypes.TASK;
            }

            // The resolver always equals the owner: either the stored CalsafenOwnerId or the
            // configured owner id.
            up = ti.UserProperties.Find("CalsafenOwnerId", Type.Missing);
            if (up != null)
            {
                sa.calsafen_owner = up.Value;
                sa.calsafen_resolver = up.Value;
            }
            else
            {
                sa.calsafen_owner = config.CalsaFenOwnerId;
                sa.calsafen_resolver = sa.calsafen_owner;
            }

            up = ti.UserProperties.Find("CalsafenPersonId", Type.Missing);
            if (up != null)
            {
                sa.calsafen_person = (up.Value == -1 ? 0 : up.Value);
            }

            return sa;
        }
       

        /// <summary>
        /// CreateCalsafenEventInsertFromSyncAktivita
        /// </summary>
        /// <param name="sa"></param>
        /// <returns></returns>
        public static CalsafenAktivitaUdalostInsert CreateCalsafenEventInsertFromSyncAktivita(SyncAktivita sa)
        {
            Log.GetLog().Info("Start");

            // The object initializer is wrapped in try/catch. Any exception from it is logged and
            // the method returns null, so callers must handle a null payload. The event insert
            // carries person but no meetingPlace.
            try
            {
                CalsafenAktivitaUdalostInsert result = new CalsafenAktivitaUdalostInsert()
                {
                    id = sa.calsafen_id,
                    owner = sa.calsafen_owner,
                    title = sa.calsafen_title,
                    description = sa.calsafen_description,
                    priority = sa.calsafen_priority,
                    scheduledFrom = sa.calsafen_scheduledFrom,
                    scheduledTill = sa.calsafen_scheduledTill,
                    businessCase = sa.calsafen_businessCase,
                    company = sa.calsafen_company,
                    person = sa.calsafen_person
                };
                return result;
            }
            catch (System.Exception e)
            {
                Log.GetLog().Error(e);
            }
            return null;
        }

        /// <summary>
        /// CreateCalsafenEventUpdateFromSyncAktivita
        /// </summary>
        /// <param name="sa"></param>
        /// <returns></returns>
        public static CalsafenAktivitaUdalostUpdate CreateCalsafenEventUpdateFromSyncAktivita(SyncAktivita sa)
        {
            Log.GetLog().Info("Start");

            try
            {
                // Unlike the insert payload, the update carries meetingPlace but not person.
                CalsafenAktivitaUdalostUpdate result = new CalsafenAktivitaUdalostUpdate()
                {
                    id = sa.calsafen_id,
                    owner = sa.calsafen_owner,
                    title = sa.calsafen_title,
                    description = sa.calsafen_description,
                    priority = sa.calsafen_priority,
                    scheduledFrom = sa.calsafen_scheduledFrom,
                    scheduledTill = sa.calsafen_scheduledTill,
                    businessCase = sa.calsafen_businessCase,
                    company = sa.calsafen_company,
                    meetingPlace = sa.calsafen_meetingPlace
                };
                return result;
            }
            catch (System.Exception e)
            {
                Log.GetLog().Error(e);
            }
            return null;
        }

        /// <summary>
        /// CreateCalsafenTaskFromSyncAktivita
        /// </summary>
        /// <param name="sa"></param>
        /// <returns></returns>
        public static CalsafenAktivitaUkolInsert CreateCalsafenTaskFromSyncAktivita(SyncAktivita sa)
        {
            Log.GetLog().Info("Start");

            try
            {
                // resolver is filled from calsafen_owner. CreateSyncAktivitaFromOutlookTask sets
                // calsafen_resolver to that same value, so for records built there the two agree.
                // This is the only payload that carries a deadline.
                CalsafenAktivitaUkolInsert result = new CalsafenAktivitaUkolInsert()
                {
                    id = sa.calsafen_id,
                    owner = sa.calsafen_owner,
                    resolver = sa.calsafen_owner,
                    title = sa.calsafen_title,
                    description = sa.calsafen_description,
                    priority = sa.calsafen_priority,
                    scheduledFrom = sa.calsafen_scheduledFrom,
                    scheduledTill = sa.calsafen_scheduledTill,
                    deadline = sa.calsafen_deadline,
                    businessCase = sa.calsafen_businessCase,
                    company = sa.calsafen_company
                };
                return result;
            }
            catch (System.Exception e)
            {
                Log.GetLog().Error(e);
            }
            return null;
        }

        /// <summary>
        /// CreateCalsafenPhonecallFromSyncAktivita
        /// </summary>
        /// <param name="sa"></param>
        /// <returns></returns>
        public static CalsafenAktivitaTelefonatInsert CreateCalsafenPhonecallFromSyncAktivita(SyncAktivita sa)
        {
            Log.GetLog().Info("Start");

            try
            {
                // Drops everything up to and including the first "} " in the title. Example: "{X}
                // Call back" gives "Call back", and a title with no "} " is kept whole. A null
                // title makes IndexOf throw, which the catch turns into a null result.
                int titleStart = sa.calsafen_title.IndexOf("} ");
                CalsafenAktivitaTelefonatInsert result = new CalsafenAktivitaTelefonatInsert()
                {
                    id = sa.calsafen_id,
                    owner = sa.calsafen_owner,
                    title = titleStart >= 0 ? sa.calsafen_title.Substring(titleStart + 2) : sa.calsafen_title,
                    description = sa.calsafen_description,
                    priority = sa.calsafen_priority,
                    scheduledFrom = sa.calsafen_scheduledFrom,
                    scheduledTill = sa.calsafen_scheduledTill,
                    businessCase = sa.calsafen_businessCase,
                    company = sa.calsafen_company
                };
                return result;
            }
            catch (System.Exception e)
            {
                Log.GetLog().Error(e);
            }
            return null;
        }

        /// <summary>
        /// CreateCalsafenMeetingInsertFromSyncAktivita
        /// </summary>
        /// <param name="sa"></param>
        /// <returns></returns>
        public static CalsafenAktivitaMeetingInsert CreateCalsafenMeetingInsertFromSyncAktivita(SyncAktivita sa)
        {
            Log.GetLog().Info("Start");

            try
            {
                // The meeting insert has no meetingPlace; only
                // CreateCalsafenMeetingUpdateFromSyncAktivita sends it.
                CalsafenAktivitaMeetingInsert result = new CalsafenAktivitaMeetingInsert()
                {
                    id = sa.calsafen_id,
                    owner = sa.calsafen_owner,
                    title = sa.calsafen_title,
                    description = sa.calsafen_description,
                    priority = sa.calsafen_priority,
                    scheduledFrom = sa.calsafen_scheduledFrom,
                    scheduledTill = sa.calsafen_scheduledTill,
                    businessCase = sa.calsafen_businessCase,
                    company = sa.calsafen_company
                };
                return result;
            }
            catch (System.Exception e)
            {
                Log.GetLog().Error(e);
            }
            return null;
        }

        /// <summary>
        /// CreateCalsafenMeetingUpdateFromSyncAktivita
        /// </summary>
        /// <param name="sa"></param>
        /// <returns></returns>
        public static CalsafenAktivitaMeetingUpdate CreateCalsafenMeetingUpdateFromSyncAktivita(SyncAktivita sa)
        {
            Log.GetLog().Info("Start");

            try
            {
                CalsafenAktivitaMeetingUpdate result = new CalsafenAktivitaMeetingUpdate()
                {
                    id = sa.calsafen_id,
                    owner = sa.calsafen_owner,
                    title = sa.calsafen_title,
                    description = sa.calsafen_description,
                    priority = sa.calsafen_priority,
                    scheduledFrom = sa.calsafen_scheduledFrom,
                    scheduledTill = sa.calsafen_scheduledTill,
                    businessCase = sa.calsafen_businessCase,
                    company = sa.calsafen_company,
                    meetingPlace = sa.calsafen_meetingPlace
                };
                return result;
            }
            catch (System.Exception e)
            {
                Log.GetLog().Error(e);
            }
            return null;
        }


        /// <summary>
        /// Vrací instanci této helper třídy,
        /// vytváří ji při prvním volání
        /// </summary>
        public static SyncAktivitaHelper getInstance()
        {
            // The first call runs the private constructor, which creates the timer. Depending on
            // the configuration, that timer may start ticking right away.
            if (_instance == null)             //Používáme tzv. lazy initializaci -až při prvním použití
            {
                _instance = new SyncAktivitaHelper();
            }
            return _instance;
        }

        /// <summary>
        /// privátní konstruktor
        /// </summary>
        private SyncAktivitaHelper()
        {
            Log.GetLog().Info("Start");

            OutlookAddInCalsafenConfig config = ConfigInstance;

            // The timer runs when either code-list sync or activity sync is enabled.
            // SyncRefreshMinutes is converted to milliseconds and used as both due time and
            // period, so with 15 minutes the first tick comes after 900000 ms, not immediately.
            if (config.AutoSyncCiselniky || config.AutoSyncAktivity)
            {
                _checkCalsafenTimer = new Timer(
                                    new TimerCallback(CheckCalsafenTimerCallback),
                                    null,
                                    config.SyncRefreshMinutes * 60 * 1000,
                                    config.SyncRefreshMinutes * 60 * 1000
                                    );
                Log.GetLog().Info("Timer spuštěn");
            }
            else
            {
                // When both sync options are off, a timer is still created but never fires.
                // ChangeRefreshPeriod can start it later through Change.
                _checkCalsafenTimer = new Timer(
                                 new TimerCallback(CheckCalsafenTimerCallback),
                                 null,
                                 Timeout.Infinite,
                                 Timeout.Infinite
                                 );
                Log.GetLog().Info("Timer zastaven");
            }

        }

        /// <summary>
        /// ChangeRefreshPeriod
        /// </summary>
        /// <param name="period"></param>
        public void ChangeRefreshPeriod(int period)
        {
            // Kontroluji jestli je timer zapnutý
            if (period <= 0)
            {
                // period is in minutes. Zero or a negative value disposes the current timer and
                // puts a stopped one in its place, so the field stays non-null.
                _checkCalsafenTimer?.Dispose();
                _checkCalsafenTimer = new Timer(
                                    new TimerCallback(CheckCalsafenTimerCallback),
                                    null,
                                    Timeout.Infinite,
                                    Timeout.Infinite
                                    );
                Log.GetLog().Info("Timer zastaven");
            }
            else
            {
                // Change restarts the countdown, so the next tick comes one full period after this
                // call, not at the old schedule.
                _checkCalsafenTimer.Change(TimeSpan.FromMinutes(period), TimeSpan.FromMinutes(period));
                Log.GetLog().Info("Timer přenastaven");
            }
        }

        /// <summary>
        /// Kontrola Calsafen objektů
        /// </summary>
        internal async Task<bool> CheckCalsafenObjects()
        {
            Log.GetLog().Info("Start");

            bool status = true;
            //* Check Calsafen Objects *//
            OutlookAddInCalsafenConfig _config = ConfigInstance;

            // Code lists come before activities. An empty list gets a full read; otherwise
            // ZkontrolujZmeny checks for changes. A failure in one list does not stop the next
            // list; it only marks the pass as failed.
            if (_config.AutoSyncCiselniky)
            {

                Log.GetLog().Info("Startuji kontrolu změn číselníků");
                if (CalsafenObchodniPripadHelper.CalsafenObchodniPripadSeznam.Count <= 0)
                {
                    bool s = await CalsafenObchodniPripadHelper.GetCalsafenObchodniPripadCollection();
                    if (!s) { status = false; };
                }
                else
                {
                    bool s = await CalsafenObchodniPripadHelper.ZkontrolujZmeny();
                    if (!s) { status = false; };
                }
                if (CalsafenFirmaHelper.CalsafenFirmaSeznam.Count <= 0)
                {
                    bool s = await CalsafenFirmaHelper.GetCalsafenFirmaCollection();
                    if (!s) { status = false; };
                }
                else
                {
                    bool s = await CalsafenFirmaHelper.ZkontrolujZmeny();
                    if (!s) { status = false; };
                }

                // Contacts are read only when importing is enabled and the person list is still
                // empty; there is no incremental path for them.
                if (_config.ImportContacts && CalsafenOsobaHelper.CalsafenOsobaSeznam.Count <= 0)
                {
                    bool s = await OutlookHelper.OutlookInstance.ReadCalsafenContacts();
                    if (!s) { status = false; };
                }
                // Any failed code-list step ends the pass here, so activities are never synced
                // against outdated code lists.
                if (status)
                {
                    Log.GetLog().Info("Kontrola změn číselníků dokončena");
                }
                else
                {
                    Log.GetLog().Warning("Kontrola změn číselníků selhala. Přeskakuji synchronizaci aktivit");
                    return false;
                }
            }
            //* Check Calsafen Aktivity *//           
            Log.GetLog().Info("Startuji kontrolu změn aktivit");
            Log.GetLog().Info($"Poslední plné načtení z Calsafen: {ConfigInstance.LastFullReadFromCalsafen.ToShortDateString()}");
            // Compares calendar dates only. A full read at 23:50 followed by a check at 00:10
            // gives Days = 1 and a full reload. A read at 08:00 and a check at 22:00 on the same
            // day give 0, so only changes are read. A stamp in the future gives a negative value,
            // which means changes only.
            if (CalsafenAktivitaSeznam.Count == 0 || (DateTime.Now.Date - ConfigInstance.LastFullReadFromCalsafen.Date).Days > 0)
            {
                Log.GetLog().Info("...kompletní načtení");
                // GetCalsafenAktivitaCollection stamps LastFullReadFromCalsafen only when it fully
                // succeeds. After a partial failure the date stays old, so the next pass tries a
                // full read again.
                bool sra = await GetCalsafenAktivitaCollection();
                if (!sra) { return false; }
            }
            else
            {
                Log.GetLog().Info("...jen změny");
                // Change reads run in order: events, phone calls, meetings, tasks. The first
                // failure returns false, and the remaining types are skipped for this pass.
                bool sr = await UpdateCalsafenAktivitaUdalostCollection(); if (!sr) { return false; }
                bool st = await UpdateCalsafenAktivitaTelefonatCollection(); if (!st) { return false; }
                bool su = await UpdateCalsafenAktivitaMeetingCollection(); if (!su) { return false; }
                bool sut = await UpdateCalsafenAktivitaUkolCollection(); if (!sut) { return false; }
            }

            Log.GetLog().Info("Kontrola změn aktivit dokončena");
            // status can only be true at this point, because every failure path above has already
            // returned false.
            return status;
        }


        /// <summary>
        /// Timer callback - kontrola CalsafenObjektů
        /// </summary>
        /// <param name="state"></param>
        private async void CheckCalsafenTimerCallback(Object state)
        {
            // A tick that comes while a run is still going (one that outlasts the period) returns:
            // both would rebuild the shared activity list at once.
            if (Interlocked.Exchange(ref _timerWorking, 1) == 1)
            {
                Log.GetLog().Warning("Probíhá synchronizace - končím");
                return;
            }
            try
            {
                Log.GetLog().Info("Startuji automatickou synchronizaci");

                OutlookAddInCalsafenConfig _config = ConfigInstance;

                bool status = await CheckCalsafenObjects();
                // SyncAll runs only after a successful check and only when AutoSyncAktivity is
                // set. With only AutoSyncCiselniky enabled, ticks refresh the lists and activity
                // data but push nothing to Outlook.
                if (status && _config.AutoSyncAktivity)
                {
                    // ConfigureAwait(false) lets the rest of the method, including the finally
                    // block, continue on a pool thread instead of the captured context.
                    await OutlookHelper.OutlookInstance.SyncAll().ConfigureAwait(false);
                }
            }
            finally
            {
                // Clearing the flag in finally means a run that throws still lets the next tick
                // start a new run.
                _timerWorking = 0;
            }
        }
    }
}
