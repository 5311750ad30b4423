/*
 * Types for reading a list of activity records from the server: the envelope carries success, a
 * totalCount and an array of records in data. Each record is a data contract whose members are
 * left out when written if they hold default values, and whose dotted rowInfo keys are mapped
 * through explicit names. The company member expands into a company type with primary and contact
 * address types. Each address points at a territory holding an empty permissions object. These
 * mirror the meeting nested types field for field but are separate classes, so a change to one set
 * does not reach the other.
 */
using System;
using System.Runtime.Serialization;

namespace OutlookAddInCalsafen.Classes
{
    public class CalsafenAktivitaTelefonatGetJson
    {
        /// <summary>
        /// success is a Boolean here, unlike the string in the meeting envelope, so a JSON true or
        /// false binds directly.
        /// </summary>
        public Boolean success { get; set; }
        /// <summary>
        /// totalCount comes from its own key and is not derived from data; nothing here checks it
        /// against data.Length.
        /// </summary>
        public int totalCount { get; set; }
        public CalsafenAktivitaTelefonatGet[] data { get; set; }
    }
    
    [DataContract]
    public class CalsafenAktivitaTelefonatGet
    {
        [DataMember(EmitDefaultValue = false)]
        public long id { get; set; }

        /// <summary>
        /// _version and version are separate properties; each binds only to its own JSON key, so
        /// one can be set while the other stays 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int _version { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string _entityName { get; set; }

        /// <summary>
        /// activity, category, lead and the other object members take any JSON value without a
        /// fixed class.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public object activity { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object category { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaTelefonatGet_Company company { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string completed { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string description { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object lead { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Boolean personal { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string priority { get; set; }

        /// <summary>
        /// recurrence is object, so whatever recurrence structure arrives is not given a fixed
        /// type.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public object recurrence { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string scheduledFrom { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string scheduledTill { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string solution { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string status { get; set; }

        /// <summary>
        /// tags is a single object here rather than an array as in the meeting types, so either a
        /// list or a single value binds.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public object tags { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string title { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int version { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaTelefonatGet_Participant[] participants { get; set; }

        /// <summary>
        /// Name maps the dotted key rowInfo.createdAt onto this property; the other rowInfo members
        /// below work the same way.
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
        public CalsafenAktivitaTelefonatGet_Securitylevel securityLevel { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object project { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaTelefonatGet_Businesscase businessCase { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object offer { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object salesOrder { get; set; }

        /// <summary>
        /// hasAttachments false and absent read the same; when written, false is omitted.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Boolean hasAttachments { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object customFields { get; set; }
    }

    /// <summary>
    /// Company as nested in each record; primaryAddress and contactAddress use two separate types
    /// with identical fields.
    /// </summary>
    public class CalsafenAktivitaTelefonatGet_Company
    {
        public long id { get; set; }
        public int _version { get; set; }
        public string _entityName { get; set; }
        public string name { get; set; }
        public string role { get; set; }
        public string state { get; set; }
        public object logo { get; set; }
        public CalsafenAktivitaTelefonatGet_Primaryaddress primaryAddress { get; set; }
        public CalsafenAktivitaTelefonatGet_Contactaddress contactAddress { get; set; }
        public object companyClassification1 { get; set; }
        public object companyClassification2 { get; set; }
        public object companyClassification3 { get; set; }
        /// <summary>
        /// tags on the company is a string, whereas the record's own tags is object, so each side
        /// binds a different JSON shape.
        /// </summary>
        public string tags { get; set; }
        public CalsafenAktivitaTelefonatGet_Category category { get; set; }
        public string regNumber { get; set; }
        public string rating { get; set; }
    }

    /// <summary>
    /// Address values sit at the top level under joined names such as addresszipCode, so the JSON
    /// must carry these exact keys.
    /// </summary>
    public class CalsafenAktivitaTelefonatGet_Primaryaddress
    {
        public long id { get; set; }
        public int _version { get; set; }
        public string _entityName { get; set; }
        public string addressname { get; set; }
        public string addressstreet { get; set; }
        public object addressprovince { get; set; }
        public string addresszipCode { get; set; }
        public string addresscity { get; set; }
        public string addresscountryCode { get; set; }
        public string addresscountryName { get; set; }
        /// <summary>
        /// Coordinates are object rather than double, so a missing value stays null instead of 0.
        /// </summary>
        public object addresslat { get; set; }
        public object addresslng { get; set; }
        public CalsafenAktivitaTelefonatGet_Territory territory { get; set; }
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
        /// Plain bools: an absent key reads as false, the same as an explicit false.
        /// </summary>
        public bool primary { get; set; }
        public bool contactAddress { get; set; }
    }

    /// <summary>
    /// Territory of a primary address; its permissions type has no members, so nothing inside that
    /// object is kept.
    /// </summary>
    public class CalsafenAktivitaTelefonatGet_Territory
    {
        public long id { get; set; }
        public CalsafenAktivitaTelefonatGet_Entitypermissions _entityPermissions { get; set; }
        public string _entityName { get; set; }
        public string code01 { get; set; }
        public object strValue01 { get; set; }
        public object rowAccess { get; set; }
    }

    public class CalsafenAktivitaTelefonatGet_Entitypermissions
    {
    }

    /// <summary>
    /// Same layout as Primaryaddress except territory, which uses Territory1; keep the two copies
    /// in step.
    /// </summary>
    public class CalsafenAktivitaTelefonatGet_Contactaddress
    {
        public long id { get; set; }
        public int _version { get; set; }
        public string _entityName { get; set; }
        public string addressname { get; set; }
        public string addressstreet { get; set; }
        public object addressprovince { get; set; }
        public string addresszipCode { get; set; }
        public string addresscity { get; set; }
        public string addresscountryCode { get; set; }
        public string addresscountryName { get; set; }
        public object addresslat { get; set; }
        public object addresslng { get; set; }
        public CalsafenAktivitaTelefonatGet_Territory1 territory { get; set; }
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

}
