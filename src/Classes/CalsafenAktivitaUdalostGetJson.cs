/*
 * Describes the JSON of a list reply: CalsafenAktivitaUdalostGetJson wraps a success flag, a count
 * and an array of CalsafenAktivitaUdalostGet items, and each item nests company, address,
 * territory, category, security-level, business-case and participant objects. The classes hold
 * data only and have no methods. A JSON key matches the property of the same name, or the Name set
 * in a DataMember attribute. Many members are typed object, so they take whatever JSON value
 * arrives without a fixed shape. EmitDefaultValue=false changes only how an instance is written
 * back to JSON, not how it is read.
 */
using System.Runtime.Serialization;

namespace OutlookAddInCalsafen.Classes
{
    /// <summary>
    /// Outer object of the reply. totalCount is kept as sent and is not checked against the length
    /// of data, and data stays null when its key is missing.
    /// </summary>
    public class CalsafenAktivitaUdalostGetJson
    {
        public bool success { get; set; }
        public int totalCount { get; set; }
        public CalsafenAktivitaUdalostGet[] data { get; set; }
    }

    /// <summary>
    /// DataContract makes the item opt-in for contract-based serializers: only members marked
    /// DataMember are read or written.
    /// </summary>
    [DataContract]
    public class CalsafenAktivitaUdalostGet
    {
        /// <summary>
        /// When written, an id of 0 is left out because of EmitDefaultValue=false. When read, a
        /// missing id key simply leaves 0.
        /// </summary>
        [DataMember (EmitDefaultValue = false)]
        public long id { get; set; }

        [DataMember (EmitDefaultValue = false)]
        public int _version { get; set; }

        [DataMember (EmitDefaultValue = false)]
        public string _entityName { get; set; }

        /// <summary>
        /// Typed object, like most link fields of the item, so null, a number, a string or a nested
        /// object all fit; code reading it has to test which one arrived.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public object activity { get; set; }

        [DataMember (EmitDefaultValue = false)]
        public object category { get; set; }

        /// <summary>
        /// Unlike activity or category, the company maps to a typed class, so its nested addresses
        /// and category are read into fields.
        /// </summary>
        [DataMember (EmitDefaultValue = false)]
        public CalsafenAktivitaUdalostGet_Company company { get; set; }

        [DataMember (EmitDefaultValue = false)]
        public object completed { get; set; }

        [DataMember (EmitDefaultValue = false)]
        public string description { get; set; }

        [DataMember (EmitDefaultValue = false)]
        public object lead { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string meetingPlace { get; set; }

        /// <summary>
        /// A bool with EmitDefaultValue=false loses its key when it is false, so written JSON
        /// carries personal only when it is true; hasAttachments below follows the same rule.
        /// </summary>
        [DataMember (EmitDefaultValue = false)]
        public bool personal { get; set; }

        [DataMember (EmitDefaultValue = false)]
        public string priority { get; set; }

        [DataMember (EmitDefaultValue = false)]
        public object recurrence { get; set; }

        /// <summary>
        /// Start and end are kept as text; nothing here parses them, so their format is whatever
        /// the JSON holds.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string scheduledFrom { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string scheduledTill { get; set; }

        [DataMember (EmitDefaultValue = false)]
        public object solution { get; set; }

        [DataMember (EmitDefaultValue = false)]
        public string status { get; set; }

        [DataMember (EmitDefaultValue = false)]
        public object tags { get; set; }

        [DataMember (EmitDefaultValue = false)]
        public string title { get; set; }

        [DataMember (EmitDefaultValue = false)]
        public int version { get; set; }

        /// <summary>
        /// Null when the key is missing; an empty JSON array gives a zero-length array instead.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaUdalostGet_Participant[] participants { get; set; }


