/*
 * Keeps an in-memory list of CRM companies and refreshes it through the Calsafen REST client.
 * GetCalsafenFirmaCollection empties the static CalsafenFirmaSeznam and refills it page by page.
 * ZkontrolujZmeny merges in the companies changed since the configured last sync time and re-sorts
 * the list by name. GetItemFullName looks up a name by id. Both loaders connect first when the
 * config reports no valid connection. The full load has to run before change checks, since a
 * change check adds only the companies changed after the last sync time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net;
using System.Globalization;

namespace OutlookAddInCalsafen.Classes
{
    /// <summary>
    /// totalCount is the server's count of all matching records, and it decides when paging stops.
    /// </summary>
    public class CalsafenFirmaJson
    {
        public bool success { get; set; }
        public int totalCount { get; set; }
        public CalsafenFirma[] data { get; set; }
    }

    /// <summary>
    /// One company record as returned by the company endpoint. Members typed object take any JSON
    /// value.
    /// </summary>
    public class CalsafenFirma
    {
        public int id { get; set; }
        public string name { get; set; }
        public object titleBefore { get; set; }
        public object firstName { get; set; }
        public object lastName { get; set; }
        public object titleAfter { get; set; }
        public string role { get; set; }
        public string state { get; set; }
        public string rating { get; set; }
        public CalsafenFirma_Owner owner { get; set; }
        public string regNumber { get; set; }
        public string taxNumber { get; set; }
        public object taxNumber2 { get; set; }
        public CalsafenFirma_Primaryaddress primaryAddress { get; set; }
        public CalsafenFirma_Contactaddress contactAddress { get; set; }
        public CalsafenFirma_Category category { get; set; }
        public object turnover { get; set; }
        public object economyActivity { get; set; }
        public object companyClassification1 { get; set; }
        public object companyClassification2 { get; set; }
        public object companyClassification3 { get; set; }
        public object contactSource { get; set; }
        public string birthday { get; set; }
        public string notice { get; set; }
        public string[] tags { get; set; }
        public object customFields { get; set; }
        public object attachments { get; set; }
        public string rowInfocreatedAt { get; set; }
        public string rowInfocreatedBy { get; set; }
        public string rowInfoupdatedAt { get; set; }
        public string rowInfoupdatedBy { get; set; }
        public object rowInforowAccess { get; set; }
        public object rowInforowState { get; set; }
        public CalsafenFirma_Securitylevel securityLevel { get; set; }
        public int _version { get; set; }
    }

    public class CalsafenFirma_Owner
    {
        public int id { get; set; }
        public string fullName { get; set; }
    }

    public class CalsafenFirma_Primaryaddress
    {
        public int id { get; set; }
        public bool primary { get; set; }
        public bool contactAddress { get; set; }
        public CalsafenFirma_Address address { get; set; }
        public CalsafenFirma_Contactinfo contactInfo { get; set; }
        public CalsafenFirma_Territory territory { get; set; }
    }

    public class CalsafenFirma_Address
    {
        public int id { get; set; }
        public string city { get; set; }
        public string country { get; set; }
        public string countryCode { get; set; }
        public string name { get; set; }
        public string province { get; set; }
        public string street { get; set; }
        public string zipCode { get; set; }
    }

    public class CalsafenFirma_Contactinfo
    {
        public bool primary { get; set; }
        public string email { get; set; }
        public string email2 { get; set; }
        public string tel1 { get; set; }
        public string tel1Type { get; set; }
        public string tel2 { get; set; }
        public string tel2Type { get; set; }
        public string fax { get; set; }
        public string www { get; set; }
        public object otherContact { get; set; }
    }

    public class CalsafenFirma_Territory
    {
        public int id { get; set; }
        public string value { get; set; }
    }

    /// <summary>
    /// Address1, Contactinfo1 and Territory1 repeat the shapes of Address, Contactinfo and
    /// Territory, but for the contact address.
    /// </summary>
    public class CalsafenFirma_Contactaddress
    {
        public int id { get; set; }
        public bool primary { get; set; }
        public bool contactAddress { get; set; }
        public CalsafenFirma_Address1 address { get; set; }
        public CalsafenFirma_Contactinfo1 contactInfo { get; set; }
        public CalsafenFirma_Territory1 territory { get; set; }
    }

    public class CalsafenFirma_Address1
    {
        public int id { get; set; }
        public string city { get; set; }
        public string country { get; set; }
        public string countryCode { get; set; }
        public string name { get; set; }
        public string province { get; set; }
        public string street { get; set; }
        public string zipCode { get; set; }
    }

    public class CalsafenFirma_Contactinfo1
    {
        public bool primary { get; set; }
        public string email { get; set; }
        public string email2 { get; set; }
        public string tel1 { get; set; }
        public string tel1Type { get; set; }
        public string tel2 { get; set; }
        public string tel2Type { get; set; }
        public string fax { get; set; }
        public string www { get; set; }
        public object otherContact { get; set; }
    }

    public class CalsafenFirma_Territory1
    {
        public int id { get; set; }
        public string value { get; set; }
    }

    public class CalsafenFirma_Category
    {
        public int id { get; set; }
        public string value { get; set; }
    }

    public class CalsafenFirma_Securitylevel
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class CalsafenFirmaHelper
    {
        /// <summary>
        /// Static list that all three helper methods read or write. Its content lives as long as
        /// the process.
        /// </summary>
        public static List<CalsafenFirma> CalsafenFirmaSeznam = new List<CalsafenFirma>();

        /// <summary>
        /// Načte celou kolekci Firem z CRM Calsafen
        /// Postupně 1000 záznamů, dokud je vše ok, načítá dál
        /// </summary>
        public static async Task<bool> GetCalsafenFirmaCollection()
        {
            Log.GetLog().Info($"Start");
            var _config = OutlookAddInCalsafenConfig.ConfigInstance;
            if (!_config.ValidCalsafenConnect)
            {
                if (!await _config.CalsafenConnect())
                {
                    Log.GetLog().Warning("Není připojení");
                    return false;
                }
            }
            bool NeedRead = true;
            int offset = 0;


            // Because the list is cleared first, callers see an empty or partial list until the
            // loop ends, and also after an early return on failure.
            CalsafenFirmaSeznam.Clear();
            Boolean Success = false;
            while (NeedRead)
            {

                // Rows arrive ordered by name from the server, and this method does no local sort.
                string queryPosition = $"offset={offset}&sortColumn=name&sortDirection=ASC";
                // A non-OK HTTP status on any page returns false at once and keeps the pages
                // already added.
                CalsafenResponseResult Response = await CalsafenHttpClient.CalsafenRequest("company", "GET", queryPosition);
                string CheckedResponse = "";
                if (Response.HttpStatus == HttpStatusCode.OK)
                {
                    CheckedResponse = Response.Response;
                }
                else
                {
                    Log.GetLog().Warning("Chyba při získání klientů - HTTP status");
                    return false;
                }

                CalsafenFirmaJson LocalCollection = new CalsafenFirmaJson();
                LocalCollection = CalsafenHttpClient.DeserializeJSON<CalsafenFirmaJson>(CheckedResponse);
                Success = LocalCollection.success;
                // Example with pages of 1000: totalCount 2500 reads offsets 0, 1000 and 2000 and
                // stops when offset reaches 3000. totalCount 1000 reads offsets 0 and 1000 before
                // 2000 exceeds it, because the test is strictly greater.
                offset += 1000;
                if (offset > LocalCollection.totalCount)
                {
                    NeedRead = false;
                }
                // The success check comes after offset is advanced but before data is added, so a
                // failed page adds nothing and the loop ends with false.
                if (Success == false)
                {
                    Log.GetLog().Warning("Chyba při získání klientů - success = false");
                    break;
                }

                foreach (CalsafenFirma firma in LocalCollection.data)
                {
                    CalsafenFirmaSeznam.Add(firma);
                }

            }
            Log.GetLog().Info($"GetCalsafenFirmaCollection - načteno: {CalsafenFirmaSeznam.Count}");

            // Returns the success flag of the last page read.
            return Success;
        }

        /// <summary>
        /// Zkontroluje, zda došlo v CRM k nějakým změnám a promítne je do seznamu firem
        /// </summary>
        public static async Task<Boolean> ZkontrolujZmeny()
        {
            var _config = OutlookAddInCalsafenConfig.ConfigInstance;

            if (!_config.ValidCalsafenConnect)
            {
                if (!await _config.CalsafenConnect())
                {
                    Log.GetLog().Warning("Není připojení");
                    return false;
                }
            }

            //načtu si s jekou soubznou máme syncnout
            string LastsyncTime = _config.LastSyncTime.ToString("yyyy-MM-dd HH:mm");


            try
            {
                bool NeedRead = true;
                int offset = 0;
                while (NeedRead)
                {
                    // The filter takes rows modified at or after the last sync minute, written as
                    // yyyy-MM-dd HH:mm, so seconds are dropped. Rows near that edge can come back
                    // again, which merging by id absorbs.
                    string queryPosition = $"rowInfo.lastModifiedAt[GE]={LastsyncTime}&offset={offset}&sortColumn=name&sortDirection=ASC";
                    CalsafenResponseResult Response = null;
                    Response = await CalsafenHttpClient.CalsafenRequest("company", "GET", queryPosition);
                    string CheckedResponse = "";
                    if (Response.HttpStatus == HttpStatusCode.OK)
                    {
                        CheckedResponse = Response.Response;
                    }
                    else
                    {
                        Log.GetLog().Warning("Chyba při získání klientů - HTTP status");
                        return false;
                    }

                    // success is not checked here. If data is null, the loop below throws and the
                    // catch turns that into false.
                    CalsafenFirmaJson LocalCollection = CalsafenHttpClient.DeserializeJSON<CalsafenFirmaJson>(CheckedResponse);
                    // Changes are read in pages of 1000 from offset, as the full load reads them.
                    offset += 1000;
                    // This test uses >=, unlike the full load, so a totalCount of 1000 stops after
                    // the first page.
                    if (offset >= LocalCollection.totalCount)
                    {
                        NeedRead = false;
                    }
                    CalsafenFirma[] dataFirmy = LocalCollection.data;

                    for (int i = 0; i < dataFirmy.Length; i++)
                    {
                        CalsafenFirma firma = dataFirmy[i];
                        // An existing entry with the same id is removed before the fresh record is
                        // appended, so this loop never leaves two entries with one id.
                        CalsafenFirma nalez = CalsafenFirmaSeznam.Find(x => x.id == firma.id);
                        if (nalez != null)
                        {
                            CalsafenFirmaSeznam.Remove(nalez);
                        }
                        CalsafenFirmaSeznam.Add(firma);
                    }
                }






                //sortnuti listu
                CalsafenFirmaSeznam.Sort((x, y) => StringComparer
                    .Create(new CultureInfo("cs-CZ"), true)
                    .Compare(x.name, y.name));

                // Reached only after every page is merged and the list is re-sorted by name with
                // case-insensitive Czech collation. The sort is needed because merged records are
                // appended at the end.
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, from parsing or from a request, ends the check with false, and
                // merges already done stay in the list.
                Log.GetLog().Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Searches the cached list from the start and returns the name of the first company with
        /// that id. It returns null when none matches, including when the list is empty.
        /// </summary>
        public static string GetItemFullName(long id)
        {
            CalsafenFirma zaznam = CalsafenFirmaSeznam.Find(x => x.id == id);
            if (zaznam != null)
            {
                return zaznam.name;
            }
            return null;
        }
    }
}
