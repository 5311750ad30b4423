/*
 * Wraps the CalsaFen "phonecall" REST resource for the add-in: calls are created with PUT, changed
 * or given a new status with POST to phonecall/{id}, and read with GET, all through
 * CalsafenHttpClient.CalsafenRequest. The write methods catch every exception and hand back a
 * CalsafenResponseResult built locally instead, so callers get a result object either way. The
 * read methods turn the JSON wrapper into SyncAktivita records, keeping only calls where the
 * configured user is an owning participant. UpdateCalsafenAktivitaTelefonatCollection also writes
 * into the shared SyncAktivitaHelper.CalsafenAktivitaSeznam list and crops it. The query window in
 * both collection readers is built from LastSyncTime, SyncDaysBefore and SyncDaysAfter in the
 * shared config.
 */
using Newtonsoft.Json;
using OutlookAddInCalsafen.Classes;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace OutlookAddInCalsafen.Helpers
{
    /// <summary>
    /// Has only static methods and keeps no fields, so each call depends only on its arguments, the
    /// shared config and the shared list in SyncAktivitaHelper.
    /// </summary>
    class CalsafenAktivitaTelefonatHelper
    {
        /// <summary>
        /// Creates a new call by sending the whole object as JSON with PUT to "phonecall". The
        /// object passed in is changed in place before it is serialized, so the caller sees
        /// businessCase and company set to null afterwards when they were zero or negative.
        /// </summary>
        public static async Task<CalsafenResponseResult> AddToCalsafen(CalsafenAktivitaTelefonatInsert telefonat)
        {
            Log.GetLog().Info("Start", nameof(AddToCalsafen));
            CalsafenResponseResult result;
            try
            {
                // pokud je u aktivity nastaven pripad a firma na 0, budiz null
                if (telefonat.businessCase <= 0)
                    telefonat.businessCase = null;
                if (telefonat.company <= 0)
                    telefonat.company = null;

                // The JSON is built after the normalisation above, so a company of 0 goes out as
                // null, not as 0.
                string JSONString = JsonConvert.SerializeObject(telefonat);

                result = await CalsafenHttpClient.CalsafenRequest(@"phonecall", "PUT", null, JSONString);
            }
            catch (Exception ex)
            {
                Log.GetLog().Error(ex, nameof(AddToCalsafen));
                // Any exception, whether from serialization or from the request, is logged and
                // replaced by a result with status PaymentRequired, no response text and -1 as the
                // last value, so the returned task does not fault from this block.
                result = new CalsafenResponseResult(HttpStatusCode.PaymentRequired, null, DateTime.Now, -1);
            }
            return result;
        }

        /// <summary>
        /// Full update: serializes the object exactly as given and POSTs it to phonecall/{id}.
        /// Unlike AddToCalsafen it does not map zero ids to null, so a company or businessCase of 0
        /// is sent as 0.
        /// </summary>
        public static async Task<CalsafenResponseResult> UpdateInCalsafen(CalsafenAktivitaTelefonatInsert telefonat)
        {
            Log.GetLog().Info("Start", nameof(UpdateInCalsafen));
            CalsafenResponseResult result;
            try
            {
                string JSONString = JsonConvert.SerializeObject(telefonat);

                result = await CalsafenHttpClient.CalsafenRequest(string.Format(@"phonecall/{0}", telefonat.id), "POST", null, JSONString);
            }
            catch (Exception ex)
            {
                Log.GetLog().Error(ex, nameof(UpdateInCalsafen));
                result = new CalsafenResponseResult(HttpStatusCode.PaymentRequired, null, DateTime.Now, -1);
            }
            return result;
        }

        /// <summary>
        /// Partial update: only fields that differ between the new and the old call are copied into
        /// a fresh request object. Other fields keep whatever value a new
        /// CalsafenAktivitaTelefonatInsert starts with.
        /// </summary>
        public static async Task<CalsafenResponseResult> UpdateInCalsafen(CalsafenAktivitaTelefonatInsert novyTelefonat, CalsafenAktivitaTelefonatInsert staryTelefonat)
        {
            Log.GetLog().Info("Start", nameof(UpdateInCalsafen));
            CalsafenResponseResult result;
            try
            {
                CalsafenAktivitaTelefonatInsert updateRequest = new CalsafenAktivitaTelefonatInsert();
                if (!SyncAktivitaHelper.SafeEquals(novyTelefonat.title, staryTelefonat.title))
                    updateRequest.title = novyTelefonat.title;
                if (!SyncAktivitaHelper.SafeEquals(novyTelefonat.description, staryTelefonat.description))
                    updateRequest.description = novyTelefonat.description;
                if (!SyncAktivitaHelper.SafeEquals(novyTelefonat.solution, staryTelefonat.solution))
                    updateRequest.solution = novyTelefonat.solution;
                if (!SyncAktivitaHelper.SafeEquals(novyTelefonat.priority, staryTelefonat.priority))
                    updateRequest.priority = novyTelefonat.priority;
                if (!SyncAktivitaHelper.SafeEquals(novyTelefonat.scheduledFrom, staryTelefonat.scheduledFrom))
                    updateRequest.scheduledFrom = novyTelefonat.scheduledFrom;
                if (!SyncAktivitaHelper.SafeEquals(novyTelefonat.scheduledTill, staryTelefonat.scheduledTill))
                    updateRequest.scheduledTill = novyTelefonat.scheduledTill;
                // For businessCase and company the request uses its own encoding: unchanged
                // becomes 0, changed to 0 becomes null, and any other change is sent as the new
                // value. For example, old company 5 and new 5 gives 0, old 5 and new 0 gives null,
                // and old 5 and new 7 gives 7.
                if (!SyncAktivitaHelper.SafeEquals(novyTelefonat.businessCase, staryTelefonat.businessCase))
                    updateRequest.businessCase = novyTelefonat.businessCase == 0 ? null : novyTelefonat.businessCase;
                else
                    updateRequest.businessCase = 0;
                if (!SyncAktivitaHelper.SafeEquals(novyTelefonat.company, staryTelefonat.company))
                    updateRequest.company = novyTelefonat.company == 0 ? null : novyTelefonat.company;
                else
                    updateRequest.company = 0;

                // The id and the URL both come from the old call, so the id on the new call is not
                // used.
                updateRequest.id = staryTelefonat.id;
                string JSONString = JsonConvert.SerializeObject(updateRequest);

                result = await CalsafenHttpClient.CalsafenRequest(string.Format(@"phonecall/{0}", updateRequest.id), "POST", null, JSONString);
            }
            catch (Exception ex)
            {
                Log.GetLog().Error(ex, nameof(UpdateInCalsafen));
                result = new CalsafenResponseResult(HttpStatusCode.PaymentRequired, null, DateTime.Now, -1);
            }
            return result;
        }

        /// <summary>
        /// Sends only a fixed status of CANCELLED to phonecall/{id}. Every other field of the call
        /// is ignored apart from its id.
        /// </summary>
        public static async Task<CalsafenResponseResult> CancelInCalsafen(CalsafenAktivitaTelefonatInsert telefonat)
        {
            Log.GetLog().Info("Start", nameof(CancelInCalsafen));
            CalsafenResponseResult result;
            try
            {
                string JSONString = @"{ ""status"" : ""CANCELLED"" }";

                result = await CalsafenHttpClient.CalsafenRequest(string.Format(@"phonecall/{0}", telefonat.id), "POST", null, JSONString);
            }
            catch (Exception ex)
            {
                Log.GetLog().Error(ex, nameof(CancelInCalsafen));
                result = new CalsafenResponseResult(HttpStatusCode.PaymentRequired, null, DateTime.Now, -1);
            }
            return result;
        }

        /// <summary>
        /// Sets the call's status to the given string, again using only the id of the call.
        /// </summary>
        public static async Task<CalsafenResponseResult> ScheduleInCalsafen(CalsafenAktivitaTelefonatInsert telefonat, string status)
        {
            Log.GetLog().Info("Start", nameof(ScheduleInCalsafen));
            CalsafenResponseResult result;
            try
            {
                // The doubled braces are format escapes that become literal braces. For example,
                // status "DONE" gives { "status" : "DONE" }.
                string JSONString = string.Format(@"{{ ""status"" : ""{0}"" }}", status);

                result = await CalsafenHttpClient.CalsafenRequest(string.Format(@"phonecall/{0}", telefonat.id), "POST", null, JSONString);
            }
            catch (Exception ex)
            {
                Log.GetLog().Error(ex, nameof(ScheduleInCalsafen));
                result = new CalsafenResponseResult(HttpStatusCode.PaymentRequired, null, DateTime.Now, -1);
            }
            return result;
        }

        /// <summary>
        /// A non-OK status is logged and returns null, which the forms take for a call that could
        /// not be loaded.
        /// </summary>
        public static async Task<CalsafenAktivitaTelefonatGetOne> LoadTelefonat(long id)
        {
            Log.GetLog().Info("Start", nameof(LoadTelefonat));
            // No query string is sent. The id goes straight into the path, for example
            // phonecall/42 for id 42.
            CalsafenResponseResult response = await CalsafenHttpClient.CalsafenRequest(string.Format(@"phonecall/{0}", id), "GET", null, null);
            string responseString = response.Response;

            if (response.HttpStatus == HttpStatusCode.OK)
            {
                // The reply is a wrapper object, and only its data member is returned to the
                // caller.
                var telefonatJson = CalsafenHttpClient.DeserializeJSON<CalsafenAktivitaTelefonatGetOneJson>(responseString);
                return telefonatJson.data;
            }
            else
            {
                Log.GetLog().Warning("Chyba při čtení telefonátu z CalsaFen");
                return null;
            }
        }

        /// <summary>
        /// Returns null when the connection is not valid, when the status is not OK, or when the
        /// response reports success as false. Otherwise it returns a list, which may be empty.
        /// Every item is marked as present in CalsaFen and not yet in Outlook, and is mapped to an
        /// Outlook appointment.
        /// </summary>
        public static async Task<List<SyncAktivita>> GetCalsafenAktivitaTelefonatCollection()
        {
            Log.GetLog().Info("Start", nameof(GetCalsafenAktivitaTelefonatCollection));
            var config = OutlookAddInCalsafenConfig.ConfigInstance;

            // Returns before any request when the config says the connection is not valid.
            if (!config.ValidCalsafenConnect)
                return null;

            // The window keeps calls that overlap the range from LastSyncTime minus SyncDaysBefore
            // to LastSyncTime plus SyncDaysAfter: the end must be at or after the start of the
            // range, and the start at or before its end. With SyncDaysBefore 7 and SyncDaysAfter
            // 14 around day D at 10:00, that is from D−7 10:00 to D+14 10:00. Seconds are dropped
            // by the format.
            string url = string.Format(
                @"owner-id[EQ]={0}&scheduledTill[GE]={1:yyyy-MM-dd HH:mm}&scheduledFrom[LE]={2:yyyy-MM-dd HH:mm}",
                config.CalsaFenOwnerId,
                config.LastSyncTime.AddDays(-1 * config.SyncDaysBefore), // decrease dates 
                config.LastSyncTime.AddDays(config.SyncDaysAfter));

            // The filter string goes in as the third argument, separate from the path, so it
            // travels as the query.
            CalsafenResponseResult response = await CalsafenHttpClient.CalsafenRequest(@"phonecall", "GET", url, null);
            if (response.HttpStatus != HttpStatusCode.OK)
                return null;
            var responseString = response.Response;

            var telefonatGetJson = new CalsafenAktivitaTelefonatGetJson();
            telefonatGetJson = CalsafenHttpClient.DeserializeJSON<CalsafenAktivitaTelefonatGetJson>(responseString);
            if (telefonatGetJson.success)
            {
                List<SyncAktivita> noweItems = new List<SyncAktivita>();
                // Each returned call is mapped to a new SyncAktivita record. The Calsafen and
                // Outlook flags mark it as found in CalsaFen only.
                foreach (var calsafen_activita in telefonatGetJson.data)
                {
                    SyncAktivita sitem = new SyncAktivita();
                    sitem.calsafenAktivitaType = CalsafenAktivitaTypes.PHONECALL;
                    sitem.outlookAktivitaType = OutlookAktivitaTypes.APPOINTMENT;
                    sitem.Calsafen = true;
                    sitem.Outlook = false;
                    sitem.calsafen_id = calsafen_activita.id;
                    sitem.calsafen_title = calsafen_activita.title;
                    sitem.calsafen_priority = calsafen_activita.priority;
                    sitem.calsafen_personal = calsafen_activita.personal;
                    // -1 works as "no owning participant found yet". It is replaced only inside
                    // the participant loop and is checked after the title is built.
                    sitem.calsafen_owner = -1;

                    long myID = OutlookAddInCalsafenConfig.ConfigInstance.CalsaFenOwnerId;
                    string kindOfCall = "";
                    string outsider = "";
                    // When there are several non-owner participants, each overwrites outsider, so
                    // the title names only the last one in the list. sitem.calsafen_owner becomes
                    // myID only when a participant is both owner and this user.
                    foreach (var participant in calsafen_activita.participants)
                    {
                        if (participant.owner && participant.person == myID)
                        {
                            sitem.calsafen_owner = myID;

                            // A role other than FROM or TO leaves kindOfCall empty, and so does a
                            // null role, since SafeEquals is used for the comparison.
                            if (SyncAktivitaHelper.SafeEquals(participant.role, "FROM"))
                                kindOfCall = @"volat";
                            else if (SyncAktivitaHelper.SafeEquals(participant.role, "TO"))
                                kindOfCall = @"volající";
                        }
                        else
                        {
                            outsider = participant.name;
                        }
                    }
                    // Example: title "Offer", owner role FROM and one other participant named "B"
                    // give "{volat: B} Offer". With no other participant the result is "{volat: }
                    // Offer".
                    sitem.calsafen_title = @"{" + kindOfCall + @": " + outsider + @"} " + sitem.calsafen_title;

                    // Calls where this user is not an owning participant are dropped here, after
                    // the title has already been built. The returned list therefore holds only
                    // calls this user owns.
                    if (sitem.calsafen_owner < 0)
                        continue;

                    // When company or businessCase is missing, the field keeps the SyncAktivita
                    // default here, while the update path below sets 0 explicitly.
                    if (calsafen_activita.company != null)
                        sitem.calsafen_company = calsafen_activita.company.id;

                    if (calsafen_activita.businessCase != null)
                        sitem.calsafen_businessCase = calsafen_activita.businessCase.id;

                    // When both dates are null, both fields stay null.
                    sitem.calsafen_scheduledFrom = calsafen_activita.scheduledFrom ?? calsafen_activita.scheduledTill; // if (schuzka.scheduledFrom == null) then scheduledFrom = scheduledTill
                    sitem.calsafen_scheduledTill = calsafen_activita.scheduledTill ?? calsafen_activita.scheduledFrom; // if (schuzka.scheduledTill == null) then scheduledTill = scheduledFrom
                    sitem.calsafen_description = calsafen_activita.description;
                    sitem.calsafen_solution = calsafen_activita.solution;
                    sitem.calsafen_status = calsafen_activita.status;
                    sitem.calsafen_rowInfocreatedAt = calsafen_activita.rowInfocreatedAt;
                    sitem.calsafen_rowInfoupdatedAt = calsafen_activita.rowInfoupdatedAt;

                    noweItems.Add(sitem);
                }
                // The list can be empty when nothing matched or every call was dropped by the
                // owner check.
                return noweItems;
            }
            // A response that reports success as false gives null, the same as a failed request,
            // so callers cannot tell the two apart.
            return null;
        }

        /// <summary>
        /// Merges the changed calls into SyncAktivitaHelper.CalsafenAktivitaSeznam and then crops
        /// that list. It returns false, without touching the list, when the connection is invalid,
        /// the request fails or the response reports success as false.
        /// </summary>
        public static async Task<bool> UpdateCalsafenAktivitaTelefonatCollection()
        {
            Log.GetLog().Info("Start", nameof(UpdateCalsafenAktivitaTelefonatCollection));
            var config = OutlookAddInCalsafenConfig.ConfigInstance;

            // Returns false before any request when the connection is not valid, leaving the
            // shared list unchanged.
            if (!config.ValidCalsafenConnect)
                return false;

            // This uses the same window as GetCalsafenAktivitaTelefonatCollection, plus a filter on
            // last modification at or after LastSyncTime. As a result, only calls changed since
            // the last sync are returned and merged.
            string url = string.Format(
                @"owner-id[EQ]={0}&scheduledTill[GE]={1:yyyy-MM-dd HH:mm}&scheduledFrom[LE]={2:yyyy-MM-dd HH:mm}&rowInfo.lastModifiedAt[GE]={3:yyyy-MM-dd HH:mm}", // lastModifiedAt for only modified activity
                config.CalsaFenOwnerId,
                config.LastSyncTime.AddDays(-1 * config.SyncDaysBefore), // decrease dates 
                config.LastSyncTime.AddDays(config.SyncDaysAfter),
                config.LastSyncTime);

            CalsafenResponseResult response = await CalsafenHttpClient.CalsafenRequest(@"phonecall", "GET", url, null);
            if (response.HttpStatus != HttpStatusCode.OK)
                return false;
            var responseString = response.Response;

            var telefonatGetJson = new CalsafenAktivitaTelefonatGetJson();
            telefonatGetJson = CalsafenHttpClient.DeserializeJSON<CalsafenAktivitaTelefonatGetJson>(responseString);
            if (telefonatGetJson.success)
            {
                // Each call is mapped the same way as in GetCalsafenAktivitaTelefonatCollection,
                // with the same title prefix and owner filter. Only the handling of a missing
                // company or business case differs.
                foreach (var calsafen_activita in telefonatGetJson.data)
                {
                    SyncAktivita sitem = new SyncAktivita();
                    sitem.calsafenAktivitaType = CalsafenAktivitaTypes.PHONECALL;
                    sitem.outlookAktivitaType = OutlookAktivitaTypes.APPOINTMENT;
                    sitem.Calsafen = true;
                    sitem.Outlook = false;
                    sitem.calsafen_id = calsafen_activita.id;
                    sitem.calsafen_title = calsafen_activita.title;
                    sitem.calsafen_priority = calsafen_activita.priority;
                    sitem.calsafen_personal = calsafen_activita.personal;
                    sitem.calsafen_owner = -1;

                    long myID = OutlookAddInCalsafenConfig.ConfigInstance.CalsaFenOwnerId;
                    string kindOfCall = "";
                    string outsider = "";
                    foreach(var participant in calsafen_activita.participants)
                    {
                        if (participant.owner && participant.person == myID)
                        {
                            // The last matching owner participant decides kindOfCall when more
                            // than one matches.
                            sitem.calsafen_owner = myID;

                            if (SyncAktivitaHelper.SafeEquals(participant.role, "FROM"))
                                kindOfCall = @"volat";
                            else if (SyncAktivitaHelper.SafeEquals(participant.role, "TO"))
                                kindOfCall = @"volající";
                        }
                        else
                        {
                            outsider = participant.name;
                        }
                    }
                    sitem.calsafen_title = @"{" + kindOfCall + @": " + outsider + @"} " + sitem.calsafen_title;

                    // A call that this user does not own is skipped before the merge. Any cached
                    // copy with the same id stays in the shared list.
                    if (sitem.calsafen_owner < 0)
                        continue;

                    // A missing company or business case becomes 0 here, so a merged entry always
                    // has a number in these fields.
                    sitem.calsafen_company = (calsafen_activita.company == null) ? 0 : calsafen_activita.company.id;
                    sitem.calsafen_businessCase = (calsafen_activita.businessCase == null) ? 0 : calsafen_activita.businessCase.id;

                    sitem.calsafen_scheduledFrom = calsafen_activita.scheduledFrom ?? calsafen_activita.scheduledTill; // if (schuzka.scheduledFrom == null) then scheduledFrom = scheduledTill
                    sitem.calsafen_scheduledTill = calsafen_activita.scheduledTill ?? calsafen_activita.scheduledFrom; // if (schuzka.scheduledTill == null) then scheduledTill = scheduledFrom
                    sitem.calsafen_description = calsafen_activita.description;
                    sitem.calsafen_solution = calsafen_activita.solution;
                    sitem.calsafen_status = calsafen_activita.status;
                    sitem.calsafen_rowInfocreatedAt = calsafen_activita.rowInfocreatedAt;
                    sitem.calsafen_rowInfoupdatedAt = calsafen_activita.rowInfoupdatedAt;

                    // A changed call replaces its cached copy by calsafen_id rather than being
                    // added beside it, so the list holds at most one entry per id from this path.
                    var item = SyncAktivitaHelper.CalsafenAktivitaSeznam.Find(x => x.calsafen_id == sitem.calsafen_id);
                    if (item != null)
                    {
                        SyncAktivitaHelper.CalsafenAktivitaSeznam.Remove(item);
                        item = null;
                    }

                    // The new entry goes at the end of the list, so a replaced call changes its
                    // position in the list.
                    SyncAktivitaHelper.CalsafenAktivitaSeznam.Add(sitem);
                }
                // Cropping runs once, after every returned call has been merged, and only on the
                // success path.
                SyncAktivitaHelper.cropCalsafenActivitaSeznam();
                return true;
            }
            // A response that reports success as false leaves the list untouched and skips the
            // crop.
            return false;
        }
    }
}
