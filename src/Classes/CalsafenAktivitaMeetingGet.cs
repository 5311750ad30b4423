/*
 * Serializable records for activities and the replies that carry them.
 * CalsafenAktivitaMeetingInsert holds one activity whose related records are given as numeric ids.
 * CalsafenAktivitaMeetingGetJson wraps a success flag, a totalCount and an array of
 * CalsafenAktivitaMeetingGet, whose related records arrive as nested objects such as
 * CalsafenAktivitaMeetingGet_Company. CalsafenAktivitaMeetingInsertResponse pairs a success flag
 * with a data object holding one id. Members typed object take whatever value is present without a
 * matching class, so code reading them has to check the runtime type.
 */
using System.Runtime.Serialization;

namespace OutlookAddInCalsafen.Classes
{
    /// <summary>
    /// Has no members besides a parameterless constructor that does nothing, so it carries no data.
    /// </summary>
    class CalsafenAktivitaMeeting
    {
        public CalsafenAktivitaMeeting()
        {
        }
    }

    /// <summary>
    /// With [DataContract], a data-contract serializer writes only members marked [DataMember], so
    /// the ShouldSerialize methods are not written as data. Members with EmitDefaultValue = false
    /// are skipped on writing while they hold their type's default: id, category, owner and person
    /// at 0, and the strings, completed and tags at null.
    /// </summary>
    [DataContract]
    public class CalsafenAktivitaMeetingInsert
    {
        /// <summary>
        /// ID aktivity (Calsafen)
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public long id
        {
            get;
            set;
        }

        /// <summary>
        /// Předmět aktivity
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string title
        {
            get;
            set;
        }

        /// <summary>
        /// Priorita aktivity
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string priority
        {
            get;
            set;
        }

        /// <summary>
        /// Kategorie aktivity
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public long category
        {
            get;
            set;
        }

        /// <summary>
        /// Vlastník aktivity
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public long owner
        {
            get;
            set;
        }

        /// <summary>
        /// Kontaktní osoba
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public long person
        {
            get;
            set;
        }

        /// <summary>
        /// Firma
        /// </summary>
        [DataMember]
        public long? company
        {
            // Unlike most members here, company has no EmitDefaultValue = false, so a
            // data-contract serializer writes it even when it is null.
            get;
            set;
        }
        /// <summary>
        /// Follows the ShouldSerialize plus member name pattern that some serializers check before
        /// writing company. Comparing a long? with 0 gives true for null, so only 0 suppresses it:
        /// company = 0 gives false, while company = null or 15 gives true.
        /// </summary>
        public bool ShouldSerializecompany()
        {
            return company != 0;
        }

        /// <summary>
        /// Obchodní případ
        /// </summary>
        [DataMember]
        public long? businessCase
        {
            get;
            set;
        }
        /// <summary>
        /// Same rule as ShouldSerializecompany: businessCase = 0 gives false and suppresses the
        /// member, while null or any other value gives true.
        /// </summary>
        public bool ShouldSerializebusinessCase()
        {
            return businessCase != 0;
        }


        /// <summary>
        /// Začátek aktivity
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string scheduledFrom
        {
            get;
            set;
        }

        /// <summary>
        /// Konec aktivity
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string scheduledTill
        {
            get;
            set;
        }

        /// <summary>
        /// Popis
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string description
        {
            get;
            set;
        }

        /// <summary>
        /// Řešení
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string solution
        {
            get;
            set;
        }

        /// <summary>
        /// Stav vyřízení aktivity
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string status
        {
            get;
            set;
        }

        /// <summary>
        /// Jestli je aktivita dokončená
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public object completed
        {
            // Typed object, so it can carry a bool, a string or any other value; whatever is
            // assigned decides the written form.
            get;
            set;
        }

        /// <summary>
        /// Štítky
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string[] tags
        {
            // An array here, whereas CalsafenAktivitaMeetingGet takes tags as object and
            // CalsafenAktivitaMeetingGet_Company as a single string.
            get;
            set;
        }

    }
    /// <summary>
    /// Holds a success flag and a data object with one id; neither type is marked [DataContract],
    /// so a data-contract serializer maps each public property by its name.
    /// </summary>
    public class CalsafenAktivitaMeetingInsertResponse
    {
        public bool success { get; set; }
        public CalsafenAktivitaMeetingInsertResponse_Data data { get; set; }
    }

