// Stand-in for Outlook (not the real Microsoft.Office.Interop.Outlook): folders and their items, kept
// in memory; Restrict and Find evaluate Outlook's "[Property] op 'value' AND ..." filters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Outlook
{
    public class MAPIFolder
    {
        internal MAPIFolder(string name, OlDefaultFolders kind)
        {
            Name = name;
            Kind = kind;
            Items = new Items(this);
            Folders = new Folders(this);
        }

        public string Name { get; }
        internal OlDefaultFolders Kind { get; }
        public Items Items { get; }
        public Folders Folders { get; }
        public bool ShowAsOutlookAB { get; set; }
    }

    public class Folders : IEnumerable
    {
        private readonly MAPIFolder _parent;
        private readonly List<MAPIFolder> _folders = new List<MAPIFolder>();

        internal Folders(MAPIFolder parent)
        {
            _parent = parent;
        }

        public int Count => _folders.Count;

        /// <summary>Throws when no subfolder has that name, as Outlook does.</summary>
        public MAPIFolder this[object index]
        {
            get
            {
                MAPIFolder folder = index is string name
                    ? _folders.FirstOrDefault(f => f.Name == name)
                    : _folders.ElementAtOrDefault(Convert.ToInt32(index) - 1);
                if (folder == null)
                    throw new Exception("The attempted operation failed. An object could not be found.");
                return folder;
            }
        }

        public MAPIFolder Add(string name, object type)
        {
            MAPIFolder folder = new MAPIFolder(name, type is OlDefaultFolders kind ? kind : _parent.Kind);
            _folders.Add(folder);
            return folder;
        }

        public IEnumerator GetEnumerator()
        {
            return _folders.GetEnumerator();
        }
    }

    public class Items : IEnumerable
    {
        private static readonly Regex Condition = new Regex(@"^\s*\[(\w+)\]\s*(>=|<=|<>|=|>|<)\s*'([^']*)'\s*$");
        private readonly MAPIFolder _folder;
        private List<OutlookItem> _items = new List<OutlookItem>();

        internal Items(MAPIFolder folder)
        {
            _folder = folder;
        }

        private Items(MAPIFolder folder, IEnumerable<OutlookItem> items)
        {
            _folder = folder;
            _items = items.ToList();
        }

        /// <summary>
        /// Only stored here: Items never expands a recurring appointment into its occurrences,
        /// whereas Outlook does so when this is true and the items are sorted by Start.
        /// </summary>
        public bool IncludeRecurrences { get; set; }

        public int Count => _items.Count;

        public dynamic this[object index] => _items[Convert.ToInt32(index) - 1];

        internal void Store(OutlookItem item)
        {
            if (!_items.Contains(item))
                _items.Add(item);
        }

        internal void Remove(OutlookItem item)
        {
            _items.Remove(item);
        }

        public dynamic Add(object type)
        {
            switch (_folder.Kind)
            {
                case OlDefaultFolders.olFolderCalendar:
                    return new AppointmentItem(_folder);
                case OlDefaultFolders.olFolderTasks:
                    return new TaskItem(_folder);
                default:
                    return new ContactItem(_folder);
            }
        }

        public void Sort(string property, object descending)
        {
            bool desc = descending is bool d && d;
            string name = property.Trim('[', ']', ' ');
            List<OutlookItem> sorted = _items.OrderBy(i => i.GetValue(name) as IComparable).ToList();
            if (desc)
                sorted.Reverse();
            _items = sorted;
        }

        public Items Restrict(string filter)
        {
            return new Items(_folder, _items.Where(i => Matches(i, filter)));
        }

        public dynamic Find(string filter)
        {
            return _items.FirstOrDefault(i => Matches(i, filter));
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        private static bool Matches(OutlookItem item, string filter)
        {
            // Only conditions joined by AND with single-quoted literals parse here; a filter using
            // OR, NOT, double-quoted values or an @SQL query throws, whereas Outlook's Restrict
            // and Find accept those.
            foreach (string part in Regex.Split(filter, @"\s+AND\s+", RegexOptions.IgnoreCase))
            {
                Match m = Condition.Match(part);
                if (!m.Success)
                    throw new Exception("Cannot parse condition. Error at \"" + part + "\".");
                object value = item.GetValue(m.Groups[1].Value);
                if (value == null)
                    return false;
                int cmp = Compare(value, m.Groups[3].Value);
                bool ok;
                switch (m.Groups[2].Value)
                {
                    case ">=": ok = cmp >= 0; break;
                    case "<=": ok = cmp <= 0; break;
                    case ">": ok = cmp > 0; break;
                    case "<": ok = cmp < 0; break;
                    case "<>": ok = cmp != 0; break;
                    default: ok = cmp == 0; break;
                }
                if (!ok)
                    return false;
            }
            return true;
        }

        private static int Compare(object value, string literal)
        {
            switch (value)
            {
                case DateTime date:
                    return date.CompareTo(DateTime.Parse(literal, CultureInfo.CurrentCulture));
                case bool flag:
                    return flag.CompareTo(literal.Equals("true", StringComparison.OrdinalIgnoreCase) || literal == "1");
                case string text:
                    return string.Compare(text, literal, StringComparison.OrdinalIgnoreCase);
                default:
                    return Convert.ToDecimal(value).CompareTo(decimal.Parse(literal, CultureInfo.InvariantCulture));
            }
        }
    }
}
