using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using CalsafenApi;
using Newtonsoft.Json.Linq;
using OutlookAddInCalsafen.Classes;

namespace OutlookAddInCalsafen.Tests
{
    /// <summary>
    /// Runs the CRM replacement (stubs/CalsafenApi) in-process on a free port with its seed data and
    /// points the add-in at it behind the licence check, as a successful connect would. Use it as
    /// IClassFixture&lt;CrmFixture&gt; and call Configure() in the test class's constructor.
    /// </summary>
    public class CrmFixture : IDisposable
    {
        public CrmServer Server { get; }
        public int Port { get; }
        public CrmStore Store => Server.Store;
        /// <summary>The seed's CRM user: login, password and person record.</summary>
        public string Login { get; }
        public string Password { get; }
        public JObject User { get; }

        public CrmFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string seed = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json");
            Server = new CrmServer(CrmStore.Load(seed), $"http://127.0.0.1:{Port}/").Start();
            JToken user = Store.Users[0];
            Login = (string)user["login"];
            Password = (string)user["password"];
            User = Store.Get("person", (long)user["person"]);
            Configure();
        }

        /// <summary>Points the add-in's config at this server, logged in as the seed's user.</summary>
        public void Configure()
        {
            var c = OutlookAddInCalsafenConfig.ConfigInstance;
            c.CalsaFenApiUrl = $"http://127.0.0.1:{Port}/api/v2/";
            c.CalsaFenInstance = Store.Instance;
            c.CalsaFenLogin = Login;
            c.CalsaFenPwd = Password;
            c.ValidCalsafenConnect = true;
            c.CalsaFenOwnerId = (long)User["id"];
            c.CalsaFenOwnerName = $"{User["firstName"]} {User["lastName"]}";
            c.CalsaFenOwnerCompanyId = (long)User["primaryRelationship"]["company"]["id"];
        }

        /// <summary>Adds a record as a create would (ids of owner, company, ... become references); returns its id.</summary>
        public long Add(string entity, object record) => Store.Add(entity, JObject.FromObject(record));

        public void Dispose() => Server.Stop();
    }
}