        /// <summary>
        /// The company address arrives flattened into these companyAddress members, whereas the
        /// single-record reply in CalsafenAktivitaUdalostGetOne nests it under companyAddress.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public object companyAddressname { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public object companyAddresscity { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public object companyAddressgps { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public object companyAddresscountryName { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public object companyAddresscountryCode { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public object companyAddressstreet { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public object companyAddresszipCode { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public object companyAddressprovince { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public object addressCompanyName { get; set; }

        /// <summary>
        /// The Name holds a literal dot, so it matches one flat key named rowInfo.createdAt, not a
        /// createdAt inside a rowInfo object; the five members below work the same way.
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

        /// <summary>
        /// Read into a typed class with id, name and a locked flag, while project, offer and
        /// salesOrder stay untyped.
        /// </summary>
        [DataMember (EmitDefaultValue = false)]
        public CalsafenAktivitaUdalostGet_Securitylevel securityLevel { get; set; }

        [DataMember (EmitDefaultValue = false)]
        public object project { get; set; }

        [DataMember (EmitDefaultValue = false)]
        public CalsafenAktivitaUdalostGet_Businesscase businessCase { get; set; }

        [DataMember (EmitDefaultValue = false)]
        public object offer { get; set; }

        [DataMember (EmitDefaultValue = false)]
        public object salesOrder { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool hasAttachments {  get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object customFields { get; set; }


    }

    /// <summary>
    /// Company nested in a list item. primaryAddress and contactAddress use two separate classes of
    /// the same shape, and its category is typed here although the item's own category is object.
    /// </summary>
    public class CalsafenAktivitaUdalostGet_Company
    {
        public long id { get; set; }
        public int _version { get; set; }
        public string _entityName { get; set; }
        public string name { get; set; }
        public string role { get; set; }
        public string state { get; set; }
        public object logo { get; set; }
        public CalsafenAktivitaUdalostGet_Primaryaddress primaryAddress { get; set; }
        public CalsafenAktivitaUdalostGet_Contactaddress contactAddress { get; set; }
        public object companyClassification1 { get; set; }
        public object companyClassification2 { get; set; }
        public object companyClassification3 { get; set; }
        public object tags { get; set; }
        public CalsafenAktivitaUdalostGet_Category category { get; set; }
        public object regNumber { get; set; }
        public string rating { get; set; }
    }

    /// <summary>
    /// Has the same members as CalsafenAktivitaUdalostGet_Contactaddress except the territory type.
    /// The classes share no base, so a field added to one is not seen in the other.
    /// </summary>
    public class CalsafenAktivitaUdalostGet_Primaryaddress
    {
        public long id { get; set; }
        public int _version { get; set; }
        public string _entityName { get; set; }
        public string addressname { get; set; }
        public object addressstreet { get; set; }
        public object addressprovince { get; set; }
        public object addresszipCode { get; set; }
        public object addresscity { get; set; }
        public string addresscountryCode { get; set; }
        public string addresscountryName { get; set; }
        public object addresslat { get; set; }
        public object addresslng { get; set; }
        public CalsafenAktivitaUdalostGet_Territory territory { get; set; }
        public object contactInfotel1 { get; set; }
        public object contactInfotel1Normalized { get; set; }
        public object contactInfotel1Type { get; set; }
        public object contactInfotel2 { get; set; }
        public object contactInfotel2Normalized { get; set; }
        public object contactInfotel2Type { get; set; }
        public object contactInfoemail { get; set; }
        public object contactInfoemail2 { get; set; }
        public object contactInfowww { get; set; }
        public object contactInfofax { get; set; }
        public object contactInfootherContact { get; set; }
        /// <summary>
        /// primary and contactAddress are flags of this address object; a missing key leaves false.
        /// </summary>
        public bool primary { get; set; }
        public bool contactAddress { get; set; }
    }

    /// <summary>
    /// Twin of CalsafenAktivitaUdalostGet_Territory1 with the same members; only the type of
    /// _entityPermissions differs.
    /// </summary>
    public class CalsafenAktivitaUdalostGet_Territory
    {
        public long id { get; set; }
        public CalsafenAktivitaUdalostGet_Entitypermissions _entityPermissions { get; set; }
        public string _entityName { get; set; }
        public string code01 { get; set; }
        public object strValue01 { get; set; }
        public object rowAccess { get; set; }
    }

