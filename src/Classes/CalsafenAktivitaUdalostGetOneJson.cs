/*
 * Maps the reply for one record: CalsafenAktivitaUdalostGetOneJson wraps a success value and a
 * single CalsafenAktivitaUdalostGetOne, which nests owner, company, business case, security level,
 * company address and participants. The classes hold data only. Compared with the list item in
 * CalsafenAktivitaUdalostGetJson, the rowInfo members carry no DataMember Name, the company
 * address is one nested object, and the company and business-case ids are int.
 */
using System.Runtime.Serialization;

namespace OutlookAddInCalsafen.Classes
{
    public class CalsafenAktivitaUdalostGetOneJson
    {
        /// <summary>
        /// Typed string here, where the list reply uses bool, so the value is read as text and a
        /// check on it compares strings.
        /// </summary>
        public string success { get; set; }
        public CalsafenAktivitaUdalostGetOne data { get; set; }
    }

    [DataContract]
    public class CalsafenAktivitaUdalostGetOne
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

        [DataMember(EmitDefaultValue = false)]
        public bool personal { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaUdalostGetOne_Owner owner { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaUdalostGetOne_Company company { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object person { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object lead { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaUdalostGetOne_Businesscase businessCase { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object offer { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object salesOrder { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object project { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object activity { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string scheduledFrom { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string scheduledTill { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object completed { get; set; }


        [DataMember(EmitDefaultValue = false)]
        public string description { get; set; }


        [DataMember(EmitDefaultValue = false)]
        public object solution { get; set; }


        /// <summary>
        /// An array whose elements can be any JSON value; the list item keeps tags as a single
        /// object instead.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public object[] tags { get; set; }



        /// <summary>
        /// With no Name in the attribute, the key matched is the property name itself,
        /// rowInfocreatedAt, and not rowInfo.createdAt as in the list item; the other rowInfo
        /// members below do the same.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string rowInfocreatedAt { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string rowInfocreatedBy { get; set; }

        /// <summary>
        /// updatedAt and updatedBy are object here but string in the list item, so they may hold
        /// any JSON value.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public object rowInfoupdatedAt { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object rowInfoupdatedBy { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object rowInforowAccess { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object rowInforowState { get; set; }

        public CalsafenAktivitaUdalostGetOne_Securitylevel securityLevel { get; set; }


        [DataMember(EmitDefaultValue = false)]
        public int _version { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object[] attachments { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object customFields { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaUdalostGetOne_Participant[] participants { get; set; }


        [DataMember(EmitDefaultValue = false)]
        public string meetingPlace { get; set; }


        /// <summary>
        /// A nested object whose five parts are all untyped; it is null when the key is missing.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaUdalostGetOne_Companyaddress companyAddress { get; set; }

  
    }

    /// <summary>
    /// Owner of the record: a long id and fullName text.
    /// </summary>
    public class CalsafenAktivitaUdalostGetOne_Owner
    {

        [DataMember(EmitDefaultValue =false)]
        public long id { get; set; }

        public string fullName { get; set; }
    }

    /// <summary>
    /// An int id holds values up to 2,147,483,647, while most other ids in these files are long.
    /// </summary>
    public class CalsafenAktivitaUdalostGetOne_Businesscase
    {
        public int id { get; set; }

        public string code { get; set; }
    }
    /// <summary>
    /// Like the business case, this company keeps its id as int.
    /// </summary>
    public class CalsafenAktivitaUdalostGetOne_Company
    {
        public int id { get; set; }

        public string name { get; set; }
    }

    public class CalsafenAktivitaUdalostGetOne_Securitylevel
    {
        [DataMember(EmitDefaultValue = false)]
        public long id { get; set; }

        public string name { get; set; }
    }

    public class CalsafenAktivitaUdalostGetOne_Companyaddress
    {
        public object city { get; set; }


        public object country { get; set; }


        public object province { get; set; }


        public object street { get; set; }


        public object zipCode { get; set; }
    }

    /// <summary>
    /// An id of 0 is left out when written. person, company and lead are nullable, so a missing key
    /// stays null.
    /// </summary>
    public class CalsafenAktivitaUdalostGetOne_Participant
    {
        [DataMember(EmitDefaultValue = false)]
        public long id { get; set; }

        public bool owner { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string role { get; set; }

        public string name { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public long? person { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public long? company { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public long? lead { get; set; }

    }

}