    public class CalsafenAktivitaMeetingInsertResponse_Data
    {
        /// <summary>
        /// Stays 0 if the incoming data has no id key.
        /// </summary>
        public long id { get; set; }
    }

    /// <summary>
    /// Wraps a list of activities; totalCount is read as its own value, and nothing here ties it to
    /// data.Length.
    /// </summary>
    public class CalsafenAktivitaMeetingGetJson
    {
        public bool success { get; set; }
        public int totalCount { get; set; }
        /// <summary>
        /// Each element is a full CalsafenAktivitaMeetingGet; input without a data key leaves this
        /// null rather than an empty array.
        /// </summary>
        public CalsafenAktivitaMeetingGet[] data { get; set; }
    }

    /// <summary>
    /// EmitDefaultValue only affects writing; on reading, any key missing from the input leaves its
    /// member at the default, such as 0, false or null.
    /// </summary>
    [DataContract]
    public class CalsafenAktivitaMeetingGet
    {
        [DataMember(EmitDefaultValue = false)]
        public long id
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public int _version
        {
            // _version and version further down are separate members, bound to the keys "_version"
            // and "version".
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public string _entityName
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public object activity
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public object category
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaMeetingGet_Company company
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public object completed
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public string description
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public object lead
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public string meetingPlace
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public bool personal
        {
            // With EmitDefaultValue = false, personal is not written while false, so a written
            // record only shows it when it is true.
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public string priority
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public object recurrence
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public string scheduledFrom
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public string scheduledTill
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public string solution
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public string status
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public object tags
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public string title
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public int version
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaMeetingGet_Participant[] participants
        {
            get;
            set;
        }

        [DataMember(Name = "rowInfo.createdAt", EmitDefaultValue = false)]
        public string rowInfocreatedAt
        {
            // The Name binds this member to the key "rowInfo.createdAt", which contains a dot and
            // so cannot be a C# identifier; the other rowInfo members follow the same scheme.
            get;
            set;
        }

        [DataMember(Name = "rowInfo.createdBy", EmitDefaultValue = false)]
        public string rowInfocreatedBy
        {
            get;
            set;
        }

        [DataMember(Name = "rowInfo.rowAccess", EmitDefaultValue = false)]
        public object rowInforowAccess
        {
            get;
            set;
        }

        [DataMember(Name = "rowInfo.rowState", EmitDefaultValue = false)]
        public object rowInforowState
        {
            get;
            set;
        }

        [DataMember(Name = "rowInfo.updatedAt", EmitDefaultValue = false)]
        public string rowInfoupdatedAt
        {
            get;
            set;
        }

        [DataMember(Name = "rowInfo.updatedBy", EmitDefaultValue = false)]
        public string rowInfoupdatedBy
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaMeetingGet_Securitylevel securityLevel
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public object project
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaMeetingGet_Businesscase businessCase
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public object offer
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public object salesOrder
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public object companyAddressname
        {
            // Unlike the rowInfo members, the companyAddress members have no Name, so each binds
            // to a key spelled exactly like the property, such as companyAddressname and not
            // companyAddress.name.
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public object companyAddresscity
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public object companyAddressgps
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public object companyAddresscountryName
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public object companyAddresscountryCode
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public object companyAddressstreet
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public object companyAddresszipCode
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public object companyAddressprovince
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public object addressCompanyName
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public bool hasAttachments
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false)]
        public object customFields
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Has no [DataContract], so a data-contract serializer maps every public property by its own
    /// name; tags is a single string here.
    /// </summary>
    public class CalsafenAktivitaMeetingGet_Company
    {
        public long id { get; set; }
        public int _version { get; set; }
        public string _entityName { get; set; }
        public string name { get; set; }
        public string role { get; set; }
        public string state { get; set; }
        public object logo { get; set; }
        public CalsafenAktivitaMeetingGet_Primaryaddress primaryAddress { get; set; }
        public CalsafenAktivitaMeetingGet_Contactaddress contactAddress { get; set; }
        public object companyClassification1 { get; set; }
        public object companyClassification2 { get; set; }
        public object companyClassification3 { get; set; }
        public string tags { get; set; }
        public CalsafenAktivitaMeetingGet_Category category { get; set; }
        public string regNumber { get; set; }
        public string rating { get; set; }
    }
}