    /// <summary>
    /// Empty class: it accepts any JSON object, and the keys inside it are not kept. The two
    /// numbered copies below are empty too.
    /// </summary>
    public class CalsafenAktivitaUdalostGet_Entitypermissions
    {
    }

    public class CalsafenAktivitaUdalostGet_Contactaddress
    {
        public long id { get; set; }
        public int _version { get; set; }
        public string _entityName { get; set; }
        public string addressname { get; set; }
        public object addressstreet { get; set; }
        public object addressprovince { get; set; }
        public object addresszipCode { get; set; }
        public object addresscity { get; set; }
        public string addresscountryCode { get; set; }
        public string addresscountryName { get; set; }
        public object addresslat { get; set; }
        public object addresslng { get; set; }
        public CalsafenAktivitaUdalostGet_Territory1 territory { get; set; }
        public object contactInfotel1 { get; set; }
        public object contactInfotel1Normalized { get; set; }
        public object contactInfotel1Type { get; set; }
        public object contactInfotel2 { get; set; }
        public object contactInfotel2Normalized { get; set; }
        public object contactInfotel2Type { get; set; }
        public object contactInfoemail { get; set; }
        public object contactInfoemail2 { get; set; }
        public object contactInfowww { get; set; }
        public object contactInfofax { get; set; }
        public object contactInfootherContact { get; set; }
        public bool primary { get; set; }
        public bool contactAddress { get; set; }
    }

    public class CalsafenAktivitaUdalostGet_Territory1
    {
        public long id { get; set; }
        public CalsafenAktivitaUdalostGet_Entitypermissions1 _entityPermissions { get; set; }
        public string _entityName { get; set; }
        public string code01 { get; set; }
        public object strValue01 { get; set; }
        public object rowAccess { get; set; }
    }

    public class CalsafenAktivitaUdalostGet_Entitypermissions1
    {
    }

    /// <summary>
    /// The company category gives an id and code01 text, while color and rowAccess stay untyped.
    /// </summary>
    public class CalsafenAktivitaUdalostGet_Category
    {
        public long id { get; set; }
        public CalsafenAktivitaUdalostGet_Entitypermissions2 _entityPermissions { get; set; }
        public string _entityName { get; set; }
        public string code01 { get; set; }
        public object color { get; set; }
        public object rowAccess { get; set; }
    }

    public class CalsafenAktivitaUdalostGet_Entitypermissions2
    {
    }

    public class CalsafenAktivitaUdalostGet_Securitylevel
    {
        public long id { get; set; }
        public string _entityName { get; set; }
        public string name { get; set; }
        public bool locked { get; set; }
    }

    /// <summary>
    /// Business case of a list item with id, code, name and fullName. In the single-record reply
    /// the matching class carries only an int id and a code.
    /// </summary>
    public class CalsafenAktivitaUdalostGet_Businesscase
    {
        [DataMember (EmitDefaultValue = false)]
        public long id { get; set; }
        [DataMember (EmitDefaultValue = false)]
        public int _version { get; set; }
        [DataMember (EmitDefaultValue = false)]
        public string _entityName { get; set; }
        [DataMember (EmitDefaultValue = false)]
        public string code { get; set; }
        [DataMember (EmitDefaultValue = false)]
        public string name { get; set; }
        [DataMember (EmitDefaultValue = false)]
        public string fullName { get; set; }
    }

    /// <summary>
    /// person, company and lead are long?, so a null or missing key stays null rather than 0, and a
    /// null one is left out when written. Unlike the participants of the single-record reply and of
    /// the update, this one has no id.
    /// </summary>
    public class CalsafenAktivitaUdalostGet_Participant
    {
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
