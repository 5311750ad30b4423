// Replacement of the CRM server for local use (see README): an HttpListener that serves the CRM
// REST calls the add-in makes, under <prefix>api/v2/, from a CrmStore.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalsafenApi
{
    public class CrmServer
    {
        private const string ApiPath = "/api/v2/";

        public CrmStore Store { get; }
        /// <summary>Where each request is logged as one line; null logs nothing.</summary>
        public TextWriter Log { get; set; }
        /// <summary>An entity whose calls fail with 503, as the CRM's do while it is down; null: none.</summary>
        public string Unavailable { get; set; }

        private readonly HttpListener listener = new HttpListener();

        /// <param name="prefix">e.g. "http://127.0.0.1:5080/"</param>
        public CrmServer(CrmStore store, string prefix)
        {
            Store = store;
            listener.Prefixes.Add(prefix);
        }

        public CrmServer Start()
        {
            listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
            return this;
        }

        public void Stop() => listener.Close();

        private void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; } // the listener was stopped
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            int status;
            JObject reply;
            try { (status, reply) = Answer(context.Request); }
            catch (Exception e) { (status, reply) = (400, Error(e.Message)); } // unreadable body or query
            // Compact JSON, on one line.
            byte[] body = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
            HttpListenerResponse response = context.Response;
            response.StatusCode = status;
            response.ContentType = "application/json; charset=utf-8";
            response.Headers["Date"] = DateTime.UtcNow.ToString("r");
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
            Log?.WriteLine($"{context.Request.HttpMethod} {context.Request.RawUrl} -> {status}");
        }

        private (int, JObject) Answer(HttpListenerRequest request)
        {
            if (!Authorized(request))
                return (401, Error("Unauthorized"));
            string url = request.RawUrl;
            int q = url.IndexOf('?');
            string path = q < 0 ? url : url.Substring(0, q);
            string[] parts = path.StartsWith(ApiPath) ? path.Substring(ApiPath.Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
            if (parts.Length == 0 || parts.Length > 2 || !CrmStore.Entities.Contains(parts[0]))
                return (404, Error("Not found"));
            string entity = parts[0];
            if (entity == Unavailable)
                return (503, Error("Service unavailable"));
            bool activity = CrmStore.Activities.Contains(entity);
            string method = request.HttpMethod;

            if (parts.Length == 1 && method == "GET")
                return (200, CrmQuery.List(Store.All(entity), q < 0 ? null : url.Substring(q + 1)));
            if (parts.Length == 1 && method == "PUT" && activity)
            {
                JObject body = ReadBody(request);
                body.Remove("id");
                return (201, Success(new JObject { ["id"] = Store.Add(entity, body) }));
            }
            if (parts.Length == 2 && long.TryParse(parts[1], out long id))
            {
                if (method == "GET")
                {
                    JObject record = Store.Get(entity, id);
                    return record == null ? (404, Error("Not found")) : (200, Success(record));
                }
                if (method == "POST" && activity)
                    return Store.Update(entity, id, ReadBody(request)) ? (200, Success(new JObject { ["id"] = id })) : (404, Error("Not found"));
            }
            return (405, Error("Method not allowed"));
        }

        /// <summary>Basic authentication of a CRM user of the store, and its instance name.</summary>
        private bool Authorized(HttpListenerRequest request)
        {
            string auth = request.Headers["Authorization"];
            if (auth == null || !auth.StartsWith("Basic ") || request.Headers["X-Instance-Name"] != Store.Instance)
                return false;
            string[] login = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6).Trim())).Split(new[] { ':' }, 2);
            return login.Length == 2 && Store.CheckLogin(login[0], login[1]);
        }

        private static JObject ReadBody(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                return JObject.Parse(reader.ReadToEnd());
        }

        private static JObject Success(JObject data) => new JObject { ["success"] = true, ["data"] = data };

        private static JObject Error(string message) => new JObject { ["success"] = false, ["message"] = message };
    }
}
