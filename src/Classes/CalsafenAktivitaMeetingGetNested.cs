/*
 * Plain property bags that mirror the JSON of a meeting activity read from the server: nested
 * address, territory, category, security level, business case and participant records, plus the
 * envelope that carries one meeting under data. A deserializer fills them by matching property
 * names to JSON keys, so the lowercase and camelCase names must stay exactly as the keys are
 * spelled. Primaryaddress and Contactaddress share one field layout but point at separate
 * territory types, which in turn hold separate, empty permission types. Values that get no fixed
 * shape are typed object, so no particular JSON kind is imposed on them.
 */
namespace OutlookAddInCalsafen.Classes
{
    /// <summary>
    /// Each address and contact value sits at the top level under a joined name such as
    /// addresszipCode or contactInfotel1, so the JSON must carry these exact keys; renaming a
    /// property leaves that value unset.
    /// </summary>
    public class CalsafenAktivitaMeetingGet_Primaryaddress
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
        /// Latitude and longitude are typed object rather than double, so no numeric format is
        /// imposed and a missing value stays null instead of becoming 0.
        /// </summary>
        public object addresslat { get; set; }
        public object addresslng { get; set; }
        public CalsafenAktivitaMeetingGet_Territory territory { get; set; }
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
        /// primary and contactAddress are plain bool, so an absent key reads as false, the same as
        /// an explicit false.
        /// </summary>
        public bool primary { get; set; }
        public bool contactAddress { get; set; }
    }

    /// <summary>
    /// Territory reference held by a primary address; its _entityPermissions points at a type with
    /// no members, so none of that object's contents are kept.
    /// </summary>
    public class CalsafenAktivitaMeetingGet_Territory
    {
        public long id { get; set; }
        public CalsafenAktivitaMeetingGet_Entitypermissions _entityPermissions { get; set; }
        public string _entityName { get; set; }
        public string code01 { get; set; }
        public object strValue01 { get; set; }
        public object rowAccess { get; set; }
    }

    /// <summary>
    /// Has no members: a permissions object in the JSON binds to an instance, but nothing inside it
    /// is read.
    /// </summary>
    public class CalsafenAktivitaMeetingGet_Entitypermissions
    {
    }

    /// <summary>
    /// Same layout as Primaryaddress except territory, which uses Territory1; the two copies must
    /// be changed together for both addresses to bind alike.
    /// </summary>
    public class CalsafenAktivitaMeetingGet_Contactaddress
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
        public CalsafenAktivitaMeetingGet_Territory1 territory { get; set; }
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

    public class CalsafenAktivitaMeetingGet_Territory1
    {
        public long id { get; set; }
        public CalsafenAktivitaMeetingGet_Entitypermissions1 _entityPermissions { get; set; }
        public string _entityName { get; set; }
        public string code01 { get; set; }
        public object strValue01 { get; set; }
        public object rowAccess { get; set; }
    }

    public class CalsafenAktivitaMeetingGet_Entitypermissions1
    {
    }

    /// <summary>
    /// Category reference; color and rowAccess are typed object, so their JSON shape is not fixed
    /// here.
    /// </summary>
    public class CalsafenAktivitaMeetingGet_Category
    {
        public long id { get; set; }
        public CalsafenAktivitaMeetingGet_Entitypermissions2 _entityPermissions { get; set; }
        public string _entityName { get; set; }
        public string code01 { get; set; }
        public object color { get; set; }
        public object rowAccess { get; set; }
    }

    public class CalsafenAktivitaMeetingGet_Entitypermissions2
    {
    }

    public class CalsafenAktivitaMeetingGet_Securitylevel
    {
        /// <summary>
        /// id is int, unlike the long ids of the sibling types, so it holds values only up to
        /// 2147483647.
        /// </summary>
        public int id { get; set; }
        public string _entityName { get; set; }
        public string name { get; set; }
        public bool locked { get; set; }
    }

    public class CalsafenAktivitaMeetingGet_Businesscase
    {
        public long id { get; set; }
        public int _version { get; set; }
        public string _entityName { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public string fullName { get; set; }
    }

    /// <summary>
    /// person, company and lead are nullable long, so a missing key stays null and is told apart
    /// from an id of 0.
    /// </summary>
    public class CalsafenAktivitaMeetingGet_Participant
    {
        public bool owner { get; set; }
        public string role { get; set; }
        public string name { get; set; }
        public long? person { get; set; }
        public long? company { get; set; }
        public long? lead { get; set; }
    }

    /// <summary>
    /// Outer response: success binds as a string, and data holds the single meeting as
    /// CalsafenAktivitaMeetingGetOne, whose members follow that type's data contract.
    /// </summary>
    public class CalsafenAktivitaMeetingGetOneJson
    {
        public string success { get; set; }
        public CalsafenAktivitaMeetingGetOne data { get; set; }
    }


}
