/*
 * Holds the members of a record to be written as JSON, and is the base of
 * CalsafenAktivitaUdalostUpdate. Each member has EmitDefaultValue=false, so a link id of 0 or a
 * null string drops its key: category = 0 writes no category key, while category = 7 writes
 * category: 7.
 */
using System.Runtime.Serialization;

namespace OutlookAddInCalsafen.Classes
{
    [DataContract]
    public class CalsafenAktivitaUdalostInsertGeneric {

        [DataMember(EmitDefaultValue = false)]
        public long id { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string title { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string priority { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public long category { get; set; }

        [DataMember(Name = "owner", EmitDefaultValue = false)]
        public long owner { get; set; }

        [DataMember(Name = "offer", EmitDefaultValue = false)]
        public long offer { get; set; }

        [DataMember(Name = "salesOrder", EmitDefaultValue = false)]
        public long salesOrder { get; set; }

        [DataMember(Name = "project", EmitDefaultValue = false)]
        public long project { get; set; }

        [DataMember(Name = "activity", EmitDefaultValue = false)]
        public long activity { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string scheduledFrom { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string scheduledTill { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string description { get; set; }

        /// <summary>
        /// Only a null array is left out; an empty array is not a default value and is written as
        /// [].
        /// </summary>
        [DataMember(Name = "tags", EmitDefaultValue = false)]
        public string[] tags { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string status { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public object completed { get; set; }

        /// <summary>
        /// The dotted Name writes one flat key rowInfo.createdAt, not a nested rowInfo object.
        /// </summary>
        [DataMember(Name = "rowInfo.createdAt", EmitDefaultValue = false)]
        public string rowInfocreatedAt { get; set; }

        [DataMember(Name = "rowInfo.updatedAt", EmitDefaultValue = false)]
        public string rowInfoupdatedAt { get; set; }


    }
}
