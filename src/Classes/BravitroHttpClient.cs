/*
 * Sends one JSON string by POST to a fixed licensing listener and reduces the outcome to an
 * integer code. It returns 0 when the parsed reply has status 1, 1 for any other status, -1 for a
 * non-OK HTTP status and -2 for any exception. The reply body is parsed with
 * CalsafenHttpClient.DeserializeJSON into the nested BravitroResponseJson contract, and each
 * outcome is logged.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;

namespace OutlookAddInCalsafen.Classes
{
    class BravitroHttpClient
    {


        public static async Task<int> BravitroRequest(string content = null)
        {
            Log.GetLog().Info($"Start");
            OutlookAddInCalsafenConfig config = OutlookAddInCalsafenConfig.ConfigInstance;
            // Each call gets its own cookie container and client, and the using blocks dispose
            // them, so no cookies carry over from one call to the next.
            CookieContainer cookies = new CookieContainer();
            using (var handler = new HttpClientHandler() { CookieContainer = cookies })
            using (var client = new HttpClient(handler))
            {
                var URL = new Uri("http://licensing.example/crm-stag/rest/listener");
                client.BaseAddress = URL;

                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                // A Windows Forms synchronization context is installed only when the calling
                // thread has none yet.
                if (System.Threading.SynchronizationContext.Current == null)
                {
                    System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Windows.Forms.WindowsFormsSynchronizationContext());
                }


                try
                {

                    // A null content argument, which is the default, makes StringContent throw,
                    // and the catch turns that into -2.
                    HttpContent contentPost = new StringContent(content, Encoding.UTF8, "application/json");


                    var response = await client.PostAsync(URL, contentPost).ConfigureAwait(false);
                    var responseString = await response.Content.ReadAsStringAsync();

                    // Reading Value throws when the reply has no Date header, and that case also
                    // ends in -2.
                    DateTime reqDateTime = response.Headers.Date.Value.DateTime;

                    if (response.StatusCode == HttpStatusCode.OK)
                    {

                        Log.GetLog().Info($"HTTP status: {response.StatusCode}; Response: {responseString};");
                        // Example: a body with status 1 returns 0, while status 0 or 2 returns 1.
                        int Prodlouzeni = CalsafenHttpClient.DeserializeJSON<BravitroResponseJson>(responseString).status;
                        if (Prodlouzeni == 1) { return 0; }
                        else { return 1; }
                    }
                    else
                    {
                        Log.GetLog().Info($"HTTP status: {response.StatusCode}; Response: {responseString}; HTTP content: {content} ");
                        return -1;
                    }

                }

                catch (Exception ex)
                {
                    string Text = $"Chyba při HTTP volání: {ex.Message}";
                    Log.GetLog().Warning(Text);
                    return -2;
                }

            }
        }
        /// <summary>
        /// Maps the listener's JSON reply, and BravitroRequest reads only status from it.
        /// </summary>
        [DataContract]
        public class BravitroResponseJson
        {
            [DataMember]
            public int status { get; set; }

            [DataMember]
            public string actver { get; set; }
        }
    }
}
