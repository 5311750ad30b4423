/*
 * Data contract for one meeting activity as read from the server, with small nested types for
 * owner, company, business case, security level, company address and participants.
 * CalsafenAktivitaMeetingGetOneJson carries an instance under its data key. Every member of the
 * main contract has EmitDefaultValue = false, so when an instance is written by a data-contract
 * serializer, null references, 0 numbers and false booleans are left out of the output. The
 * rowInfo members use explicit names because their JSON keys contain a dot, which a C# property
 * name cannot.
 */
using System;
using System.Runtime.Serialization;

namespace OutlookAddInCalsafen.Classes
{
    [DataContract]
    public class CalsafenAktivitaMeetingGetOne
    {
        /// <summary>
        /// id is int and is omitted when 0 on output, so an instance with id 0 writes no id key at
        /// all.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int id { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string title { get; set; }

        /// <summary>
        /// category is typed object, so it binds whatever JSON value arrives without a fixed class.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public object category { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string priority { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string status { get; set; }

        /// <summary>
        /// After reading, personal false and personal absent look the same; on writing, false is
        /// left out.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Boolean personal { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaMeetingGetOne_Owner owner { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaMeetingGetOne_Company company { get; set; }

        /// <summary>
        /// person and lead stay object while company has its own type, so only company's id and
        /// name come through as typed values.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public object person { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object lead { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaMeetingGetOne_Businesscase businessCase { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object offer { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object salesOrder { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object project { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object activity { get; set; }

        /// <summary>
        /// Dates and times stay the raw strings from the JSON; nothing here parses them, so the
        /// format is whatever the server sent.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string scheduledFrom { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string scheduledTill { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string completed { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string description { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string solution { get; set; }

        /// <summary>
        /// tags is an array of object, so the shape of each element is not fixed.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public object[] tags { get; set; }

        /// <summary>
        /// Name maps the dotted key rowInfo.createdAt onto this property; all six rowInfo members
        /// work this way and stop binding if their Name strings change.
        /// </summary>
        [DataMember(Name = "rowInfo.createdAt", EmitDefaultValue = false)]
        public string rowInfocreatedAt { get; set; }

        [DataMember(Name = "rowInfo.createdBy", EmitDefaultValue = false)]
        public string rowInfocreatedBy { get; set; }

        [DataMember(Name = "rowInfo.rowAccess", EmitDefaultValue = false)]
        public object rowInforowAccess { get; set; }

        [DataMember(Name = "rowInfo.rowState", EmitDefaultValue = false)]
        public object rowInforowState { get; set; }

        [DataMember(Name = "rowInfo.updatedAt", EmitDefaultValue = false)]
        public string rowInfoupdatedAt { get; set; }

        [DataMember(Name = "rowInfo.updatedBy", EmitDefaultValue = false)]
        public string rowInfoupdatedBy { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaMeetingGetOne_Securitylevel securityLevel { get; set; }

        /// <summary>
        /// A _version of 0 is skipped on output like any other default value.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int _version { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object[] attachments { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object customFields { get; set; }

        /// <summary>
        /// Participants bind to the typed participant class below, one element per JSON array
        /// entry.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaMeetingGetOne_Participant[] participants { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string meetingPlace { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaMeetingGetOne_Companyaddress companyAddress { get; set; }
    }

    /// <summary>
    /// Owner, company, business case and security level are small reference types without a data
    /// contract of their own; their public properties bind by name.
    /// </summary>
    public class CalsafenAktivitaMeetingGetOne_Owner
    {
        public int id { get; set; }
        public string fullName { get; set; }
    }

    public class CalsafenAktivitaMeetingGetOne_Company
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class CalsafenAktivitaMeetingGetOne_Businesscase
    {
        public long id { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }

    public class CalsafenAktivitaMeetingGetOne_Securitylevel
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// Every address part is object, so a null or a text value both bind.
    /// </summary>
    public class CalsafenAktivitaMeetingGetOne_Companyaddress
    {
        public object city { get; set; }
        public object country { get; set; }
        public object province { get; set; }
        public object street { get; set; }
        public object zipCode { get; set; }
    }

    /// <summary>
    /// The nullable person, company and lead ids let each link be absent without turning into an id
    /// of 0.
    /// </summary>
    public class CalsafenAktivitaMeetingGetOne_Participant
    {
        public int id { get; set; }
        public Boolean owner { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string role { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public long? person { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public long? company { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public long? lead { get; set; }
    }

}
