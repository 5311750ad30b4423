/*
 * Keeps a shared in-memory list of business cases read page by page from the Calsafen API
 * "businessCase" endpoint. GetCalsafenObchodniPripadCollection empties the list and refills it
 * with every case. ZkontrolujZmeny merges in cases modified since the configured last sync time.
 * GetItemFullName looks a case up by id to build a display name. Both loaders first try to connect
 * if the configuration reports no valid connection, and the change check only makes sense after a
 * full load.
 */
using System;
using System.Collections.Generic; // pro dynamická pole, aj. více dat

namespace OutlookAddInCalsafen.Classes
{

    public class CalsafenObchodniPripad_Customfields
    {
        public string Famfrpal_b256a { get; set; }
        public string Cislo_nabi_43b39 { get; set; }
    }

    public class CalsafenObchodniPripad_Securitylevel
    {
        public long id { get; set; }
        public string name { get; set; }
    }

    public class CalsafenObchodniPripadHelper
    {
        /// <summary>
        /// Shared by all three methods. The full load clears it before reading, so readers see an
        /// empty or partial list until that load finishes.
        /// </summary>
        public static List<CalsafenObchodniPripad> CalsafenObchodniPripadSeznam = new List<CalsafenObchodniPripad>();

        public static async System.Threading.Tasks.Task<bool> GetCalsafenObchodniPripadCollection()
        {
            Log.GetLog().Info("Start", "GetCalsafenObchodniPripadCollection");

            OutlookAddInCalsafenConfig _config = OutlookAddInCalsafenConfig.ConfigInstance;
            if (!_config.ValidCalsafenConnect)
            {
                if (!await _config.CalsafenConnect(false))
                {
                    Log.GetLog().Warning("Není připojení", "GetCalsafenObchodniPripadCollection");
                    return false;
                }
            }

            // The offset advances by 1000 per request. With totalCount 2500 the requests use
            // offsets 0, 1000 and 2000, and then 3000 > 2500 ends the loop.
            bool needRead = true;
            int offset = 0;
            bool success = false;
            // Cases from any earlier load are discarded here, even when the first request then
            // fails.
            CalsafenObchodniPripadSeznam.Clear();
            while (needRead)
            {
                string queryPosition = $"offset={offset}&sortColumn=name&sortDirection=ASC";
                CalsafenResponseResult responseApi = await CalsafenHttpClient.CalsafenRequest("businessCase", "GET", queryPosition);
                
                string checkedResponse = "";
                if (responseApi.HttpStatus == System.Net.HttpStatusCode.OK)
                {
                    checkedResponse = responseApi.Response;
                }
                else
                {
                    Log.GetLog().Warning("Chyba při získání obchodních případů - HTTP status", "GetCalsafenObchodniPripadCollection");
                    return false;
                }

                CalsafenObchodniPripadJson obchodniPripadJson = new CalsafenObchodniPripadJson();
                obchodniPripadJson = CalsafenHttpClient.DeserializeJSON<CalsafenObchodniPripadJson>(checkedResponse);
                success = obchodniPripadJson.success;

                offset = offset + 1000;
                // The test is strict. With totalCount 2000, offset 2000 is not greater, so a third
                // request is made at offset 2000 before 3000 stops the loop.
                if (offset > obchodniPripadJson.totalCount) { needRead = false; }
                // A page with success false is not added, but pages already added stay in the
                // list, and the method returns false.
                if (!success) { Log.GetLog().Warning("Chyba při získání obchodních případů - success = false", "GetCalsafenObchodniPripadCollection"); break; }
                foreach (CalsafenObchodniPripad prip in obchodniPripadJson.data) { CalsafenObchodniPripadSeznam.Add(prip); }
            } // while needRead
            Log.GetLog().Info($"GetCalsafenObchodniPripadCollection - načteno: {CalsafenObchodniPripadSeznam.Count}", "GetCalsafenObchodniPripadCollection");
            return success;
        } // GetCalsafenObchodniPripadCollection

