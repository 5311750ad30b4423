/*
 * Wraps the CalsaFen "event" REST endpoints used by the Outlook add-in to sync appointments. The
 * write methods serialize a payload or build a small status JSON and send it through
 * CalsafenHttpClient.CalsafenRequest; any exception is logged and turned into a synthetic result
 * instead of being thrown. The read methods query events that overlap a day window around
 * config.LastSyncTime and map each one onto a SyncAktivita. GetCalsafenAktivitaUdalostCollection
 * returns a new list, while UpdateCalsafenAktivitaUdalostCollection fetches only events modified
 * since LastSyncTime and merges them into the shared SyncAktivitaHelper.CalsafenAktivitaSeznam.
 */
namespace OutlookAddInCalsafen.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Threading.Tasks;
    using OutlookAddInCalsafen.Classes;
    using Newtonsoft.Json;

    /// <summary>
    /// Stateless static helper: every method reads configuration or the shared sync list through
    /// other classes and keeps no fields of its own.
    /// </summary>
    public class CalsafenAktivitaUdalostHelper
    {
        /// <summary>
        /// Zavolani API na pridani nove udalosti do RN
        /// </summary>
        /// <param name="udalost">IN</param>
        /// <returns>CalsafenResponseResult</returns>
        public async static Task<CalsafenResponseResult> AddToCalsafen(CalsafenAktivitaUdalostInsert udalost)
        {
            Log.GetLog().Info("Start");

            CalsafenResponseResult res = null;

            try
            {
                // The whole insert object is serialized, so every property it holds goes into the
                // PUT body on the collection URL "event".
                string JsonValue = JsonConvert.SerializeObject(udalost);
                res = await CalsafenHttpClient.CalsafenRequest("event", "PUT", null, JsonValue);
            }
            catch (Exception ex)
            {
                // The exception is not rethrown. Callers tell this case from a real server reply
                // by the PaymentRequired status paired with a null response.
                Log.GetLog().Error(ex);
                res = new CalsafenResponseResult(System.Net.HttpStatusCode.PaymentRequired, null, DateTime.Now, -1);
            }

            return res;
        }

        /// <summary>
        /// Sends the full update object to "event/{id}" with POST, using the id carried by the
        /// object itself.
        /// </summary>
        public async static Task<CalsafenResponseResult> UpdateInCalsafen(CalsafenAktivitaUdalostUpdate udalost)
        {
            Log.GetLog().Info("Start");

            CalsafenResponseResult res = null;

            try
            {
                string JsonValue = JsonConvert.SerializeObject(udalost);
                res = await CalsafenHttpClient.CalsafenRequest(string.Format("event/{0}", udalost.id), "POST", null, JsonValue);
            }
            catch (Exception ex)
            {
                Log.GetLog().Error(ex);
                res = new CalsafenResponseResult(System.Net.HttpStatusCode.PaymentRequired, null, DateTime.Now, -1);
            }

            return res;
        }

        /// <summary>
        /// Builds a partial update holding only the fields that differ between the new and old
        /// versions, so unchanged values are not sent back to the server.
        /// </summary>
        public async static Task<CalsafenResponseResult> UpdateInCalsafen(CalsafenAktivitaUdalostUpdate novaUdalost, CalsafenAktivitaUdalostUpdate staraUdalost)
        {
            Log.GetLog().Info("Start");

            CalsafenResponseResult res = null;

            try
            {
                // Starts from a fresh instance, so every field not assigned below keeps that
                // type's default value.
                CalsafenAktivitaUdalostUpdate udalost = new CalsafenAktivitaUdalostUpdate();

                // SafeEquals is used for every field pair. For example, if only the title changed
                // from "A" to "B", only title (plus id and the businessCase/company markers) is
                // set.
                if (!SyncAktivitaHelper.SafeEquals(novaUdalost.title, staraUdalost.title))
                    udalost.title = novaUdalost.title;
                if (!SyncAktivitaHelper.SafeEquals(novaUdalost.description, staraUdalost.description))
                    udalost.description = novaUdalost.description;
                if (!SyncAktivitaHelper.SafeEquals(novaUdalost.meetingPlace, staraUdalost.meetingPlace))
                    udalost.meetingPlace = novaUdalost.meetingPlace;
                if (!SyncAktivitaHelper.SafeEquals(novaUdalost.priority, staraUdalost.priority))
                    udalost.priority = novaUdalost.priority;
                if (!SyncAktivitaHelper.SafeEquals(novaUdalost.scheduledFrom, staraUdalost.scheduledFrom))
                    udalost.scheduledFrom = novaUdalost.scheduledFrom;
                if (!SyncAktivitaHelper.SafeEquals(novaUdalost.scheduledTill, staraUdalost.scheduledTill))
                    udalost.scheduledTill = novaUdalost.scheduledTill;
                // businessCase and company are sent as the new value when they differ, a new 0
                // as null (the link is cleared), and as 0 when unchanged, which is left out.
                if (!SyncAktivitaHelper.SafeEquals(novaUdalost.businessCase, staraUdalost.businessCase))
                    udalost.businessCase = novaUdalost.businessCase == 0 ? null : novaUdalost.businessCase;
                else
                    udalost.businessCase = 0;
                if (!SyncAktivitaHelper.SafeEquals(novaUdalost.company, staraUdalost.company))
                    udalost.company = novaUdalost.company == 0 ? null: novaUdalost.company;
                else
                    udalost.company = 0;
                // The id comes from the old version, so the URL targets the event as it is already
                // stored on the server even if novaUdalost carries a different id.
                udalost.id = staraUdalost.id;

                string JsonValue = JsonConvert.SerializeObject(udalost);
                res = await CalsafenHttpClient.CalsafenRequest(string.Format("event/{0}", udalost.id), "POST", null, JsonValue);
            }
            catch (Exception ex)
            {
                Log.GetLog().Error(ex);
                res = new CalsafenResponseResult(System.Net.HttpStatusCode.PaymentRequired, null, DateTime.Now, -1);
            }

            return res;
        }

        /// <summary>
        /// Posts a body built from a fresh object that carries only the event id, not the caller's
        /// other fields.
        /// </summary>
        public async static Task<CalsafenResponseResult> RealizeInCalsafen(CalsafenAktivitaUdalostInsert udalost)
        {
            Log.GetLog().Info("Start");

            // Only id is copied. All other properties of r stay at the defaults of a new
            // CalsafenAktivitaUdalostInsert.
            CalsafenAktivitaUdalostInsert r = new CalsafenAktivitaUdalostInsert();
            r.id = udalost.id;

            CalsafenResponseResult res = null;

            try
            {
                string JsonValue = JsonConvert.SerializeObject(r);
                res = await CalsafenHttpClient.CalsafenRequest(string.Format("event/{0}", r.id), "POST", null, JsonValue);
            }
            catch (Exception ex)
            {
                Log.GetLog().Error(ex);
                res = new CalsafenResponseResult(System.Net.HttpStatusCode.PaymentRequired, null, DateTime.Now, -1);
            }

            return res;
        }

        /// <summary>
        /// Changes only the event's status. No other field of udalost is read except id.
        /// </summary>
        public async static Task<CalsafenResponseResult> CancelInCalsafen(CalsafenAktivitaUdalostInsert udalost)
        {
            Log.GetLog().Info("Start");

            CalsafenResponseResult res = null;

            try
            {
                // Fixed literal body. The verbatim string uses doubled quotes to produce a plain
                // JSON object with a single status property.
                string JsonValue = @"{ ""status"" : ""CANCELLED"" }";
                res = await CalsafenHttpClient.CalsafenRequest(string.Format("event/{0}", udalost.id), "POST", null, JsonValue);
            }
            catch (Exception ex)
            {
                Log.GetLog().Error(ex);
                res = new CalsafenResponseResult(System.Net.HttpStatusCode.PaymentRequired, null, DateTime.Now, -1);
            }

            return res;
        }

        /// <summary>
        /// Like CancelInCalsafen, but the status value is supplied by the caller.
        /// </summary>
        public async static Task<CalsafenResponseResult> ScheduleInCalsafen(CalsafenAktivitaUdalostInsert udalost, string status)
        {
            Log.GetLog().Info("Start");

            CalsafenResponseResult res = null;

            try
            {
                // Doubled braces are format escapes for literal { and }. For status "X", the body
                // becomes { "status" : "X" }, with the text placed between the quotes as given.
                string JsonValue = string.Format(@"{{ ""status"" : ""{0}"" }}", status);
                res = await CalsafenHttpClient.CalsafenRequest(string.Format("event/{0}", udalost.id), "POST", null, JsonValue);
            }
            catch (Exception ex)
            {
                Log.GetLog().Error(ex);
                res = new CalsafenResponseResult(System.Net.HttpStatusCode.PaymentRequired, null, DateTime.Now, -1);
            }

            return res;
        }

        /// <summary>
        /// Any status other than OK is logged and returns null (an event that could not be loaded).
        /// </summary>
        public async static Task<CalsafenAktivitaUdalostGetOne> LoadUdalost(long id)
        {
            Log.GetLog().Info("Start");

            // This call is not wrapped in try/catch, so a failing request propagates to the
            // caller, unlike in the write methods above.
            CalsafenResponseResult r = await CalsafenHttpClient.CalsafenRequest(string.Format("event/{0}", id), "GET", null, null);

            if (r.HttpStatus == HttpStatusCode.OK)
                return CalsafenHttpClient.DeserializeJSON<CalsafenAktivitaUdalostGetOneJson>(r.Response).data;

            Log.GetLog().Warning("Chyba při čtení události z CalsaFen");
            return null;
        }

        /// <summary>
        /// Returns null in three cases: an invalid connection, a non-OK HTTP status, or a response
        /// whose success flag is false. An empty data array gives an empty list.
        /// </summary>
        public async static Task<List<SyncAktivita>> GetCalsafenAktivitaUdalostCollection()
        {
            Log.GetLog().Info("Start");

            OutlookAddInCalsafenConfig config = OutlookAddInCalsafenConfig.ConfigInstance;

            if (!config.ValidCalsafenConnect)
                return null;

            // Queries events overlapping the window. With SyncDaysBefore 7 and SyncDaysAfter 30,
            // an event qualifies when it ends at or after LastSyncTime minus 7 days and starts at
            // or before LastSyncTime plus 30 days. Times are formatted to the minute.
            string urlParams = string.Format(
                "personFilter={0}&" +
                "scheduledTill[GE]={1:yyyy-MM-dd HH:mm}&" +
                "scheduledFrom[LE]={2:yyyy-MM-dd HH:mm}",
                config.CalsaFenOwnerId,
                config.LastSyncTime.AddDays(-1 * config.SyncDaysBefore),
                config.LastSyncTime.AddDays(config.SyncDaysAfter)
                );

            CalsafenResponseResult r = await CalsafenHttpClient.CalsafenRequest("event", "GET", urlParams, null);

            if (r.HttpStatus != HttpStatusCode.OK)
                return null;

            string JsonValue = r.Response;
            var json = new CalsafenAktivitaUdalostGetJson();
            json = CalsafenHttpClient.DeserializeJSON<CalsafenAktivitaUdalostGetJson>(JsonValue);

            if (json.success)
            {
                List<SyncAktivita> list = new List<SyncAktivita>();
                // Each event is mapped as a CalsaFen-side EVENT that pairs with an Outlook
                // APPOINTMENT. Outlook is false because the item has not yet been matched to an
                // Outlook item.
                foreach(var data in json.data)
                {
                    SyncAktivita item = new SyncAktivita();
                    item.calsafenAktivitaType = CalsafenAktivitaTypes.EVENT;
                    item.outlookAktivitaType = OutlookAktivitaTypes.APPOINTMENT;
                    item.Calsafen = true;
                    item.Outlook = false;
                    item.calsafen_id = data.id;
                    item.calsafen_title = data.title;
                    item.calsafen_priority = data.priority;
                    item.calsafen_personal = data.personal;
                    item.calsafen_owner = -1;
                    // Only the first participant flagged as owner counts. Later owners are ignored
                    // because of the break.
                    foreach(var person in data.participants)
                    {
                        if (person.owner)
                        {
                            item.calsafen_owner = person.person??0;
                            break;
                        }
                    }

                    // An event whose participants carry no owner keeps calsafen_owner at -1 and is
                    // left out of the list. An owner with a null person id maps to 0 and is still
                    // kept.
                    if (item.calsafen_owner >= 0)
                    {
                        item.calsafen_company = data.company == null ? 0 : data.company.id;
                        item.calsafen_businessCase = data.businessCase == null ? 0 : data.businessCase.id;
                        // A missing start or end is filled from the other bound, so a one-sided
                        // event becomes a zero-length item. If both are null, both stay null.
                        item.calsafen_scheduledFrom = data.scheduledFrom == null ? data.scheduledTill : data.scheduledFrom ;
                        item.calsafen_scheduledTill = data.scheduledTill == null ? data.scheduledFrom : data.scheduledTill ;
                        item.calsafen_description = data.description;
                        item.calsafen_status = data.status;
                        item.calsafen_rowInfocreatedAt = data.rowInfocreatedAt;
                        item.calsafen_rowInfoupdatedAt = data.rowInfoupdatedAt;
                        item.calsafen_meetingPlace = data.meetingPlace;
                        list.Add(item);
                    }
                }
                // The list is returned without touching SyncAktivitaHelper.CalsafenAktivitaSeznam.
                // Storing it is left to the caller.
                return list;
            }
            else
                return null;
        }

        /// <summary>
        /// Merges events changed since the last sync into SyncAktivitaHelper.CalsafenAktivitaSeznam.
        /// Returns false, leaving the list untouched, when the connection is not valid or the
        /// request fails.
        /// </summary>
        public async static Task<bool> UpdateCalsafenAktivitaUdalostCollection()
        {
            Log.GetLog().Info("Start");

            OutlookAddInCalsafenConfig config = OutlookAddInCalsafenConfig.ConfigInstance;

            if (!config.ValidCalsafenConnect)
                return false;

            // Same window as the full load, plus a filter on the last-modified time, so only
            // events changed at or after LastSyncTime are fetched.
            string urlParams = string.Format(
                "personFilter={0}&" +
                "scheduledTill[GE]={1:yyyy-MM-dd HH:mm}&" +
                "scheduledFrom[LE]={2:yyyy-MM-dd HH:mm}&" +
                "rowInfo.lastModifiedAt[GE]={3:yyyy-MM-dd HH:mm}",
                config.CalsaFenOwnerId,
                config.LastSyncTime.AddDays(-1 * config.SyncDaysBefore),
                config.LastSyncTime.AddDays(config.SyncDaysAfter),
                config.LastSyncTime
                );

            CalsafenResponseResult r = await CalsafenHttpClient.CalsafenRequest("event", "GET", urlParams, null);

            // The shared list is not modified before this point, so a failed request leaves it
            // exactly as it was.
            if (r.HttpStatus != HttpStatusCode.OK)
                return false;

            string JsonValue = r.Response;
            var json = new CalsafenAktivitaUdalostGetJson();
            json = CalsafenHttpClient.DeserializeJSON<CalsafenAktivitaUdalostGetJson>(JsonValue);

            if (json.success)
            {
                // Mapping matches GetCalsafenAktivitaUdalostCollection field for field. A change
                // to one mapping should be made in both methods.
                foreach(var data in json.data)
                {
                    SyncAktivita sitem = new SyncAktivita();
                    sitem.calsafenAktivitaType = CalsafenAktivitaTypes.EVENT;
                    sitem.outlookAktivitaType = OutlookAktivitaTypes.APPOINTMENT;
                    sitem.Calsafen = true;
                    sitem.Outlook = false;
                    sitem.calsafen_id = data.id;
                    sitem.calsafen_title = data.title;
                    sitem.calsafen_priority = data.priority;
                    sitem.calsafen_personal = data.personal;
                    sitem.calsafen_owner = -1;
                    foreach(var person in data.participants)
                    {
                        if (person.owner)
                        {
                            sitem.calsafen_owner = person.person??0;
                            break;
                        }
                    }

                    // The lookup and removal happen only inside this branch. An event returned
                    // without an owner therefore leaves any earlier entry with its id in the
                    // shared list unchanged.
                    if (sitem.calsafen_owner >= 0)
                    {
                        sitem.calsafen_company = data.company == null ? 0 : data.company.id;
                        sitem.calsafen_businessCase = data.businessCase == null ? 0 : data.businessCase.id;
                        sitem.calsafen_scheduledFrom = data.scheduledFrom == null ? data.scheduledTill : data.scheduledFrom ;
                        sitem.calsafen_scheduledTill = data.scheduledTill == null ? data.scheduledFrom : data.scheduledTill ;
                        sitem.calsafen_description = data.description;
                        sitem.calsafen_status = data.status;
                        sitem.calsafen_rowInfocreatedAt = data.rowInfocreatedAt;
                        sitem.calsafen_rowInfoupdatedAt = data.rowInfoupdatedAt;
                        sitem.calsafen_meetingPlace = data.meetingPlace;
                        // Replaces any entry with the same calsafen_id, so the shared list holds at
                        // most one item per event from this call.
                        SyncAktivita toremove = SyncAktivitaHelper.CalsafenAktivitaSeznam.Find(x => x.calsafen_id == sitem.calsafen_id);
                        if (toremove != null)
                        {
                            SyncAktivitaHelper.CalsafenAktivitaSeznam.Remove(toremove);
                            toremove = null;
                        }

                        SyncAktivitaHelper.CalsafenAktivitaSeznam.Add(sitem);
                    }
                }

                // Runs once after all merged items are added, and also when the response held no
                // events.
                SyncAktivitaHelper.cropCalsafenActivitaSeznam();
                return true;
            }
            else
                return false;
        }
    }
}
