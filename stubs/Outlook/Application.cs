// Stand-in for Outlook (not the real Microsoft.Office.Interop.Outlook): a plain in-memory Outlook with
// only the types and members that the add-in uses, so that it can run on this machine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlDefaultFolders { olFolderCalendar = 9, olFolderContacts = 10, olFolderTasks = 13 }
    public enum OlItemType { olMailItem = 0, olAppointmentItem = 1, olContactItem = 2, olTaskItem = 3 }
    public enum OlUserPropertyType { olText = 1, olDateTime = 5, olYesNo = 6, olInteger = 20 }
    public enum OlImportance { olImportanceLow = 0, olImportanceNormal = 1, olImportanceHigh = 2 }
    public enum OlMeetingStatus { olNonMeeting = 0, olMeeting = 1 }
    public enum OlSensitivity { olNormal = 0, olPersonal = 1, olPrivate = 2, olConfidential = 3 }

    public delegate void ApplicationEvents_11_ItemSendEventHandler(object Item, ref bool Cancel);

    /// <summary>Stand-in for Outlook's Application: one MAPI store with its default folders.</summary>
    public class Application
    {
        private readonly NameSpace _mapi;
        private readonly Explorer _explorer = new Explorer();

        public Application()
        {
            _mapi = new NameSpace(this);
        }

        public event ApplicationEvents_11_ItemSendEventHandler ItemSend;

        public NameSpace GetNamespace(string type)
        {
            return _mapi;
        }

        public Explorer ActiveExplorer()
        {
            return _explorer;
        }

        public dynamic CreateItem(OlItemType itemType)
        {
            switch (itemType)
            {
                case OlItemType.olAppointmentItem:
                    return new AppointmentItem(_mapi.GetDefaultFolder(OlDefaultFolders.olFolderCalendar));
                case OlItemType.olTaskItem:
                    return new TaskItem(_mapi.GetDefaultFolder(OlDefaultFolders.olFolderTasks));
                case OlItemType.olContactItem:
                    return new ContactItem(_mapi.GetDefaultFolder(OlDefaultFolders.olFolderContacts));
                default:
                    return new MailItem(this);
            }
        }

        /// <summary>Raises ItemSend as Outlook does when a mail is sent; returns false when a handler cancels.</summary>
        internal bool RaiseItemSend(object item)
        {
            bool cancel = false;
            ItemSend?.Invoke(item, ref cancel);
            return !cancel;
        }
    }

    public class NameSpace
    {
        private readonly Dictionary<OlDefaultFolders, MAPIFolder> _folders = new Dictionary<OlDefaultFolders, MAPIFolder>();

        internal NameSpace(Application application)
        {
            _folders[OlDefaultFolders.olFolderCalendar] = new MAPIFolder("Calendar", OlDefaultFolders.olFolderCalendar);
            _folders[OlDefaultFolders.olFolderTasks] = new MAPIFolder("Tasks", OlDefaultFolders.olFolderTasks);
            _folders[OlDefaultFolders.olFolderContacts] = new MAPIFolder("Contacts", OlDefaultFolders.olFolderContacts);
        }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders folderType)
        {
            return _folders[folderType];
        }
    }

    /// <summary>The explorer window; the host sets what is selected.</summary>
    public class Explorer
    {
        public Selection Selection { get; set; } = new Selection();
    }

    public class Inspector
    {
    }

    /// <summary>The selected items; the indexer is 1-based as in Outlook.</summary>
    public class Selection : IEnumerable
    {
        private readonly List<object> _items;

        public Selection(params object[] items)
        {
            _items = new List<object>(items);
        }

        public int Count => _items.Count;

        public dynamic this[object index] => _items[Convert.ToInt32(index) - 1];

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    public class Exception : System.Exception
    {
        public Exception(string message) : base(message)
        {
        }
    }
}
