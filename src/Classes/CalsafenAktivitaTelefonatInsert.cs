/*
 * Request body for creating an activity, plus the reply that returns the new record's id. As in
 * the meeting update body, members holding default values are left out of the output. company and
 * businessCase are always written by the data contract and rely on ShouldSerialize methods to drop
 * an id of exactly 0.
 */
using System;
using System.Runtime.Serialization;

namespace OutlookAddInCalsafen.Classes
{
    [DataContract]
    public class CalsafenAktivitaTelefonatInsert
    {
        [DataMember(EmitDefaultValue = false)]
        public long id { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string title { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string priority { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public long category { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public long owner { get; set; }

        /// <summary>
        /// person is nullable here, so EmitDefaultValue drops only null; a person of 0 would still
        /// be written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public long? person { get; set; }

        [DataMember]
        public long? company { get; set; }
        public bool ShouldSerializecompany()
        {
            // False only for 0: a null makes null != 0 true, so null is sent.
            return (company != 0 ? true : !company.HasValue);
        }

        [DataMember]
        public long? businessCase { get; set; }
        public bool ShouldSerializebusinessCase()
        {
            // Same rule as company: 7 is sent, null is sent, 0 is dropped.
            return (businessCase != 0 ? true : !businessCase.HasValue);
        }

        [DataMember(EmitDefaultValue = false)]
        public string scheduledFrom { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string scheduledTill { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string description { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string solution { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string status { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object completed { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string[] tags { get; set; }
    }

    public class CalsafenAktivitaTelefonatInsertResponse
    {
        public Boolean success { get; set; }
        public CalsafenAktivitaTelefonatInsertResponse_Data data { get; set; }
    }

    /// <summary>
    /// Only id is bound from the reply's data; other keys there are not kept.
    /// </summary>
    public class CalsafenAktivitaTelefonatInsertResponse_Data
    {
        public long id { get; set; }
    }



}
