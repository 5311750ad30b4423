/*
 * Data shapes for one JSON reply that lists persons. A wrapper holds a success flag, a count and
 * an array of person records. Each person nests its company link, owner, contact details, two
 * addresses and security level in small classes. No member carries a renaming attribute, so each
 * property name must equal its key for a name-matching deserializer to fill it.
 */
namespace OutlookAddInCalsafen.Classes
{
    /// <summary>
    /// Top-level reply. totalCount is a separate value from the reply and is not computed from the
    /// length of data.
    /// </summary>
    public class CalsafenOsobaJson
    {
        public bool success { get; set; }
        public int totalCount { get; set; }
        public CalsafenOsoba[] data { get; set; }
    }

    public class CalsafenOsoba
    {
        public long id { get; set; }
        /// <summary>
        /// Members typed object take whatever the reply puts there, such as null, text or a nested
        /// object, so readers must check the runtime type before using one.
        /// </summary>
        public object titleBefore { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public object titleAfter { get; set; }
        /// <summary>
        /// The link to the person's company goes through this relationship object, so the company
        /// name is read as primaryRelationship.company.name.
        /// </summary>
        public OsPrimaryrelationship primaryRelationship { get; set; }
        public OsOwner owner { get; set; }
        public OsContactinfo contactInfo { get; set; }
        public OsPrivateaddress privateAddress { get; set; }
        public object category { get; set; }
        public object personClassification1 { get; set; }
        public object personClassification2 { get; set; }
        public object personClassification3 { get; set; }
        public object salutation { get; set; }
        public object birthday { get; set; }
        public OsCompanyaddress companyAddress { get; set; }
        public object customFields { get; set; }
        /// <summary>
        /// Timestamps stay as raw text, so they must be parsed before they can be compared or
        /// ordered.
        /// </summary>
        public string rowInfocreatedAt { get; set; }
        public string rowInfoupdatedAt { get; set; }
        public OsSecuritylevel securityLevel { get; set; }
        public object notice { get; set; }
        public object[] tags { get; set; }
        public int _version { get; set; }
    }

    public class OsPrimaryrelationship
    {
        public long id { get; set; }
        public object type { get; set; }
        public OsCompany company { get; set; }
    }

    public class OsCompany
    {
        public long id { get; set; }
        public string name { get; set; }
    }

    public class OsOwner
    {
        public long id { get; set; }
        public string fullName { get; set; }
    }

    public class OsContactinfo
    {
        public string email { get; set; }
        public string email2 { get; set; }
        public string tel1 { get; set; }
        public object tel1Type { get; set; }
        public string tel2 { get; set; }
        public object tel2Type { get; set; }
        public object fax { get; set; }
        public object www { get; set; }
        public object otherContact { get; set; }
    }

    public class OsPrivateaddress
    {
        public object city { get; set; }
        public object country { get; set; }
        public object province { get; set; }
        public object street { get; set; }
        public object zipCode { get; set; }
    }

    public class OsCompanyaddress
    {
        /// <summary>
        /// The company address is split into the address proper and a territory, and each has its
        /// own id.
        /// </summary>
        public OsAddress address { get; set; }
        public OsTerritory territory { get; set; }
    }

    /// <summary>
    /// Unlike OsPrivateaddress, this address carries its own id and a string-typed country, while
    /// its other parts stay object.
    /// </summary>
    public class OsAddress
    {
        public long id { get; set; }
        public object city { get; set; }
        public string country { get; set; }
        public object province { get; set; }
        public object street { get; set; }
        public object zipCode { get; set; }
    }

    public class OsTerritory
    {
        public long id { get; set; }
        public string value { get; set; }
    }

    public class OsSecuritylevel
    {
        public long id { get; set; }
        public string name { get; set; }
    }

}
