/*
 * Data shapes for a CRM phone-call activity in JSON. CalsafenAktivitaTelefonatGetOneJson wraps one
 * CalsafenAktivitaTelefonatGetOne in data, next to a success value. That record nests owner,
 * company, business case, security level and participant types. The GetOne record carries
 * DataContract and DataMember attributes, while the TelefonatGet_ types are plain property bags.
 * Members typed object take whatever JSON value arrives, with no fixed shape.
 */
using System.Runtime.Serialization;

namespace OutlookAddInCalsafen.Classes
{
    /// <summary>
    /// Territory reference with its own empty permissions object. strValue01 and rowAccess are
    /// typed object, so they accept any JSON value, including null.
    /// </summary>
    public class CalsafenAktivitaTelefonatGet_Territory1
    {
        public long id { get; set; }
        public CalsafenAktivitaTelefonatGet_Entitypermissions1 _entityPermissions { get; set; }
        public string _entityName { get; set; }
        public string code01 { get; set; }
        public object strValue01 { get; set; }
        public object rowAccess { get; set; }
    }

    /// <summary>
    /// Has no members, so any properties inside _entityPermissions are dropped when it is
    /// deserialized.
    /// </summary>
    public class CalsafenAktivitaTelefonatGet_Entitypermissions1
    {
    }

    /// <summary>
    /// Category reference laid out like the territory type, with color in place of strValue01.
    /// </summary>
    public class CalsafenAktivitaTelefonatGet_Category
    {
        public long id { get; set; }
        public CalsafenAktivitaTelefonatGet_Entitypermissions2 _entityPermissions { get; set; }
        public string _entityName { get; set; }
        public string code01 { get; set; }
        public object color { get; set; }
        public object rowAccess { get; set; }
    }

    public class CalsafenAktivitaTelefonatGet_Entitypermissions2
    {
    }

    /// <summary>
    /// Security level reference, where locked is a plain bool and so reads as false when the key is
    /// absent.
    /// </summary>
    public class CalsafenAktivitaTelefonatGet_Securitylevel
    {
        public long id { get; set; }
        public string _entityName { get; set; }
        public string name { get; set; }
        public bool locked { get; set; }
    }

    public class CalsafenAktivitaTelefonatGet_Businesscase
    {
        public long id { get; set; }
        public int _version { get; set; }
        public string _entityName { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public string fullName { get; set; }
    }

    /// <summary>
    /// The nullable ids let a participant point at a person, a company or a lead and leave the
    /// others null.
    /// </summary>
    public class CalsafenAktivitaTelefonatGet_Participant
    {
        public bool owner { get; set; }
        public string role { get; set; }
        public string name { get; set; }
        public long? person { get; set; }
        public long? company { get; set; }
        public long? lead { get; set; }
    }

    /// <summary>
    /// success is a string here, unlike the bool success of CalsafenFirmaJson, so the raw JSON
    /// value is kept as text.
    /// </summary>
    public class CalsafenAktivitaTelefonatGetOneJson
    {
        public string success { get; set; }
        public CalsafenAktivitaTelefonatGetOne data { get; set; }
    }

    /// <summary>
    /// EmitDefaultValue = false on every member means that a serializer honouring it leaves out
    /// members at their type default. So id 0, personal false, _version 0 and every null reference
    /// are not written.
    /// </summary>
    [DataContract]
    public class CalsafenAktivitaTelefonatGetOne
    {
        [DataMember(EmitDefaultValue = false)]
        public long id { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string title { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public object category { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string priority { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string status { get; set; }
        /// <summary>
        /// Because of EmitDefaultValue = false, a false value is left out, and the output cannot
        /// tell false apart from absent.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool personal { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaTelefonatGetOne_Owner owner { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaTelefonatGetOne_Company company { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public object person { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public object lead { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaTelefonatGetOne_Businesscase businessCase { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public object offer { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public object salesOrder { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public object project { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public object activity { get; set; }
        /// <summary>
        /// Date-times are kept as strings, so parsing and time zones are left to whoever reads
        /// them.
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
        [DataMember(EmitDefaultValue = false)]
        public object[] tags { get; set; }
        /// <summary>
        /// Name maps the dotted JSON key rowInfo.createdAt onto this flat property, and the five
        /// members below do the same for other rowInfo keys.
        /// </summary>
        [DataMember(Name = "rowInfo.createdAt", EmitDefaultValue = false)]
        public string rowInfocreatedAt { get; set; }
        [DataMember(Name = "rowInfo.createdBy", EmitDefaultValue = false)]
        public string rowInfocreatedBy { get; set; }
        [DataMember(Name = "rowInfo.updatedAt", EmitDefaultValue = false)]
        public object rowInfoupdatedAt { get; set; }
        [DataMember(Name = "rowInfo.updatedBy", EmitDefaultValue = false)]
        public object rowInfoupdatedBy { get; set; }
        [DataMember(Name = "rowInfo.rowAccess", EmitDefaultValue = false)]
        public object rowInforowAccess { get; set; }
        [DataMember(Name = "rowInfo.rowState", EmitDefaultValue = false)]
        public object rowInforowState { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaTelefonatGetOne_Securitylevel securityLevel { get; set; }
        /// <summary>
        /// Being an int with EmitDefaultValue = false, a _version of 0 is not written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int _version { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public object[] attachments { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public object customFields { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaTelefonatGetOne_Participant[] participants { get; set; }
    }

    /// <summary>
    /// Owner, company, business case and security level each keep only an id plus one display text.
    /// </summary>
    public class CalsafenAktivitaTelefonatGetOne_Owner
    {
        public long id { get; set; }
        public string fullName { get; set; }
    }

    public class CalsafenAktivitaTelefonatGetOne_Company
    {
        public long id { get; set; }
        public string name { get; set; }
    }

    public class CalsafenAktivitaTelefonatGetOne_Businesscase
    {
        public long id { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }

    public class CalsafenAktivitaTelefonatGetOne_Securitylevel
    {
        public long id { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// This class has no DataContract attribute, unlike CalsafenAktivitaTelefonatGetOne, yet each
    /// member carries DataMember with EmitDefaultValue = false, including id.
    /// </summary>
    public class CalsafenAktivitaTelefonatGetOne_Participant
    {
        [DataMember(EmitDefaultValue = false)]
        public long id { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool owner { get; set; }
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
