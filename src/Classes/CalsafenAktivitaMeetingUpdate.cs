/*
 * Request body for changing a meeting activity, filled by the caller and serialized out. Most
 * members are dropped from the output when they hold their default value, so 0 ids, null strings
 * and null arrays are not sent. company and businessCase are instead always written by the data
 * contract. Their ShouldSerialize methods leave out an id of exactly 0 for serializers that honour
 * that naming pattern.
 */
using System;
using System.Runtime.Serialization;

namespace OutlookAddInCalsafen.Classes
{
    [DataContract]
    public class CalsafenAktivitaMeetingUpdate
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
        /// person is a plain long, so 0 stands for no person and is left out.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public long person { get; set; }

        [DataMember]
        public long? company { get; set; }
        /// <summary>
        /// Traced: company 5 gives 5 != 0, true; null gives null != 0, which is true for a nullable
        /// compare, so null is sent; 0 gives false, then !HasValue, also false. The result is
        /// therefore false only for 0.
        /// </summary>
        public bool ShouldSerializecompany()
        {
            return (company != 0 ? true : !company.HasValue);
        }

        [DataMember]
        public long? businessCase { get; set; }
        public bool ShouldSerializebusinessCase()
        {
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

        [DataMember(EmitDefaultValue = false)]
        public CalsafenAktivitaMeetingUpdate_Participant[] participants { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string meetingPlace { get; set; }
    }

    public class CalsafenAktivitaMeetingUpdate_Participant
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
