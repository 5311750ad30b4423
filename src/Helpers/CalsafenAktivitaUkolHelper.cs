/*
 * Wraps the CalsaFen "task" endpoint. Each method builds a JSON body or a query string, passes it
 * to CalsafenHttpClient.CalsafenRequest with a path and an HTTP verb, and returns or parses the
 * result. New tasks go out with PUT on "task", and changes go out with POST on "task/{id}", where
 * the id is taken from the passed object. Both collection readers use one date window built from
 * the configuration's LastSyncTime, SyncDaysBefore and SyncDaysAfter. The first returns a new
 * list, while the second merges changed tasks into the shared
 * SyncAktivitaHelper.CalsafenAktivitaSeznam and so works on whatever that list already holds.
 */
using Newtonsoft.Json;
using OutlookAddInCalsafen.Classes;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace OutlookAddInCalsafen.Helpers
{
    class CalsafenAktivitaUkolHelper
    {
        /// <summary>
        /// Zápis nového ůkolu do CalsaFen
        /// </summary>
        public static async Task<CalsafenResponseResult> AddToCalsafen(CalsafenAktivitaUkolInsert ukol)
        {
            Log.GetLog().Info("Start");
            try
            {
                var jsonAktivita = JsonConvert.SerializeObject(ukol);
                // PUT to the collection path "task" with every property of ukol serialized into
                // the body.
                return await CalsafenHttpClient.CalsafenRequest("task", "PUT", null, jsonAktivita);
            }
            catch (Exception e)
            {
                Log.GetLog().Error(e);
                // Failure result shared by all write methods here: any exception from
                // serialization or the request is logged and becomes
                // HttpStatusCode.PaymentRequired with a null response and -1, so callers must
                // check the status rather than catch.
                return new CalsafenResponseResult(HttpStatusCode.PaymentRequired, null, DateTime.Now, -1);
            }
        }

        /// <summary>
        /// Aktualizace úkolu v RayNetu
        /// </summary>
        public static async Task<CalsafenResponseResult> UpdateInCalsafen(CalsafenAktivitaUkolInsert ukol)
        {
            Log.GetLog().Info("Start");
            try
            {
                var jsonAktivita = JsonConvert.SerializeObject(ukol);
                // Full update: every property of ukol is serialized, so the service receives the
                // whole object for the path built from ukol.id.
                return await CalsafenHttpClient.CalsafenRequest($"task/{ukol.id}", "POST", null, jsonAktivita);
            }
            catch (Exception e)
            {
                Log.GetLog().Error(e);
                return new CalsafenResponseResult(HttpStatusCode.PaymentRequired, null, DateTime.Now, -1);
            }
        }

        /// <summary>
        /// Aktualizace úkolu v RayNetu = pouze rozdílová
        /// </summary>
        public static async Task<CalsafenResponseResult> UpdateInCalsafen(CalsafenAktivitaUkolInsert novyUkol, CalsafenAktivitaUkolInsert staryUkol)
        {
            Log.GetLog().Info("Start");
            try
            {
                // Starts from a new object and copies only the fields that differ between novyUkol
                // and staryUkol; fields equal on both sides keep whatever a new
                // CalsafenAktivitaUkolInsert holds. Example: if only the title changed, title is
                // the only one of the compared fields above taken from novyUkol.
                var ukol = new CalsafenAktivitaUkolInsert();
                if (!SyncAktivitaHelper.SafeEquals(novyUkol.title, staryUkol.title))
                    ukol.title = novyUkol.title;
                if (!SyncAktivitaHelper.SafeEquals(novyUkol.description, staryUkol.description))
                    ukol.description = novyUkol.description;
                if (!SyncAktivitaHelper.SafeEquals(novyUkol.solution, staryUkol.solution))
                    ukol.solution = novyUkol.solution;
                if (!SyncAktivitaHelper.SafeEquals(novyUkol.priority, staryUkol.priority))
                    ukol.priority = novyUkol.priority;
                if (!SyncAktivitaHelper.SafeEquals(novyUkol.scheduledFrom, staryUkol.scheduledFrom))
                    ukol.scheduledFrom = novyUkol.scheduledFrom;
                if (!SyncAktivitaHelper.SafeEquals(novyUkol.scheduledTill, staryUkol.scheduledTill))
                    ukol.scheduledTill = novyUkol.scheduledTill;
                if (!SyncAktivitaHelper.SafeEquals(novyUkol.deadline, staryUkol.deadline))
                    ukol.deadline = novyUkol.deadline;
                if (!SyncAktivitaHelper.SafeEquals(novyUkol.resolver, staryUkol.resolver))
                    ukol.resolver = novyUkol.resolver;

                // When businessCase differs, the new value is sent (null when it is 0); when
                // equal, 0 is sent. Changing this branch changes what the service receives for an
                // unchanged link.
                if(!SyncAktivitaHelper.SafeEquals(novyUkol.businessCase, staryUkol.businessCase))
                    ukol.businessCase = novyUkol.businessCase == 0 ? null : novyUkol.businessCase;
                else
                    ukol.businessCase = 0;

                // Same rule as businessCase: a differing company sends the new value or null for
                // 0, an equal one sends 0.
                if (!SyncAktivitaHelper.SafeEquals(novyUkol.company, staryUkol.company))
                    ukol.company = novyUkol.company == 0 ? null : novyUkol.company;
                else
                    ukol.company = 0;

                // The id comes from staryUkol, so the POST targets the stored task even when
                // novyUkol.id differs or is unset.
                ukol.id = staryUkol.id;
                var jsonAktivita = JsonConvert.SerializeObject(ukol);
                return await CalsafenHttpClient.CalsafenRequest($"task/{ukol.id}", "POST", null, jsonAktivita);
            }
            catch (Exception e)
            {
                Log.GetLog().Error(e);
                return new CalsafenResponseResult(HttpStatusCode.PaymentRequired, null, DateTime.Now, -1);
            }
        }

        /// <summary>
        /// zrušení úkolu v calsafen
        /// </summary>
        public static async Task<CalsafenResponseResult> CancelInCalsafen(CalsafenAktivitaUkolInsert ukol)
        {
            Log.GetLog().Info("Start");
            try
            {
                // The body carries only the status field set to CANCELLED; from ukol, only its id
                // is used, in the path.
                string jsonAktivita = "{ \"status\" : \"CANCELLED\" }";
                return await CalsafenHttpClient.CalsafenRequest($"task/{ukol.id}", "POST", null, jsonAktivita);
            }
            catch (Exception e)
            {
                Log.GetLog().Error(e);
                return new CalsafenResponseResult(HttpStatusCode.PaymentRequired, null, DateTime.Now, -1);
            }
        }

        /// <summary>
        /// Čtení úkolu z RayNetu
        /// </summary>
        public static async Task<CalsafenAktivitaUkolGetOne> LoadUkol(Int64 id)
        {
            Log.GetLog().Info("Start");
            // Unlike the write methods, this one has no try/catch, so an exception from the
            // request or from deserialization reaches the caller.
            var ret = await CalsafenHttpClient.CalsafenRequest($"task/{id}", "GET", null, null);
            string result = ret.Response;
            if (ret.HttpStatus == HttpStatusCode.OK)
            {
                // Any non-OK status is logged and returns null (a task that could not be loaded).
                return CalsafenHttpClient.DeserializeJSON<CalsafenAktivitaUkolGetOneJson>(result).data;
            }
            else
            {
                Log.GetLog().Warning("Chyba při čtení úkolu z CalsaFen");
                return null;
            }
        }

        /// <summary>
        /// Nastaví status aktivity
        /// </summary>
        public static async Task<CalsafenResponseResult> ScheduleInCalsafen(CalsafenAktivitaUkolInsert ukol, string status)
        {
            Log.GetLog().Info("Start");
            try
            {
                // The doubled braces produce literal JSON braces and status is placed between
                // quotes as given, so "CANCELLED" yields { "status" : "CANCELLED" }, the same body
                // CancelInCalsafen sends.
                string jsonAktivita = $"{{ \"status\" : \"{status}\" }}";
                return await CalsafenHttpClient.CalsafenRequest($"task/{ukol.id}", "POST", null, jsonAktivita);                   
            }
            catch (Exception e)
            {
                Log.GetLog().Error(e);
                return new CalsafenResponseResult(HttpStatusCode.PaymentRequired, null, DateTime.Now, -1);
            }
        }

        /// <summary>
        /// Returns the name of the first participant flagged as owner, or null when none is; a null
        /// array throws in the foreach.
        /// </summary>
        public static string GetOwnerName(CalsafenAktivitaUkolGetOne_Participant[] participants)
        {
            Log.GetLog().Info("Start");
            foreach (var participant in participants)
            {
                if(participant.owner)
                {
                    return participant.name;
                }
            }
            return null;
        }

        /// <summary>
        /// Načítá úkoly a schůzky pro uživatele z RayNetu.
        /// Začtou se úkolya schůzky naplánované v syncing době
        /// </summary>
        public async static Task<List<SyncAktivita>> GetCalsafenAktivitaUkolCollection()
        {
            Log.GetLog().Info("Start");

            OutlookAddInCalsafenConfig _config = OutlookAddInCalsafenConfig.ConfigInstance;
            // Returns null without a request when the configuration reports no valid connection;
            // null also comes back for a non-OK status or a response with success false, so these
            // cases look the same to the caller.
            if (!_config.ValidCalsafenConnect)
            {
                return null;
            }            

            // Asks for tasks of the configured owner whose scheduledTill is on or after
            // LastSyncTime minus SyncDaysBefore days and whose scheduledFrom is on or before
            // LastSyncTime plus SyncDaysAfter days, both in yyyy-MM-dd HH:mm. Example: with 7 and
            // 30, tasks overlapping the span from 7 days before to 30 days after the last sync are
            // returned.
            string serviceParams = $"personFilter={_config.CalsaFenOwnerId}" +
                $"&scheduledTill[GE]={_config.LastSyncTime.AddDays(-1 * _config.SyncDaysBefore):yyyy-MM-dd HH:mm}" 
                + $"&scheduledFrom[LE]={_config.LastSyncTime.AddDays(_config.SyncDaysAfter):yyyy-MM-dd HH:mm}";

            var result = await CalsafenHttpClient.CalsafenRequest("task", "GET", serviceParams, null);
            if (result.HttpStatus != HttpStatusCode.OK)
            {
                return null;
            }
            
            CalsafenAktivitaUkolGetJson ukolGetJson = new CalsafenAktivitaUkolGetJson();
            ukolGetJson = CalsafenHttpClient.DeserializeJSON<CalsafenAktivitaUkolGetJson>(result.Response);
            if (ukolGetJson.success)
            {
                List<SyncAktivita> ret = new List<SyncAktivita>();

                foreach (var ukol in ukolGetJson.data)
                {
                    var s_ukol = SyncAktivitaHelper.CreateSyncAktivitaFromCalsafenTask(ukol);
                    // Only tasks whose converted calsafen_owner is positive are kept; the rest are
                    // dropped from the result.
                    if(s_ukol.calsafen_owner > 0)
                        ret.Add(s_ukol);
                }

                return ret;
            }
            return null;
        }

        /// <summary>
        /// přečtení aktualizací z raynetu od posledního syncu
        /// </summary>
        public async static Task<bool> UpdateCalsafenAktivitaUkolCollection()
        {
            Log.GetLog().Info("Start");

            OutlookAddInCalsafenConfig _config = OutlookAddInCalsafenConfig.ConfigInstance;
            if (!_config.ValidCalsafenConnect)
            {
                return false;
            }
            // LastSyncTime is both the centre of the date window and the lower bound for
            // rowInfo.lastModifiedAt, so only tasks modified since then and lying in the window
            // come back.
            var lastModifiedAt = _config.LastSyncTime;

            string serviceParams = $"personFilter={_config.CalsaFenOwnerId}" +
                $"&scheduledTill[GE]={_config.LastSyncTime.AddDays(-1 * _config.SyncDaysBefore):yyyy-MM-dd HH:mm}"
                + $"&scheduledFrom[LE]={_config.LastSyncTime.AddDays(_config.SyncDaysAfter):yyyy-MM-dd HH:mm}"
                + $"&rowInfo.lastModifiedAt[GE]={lastModifiedAt:yyyy-MM-dd HH:mm}";

            var result = await CalsafenHttpClient.CalsafenRequest("task", "GET", serviceParams, null);
            if (result.HttpStatus != HttpStatusCode.OK)
            {
                return false;
            }

            CalsafenAktivitaUkolGetJson ukolGetJson = new CalsafenAktivitaUkolGetJson();
            ukolGetJson = CalsafenHttpClient.DeserializeJSON<CalsafenAktivitaUkolGetJson>(result.Response);
            if (ukolGetJson.success)
            {
                foreach (var ukol in ukolGetJson.data)
                {
                    SyncAktivita sitem = SyncAktivitaHelper.CreateSyncAktivitaFromCalsafenTask(ukol);
                    // Same owner filter as the full read; a changed task whose owner is not
                    // positive leaves any cached entry with its id untouched.
                    if(sitem.calsafen_owner > 0)
                    {
                        // A changed task replaces the cached entry with the same calsafen_id, so
                        // the list holds each id once.
                        var toremove = SyncAktivitaHelper.CalsafenAktivitaSeznam.Find(x => x.calsafen_id == sitem.calsafen_id);
                        if (toremove != null)
                        {
                            SyncAktivitaHelper.CalsafenAktivitaSeznam.Remove(toremove);
                            toremove = null;
                        }
                        SyncAktivitaHelper.CalsafenAktivitaSeznam.Add(sitem);
                    }
                }
                // Runs once all changes are merged; true is returned whenever the response
                // reported success, even if no task changed.
                SyncAktivitaHelper.cropCalsafenActivitaSeznam();
                return true;
            }
            // False also comes from an invalid connection or a non-OK status, and in those cases
            // the cached list is not touched.
            return false;
        }        
    }
}
