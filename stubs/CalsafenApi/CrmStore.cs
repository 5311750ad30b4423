// Replacement of the CRM server for local use (see README): the records it serves, kept in memory
// as JSON objects, seeded from a data file; nothing is written back to the file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace CalsafenApi
{
    public class CrmStore
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm";
        public static readonly string[] Entities = { "person", "company", "businessCase", "event", "meeting", "phonecall", "task" };
        public static readonly string[] Activities = { "event", "meeting", "phonecall", "task" };

        public string Instance { get; }
        /// <summary>CRM users: login (an e-mail), password and the id of their person record.</summary>
        public JArray Users { get; }

        private readonly Dictionary<string, List<JObject>> records = new Dictionary<string, List<JObject>>();
        private readonly object gate = new object();
        private long lastId;

        public static CrmStore Load(string path) => new CrmStore(JObject.Parse(File.ReadAllText(path)));

        /// <summary>
        /// Takes the seed data: "instance", "users" and one array per entity. A date given as
        /// {"days": N, "time": "HH:mm"} becomes N days from today at that time.
        /// </summary>
        public CrmStore(JObject data)
        {
            Instance = (string)data["instance"];
            Users = (JArray)data["users"] ?? new JArray();
            foreach (string entity in Entities)
            {
                records[entity] = new List<JObject>();
                foreach (JObject seed in (JArray)data[entity] ?? new JArray())
                {
                    foreach (JProperty p in seed.Properties().ToList())
                        if (p.Value is JObject d && d["days"] != null)
                            p.Value = DateTime.Today.AddDays((int)d["days"]).Add(TimeSpan.Parse((string)d["time"] ?? "00:00", CultureInfo.InvariantCulture)).ToString(DateFormat, CultureInfo.InvariantCulture);
                    Add(entity, seed);
                }
            }
        }

        public static string Now() => DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture);

        public bool CheckLogin(string login, string password) =>
            Users.Any(u => string.Equals((string)u["login"], login, StringComparison.OrdinalIgnoreCase) && (string)u["password"] == password);

        public List<JObject> All(string entity)
        {
            lock (gate) return records[entity].Select(r => (JObject)r.DeepClone()).ToList();
        }

        public JObject Get(string entity, long id)
        {
            lock (gate) return (JObject)records[entity].Find(r => (long)r["id"] == id)?.DeepClone();
        }

        /// <summary>
        /// Adds a record as a create (PUT) would: keys as in the body, reference ids turned into
        /// the objects the CRM returns, rowInfo.createdAt now unless given; an activity gets status
        /// SCHEDULED unless given and its participants from the owner and the person. A record without an id gets
        /// the next free one. Returns the id.
        /// </summary>
        public long Add(string entity, JObject body)
        {
            lock (gate)
            {
                var rec = new JObject();
                long id = body.Value<long?>("id") ?? ++lastId;
                lastId = Math.Max(lastId, id);
                rec["id"] = id;
                foreach (JProperty p in body.Properties().Where(p => p.Name != "id"))
                    Set(rec, p.Name, p.Value);
                if (Activities.Contains(entity))
                {
                    if (rec["status"] == null) rec["status"] = "SCHEDULED";
                    if (rec["participants"] == null) rec["participants"] = Participants(entity, rec["owner"], rec["person"]);
                }
                if (rec["rowInfo.createdAt"] == null) rec["rowInfo.createdAt"] = Now();
                records[entity].Add(rec);
                return id;
            }
        }

        /// <summary>
        /// Partial update (POST): keys present in the body are set, null clears a key (e.g. company
        /// or businessCase), absent keys stay; rowInfo.updatedAt becomes now. False if no such record.
        /// </summary>
        public bool Update(string entity, long id, JObject body)
        {
            lock (gate)
            {
                JObject rec = records[entity].Find(r => (long)r["id"] == id);
                if (rec == null) return false;
                foreach (JProperty p in body.Properties().Where(p => p.Name != "id"))
                    Set(rec, p.Name, p.Value);
                if ((body["owner"] != null || body["person"] != null) && body["participants"] == null)
                    rec["participants"] = Participants(entity, rec["owner"], rec["person"]);
                rec["rowInfo.updatedAt"] = Now();
                return true;
            }
        }

        private void Set(JObject rec, string key, JToken value)
        {
            if (value == null || value.Type == JTokenType.Null)
            {
                rec.Remove(key);
                return;
            }
            if (value.Type == JTokenType.Integer)
            {
                long refId = (long)value;
                switch (key)
                {
                    case "owner":
                    case "resolver":
                    case "person":
                        JObject person = records["person"].Find(r => (long)r["id"] == refId);
                        value = person == null ? new JObject { ["id"] = refId }
                            : new JObject { ["id"] = refId, ["fullName"] = $"{person["firstName"]} {person["lastName"]}" };
                        break;
                    case "company":
                        JObject company = records["company"].Find(r => (long)r["id"] == refId);
                        value = new JObject { ["id"] = refId, ["name"] = company?["name"] ?? "" };
                        break;
                    case "businessCase":
                        JObject bc = records["businessCase"].Find(r => (long)r["id"] == refId);
                        value = new JObject { ["id"] = refId, ["code"] = bc?["code"] ?? "", ["name"] = bc?["name"] ?? "" };
                        break;
                    case "category":
                        value = new JObject { ["id"] = refId };
                        break;
                }
            }
            rec[key] = value.DeepClone();
        }

        /// <summary>
        /// The owner, then the activity's person if it has one; a phone call's owner is the caller
        /// (role FROM) and its person the one called (role TO).
        /// </summary>
        private static JArray Participants(string entity, JToken owner, JToken person)
        {
            var result = new JArray(Participant(entity == "phonecall" ? "FROM" : null, owner, true));
            if (person?["id"] != null) result.Add(Participant(entity == "phonecall" ? "TO" : null, person, false));
            return result;
        }

        private static JObject Participant(string role, JToken who, bool owner)
        {
            var p = new JObject { ["owner"] = owner };
            if (role != null) p["role"] = role;
            if (who?["id"] != null) p["person"] = who["id"];
            if (who?["fullName"] != null) p["name"] = who["fullName"];
            return p;
        }
    }
}
