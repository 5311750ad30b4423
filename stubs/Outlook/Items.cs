// Stand-in for Outlook (not the real Microsoft.Office.Interop.Outlook): appointments, tasks, contacts
// and mails kept in memory, with their user properties and recipients.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>What every stand-in item shares; lands in its folder on Save.</summary>
    public abstract class OutlookItem
    {
        /// <summary>Outlook's "None" date.</summary>
        public static readonly DateTime NoDate = new DateTime(4501, 1, 1);

        private readonly MAPIFolder _folder;

        protected OutlookItem(MAPIFolder folder)
        {
            _folder = folder;
            CreationTime = DateTime.Now;
            LastModificationTime = CreationTime;
            // Outlook gives an item its EntryID only once the item is saved in a store; this stub
            // gives one at creation, so unsaved items already have one.
            EntryID = Guid.NewGuid().ToString("N").ToUpperInvariant();
        }

        public string Subject { get; set; }
        public string Body { get; set; }
        public string Categories { get; set; }
        public OlImportance Importance { get; set; } = OlImportance.olImportanceNormal;
        public OlSensitivity Sensitivity { get; set; } = OlSensitivity.olNormal;
        public DateTime CreationTime { get; }
        public DateTime LastModificationTime { get; private set; }
        public string EntryID { get; }
        public UserProperties UserProperties { get; } = new UserProperties();

        public virtual void Save()
        {
            LastModificationTime = DateTime.Now;
            _folder?.Items.Store(this);
        }

        public void Delete()
        {
            _folder?.Items.Remove(this);
        }

        internal object GetValue(string name)
        {
            var property = GetType().GetProperty(name);
            if (property != null)
                return property.GetValue(this);
            UserProperty userProperty = UserProperties.Find(name);
            return userProperty?.Value;
        }
    }

    public class AppointmentItem : OutlookItem
    {
        internal AppointmentItem(MAPIFolder folder) : base(folder)
        {
            GlobalAppointmentID = Guid.NewGuid().ToString("N").ToUpperInvariant();
            Start = DateTime.Today.AddHours(DateTime.Now.Hour + 1);
            End = Start.AddMinutes(30);
        }

        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Location { get; set; }
        public bool ReminderSet { get; set; }
        public string GlobalAppointmentID { get; }
        public bool IsRecurring { get; set; }
        public OlMeetingStatus MeetingStatus { get; set; } = OlMeetingStatus.olNonMeeting;
        public string Organizer { get; set; } = "";
    }

    public class TaskItem : OutlookItem
    {
        internal TaskItem(MAPIFolder folder) : base(folder)
        {
        }

        public DateTime StartDate { get; set; } = NoDate;
        public DateTime DueDate { get; set; } = NoDate;
        public bool ReminderSet { get; set; }
        public bool IsRecurring { get; set; }
    }

    public class ContactItem : OutlookItem
    {
        internal ContactItem(MAPIFolder folder) : base(folder)
        {
        }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email1Address { get; set; }
        public string Email2Address { get; set; }
        public string CompanyName { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string OtherTelephoneNumber { get; set; }
    }

    public class MailItem : OutlookItem
    {
        private readonly Application _application;

        internal MailItem(Application application) : base(null)
        {
            _application = application;
        }

        public Recipients Recipients { get; } = new Recipients();

        public bool Sent { get; private set; }

        /// <summary>Sends the mail: Outlook raises Application.ItemSend first.</summary>
        public void Send()
        {
            Sent = _application.RaiseItemSend(this);
        }
    }

    public class MeetingItem : OutlookItem
    {
        internal MeetingItem() : base(null)
        {
        }
    }

    public class UserProperties : IEnumerable
    {
        private readonly List<UserProperty> _properties = new List<UserProperty>();

        public int Count => _properties.Count;

        /// <summary>Null when the item has no property of that name.</summary>
        public UserProperty Find(string name, object custom = null)
        {
            // The custom argument is ignored, so only user properties are searched; in Outlook,
            // passing false searches the item's built-in properties instead.
            return _properties.FirstOrDefault(p => p.Name == name && !p.Deleted);
        }

        /// <summary>Adding a name the item already has hands back the existing property.</summary>
        public UserProperty Add(string name, OlUserPropertyType type, object addToFolderFields = null, object displayFormat = null)
        {
            UserProperty property = Find(name);
            if (property == null)
            {
                property = new UserProperty(this, name, type);
                _properties.Add(property);
            }
            return property;
        }

        internal void Remove(UserProperty property)
        {
            _properties.Remove(property);
        }

        public IEnumerator GetEnumerator()
        {
            return _properties.ToList().GetEnumerator();
        }
    }

    public class UserProperty
    {
        private readonly UserProperties _owner;

        internal UserProperty(UserProperties owner, string name, OlUserPropertyType type)
        {
            _owner = owner;
            Name = name;
            Type = type;
            switch (type)
            {
                case OlUserPropertyType.olInteger: Value = 0; break;
                case OlUserPropertyType.olYesNo: Value = false; break;
                case OlUserPropertyType.olDateTime: Value = OutlookItem.NoDate; break;
                default: Value = ""; break;
            }
        }

        public string Name { get; }
        public OlUserPropertyType Type { get; }
        private object _value;

        /// <summary>Holds the value in the property's type, as Outlook does (an olInteger is an Int32).</summary>
        public dynamic Value
        {
            get => _value;
            set
            {
                switch (Type)
                {
                    case OlUserPropertyType.olInteger: _value = Convert.ToInt32(value); break;
                    case OlUserPropertyType.olYesNo: _value = Convert.ToBoolean(value); break;
                    case OlUserPropertyType.olDateTime: _value = Convert.ToDateTime(value); break;
                    default: _value = value == null ? "" : Convert.ToString(value); break;
                }
            }
        }
        internal bool Deleted { get; private set; }

        public void Delete()
        {
            Deleted = true;
            _owner.Remove(this);
        }
    }

    public class Recipients : IEnumerable
    {
        private readonly List<Recipient> _recipients = new List<Recipient>();

        public int Count => _recipients.Count;

        public Recipient Add(string name)
        {
            Recipient recipient = new Recipient(name);
            _recipients.Add(recipient);
            return recipient;
        }

        public IEnumerator GetEnumerator()
        {
            return _recipients.GetEnumerator();
        }
    }

    public class Recipient
    {
        internal Recipient(string address)
        {
            Address = address;
        }

        public string Address { get; }
        /// <summary>1 To, 2 Cc, 3 Bcc.</summary>
        public int Type { get; set; } = 1;

        public bool Resolve()
        {
            // Outlook resolves a recipient against its address books, so a display name can
            // resolve; in this stub only an address containing @ counts as resolved.
            return Address.Contains("@");
        }
    }
}
