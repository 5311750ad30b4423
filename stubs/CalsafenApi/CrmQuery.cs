// Replacement of the CRM server for local use (see README): evaluates the query of a list call,
// e.g. "personFilter=5&scheduledTill[GE]=2024-01-01 10:00&offset=0&sortColumn=name&sortDirection=ASC".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace CalsafenApi
{
    public static class CrmQuery
    {
        public const int PageSize = 1000;

        /// <summary>
        /// The list reply {success, totalCount, data}: records that meet every filter (AND),
        /// sorted by sortColumn/sortDirection (else by id), one page of 1000 from offset.
        /// Filters: field[GE|LE|EQ|NE|LIKE_NOCASE]=value (no operator: EQ; NE with an empty value:
        /// the field is set), "a.b" a nested field, "a-id" a reference's id, personFilter=id.
        /// </summary>
        public static JObject List(IEnumerable<JObject> records, string query)
        {
            int offset = 0;
            string sortColumn = null;
            bool descending = false;
            IEnumerable<JObject> result = records;
            foreach (string part in (query ?? "").Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = part.IndexOf('=');
                string key = Decode(eq < 0 ? part : part.Substring(0, eq));
                string value = eq < 0 ? "" : Decode(part.Substring(eq + 1));
                Match m = Regex.Match(key, @"^(.*?)(?:\[(\w+)\])?$");
                string field = m.Groups[1].Value, op = m.Groups[2].Success ? m.Groups[2].Value : "EQ";
                switch (field)
                {
                    case "offset": offset = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "sortColumn": sortColumn = value; break;
                    case "sortDirection": descending = value.Equals("DESC", StringComparison.OrdinalIgnoreCase); break;
                    case "personFilter": result = result.Where(r => TakesPart(r, value)); break;
                    default: result = result.Where(r => Matches(Field(r, field), op, value)); break;
                }
            }
            List<JObject> all = (sortColumn == null ? result.OrderBy(r => (long)r["id"])
                : descending ? result.OrderByDescending(r => Field(r, sortColumn), Comparer)
                : result.OrderBy(r => Field(r, sortColumn), Comparer)).ToList();
            return new JObject
            {
                ["success"] = true,
                ["totalCount"] = all.Count,
                ["data"] = new JArray(all.Skip(offset).Take(PageSize)),
            };
        }

        /// <summary>Decodes %XX only (as UTF-8); a '+' stays a plus.</summary>
        private static string Decode(string s)
        {
            var bytes = new List<byte>();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '%' && i + 2 < s.Length && Uri.IsHexDigit(s[i + 1]) && Uri.IsHexDigit(s[i + 2]))
                {
                    bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else
                    bytes.AddRange(Encoding.UTF8.GetBytes(s[i].ToString()));
            }
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        /// <summary>An activity in which the person takes part: a participant, or a task's resolver.</summary>
        private static bool TakesPart(JObject r, string personId) =>
            (r["participants"] as JArray ?? new JArray()).Any(p => (string)p["person"] == personId)
            || (string)r["resolver"]?["id"] == personId;

        /// <summary>rowInfo.lastModifiedAt is updatedAt if set, else createdAt; "a-id" is read as "a.id".</summary>
        private static JToken Field(JObject r, string field)
        {
            if (field == "rowInfo.lastModifiedAt")
                return r["rowInfo.updatedAt"] ?? r["rowInfo.createdAt"];
            JToken t = r[field];
            if (t != null) return t;
            t = r;
            foreach (string name in field.Replace('-', '.').Split('.'))
                t = (t as JObject)?[name];
            return t;
        }

        private static bool Matches(JToken t, string op, string value)
        {
            bool set = t != null && t.Type != JTokenType.Null && t.ToString() != "";
            switch (op)
            {
                case "LIKE_NOCASE":
                    return set && Regex.IsMatch(t.ToString(), "^" + Regex.Escape(value).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                case "NE":
                    return value == "" ? set : !set || Compare(t, value) != 0;
                case "EQ": return set && Compare(t, value) == 0;
                case "GE": return set && Compare(t, value) >= 0;
                case "LE": return set && Compare(t, value) <= 0;
                default: throw new ArgumentException("Unknown operator " + op);
            }
        }

        /// <summary>Numbers compare as numbers, the rest ordinally as text (dates are "yyyy-MM-dd HH:mm").</summary>
        private static int Compare(JToken t, string value)
        {
            if ((t.Type == JTokenType.Integer || t.Type == JTokenType.Float)
                && decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal d))
                return ((decimal)t).CompareTo(d);
            return string.CompareOrdinal(t.Type == JTokenType.Boolean ? t.ToString().ToLowerInvariant() : t.ToString(), value);
        }

        private static readonly Comparer<JToken> Comparer = Comparer<JToken>.Create((a, b) =>
        {
            if (a == null || b == null) return (a == null ? 0 : 1) - (b == null ? 0 : 1);
            if (a.Type == JTokenType.Integer && b.Type == JTokenType.Integer) return ((long)a).CompareTo((long)b);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.InvariantCultureIgnoreCase);
        });
    }
}
