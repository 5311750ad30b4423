/*
 * Extends CalsafenAktivitaUdalostInsertGeneric with company, business case, person, participants
 * and meeting place, so base members keep their zero-or-null omission.
 */
using System.Runtime.Serialization;

namespace OutlookAddInCalsafen.Classes
{
    public class CalsafenAktivitaUdalostUpdate : CalsafenAktivitaUdalostInsertGeneric
    {
        [DataMember]
        public long? company { get; set; }
        /// <summary>
        /// A serializer that honours the ShouldSerialize-plus-property-name pattern, such as
        /// Json.NET, calls this. company = 0 gives false and the key is dropped, but null != 0 is
        /// true for a long?, so a null company is written.
        /// </summary>
        public bool ShouldSerializecompany() { return company != 0; }

        [DataMember]
        public long? businessCase { get; set; }
        /// <summary>
        /// Same test as for company: 0 is dropped, null is written.
        /// </summary>
        public bool ShouldSerializebusinessCase() { return businessCase != 0; }

        /// <summary>
        /// Null is left out, so the service keeps the event's person.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public long? person { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaUdalostUpdate_Participant[] participants { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string meetingPlace { get; set; }
    }

    /// <summary>
    /// An id of 0 is left out when written.
    /// </summary>
    public class CalsafenAktivitaUdalostUpdate_Participant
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