        public static async System.Threading.Tasks.Task<bool> ZkontrolujZmeny()
        {
            Log.GetLog().Info("Start", "ZkontrolujZmeny");

            OutlookAddInCalsafenConfig _config = OutlookAddInCalsafenConfig.ConfigInstance;
            if (!_config.ValidCalsafenConnect)
            {
                if (!await _config.CalsafenConnect(false))
                {
                    Log.GetLog().Warning("Není připojení", "ZkontrolujZmeny");
                    return false;
                }
            }

            // Seconds are dropped, so records changed within the minute of the last sync also
            // match the GE filter and are simply merged again.
            string LastSyncTime = _config.LastSyncTime.ToString("yyyy-MM-dd HH:mm");

            try
            {
                // https://localhost:8080/api/v3/businessCase?rowInfo.lastModifiedAt[GE]=2020-02-24 23:00
                bool needRead = true;
                int offset = 0;
                while (needRead)
                {
                    string queryPosition = $"rowInfo.lastModifiedAt[GE]={LastSyncTime}&offset={offset}&sortColumn=name&sortDirection=ASC";
                    CalsafenResponseResult responseApi = null;
                    responseApi = await CalsafenHttpClient.CalsafenRequest("businessCase", "GET", queryPosition);

                    string checkedResponse = "";
                    if (responseApi.HttpStatus == System.Net.HttpStatusCode.OK)
                    {
                        checkedResponse = responseApi.Response;
                    }
                    else
                    {
                        Log.GetLog().Warning("Chyba při komtrole změn - HTTP status", "ZkontrolujZmeny");
                        return false;
                    }

                    CalsafenObchodniPripadJson obchodniPripadJson = new CalsafenObchodniPripadJson();
                    obchodniPripadJson = CalsafenHttpClient.DeserializeJSON<CalsafenObchodniPripadJson>(checkedResponse);
                    // Changes are read in pages of 1000 from offset, as the full load reads them,
                    // until the next offset reaches totalCount.
                    offset = offset + 1000;
                    // Unlike the full load, this test uses >=, so totalCount 2000 needs only the
                    // requests at offsets 0 and 1000.
                    if (offset >= obchodniPripadJson.totalCount) { needRead = false; }
                    CalsafenObchodniPripad[] dataObchPripady = obchodniPripadJson.data;
                    foreach (CalsafenObchodniPripad prip in dataObchPripady)
                    {
                        // Merge by id: an existing entry is replaced by the changed record, and a
                        // new id is appended. The success flag of the response is not checked.
                        CalsafenObchodniPripad nalez = CalsafenObchodniPripadSeznam.Find(x => x.id == prip.id);
                        if (nalez != null) { CalsafenObchodniPripadSeznam.Remove(nalez); }
                        CalsafenObchodniPripadSeznam.Add(prip);
                    }
                } // while needRead
                // Removing and re-adding moves entries to the end, so the list is sorted by name
                // again afterwards.
                CalsafenObchodniPripadSeznam.Sort(delegate (CalsafenObchodniPripad x, CalsafenObchodniPripad y) { return x.name.CompareTo(y.name); });
                Log.GetLog().Info("OK", "ZkontrolujZmeny");
                return true;
            }
            catch (Exception ex)
            {
                Log.GetLog().Warning("Chyba při kontrole změn:" + ex.Message, "ZkontrolujZmeny");
                return false;
            }
        } // ZkontrolujZmeny

        /// <summary>
        /// Returns "name - [code]", for example "Alpha - [A1]". It returns null when the id is not
        /// in the loaded list.
        /// </summary>
        public static string GetItemFullName(long id)
        {
            CalsafenObchodniPripad zaznam;
            zaznam = CalsafenObchodniPripadSeznam.Find(x => x.id == id);
            if (zaznam != null)
            {
                return zaznam.name + " - [" + zaznam.code + "]";
            }
            return null;
        }
    }
}
