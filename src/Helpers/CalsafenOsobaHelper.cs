/*
 * Loads CalsaFen persons into the static CalsafenOsobaSeznam list, which GetItemFullName searches
 * by id to build a display name. Both loaders take each person's company id from the primary
 * relationship, else from the company address, else -1. With ImportOwnContactsOnly set, they leave
 * out persons whose company id equals CalsaFenOwnerCompanyId. GetCalsafenOsobaCollection reads
 * page by page by offset and first tries to connect when the connection is not valid, while the
 * Old variant makes one request and gives up when not connected.
 */
using Newtonsoft.Json.Linq;
using OutlookAddInCalsafen.Classes;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Net;
using System.Threading.Tasks;

namespace OutlookAddInCalsafen.Helpers
{
    public class CalsafenOsobaHelper
    {
        /// <summary>
        /// Shared cache that both loaders clear and refill; it holds only what the last load kept.
        /// </summary>
        public static List<CalsafenOsoba> CalsafenOsobaSeznam = new List<CalsafenOsoba>();

        /// <summary>
        /// Načítá záznamy osob z RayNetu
        /// </summary>
        public async static Task<bool> GetCalsafenOsobaCollectionOld()
        {            
            Log.GetLog().Info("Start");
            OutlookAddInCalsafenConfig _config = OutlookAddInCalsafenConfig.ConfigInstance;
            if (!_config.ValidCalsafenConnect)
            {                
                return false;
            }
            string serviceParams = "";

            var result = await CalsafenHttpClient.CalsafenRequest("person", "GET", serviceParams, null);
            string resp = "";
            if (result.HttpStatus == HttpStatusCode.OK)
            {
                resp = result.Response;
            }
            else
            {
                Log.GetLog().Warning("Chyba při získání kontaktů - HTTP status");
                return false;
            }
            CalsafenOsobaJson osobaJson = new CalsafenOsobaJson();
            osobaJson = CalsafenHttpClient.DeserializeJSON<CalsafenOsobaJson>(resp);
            if (osobaJson.success)
            {
                // Cleared only after a successful response, so a failed request leaves the
                // previous list in place.
                CalsafenOsobaSeznam.Clear();

                foreach (CalsafenOsoba osoba in osobaJson.data)
                {
                    long companyId;
                    try
                    {
                        // A missing relationship or company throws here; the catch logs it and
                        // falls back to the address id, and when that throws too, to -1.
                        companyId = osoba.primaryRelationship.company.id;
                    }
                    catch (Exception e)
                    {
                        Log.GetLog().Error(e);
                        try
                        {
                            companyId = osoba.companyAddress.address.id;
                        }
                        catch (Exception exp )
                        {
                            Log.GetLog().Error(exp);
                            companyId = -1;
                        }                            
                    }
                    
                    // Keeps the person when own-contacts filtering is off or the company differs
                    // from the owner company; with filtering on, a person at
                    // CalsaFenOwnerCompanyId is skipped.
                    if (!_config.ImportOwnContactsOnly || companyId != _config.CalsaFenOwnerCompanyId)
                    {

                        CalsafenOsobaSeznam.Add(osoba);
                    }                    
                }
                return true;                
            }
            return false;
        }

        /// <summary>
        /// Načítá záznamy osob z RayNetu
        /// </summary>
        public async static Task<bool> GetCalsafenOsobaCollection()
        {
            Log.GetLog().Info("Start");
            OutlookAddInCalsafenConfig _config = OutlookAddInCalsafenConfig.ConfigInstance;
            if (!_config.ValidCalsafenConnect)
            {
               // Tries to connect; only when that also fails does the load stop with false.
               if (! await _config.CalsafenConnect())
               {
                  Log.GetLog().Warning("Není připojení");
                  return false;
               }
            }
            bool needRead = true;
            int offset = 0;
            bool ret = false;
            // Cleared before the first page, so a failure on a later page returns false with the
            // earlier pages already in the list.
            CalsafenOsobaSeznam.Clear();
            while (needRead)
            {
                string serviceParams = $"offset={offset}&sortColumn=lastName&sortDirection=ASC";

                var result = await CalsafenHttpClient.CalsafenRequest("person", "GET", serviceParams, null);
                string resp = "";
                if (result.HttpStatus == HttpStatusCode.OK)
                {
                    resp = result.Response;
                }
                else
                {
                   Log.GetLog().Warning("Chyba při získání kontaktů - HTTP status");
                   return false;
                }
                CalsafenOsobaJson osobaJson = new CalsafenOsobaJson();
                osobaJson = CalsafenHttpClient.DeserializeJSON<CalsafenOsobaJson>(resp);
                ret = osobaJson.success;
                // Advances by 1000 per request and stops once the offset exceeds totalCount.
                // Example: totalCount 2500 reads offsets 0, 1000 and 2000, then 3000 > 2500 ends
                // the loop; totalCount 2000 also makes a third request at offset 2000, because
                // 2000 is not greater than 2000.
                offset = offset + 1000;
                if(offset > osobaJson.totalCount)
                {
                    needRead = false;
                }
                // A response with success false ends the loop before its data is added, and ret
                // false is returned.
                if (!ret)
                {
                   Log.GetLog().Warning("Chyba při získání kontaktů - success = false");
                   break;
                }

                foreach (CalsafenOsoba osoba in osobaJson.data)
                {
                    long companyId = -1;
                    try
                    {
                        // Null checks pick the source of the company id here; the catch covers
                        // anything else thrown while reading the ids.
                        if(osoba.primaryRelationship?.company != null)
                        {
                            companyId = osoba.primaryRelationship.company.id;
                        }
                        else if(osoba.companyAddress?.address != null)
                        {
                            companyId = osoba.companyAddress.address.id;
                        }
                        else
                        {
                            companyId = -1;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.GetLog().Error(e);
                        companyId = -1;
                    }
                    if (!_config.ImportOwnContactsOnly || companyId != _config.CalsaFenOwnerCompanyId)
                    {

                        CalsafenOsobaSeznam.Add(osoba);
                    }
                }
            }
            Log.GetLog().Info($"GetCalsafenOsobaCollection - načteno: {CalsafenOsobaSeznam.Count}");
            // The loop only ends normally when every page reported success, so true means all
            // pages were read successfully.
            return ret;
        }

        /// <summary>
        /// Načtení jména osoby podle id
        /// </summary>
        public static string GetItemFullName(Int64 id)
        {
            // Searches only the cached list, so it returns null until a loader has added the
            // person. The name is lastName, two spaces, firstName, then the company name in
            // parentheses, with empty parentheses when there is no primary relationship company.
            CalsafenOsoba osoba = CalsafenOsobaSeznam.Find(x => x.id == id);
            if (osoba != null)
            {
                string company = osoba.primaryRelationship == null || osoba.primaryRelationship.company == null ? "" : osoba.primaryRelationship.company.name;
                return $"{osoba.lastName}  {osoba.firstName} ({company})";
            }
            return null;
        }
    }
}
